/*
 * Defines the gamepad description returned for ControllerTypeEnum.SonyDualSenseUSB by overriding
 * SupportedGamepad's type, numeric service code, icon and image keys, and button table. The
 * Buttons getter builds a new table on every read. It starts from a literal dictionary that pairs
 * each GamepadButton with a display label and icon key, covering face, shoulder, system, d-pad,
 * trigger-zone, touchpad-gesture, trackpad and virtual touchpad entries. It then merges in the
 * button sets of fresh LeftStick, RightStick and Gyro instances and copies the result into the
 * dictionary it returns. No state survives between reads, so localized labels are looked up again
 * each time, and a caller that edits the returned dictionary does not affect later reads.
 */
using System.Collections.Generic;
using System.Linq;

using JalraLia.NET.Common.Localization;

using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Every member is an override and the class declares no fields or constructor, so any two
    /// instances describe the controller identically.
    /// </summary>
    internal class SonyDualSenseUSB : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SonyDualSenseUSB;
        /// <summary>
        /// A fixed literal that is not computed from ControllerType, so changing one of the two
        /// does not update the other.
        /// </summary>
        public override uint ServiceControllerType => 25u;
        /// <summary>
        /// Icon, IconBT and Image return resource key strings rather than images; renaming a
        /// resource means changing the matching constant here.
        /// </summary>
        public override string Icon => "MiniGamepadDualSense";
        public override string IconBT => "MiniGamepadDualSenseBluetooth";
        public override string Image => "GamepadDualSense";
        /// <summary>
        /// Computed property with no backing field: each read allocates new button objects and a
        /// new dictionary, so a caller that needs one stable instance, or reads the table often,
        /// should keep the result rather than read the property repeatedly.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // The work runs in two stages: the literal and the three merged sets are combined
            // lazily, and nothing is enumerated until the final ToDictionary call.
            get
            {
                // The collection initializer calls Add for each entry, so listing the same
                // GamepadButton twice here throws ArgumentException on the first read of Buttons.
                // L1, R1, L2, R2, L3, R3 and PS use fixed strings; every other label comes from
                // DTLocalization by numeric id. Left and right trigger zones share the second icon
                // string and differ only in the LT/RT suffix of the third. Only touchpad gestures
                // and virtual touchpad directions set canShift; the other entries leave it at the
                // constructor default.
                IEnumerable<KeyValuePair<GamepadButton, SupportedGamepadButton>> init = new Dictionary<GamepadButton, SupportedGamepadButton>()
                {
                    {
                        GamepadButton.BUTTON_1,
                        new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross")
                    },
                    {
                        GamepadButton.BUTTON_2,
                        new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle")
                    },
                    {
                        GamepadButton.BUTTON_3,
                        new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare")
                    },
                    {
                        GamepadButton.BUTTON_4,
                        new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle")
                    },
                    {
                        GamepadButton.BUTTON_5,
                        new SupportedGamepadButton("L1", "IcoDSBtnL1")
                    },
                    {
                        GamepadButton.BUTTON_6,
                        new SupportedGamepadButton("R1", "IcoDSBtnR1")
                    },
                    {
                        GamepadButton.BUTTON_7,
                        new SupportedGamepadButton(DTLocalization.GetString(12094), "IcoDS5BtnCreate")
                    },
                    {
                        GamepadButton.BUTTON_8,
                        new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoDS5BtnOptions")
                    },
                    {
                        GamepadButton.BUTTON_9,
                        new SupportedGamepadButton("L3", "IcoDSBtnL3")
                    },
                    {
                        GamepadButton.BUTTON_10,
                        new SupportedGamepadButton("R3", "IcoDSBtnR3")
                    },
                    {
                        GamepadButton.BUTTON_11,
                        new SupportedGamepadButton("PS", "IcoDS5BtnButton")
                    },
                    {
                        GamepadButton.BUTTON_13,
                        new SupportedGamepadButton(DTLocalization.GetString(12078), "IcoDS5BtnMic")
                    },
                    {
                        GamepadButton.BTN_DPAD_UP,
                        new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp")
                    },
                    {
                        GamepadButton.BTN_DPAD_DOWN,
                        new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown")
                    },
                    {
                        GamepadButton.BTN_DPAD_LEFT,
                        new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft")
                    },
                    {
                        GamepadButton.BTN_DPAD_RIGHT,
                        new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight")
                    },
                    {
                        GamepadButton.BTN_LEFT_TRIGGER,
                        new SupportedGamepadButton("L2", "IcoDSBtnL2")
                    },
                    {
                        GamepadButton.BTN_LEFT_TRIGGER_LOW,
                        new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT")
                    },
                    {
                        GamepadButton.BTN_LEFT_TRIGGER_MED,
                        new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT")
                    },
                    {
                        GamepadButton.BTN_LEFT_TRIGGER_HIGH,
                        new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT")
                    },
                    {
                        GamepadButton.BTN_RIGHT_TRIGGER,
                        new SupportedGamepadButton("R2", "IcoDSBtnR2")
                    },
                    {
                        GamepadButton.BTN_RIGHT_TRIGGER_LOW,
                        new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT")
                    },
                    {
                        GamepadButton.BTN_RIGHT_TRIGGER_MED,
                        new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT")
                    },
                    {
                        GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
                        new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT")
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_TAP_LEFT,
                        new SupportedGamepadButton(DTLocalization.GetString(11250), "IcoTapLeft", canShift: true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_TAP_RIGHT,
                        new SupportedGamepadButton(DTLocalization.GetString(11251), "IcoTapRight", canShift: true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_TAP_CENTER,
                        new SupportedGamepadButton(DTLocalization.GetString(11252), "IcoTapCenter", canShift: true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_MULTI_TAP,
                        new SupportedGamepadButton(DTLocalization.GetString(11253), "IcoTapDouble", canShift: true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_ZOOM_IN,
                        new SupportedGamepadButton(DTLocalization.GetString(11254), "IcoZoomIn", canShift: true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_ZOOM_OUT,
                        new SupportedGamepadButton(DTLocalization.GetString(11255), "IcoZoomOut", canShift: true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP,
                        new SupportedGamepadButton(DTLocalization.GetString(11256), "IcoSwipeUp", canShift: true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN,
                        new SupportedGamepadButton(DTLocalization.GetString(11257), "IcoSwipeDown", canShift: true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT,
                        new SupportedGamepadButton(DTLocalization.GetString(11258), "IcoSwipeLeft", canShift: true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT,
                        new SupportedGamepadButton(DTLocalization.GetString(11259), "IcoSwipeRight", canShift: true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP,
                        new SupportedGamepadButton(DTLocalization.GetString(11260), "IcoTwoSwipeUp", canShift: true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN,
                        new SupportedGamepadButton(DTLocalization.GetString(11261), "IcoTwoSwipeDown", canShift: true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT,
                        new SupportedGamepadButton(DTLocalization.GetString(11262), "IcoTwoSwipeLeft", canShift: true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT,
                        new SupportedGamepadButton(DTLocalization.GetString(11263), "IcoTwoSwipeRight", canShift: true)
                    },
                    {
                        GamepadButton.BTN_TRACKPAD_1_UP,
                        new SupportedGamepadButton(DTLocalization.GetString(11690), "IcoDSTouchLeftTop", realButton: new RealButton(GamepadButton.BTN_TRACKPAD_1_UP, true))
                    },
                    {
                        GamepadButton.BTN_TRACKPAD_1_DOWN,
                        new SupportedGamepadButton(DTLocalization.GetString(11696), "IcoDSTouchRightBottom", realButton: new RealButton(GamepadButton.BTN_TRACKPAD_1_DOWN, true))
                    },
                    {
                        GamepadButton.BTN_TRACKPAD_1_LEFT,
                        new SupportedGamepadButton(DTLocalization.GetString(11694), "IcoDSTouchLeftBottom", realButton: new RealButton(GamepadButton.BTN_TRACKPAD_1_LEFT, true))
                    },
                    {
                        GamepadButton.BTN_TRACKPAD_1_RIGHT,
                        new SupportedGamepadButton(DTLocalization.GetString(11692), "IcoDSTouchRightTop", realButton: new RealButton(GamepadButton.BTN_TRACKPAD_1_RIGHT, true))
                    },
                    {
                        GamepadButton.BTN_TRACKPAD_1_CLICK,
                        new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoDSTouchClick")
                    },
                    {
                        GamepadButton.BTN_TRACKPAD_1_TAP,
                        new SupportedGamepadButton(DTLocalization.GetString(12375), "IcoTapCenter")
                    },
                    {
                        GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP,
                        new SupportedGamepadButton(iconVal: "DS4TouchPadUp", canShift: true)
                    },
                    {
                        GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN,
                        new SupportedGamepadButton(iconVal: "DS4TouchPadDown", canShift: true)
                    },
                    {
                        GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT,
                        new SupportedGamepadButton(iconVal: "DS4TouchPadLeft", canShift: true)
                    },
                    {
                        GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT,
                        new SupportedGamepadButton(iconVal: "DS4TouchPadRight", canShift: true)
                    },
                }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).Union(new Gyro().Buttons);

                // Union drops a pair only when both its key and its value equal an earlier pair.
                // So a GamepadButton that appears in two sources with values that do not compare
                // equal passes through twice, and ToDictionary then throws ArgumentException. The
                // literal, LeftStick, RightStick and Gyro sets therefore must not share keys.
                // Union yields literal entries first, then the LeftStick, RightStick and Gyro
                // entries in that order. Within the literal, the four BTN_TRACKPAD_1 direction
                // entries attach a RealButton naming their own key, and the virtual touchpad
                // entries pass only an icon with no label.
                return init.ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}
