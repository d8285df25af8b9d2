/*
 * Describes this controller model to the shared SupportedGamepad base: its enum value, two
 * mini-gamepad icon keys, and the map from each exposed GamepadButton to display text and icon.
 * The literal covers face buttons, L1 and R1 shoulders, view and menu, stick clicks, the home
 * button, the d-pad, triggers with their low, medium and high zones, and two lower paddles. That
 * literal is merged with the left and right stick groups into one dictionary. Shoulder labels are
 * fixed strings, while most others are looked up through DTLocalization by id.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// Holds no fields; every member is an override that returns constant data or a freshly built
    /// map.
    /// </summary>
    class PowerAMOGAXP5AP : SupportedGamepad
    {
        /// <summary>
        /// Fixed for the class, so every instance reports the same controller type.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.PowerAMOGAXP5AP;

        public override string Icon
        {
            get
            {
                return "MiniGamepadPowerAMOGAXP5-XPlus";
            }
        }

        /// <summary>
        /// Alternate key for the same model; it differs from Icon only by its Bluetooth suffix.
        /// </summary>
        public override string IconBT
        {
            get
            {
                return "MiniGamepadPowerAMOGAXP5-XPlusBluetooth";
            }
        }

        /// <summary>
        /// Rebuilt on every read, so each access repeats all DTLocalization lookups and creates new
        /// stick group objects. The initializer's Add throws on a repeated key, so the literal keys
        /// must stay unique. Union removes only pairs that are equal as whole key-value pairs, so a
        /// key shared with a stick group would reach ToDictionary twice and throw ArgumentException
        /// unless both values compare equal. Neither BUTTON_12 nor BUTTON_13 has an entry. The two
        /// stick clicks share string id 11683, and only their icons differ.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {
            { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
            { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
            { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
            { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },


            { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoXbBtnLB") },
            { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoXbBtnRB") },

            { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11046), "IcoMXP5BtnView") },
            { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11680), "IcoMXP5BtnMenu") },

            { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb") },
            { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb") },

            { GamepadButton.BUTTON_11, new SupportedGamepadButton("Xbox", "IcoXbButton") },

            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },

            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoMXP5BtnLT") },
            { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
            { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
            { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },

            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoMXP5BtnRT") },
            { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
            { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
            { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") },

            { GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11694), "IcoMXP5LPaddle") },
            { GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11696), "IcoMXP5RPaddle") },
        }
        .Union(new Groups.LeftStick().Buttons)
        .Union(new Groups.RightStick().Buttons)
        .ToDictionary(k => k.Key, v => v.Value);
    }
}
