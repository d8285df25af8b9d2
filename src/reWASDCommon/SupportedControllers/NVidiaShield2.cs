/*
 * Describes one controller model to the shared SupportedGamepad base: the enum value that
 * identifies it, two mini-gamepad icon keys, and a map from each GamepadButton it exposes to the
 * text and icon shown for it. The map is built from a literal of face, shoulder, menu,
 * stick-click, d-pad, home, capture and trigger entries. It is then merged with the button sets of
 * the left and right stick groups. Most labels come from DTLocalization by numeric id, so their
 * text follows whatever localization is loaded.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// Holds no fields and only overrides base members, so every instance returns the same data.
    /// </summary>
    class NVidiaShield2 : SupportedGamepad
    {
        /// <summary>
        /// Fixed for the class, so every instance reports the same controller type.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NVidiaShield2;

        public override string Icon
        {
            get
            {
                return "MiniGamepadNvidiaShield2017";
            }
        }

        /// <summary>
        /// Alternate key for the same model; it differs from Icon only by its Bluetooth suffix.
        /// </summary>
        public override string IconBT
        {
            get
            {
                return "MiniGamepadNvidiaShield2017Bluetooth";
            }
        }

        /// <summary>
        /// Expression-bodied, so each read builds a new dictionary, repeats every DTLocalization
        /// call and creates new stick group objects, and callers get a distinct instance each time.
        /// Keys in the literal must be unique, because the collection initializer calls Add, which
        /// throws on a repeat. Union drops only pairs equal as a whole, so a key present both here
        /// and in a stick group would reach ToDictionary twice and throw ArgumentException unless
        /// the two values compare equal. BUTTON_12 has no entry, and both stick clicks share string
        /// id 11683, so they are told apart only by icon.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {
            { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
            { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
            { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
            { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },

            { GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoNS17BtnLB") },
            { GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoNS17BtnRB") },

            { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoNS17BtnBack") },
            { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoNS17BtnStart") },

            { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb") },
            { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb") },

            { GamepadButton.BUTTON_11, new SupportedGamepadButton("Nvidia", "IcoNS15Button") },

            { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoNS17BtnCapture") },

            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },

            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoNS17BtnLT") },
            { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
            { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
            { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },

            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoNS17BtnRT") },
            { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
            { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
            { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") },

        }
        .Union(new Groups.LeftStick().Buttons)
        .Union(new Groups.RightStick().Buttons)
        .ToDictionary(k => k.Key, v => v.Value);
    }
}
