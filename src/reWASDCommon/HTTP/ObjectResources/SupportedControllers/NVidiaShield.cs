/*
 * Gives the remapper one controller's type, its wired and wireless icon names, and a table that
 * maps each GamepadButton key to a label and an icon. The table starts from the pairs listed here,
 * then takes the left stick group and then the right stick group through two Union calls, and
 * ToDictionary turns the result back into a dictionary. LeftStick is bound by an alias to the
 * group in the Infrastructure namespace, while RightStick is found through the imported HTTP
 * Groups namespace. BUTTON_9, BUTTON_10 and BTN_TRACKPAD_1_CLICK all use label ID 11683, so only
 * their icons tell them apart.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;
using JalraLia.NET.Common.Localization;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Describes one controller model for remapping: its type, its wired and wireless icons, and
    /// the table of buttons it offers. The shared base members it overrides decide how these values
    /// are used.
    /// </summary>
    internal class NVidiaShield : SupportedGamepad
    {
        /// <summary>
        /// Must differ from the value used by NVidiaShield2 so that each model maps to its own
        /// table.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NVidiaShield;
        
        /// <summary>
        /// The wired icon name; IconBT below is the same name with "Bluetooth" appended for
        /// wireless use.
        /// </summary>
        public override string Icon => "MiniGamepadNvidiaShield2015";

        /// <summary>
        /// This name is written out in full rather than built from Icon, so renaming the wired
        /// resource does not change it. Both strings have to be changed together.
        /// </summary>
        public override string IconBT => "MiniGamepadNvidiaShield2015Bluetooth";

        /// <summary>
        /// Expression-bodied, so every read builds a new dictionary and new button objects and
        /// calls DTLocalization again; cache the result if it is read often. The stick buttons are
        /// merged in with Union, which compares whole key/value pairs with default equality. If a
        /// stick key also appears in this table, ToDictionary then throws ArgumentException on the
        /// duplicate key unless the two pairs compare equal.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
                { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },
                { GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoNS15BtnLB") },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoNS15BtnRB") },
                { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoNS15BtnBack") },
                { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoNS15BtnStart") },
                { GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb") },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBRThumb") },
                { GamepadButton.BUTTON_11, new SupportedGamepadButton("Nvidia", "IcoNS15Button") },
                { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoNS15BtnCapture") },
                { GamepadButton.BTN_LEFT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11678), "IcoNS15BtnMinus") },
                { GamepadButton.BTN_RIGHT_LOWER_PADDLE, new SupportedGamepadButton(DTLocalization.GetString(11682), "IcoNS15BtnPlus") },
                { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },
                { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoNS15BtnLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
                { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoNS15BtnRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") },


                #region Touchpad
                { GamepadButton.BTN_TOUCHPAD_TAP_LEFT, new SupportedGamepadButton("Button 77", "IcoTapLeft", null, true) },
                { GamepadButton.BTN_TOUCHPAD_TAP_RIGHT, new SupportedGamepadButton("Button 78", "IcoTapRight", null, true) },
                { GamepadButton.BTN_TOUCHPAD_TAP_CENTER, new SupportedGamepadButton("Button 79", "IcoTapCenter", null, true) },
                { GamepadButton.BTN_TOUCHPAD_MULTI_TAP, new SupportedGamepadButton("Button 80", "IcoTapDouble", null, true) },
                { GamepadButton.BTN_TOUCHPAD_ZOOM_IN, new SupportedGamepadButton("Button 81", "IcoZoomIn", null, true) },
                { GamepadButton.BTN_TOUCHPAD_ZOOM_OUT, new SupportedGamepadButton("Button 82", "IcoZoomOut", null, true) },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP, new SupportedGamepadButton("Button 83", "IcoSwipeUp", null, true) },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN, new SupportedGamepadButton("Button 84", "IcoSwipeDown", null, true) },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT, new SupportedGamepadButton("Button 85", "IcoSwipeLeft", null, true) },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT, new SupportedGamepadButton("Button 86", "IcoSwipeRight", null, true) },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP, new SupportedGamepadButton("Button 87", "IcoTwoSwipeUp", null, true) },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN, new SupportedGamepadButton("Button 88", "IcoTwoSwipeDown", null, true) },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT, new SupportedGamepadButton("Button 89", "IcoTwoSwipeLeft", null, true) },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT, new SupportedGamepadButton("Button 90", "IcoTwoSwipeRight", null, true) },
                { GamepadButton.BTN_TRACKPAD_1_CLICK, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoNS15BtnClick") },
                { GamepadButton.BTN_TRACKPAD_1_TAP, new SupportedGamepadButton(DTLocalization.GetString(12375), "IcoNS15BtnTap") },

                { GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP, new SupportedGamepadButton(null, "DS4TouchPadUp", null, true) },
                { GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN, new SupportedGamepadButton(null, "DS4TouchPadDown", null, true) },
                { GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT, new SupportedGamepadButton(null, "DS4TouchPadLeft", null, true) },
                { GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT, new SupportedGamepadButton(null, "DS4TouchPadRight", null, true) },
                #endregion
            }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}
