/*
 * Describes the DualSense controller to the shared SupportedGamepad base: its enum value, two
 * mini-gamepad icon keys, and the map from each exposed GamepadButton to display text and icon.
 * Besides the physical controls, the map holds touchpad gesture entries flagged isVirtual,
 * trackpad entries without that flag, and four virtual touchpad directions. It also merges in the
 * left stick, right stick and gyro groups. SonyDualSenseBT derives from this class and overrides
 * only ControllerType, so any change to icons or buttons here applies to both connection types.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// Not sealed, because the Bluetooth model inherits from it. Holds no fields, so every
    /// instance, including the subclass, returns the same icons and buttons.
    /// </summary>
    class SonyDualSenseUSB : SupportedGamepad
    {
        /// <summary>
        /// Virtual, so a SonyDualSenseBT instance reports its own value even when it is read
        /// through this type.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SonyDualSenseUSB;

        /// <summary>
        /// Inherited unchanged by SonyDualSenseBT, so both connection types use the same key.
        /// </summary>
        public override string Icon
        {
            get
            {
                return "MiniGamepadDualSense";
            }
        }

        /// <summary>
        /// Alternate key for the same model; it differs from Icon only by its Bluetooth suffix.
        /// </summary>
        public override string IconBT
        {
            get
            {
                return "MiniGamepadDualSenseBluetooth";
            }
        }

        /// <summary>
        /// Each read builds a new dictionary and repeats every DTLocalization call. Touchpad
        /// gestures pass isVirtual: true, the BTN_TRACKPAD_1 entries do not, and the
        /// BTN_VIRTUAL_TOUCHPAD entries pass null where other entries pass text. Trigger zone ids
        /// run one above those of the Xbox-style models, for example 11698 against 11697 for the
        /// left low zone. Union drops only whole equal pairs, so a key shared with the stick or
        /// gyro groups reaches ToDictionary twice and throws ArgumentException unless the values
        /// compare equal.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {

            { GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross") },
            { GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle") },
            { GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare") },
            { GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle") },


            { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1") },
            { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1") },

            { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(12094), "IcoDS5BtnCreate") },
            { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoDS5BtnOptions") },

            { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3") },
            { GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3") },

            { GamepadButton.BUTTON_11, new SupportedGamepadButton("PS", "IcoDS5BtnButton") },

            { GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(12078), "IcoDS5BtnMic") },

            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp") },
            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown") },
            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft") },
            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight") },

            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2") },
            { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT") },
            { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT") },
            { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT") },

            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoDSBtnR2") },
            { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT") },
            { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT") },
            { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT") },

            { GamepadButton.BTN_TOUCHPAD_TAP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11250), "IcoTapLeft", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_TAP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11251), "IcoTapRight", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_TAP_CENTER, new SupportedGamepadButton(DTLocalization.GetString(11252), "IcoTapCenter", isVirtual: true) },

            { GamepadButton.BTN_TOUCHPAD_MULTI_TAP, new SupportedGamepadButton(DTLocalization.GetString(11253), "IcoTapDouble", isVirtual: true) },

            { GamepadButton.BTN_TOUCHPAD_ZOOM_IN, new SupportedGamepadButton(DTLocalization.GetString(11254), "IcoZoomIn", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_ZOOM_OUT, new SupportedGamepadButton(DTLocalization.GetString(11255), "IcoZoomOut", isVirtual: true) },

            { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP, new SupportedGamepadButton(DTLocalization.GetString(11256), "IcoSwipeUp", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11257), "IcoSwipeDown", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11258), "IcoSwipeLeft", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11259), "IcoSwipeRight", isVirtual: true) },

            { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP, new SupportedGamepadButton(DTLocalization.GetString(11260), "IcoTwoSwipeUp", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11261), "IcoTwoSwipeDown", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11262), "IcoTwoSwipeLeft", isVirtual: true) },
            { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11263), "IcoTwoSwipeRight", isVirtual: true) },

            { GamepadButton.BTN_TRACKPAD_1_UP, new SupportedGamepadButton(DTLocalization.GetString(11690), "IcoDSTouchLeftTop") },
            { GamepadButton.BTN_TRACKPAD_1_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11696), "IcoDSTouchRightBottom") },
            { GamepadButton.BTN_TRACKPAD_1_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11694), "IcoDSTouchLeftBottom") },
            { GamepadButton.BTN_TRACKPAD_1_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11692), "IcoDSTouchRightTop") },
            { GamepadButton.BTN_TRACKPAD_1_CLICK, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoDSTouchClick") },
            { GamepadButton.BTN_TRACKPAD_1_TAP, new SupportedGamepadButton(DTLocalization.GetString(12375), "IcoTapCenter") },

            { GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP, new SupportedGamepadButton(null, "DS4TouchPadUp", isVirtual: true) },
            { GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN, new SupportedGamepadButton(null, "DS4TouchPadDown", isVirtual: true) },
            { GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT, new SupportedGamepadButton(null, "DS4TouchPadLeft", isVirtual: true) },
            { GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT, new SupportedGamepadButton(null, "DS4TouchPadRight", isVirtual: true) },
        }
        .Union(new Groups.LeftStick().Buttons)
        .Union(new Groups.RightStick().Buttons)
        .Union(new Groups.Gyro().Buttons)
        .ToDictionary(k => k.Key, v => v.Value);
    }
}
