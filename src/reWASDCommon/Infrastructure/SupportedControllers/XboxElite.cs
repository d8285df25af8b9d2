/*
 * Describes the first-series Elite gamepad to the shared SupportedGamepad model by overriding its
 * identity members and supplying its button map. Buttons is rebuilt on every read: a literal
 * dictionary of face, shoulder, menu, thumb, Xbox, paddle, d-pad and trigger entries is unioned
 * with the left and right stick groups' entries, then flattened back into one dictionary.
 * XboxElite2 derives from this class and reuses the map and mini icons, so edits here change both
 * models.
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
    /// <summary>
    /// Every member is an expression-bodied override returning a fixed value or a freshly built
    /// map, so an instance holds no state of its own.
    /// </summary>
    internal class XboxElite : SupportedGamepad
    {
        public override ControllerType ControllerType => ControllerType.XboxEliteSeries1;

        /// <summary>
        /// Numeric code for this model; XboxOne returns 2 and XboxElite2 returns 4, so each of the
        /// three models reports a different value.
        /// </summary>
        public override uint ServiceControllerType => 3;

        /// <summary>
        /// XboxElite2 does not override these two, so both Elite models show the same mini icons.
        /// </summary>
        public override string Icon => "MiniGamepadXBElite";
        public override string IconBT => "MiniGamepadXBEliteBluetooth";

        public override string Image => "GamepadXBElite";

        /// <summary>
        /// Every read allocates a new dictionary and new LeftStick and RightStick objects and
        /// repeats each DTLocalization.GetString call, so frequent callers should keep the result.
        /// Literal keys must be unique, or the initializer's Add throws ArgumentException on every
        /// read rather than at compile time. Union compares whole key-value pairs, so a stick key
        /// already in the literal with an unequal value passes through and ToDictionary throws.
        /// Each trigger has a whole-trigger entry plus low, medium and high zone entries, and each
        /// zone entry takes a shared zone resource and a per-trigger one.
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
                    GamepadButton.BTN_LEFT_UPPER_PADDLE,
                    new SupportedGamepadButton(DTLocalization.GetString(11690), "IcoXBRTPaddle")
                },
                {
                    GamepadButton.BTN_RIGHT_UPPER_PADDLE,
                    new SupportedGamepadButton(DTLocalization.GetString(11692), "IcoXBLTPaddle")
                },
                {
                    GamepadButton.BTN_LEFT_LOWER_PADDLE,
                    new SupportedGamepadButton(DTLocalization.GetString(11694), "IcoXBRBPaddle")
                },
                {
                    GamepadButton.BTN_RIGHT_LOWER_PADDLE,
                    new SupportedGamepadButton(DTLocalization.GetString(11696), "IcoXBLBPaddle")
                },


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
