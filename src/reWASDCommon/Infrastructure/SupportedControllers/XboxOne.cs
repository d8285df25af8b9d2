/*
 * Describes the standard Xbox One gamepad to the shared SupportedGamepad model through fixed
 * identity overrides and a button map. The map has the same face, shoulder, menu, thumb, Xbox,
 * d-pad, trigger and trigger-zone entries as XboxElite, with the same names and icons, but no
 * paddle entries. Because it is written out separately rather than inherited, an edit to a shared
 * entry in one class must be repeated in the other to keep them matching.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class XboxOne : SupportedGamepad
    {
        public override ControllerType ControllerType => ControllerType.XboxOne;

        /// <summary>
        /// Numeric code 2, distinct from the 3 and 4 returned by the Elite models.
        /// </summary>
        public override uint ServiceControllerType => 2;

        public override string Icon => "MiniGamepadXBOne";
        public override string IconBT => "MiniGamepadXBOneBluetooth";

        public override string Image => "GamepadXBOne";

        /// <summary>
        /// Rebuilt on every read, like the Elite map: each access makes a fresh dictionary and
        /// fresh stick groups and repeats every localized lookup, so callers that read it often
        /// should keep the result. Literal keys must be unique, or the initializer throws
        /// ArgumentException on read. Union compares whole pairs, so a stick-group key that also
        /// appears in the literal with an unequal value passes through and makes ToDictionary
        /// throw. Each trigger has a whole-trigger entry plus low, medium and high zone entries,
        /// and each zone entry takes a shared zone resource and a per-trigger one.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                {GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA")},
                {GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB")},
                {GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX")},
                {GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY")},

                {GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoXbBtnLB")},
                {GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoXbBtnRB")},
                {GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11046), "IcoXbBtnView")},
                {GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11680), "IcoXbBtnMenu")},

                {GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb")},
                {GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb")},

                {GamepadButton.BUTTON_11, new SupportedGamepadButton("Xbox", "IcoXbButton")},
                {
                    GamepadButton.BTN_DPAD_UP,
                    new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp")
                },
                {
                    GamepadButton.BTN_DPAD_DOWN,
                    new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")
                },
                {
                    GamepadButton.BTN_DPAD_LEFT,
                    new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")
                },
                {
                    GamepadButton.BTN_DPAD_RIGHT,
                    new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")
                },
                
                {
                    GamepadButton.BTN_LEFT_TRIGGER,
                    new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT")
                },
                {
                    GamepadButton.BTN_LEFT_TRIGGER_LOW,
                    new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT")
                },
                {
                    GamepadButton.BTN_LEFT_TRIGGER_MED,
                    new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT")
                },
                {
                    GamepadButton.BTN_LEFT_TRIGGER_HIGH,
                    new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT")
                },
                {
                    GamepadButton.BTN_RIGHT_TRIGGER,
                    new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT")
                },
                {
                    GamepadButton.BTN_RIGHT_TRIGGER_LOW,
                    new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT")
                },
                {
                    GamepadButton.BTN_RIGHT_TRIGGER_MED,
                    new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT")
                },
                {
                    GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
                    new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT")
                }
            }.Union(new LeftStick().Buttons)
            .Union(new RightStick().Buttons)
            .ToDictionary(k => k.Key, v => v.Value);
    }
}
