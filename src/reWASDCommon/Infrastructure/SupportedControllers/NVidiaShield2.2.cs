/*
 * Describes the second NVidia Shield model for SupportedGamepad in the same way as NVidiaShield.
 * Constant overrides give the enum value, numeric type code, and the mini icon, Bluetooth mini
 * icon and full image resource keys. Buttons returns a freshly built map from GamepadButton to
 * label and icon. It covers face, shoulder, menu, thumb, Nvidia and capture buttons, the D-pad,
 * and both triggers with their three zones, merged with new LeftStick and RightStick entries. It
 * has no paddle, touchpad gesture, trackpad or virtual touchpad entries. Nothing is cached, so
 * every read repeats the localization lookups.
 */
using System.Collections.Generic;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Localization;
using System.Linq;

namespace reWASDCommon.Infrastructure.SupportedControllers {
    /// <summary>
    /// This is a separate class, not derived from NVidiaShield, so a change to an entry the two
    /// share must be made in both classes.
    /// </summary>
    class NVidiaShield2 : SupportedGamepad {
        public override ControllerTypeEnum ControllerType  => ControllerTypeEnum.NVidiaShield2;
        /// <summary>
        /// Returns the fixed code 161 on every call; NVidiaShield uses 160.
        /// </summary>
        public override uint ServiceControllerType          => 161;
        /// <summary>
        /// These keys use a 2017 suffix where NVidiaShield uses 2015, and most per-button icons
        /// below use the IcoNS17 prefix.
        /// </summary>
        public override string Icon                         => "MiniGamepadNvidiaShield2017";
        public override string IconBT                       => "MiniGamepadNvidiaShield2017Bluetooth";
        public override string Image                        => "GamepadNvidiaShield2017";

        /// <summary>
        /// Built the same way as NVidiaShield.Buttons, so the same rules apply. Each read gives a
        /// new dictionary. Dictionary.Add throws ArgumentException on a repeated key in the
        /// initializer. Union keeps a key twice if a stick group supplies it with a value that
        /// doesn't compare equal, and ToDictionary then throws ArgumentException. Each trigger zone
        /// pairs the shared UriZone icon with an iconMinigamepad key ending in LT or RT.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
                new Dictionary<GamepadButton, SupportedGamepadButton>() {
                    { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", icon: "IcoXbBtnA") },
                    { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", icon: "IcoXbBtnB") },
                    { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", icon: "IcoXbBtnX") },
                    { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", icon: "IcoXbBtnY") },
                    { GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.BUTTON_LB), icon: "IcoNS17BtnLB") },
                    { GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.BUTTON_RB), icon: "IcoNS17BtnRB") },
                    { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_BUTTON_BACK), icon: "IcoNS17BtnBack") },
                    { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_BUTTON_START), icon: "IcoNS17BtnStart") },
                    { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_LEFT_THUMB), icon: "IcoXBLThumb") },
                    { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_LEFT_THUMB), icon: "IcoXBRThumb") },
                    { GamepadButton.BUTTON_11, new SupportedGamepadButton("Nvidia", icon: "IcoNS15Button") },
                    { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_BUTTON_CAPTURE), icon: "IcoNS17BtnCapture") },

                    { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_DPAD_UP), icon: "IcoXBDPADUp") },
                    { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_DPAD_DOWN), icon: "IcoXBDPADDown") },
                    { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_DPAD_LEFT), icon: "IcoXBDPADLeft") },
                    { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_DPAD_RIGHT), icon: "IcoXBDPADRight") },

                    { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.BUTTON_LT), icon: "IcoNS17BtnLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_LOW_ZONE), icon: "UriZoneLow", iconMinigamepad: "UriZoneLowLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_MED_ZONE), icon: "UriZoneMed", iconMinigamepad: "UriZoneMedLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_HIGH_ZONE), icon: "UriZoneHigh", iconMinigamepad: "UriZoneHighLT") },

                    { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.BUTTON_RT), icon: "IcoNS17BtnRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_LOW_ZONE_RT), icon: "UriZoneLow", iconMinigamepad: "UriZoneLowRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_MED_ZONE_RT), icon: "UriZoneMed", iconMinigamepad: "UriZoneMedRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_HIGH_ZONE_RT), icon: "UriZoneHigh", iconMinigamepad: "UriZoneHighRT") },
                }
                .Union(new LeftStick().Buttons)
                .Union(new RightStick().Buttons)
                .ToDictionary(k => k.Key, v => v.Value);
    }
}
