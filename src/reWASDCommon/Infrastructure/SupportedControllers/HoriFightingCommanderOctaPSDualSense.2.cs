/*
 * Describes the DualSense-typed fighting commander for the controller catalogue: its controller
 * type, service type code, icon, image and full button map. The map mixes localized names with
 * fixed labels such as "L1" and "R3", plus touchpad gestures, trackpad directions and virtual
 * touchpad entries. It then appends the LeftStick and Gyro groups. IsBackSideButton marks two of
 * these buttons as rear-mounted. A PS4-typed subclass inherits the map and the back-side rule
 * unchanged, so edits here also change that subclass.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

#pragma warning disable 1591

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Serves as the base of HoriFightingCommanderOctaPSDS4, which overrides only ControllerType,
    /// ServiceControllerType and Image. Any change to Buttons, Icon or IsBackSideButton reaches
    /// both controller types.
    /// </summary>
    internal class HoriFightingCommanderOctaPSDualSense : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.HoriFightingCommanderOctaSonySvgPS5;
        /// <summary>
        /// Set to 25 here, while the PS4-typed subclass returns 23; each class keeps its own code.
        /// </summary>
        public override uint ServiceControllerType => 25;
        public override string Icon => "MiniGamepadHoriFightingCommanderOctaPS";
        /// <summary>
        /// No Bluetooth icon is supplied, so the string is null and callers must handle that.
        /// </summary>
        public override string IconBT => default;

        /// <summary>
        /// The subclass returns the same image name, so both types currently share one picture.
        /// </summary>
        public override string Image => "GamepadHoriFightingCommanderOctaPS";

        /// <summary>
        /// Rebuilt on every read, so GetString runs again each time. Face buttons, Create, Options
        /// and the mic take localized names, while shoulders, stick clicks, triggers and PS use
        /// fixed labels. There is no BUTTON_12 entry, so lookups for it find nothing. Gesture and
        /// virtual-touchpad entries pass isSoloButton: true. The virtual-touchpad entries have a
        /// null name, so only their icon identifies them. The four trackpad directions each pass a
        /// RealButton pointing at their own key with true. Only LeftStick and Gyro are appended,
        /// not RightStick. ToDictionary throws if an appended group repeats a key listed here.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                {GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross")},
                {GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle")},
                {GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare")},
                {GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle")},

                {GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoHFCOPSBtnL1")},
                {GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoHFCOPSBtnR1")},

                {GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(12094), "IcoDS5BtnCreate")},
                {GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoDS5BtnOptions")},

                {GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoHFCOPSBtnL3")},
                {GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoHFCOPSBtnR3")},

                {GamepadButton.BUTTON_11, new SupportedGamepadButton("PS", "IcoDS5BtnButton")},
                {GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(12078), "IcoDS5BtnMic")},

                {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp")},
                {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown")},
                {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft")},
                {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight")},

                {GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoHFCOPSBtnL2")},
                {GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoHFCOPSBtnR2")},

                {GamepadButton.BTN_TOUCHPAD_TAP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11250), "IcoTapLeft",
                    isSoloButton: true)},
                {GamepadButton.BTN_TOUCHPAD_TAP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11251), "IcoTapRight",
                    isSoloButton: true)},
                {GamepadButton.BTN_TOUCHPAD_TAP_CENTER, new SupportedGamepadButton(DTLocalization.GetString(11252), "IcoTapCenter",
                    isSoloButton: true)},
                {GamepadButton.BTN_TOUCHPAD_MULTI_TAP, new SupportedGamepadButton(DTLocalization.GetString(11253), "IcoTapDouble",
                    isSoloButton: true)},
                {GamepadButton.BTN_TOUCHPAD_ZOOM_IN, new SupportedGamepadButton(DTLocalization.GetString(11254), "IcoZoomIn",
                    isSoloButton: true)},
                {GamepadButton.BTN_TOUCHPAD_ZOOM_OUT, new SupportedGamepadButton(DTLocalization.GetString(11255), "IcoZoomOut",
                    isSoloButton: true)},

                {GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP, new SupportedGamepadButton(DTLocalization.GetString(11256), "IcoSwipeUp",
                    isSoloButton: true)},
                {GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11257), "IcoSwipeDown",
                    isSoloButton: true)},
                {GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11258), "IcoSwipeLeft",
                    isSoloButton: true)},
                {GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11259), "IcoSwipeRight",
                    isSoloButton: true)},
                {GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP, new SupportedGamepadButton(DTLocalization.GetString(11260), "IcoTwoSwipeUp",
                    isSoloButton: true)},
                {GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11261), "IcoTwoSwipeDown",
                    isSoloButton: true)},
                {GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11262), "IcoTwoSwipeLeft",
                    isSoloButton: true)},
                {GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11263), "IcoTwoSwipeRight",
                    isSoloButton: true)},

                {GamepadButton.BTN_TRACKPAD_1_UP, new SupportedGamepadButton(DTLocalization.GetString(11690), "IcoDSTouchLeftTop",
                    virtualToReal: new RealButton(GamepadButton.BTN_TRACKPAD_1_UP, true))},
                {GamepadButton.BTN_TRACKPAD_1_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11696), "IcoDSTouchRightBottom",
                    virtualToReal: new RealButton(GamepadButton.BTN_TRACKPAD_1_DOWN, true))},
                {GamepadButton.BTN_TRACKPAD_1_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11694), "IcoDSTouchLeftBottom",
                    virtualToReal: new RealButton(GamepadButton.BTN_TRACKPAD_1_LEFT, true))},
                {GamepadButton.BTN_TRACKPAD_1_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11692), "IcoDSTouchRightTop",
                    virtualToReal: new RealButton(GamepadButton.BTN_TRACKPAD_1_RIGHT, true))},
                {GamepadButton.BTN_TRACKPAD_1_CLICK, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoDSTouchClick")},

                {GamepadButton.BTN_TRACKPAD_1_TAP, new SupportedGamepadButton(DTLocalization.GetString(12375), "IcoTapCenter")},

                {GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP, new SupportedGamepadButton(default, "DS4TouchPadUp",
                    isSoloButton: true)},
                {GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN, new SupportedGamepadButton(default, "DS4TouchPadDown",
                    isSoloButton: true)},
                {GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT, new SupportedGamepadButton(default, "DS4TouchPadLeft",
                    isSoloButton: true)},
                {GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT, new SupportedGamepadButton(default, "DS4TouchPadRight",
                    isSoloButton: true)},
            }.Union(new LeftStick().Buttons).Union(new Gyro().Buttons).ToDictionary(k => k.Key, v => v.Value);

        /// <summary>
        /// Callers pass any GamepadButton, and the result depends only on the value passed, not on
        /// the map. For example, BUTTON_10 gives true and BTN_RIGHT_TRIGGER gives false.
        /// </summary>
        public override bool IsBackSideButton(GamepadButton button)
        {
            // Only two buttons count as back-side: BUTTON_10, labelled "R3" above, and
            // BTN_LEFT_TRIGGER, labelled "L2". Every other button, including ones absent from
            // Buttons, returns false. Changing this list also changes the PS4-typed subclass,
            // which inherits the method.
            return button == GamepadButton.BUTTON_10 || button == GamepadButton.BTN_LEFT_TRIGGER;
        }
    }
}
