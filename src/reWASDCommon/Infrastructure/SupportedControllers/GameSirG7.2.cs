/*
 * Describes a GameSir G7 gamepad by returning fixed values for its controller type, service code,
 * icon names and image name. It also builds a map from each logical GamepadButton to a display
 * label and icon. Nothing is cached: every read of Buttons builds a new dictionary, looks its
 * labels up again through DTLocalization and merges in the buttons of freshly created LeftStick
 * and RightStick groups. Callers can therefore change the returned map without affecting later
 * reads.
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
    /// Only the members shown here are overridden. Anything else comes from SupportedGamepad
    /// unchanged.
    /// </summary>
    class GameSirG7 : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.GameSirG7;

        public override uint ServiceControllerType => 300;
        public override string Icon => "MiniGamepadGameSirG7";
        /// <summary>
        /// Returns null rather than an icon name, so any caller that reads IconBT for this type
        /// must handle a missing value.
        /// </summary>
        public override string? IconBT => null;
        public override string Image => "GamepadGameSirG7";

        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            get
            {
                // Holds every button the stick groups do not supply. These are the four face
                // buttons, the bumpers, View and Menu, both thumb clicks, the Xbox button, M,
                // Capture, Mute, the two upper paddles and the D-pad. It also includes each
                // trigger as a whole plus its low, medium and high zones. Zone entries pass a
                // second icon string that tells the left zone from the right one.
                var baseButtons = new Dictionary<GamepadButton, SupportedGamepadButton>()
                {
                    { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA")},
                    { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB")},
                    { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX")},
                    { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY")},
                    { GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoXbBtnLB")}, // L Bumper
                    { GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoXbBtnRB")}, // R Bumper
                    { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11046), "IcoXbBtnView")},
                    { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11680), "IcoXbBtnMenu")},
                    { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb")}, // L Thumb
                    { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb")}, // R Thumb
                    { GamepadButton.BUTTON_11, new SupportedGamepadButton("Xbox", "IcoXbButton")},
                    { GamepadButton.BUTTON_12, new SupportedGamepadButton("M", "IcoGSG7BtnM")},
                    { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(11677), "IcoSSBtnShare")}, // Capture
                    { GamepadButton.BUTTON_14, new SupportedGamepadButton(DTLocalization.GetString(12391), "IcoGSG7BtnMute")}, // Mute
                    { GamepadButton.BTN_RIGHT_UPPER_PADDLE, new SupportedGamepadButton("M1", "IcoGSG7BtnM1") },
                    { GamepadButton.BTN_LEFT_UPPER_PADDLE, new SupportedGamepadButton("M2", "IcoGSG7BtnM2") },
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

                // Union drops only pairs that are equal as key and value together. If a stick
                // group repeats a key from baseButtons with an unequal value, both pairs survive,
                // and ToDictionary then throws ArgumentException. New keys must therefore stay
                // distinct across all three sources.
                return
                    baseButtons
                    .Union(new LeftStick().Buttons)
                    .Union(new RightStick().Buttons)
                    .ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}
