/*
 * Supplies the fixed description of one controller model by overriding SupportedGamepad members
 * with constant data. Buttons maps every GamepadButton code the model exposes to a
 * SupportedGamepadButton holding a label and an icon key, then folds in the entries built by
 * LeftStick and RightStick. The other overrides return constants: a numeric type code, a
 * ControllerType value, and resource keys for the cable icon, the wireless icon and the full
 * picture. The class has no field or cache, so every property read recomputes its value and
 * instances share nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Besides the physical buttons, the map lists low, medium and high press zones for each
    /// trigger, fourteen touch gestures and four virtual touchpad directions. The gestures and
    /// virtual directions pass isVirtual: true, and the virtual directions have a null
    /// label. BUTTON_12 has no entry, so a lookup for that code misses.
    /// </summary>
    class NVidiaShield : SupportedGamepad
    {
        /// <summary>
        /// Because the body is an expression, each read allocates a new dictionary and new
        /// LeftStick and RightStick objects, and calls DTLocalization.GetString again for every
        /// localized label. Both stick presses and the trackpad click use label id 11683, so only
        /// their icon keys differ. Each trigger zone passes a zone icon shared by both sides plus a
        /// side-specific one ending in LT or RT. A key repeated in the initializer throws on Add.
        /// Union drops a pair only when the key and the value both compare equal, so a stick entry
        /// that reuses one of these keys with another value makes ToDictionary throw
        /// ArgumentException.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
        {
            {GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
            {GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
            {GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
            {GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },

            {GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoNS15BtnLB") },
            {GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoNS15BtnRB") },

            {GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoNS15BtnBack") },
            {GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoNS15BtnStart") },

            {GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb") },
            {GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb") },

            {GamepadButton.BUTTON_11, new SupportedGamepadButton("Nvidia", "IcoNS15Button") },
            
            {GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoNS15BtnCapture") },

            {GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11678), "IcoNS15BtnMinus") },
            {GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11682), "IcoNS15BtnPlus") },

            {GamepadButton.BTN_DPAD_UP            , new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
            {GamepadButton.BTN_DPAD_DOWN          , new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
            {GamepadButton.BTN_DPAD_LEFT          , new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
            {GamepadButton.BTN_DPAD_RIGHT         , new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },

            {GamepadButton.BTN_LEFT_TRIGGER       , new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoNS15BtnLT") },
            {GamepadButton.BTN_LEFT_TRIGGER_LOW   , new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
            {GamepadButton.BTN_LEFT_TRIGGER_MED   , new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
            {GamepadButton.BTN_LEFT_TRIGGER_HIGH  , new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
            {GamepadButton.BTN_RIGHT_TRIGGER      , new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoNS15BtnRT") },
            {GamepadButton.BTN_RIGHT_TRIGGER_LOW  , new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
            {GamepadButton.BTN_RIGHT_TRIGGER_MED  , new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
            {GamepadButton.BTN_RIGHT_TRIGGER_HIGH , new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") },

            {GamepadButton.BTN_TOUCHPAD_TAP_LEFT, new SupportedGamepadButton("Button 77", "IcoTapLeft", isVirtual: true) },
            {GamepadButton.BTN_TOUCHPAD_TAP_RIGHT, new SupportedGamepadButton("Button 78", "IcoTapRight", isVirtual: true) },
            {GamepadButton.BTN_TOUCHPAD_TAP_CENTER, new SupportedGamepadButton("Button 79", "IcoTapCenter", isVirtual: true) },
            {GamepadButton.BTN_TOUCHPAD_MULTI_TAP, new SupportedGamepadButton("Button 80", "IcoTapDouble", isVirtual: true) },
            {GamepadButton.BTN_TOUCHPAD_ZOOM_IN, new SupportedGamepadButton("Button 81", "IcoZoomIn", isVirtual: true) },
            {GamepadButton.BTN_TOUCHPAD_ZOOM_OUT, new SupportedGamepadButton("Button 82", "IcoZoomOut", isVirtual: true) },
            {GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP , new SupportedGamepadButton("Button 83", "IcoSwipeUp", isVirtual: true) },
            {GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN , new SupportedGamepadButton("Button 84", "IcoSwipeDown", isVirtual: true) },
            {GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT , new SupportedGamepadButton("Button 85", "IcoSwipeLeft", isVirtual: true) },
            {GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT , new SupportedGamepadButton("Button 86", "IcoSwipeRight", isVirtual: true) },
            {GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP , new SupportedGamepadButton("Button 87", "IcoTwoSwipeUp", isVirtual: true) },
            {GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN, new SupportedGamepadButton("Button 88", "IcoTwoSwipeDown", isVirtual: true) },
            {GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT, new SupportedGamepadButton("Button 89", "IcoTwoSwipeLeft", isVirtual: true) },
            {GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT, new SupportedGamepadButton("Button 90", "IcoTwoSwipeRight", isVirtual: true) },

            {GamepadButton.BTN_TRACKPAD_1_CLICK      , new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoNS15BtnClick") },
            {GamepadButton.BTN_TRACKPAD_1_TAP        , new SupportedGamepadButton(DTLocalization.GetString(12375), "IcoNS15BtnTap") },


            {GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP,    new SupportedGamepadButton(null, "DS4TouchPadUp", isVirtual: true) },
            {GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN,  new SupportedGamepadButton(null, "DS4TouchPadDown", isVirtual: true) },
            {GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT,  new SupportedGamepadButton(null, "DS4TouchPadLeft", isVirtual: true) },
            {GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT, new SupportedGamepadButton(null, "DS4TouchPadRight", isVirtual: true) },

        }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);

        /// <summary>
        /// Constant code returned on every read. NVidiaShield2 returns 161, so the two models
        /// report different values here.
        /// </summary>
        public override uint ServiceControllerType => 160;

        /// <summary>
        /// Fixed enum value. NVidiaShield2 returns ControllerType.NVidiaShield2, so the two models
        /// also differ in this identifier.
        /// </summary>
        public override ControllerType ControllerType => ControllerType.NVidiaShield;

        /// <summary>
        /// Resource key for the small icon shown for a cable connection. IconBT gives the wireless
        /// counterpart, which differs only by the Bluetooth suffix.
        /// </summary>
        public override string Icon => "MiniGamepadNvidiaShield2015";

        /// <summary>
        /// Mini icon key for a wireless connection, paired with Icon above.
        /// </summary>
        public override string IconBT => "MiniGamepadNvidiaShield2015Bluetooth";

        /// <summary>
        /// Key of the full-size controller picture, as opposed to the two mini icons above.
        /// </summary>
        public override string Image => "GamepadNvidiaShield2015";
    }
}
