/*
 * Describes the generic twelve-button gamepad type with fixed values for its type, service code,
 * icon names and image. It also builds a fresh button map on every read of Buttons, merging its
 * own entries with the buttons of new LeftStick and RightStick groups. No Bluetooth icon is given,
 * and labels are fetched from DTLocalization each time the map is built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// The class overrides the same members as the other controller descriptions that derive from
    /// SupportedGamepad. Only the values and the button list differ.
    /// </summary>
    class Generic12B : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Generic12B;

        public override uint ServiceControllerType => 60;
        public override string Icon => "MiniGamepadControllerTypeGeneric12b";
        /// <summary>
        /// Null here means no Bluetooth icon name exists for this type, and readers of IconBT must
        /// check for it.
        /// </summary>
        public override string? IconBT => null;
        public override string Image => "GamepadControllerTypeGeneric12b";
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                // The face buttons use the double-shape icons with localized labels. Back and
                // Start use the Xbox 360 icons. There are no guide, capture or paddle entries. The
                // trigger entries, each whole trigger plus its three zones, match those of the
                // other shown controller.
                var baseButtons = new Dictionary<GamepadButton, SupportedGamepadButton>()
                {
                    { GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoGCTGBtnDoubleCross")},
                    { GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoGCTGBtnDoubleCircle")},
                    { GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoGCTGBtnDoubleSquare")},
                    { GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoGCTGBtnDoubleTriangle")},
                    { GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoXbBtnLB")}, // L Bumper
                    { GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoXbBtnRB")}, // R Bumper
                    { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoXb360BtnBack")},
                    { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoXb360BtnStart")},
                    { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb")}, // L Thumb
                    { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb")}, // R Thumb
                    { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp")},
                    { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")},
                    { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")},
                    { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")},
                    { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT")},
                    { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT")},
                    { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT")},
                    { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT")},
                    { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT")},
                    { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT" )},
                    { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT")},
                    { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT")},
                };

                // Merging relies on the stick groups adding keys absent from this map.
                // ToDictionary throws if any key reaches it twice with unequal values, because
                // Union removes only identical key-value pairs.
                return
                    baseButtons
                    .Union(new LeftStick().Buttons)
                    .Union(new RightStick().Buttons)
                    .ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}
