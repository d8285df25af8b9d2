/*
 * Describes one controller model for the shared SupportedGamepad base: which enum value and
 * numeric type code identify it, which resource keys pick its mini icon, its Bluetooth mini icon
 * and its full image, and how each supported GamepadButton is labelled and drawn. The Buttons map
 * is rebuilt on every read. A dictionary literal of face, shoulder, menu, thumb, paddle, D-pad,
 * trigger and trigger-zone, touchpad gesture, trackpad and virtual touchpad entries is merged with
 * the entries of fresh LeftStick and RightStick groups and copied into a new dictionary. No state
 * is kept between calls, so members can be read in any order.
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
    /// No access modifier is given, so the class is internal to its assembly. Every member
    /// overrides SupportedGamepad and returns a constant or a newly built object, so an instance
    /// holds no state of its own. Triggers come in fours per side: the full trigger plus low,
    /// medium and high zones. The right-side zones use their own TextIDs, and each zone adds an
    /// iconMinigamepad key ending in LT or RT next to the shared UriZone icon.
    /// </summary>
    class NVidiaShield : SupportedGamepad {
        /// <summary>
        /// Returns ControllerTypeEnum.NVidiaShield; NVidiaShield2 returns
        /// ControllerTypeEnum.NVidiaShield2 instead.
        /// </summary>
        public override ControllerTypeEnum ControllerType      => ControllerTypeEnum.NVidiaShield;
        /// <summary>
        /// Returns the fixed code 160 on every call; NVidiaShield2 uses 161.
        /// </summary>
        public override uint ServiceControllerType              => 160;
        /// <summary>
        /// Icon, IconBT and Image return plain resource key strings that the compiler does not
        /// check, so a misspelled key only shows up where a caller resolves it.
        /// </summary>
        public override string Icon                             => "MiniGamepadNvidiaShield2015";
        /// <summary>
        /// Same key as Icon with a Bluetooth suffix added.
        /// </summary>
        public override string IconBT                           => "MiniGamepadNvidiaShield2015Bluetooth";
        /// <summary>
        /// Key for the full controller picture, separate from the two mini icon keys above.
        /// </summary>
        public override string Image                            => "GamepadNvidiaShield2015";

        /// <summary>
        /// This is an expression-bodied property, so each read builds a new dictionary, calls
        /// DTLocalization.GetString again for every TextIDs label, and creates new LeftStick and
        /// RightStick objects. A caller may change the returned dictionary without affecting later
        /// reads. A repeated key inside the initializer makes Dictionary.Add throw
        /// ArgumentException on read. Union drops only pairs that are equal as whole key-value
        /// pairs. If a stick group supplies a key already listed here with a value that doesn't
        /// compare equal, both pairs survive and ToDictionary throws ArgumentException. The four
        /// virtual touchpad entries pass an icon but no label.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
                new Dictionary<GamepadButton, SupportedGamepadButton> () {
                    { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", icon: "IcoXbBtnA") },
                    { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", icon: "IcoXbBtnB") },
                    { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", icon: "IcoXbBtnX") },
                    { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", icon: "IcoXbBtnY") },
                    { GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.BUTTON_LB), icon: "IcoNS15BtnLB") },
                    { GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.BUTTON_RB), icon: "IcoNS15BtnRB") },
                    { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_BUTTON_BACK), icon: "IcoNS15BtnBack") },
                    { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_BUTTON_START), icon: "IcoNS15BtnStart") },
                    { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_LEFT_THUMB), icon: "IcoXBLThumb") },
                    { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_LEFT_THUMB), icon: "IcoXBRThumb") },
                    { GamepadButton.BUTTON_11, new SupportedGamepadButton("Nvidia", icon: "IcoNS15Button") },
                    { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_BUTTON_CAPTURE), icon: "IcoNS15BtnCapture") },

                    { GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_BUTTON_KMINUS), icon: "IcoNS15BtnMinus") },
                    { GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_BUTTON_KPLUS), icon: "IcoNS15BtnPlus") },

                    { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_DPAD_UP), icon: "IcoXBDPADUp") },
                    { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_DPAD_DOWN), icon: "IcoXBDPADDown") },
                    { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_DPAD_LEFT), icon: "IcoXBDPADLeft") },
                    { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_DPAD_RIGHT), icon: "IcoXBDPADRight") },

                    { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.BUTTON_LT), icon: "IcoNS15BtnLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_LOW_ZONE), icon: "UriZoneLow", iconMinigamepad: "UriZoneLowLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_MED_ZONE), icon: "UriZoneMed", iconMinigamepad: "UriZoneMedLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_HIGH_ZONE), icon: "UriZoneHigh", iconMinigamepad: "UriZoneHighLT") },

                    { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.BUTTON_RT), icon: "IcoNS15BtnRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_LOW_ZONE_RT), icon: "UriZoneLow", iconMinigamepad: "UriZoneLowRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_MED_ZONE_RT), icon: "UriZoneMed", iconMinigamepad: "UriZoneMedRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_RAWINPUT_HIGH_ZONE_RT), icon: "UriZoneHigh", iconMinigamepad: "UriZoneHighRT") },

                    { GamepadButton.BTN_TOUCHPAD_TAP_LEFT, new SupportedGamepadButton("Button 77", icon: "IcoTapLeft", hasParameters: true) },
                    { GamepadButton.BTN_TOUCHPAD_TAP_RIGHT, new SupportedGamepadButton("Button 78", icon: "IcoTapRight", hasParameters: true) },
                    { GamepadButton.BTN_TOUCHPAD_TAP_CENTER, new SupportedGamepadButton("Button 79", icon: "IcoTapCenter", hasParameters: true) },
                    { GamepadButton.BTN_TOUCHPAD_MULTI_TAP, new SupportedGamepadButton("Button 80", icon: "IcoTapDouble", hasParameters: true) },
                    { GamepadButton.BTN_TOUCHPAD_ZOOM_IN, new SupportedGamepadButton("Button 81", icon: "IcoZoomIn", hasParameters: true) },
                    { GamepadButton.BTN_TOUCHPAD_ZOOM_OUT, new SupportedGamepadButton("Button 82", icon: "IcoZoomOut", hasParameters: true) },
                    { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP, new SupportedGamepadButton("Button 83", icon: "IcoSwipeUp", hasParameters: true) },
                    { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN, new SupportedGamepadButton("Button 84", icon: "IcoSwipeDown", hasParameters: true) },
                    { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT, new SupportedGamepadButton("Button 85", icon: "IcoSwipeLeft", hasParameters: true) },
                    { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT, new SupportedGamepadButton("Button 86", icon: "IcoSwipeRight", hasParameters: true) },
                    { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP, new SupportedGamepadButton("Button 87", icon: "IcoTwoSwipeUp", hasParameters: true) },
                    { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN, new SupportedGamepadButton("Button 88", icon: "IcoTwoSwipeDown", hasParameters: true) },
                    { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT, new SupportedGamepadButton("Button 89", icon: "IcoTwoSwipeLeft", hasParameters: true) },
                    { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT, new SupportedGamepadButton("Button 90", icon: "IcoTwoSwipeRight", hasParameters: true) },
                    { GamepadButton.BTN_TRACKPAD_1_CLICK, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_LEFT_THUMB), icon: "IcoNS15BtnClick") },
                    { GamepadButton.BTN_TRACKPAD_1_TAP, new SupportedGamepadButton(DTLocalization.GetString((int)TextIDs.STR_LEFT_THUMB_TAP), icon: "IcoNS15BtnTap") },
                    { GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP, new SupportedGamepadButton(icon: "DS4TouchPadUp", hasParameters: true) },
                    { GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN, new SupportedGamepadButton(icon: "DS4TouchPadDown", hasParameters: true) },
                    { GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT, new SupportedGamepadButton(icon: "DS4TouchPadLeft", hasParameters: true) },
                    { GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT, new SupportedGamepadButton(icon: "DS4TouchPadRight", hasParameters: true) },
                }
                .Union(new LeftStick().Buttons)
                .Union(new RightStick().Buttons)
                .ToDictionary(k => k.Key, v => v.Value);
    }
}
