/*
 * Describes a USB DualShock 4 style gamepad to the shared controller model by overriding
 * SupportedGamepad members: a controller type value, two icon resource names and a button table.
 * The table pairs each GamepadButton with a SupportedGamepadButton built from a label, an icon
 * resource name, an optional second resource name and a flag. Face, shoulder, stick-click, PS,
 * D-pad, trigger, trigger-zone, touchpad gesture, trackpad and virtual touchpad entries are listed
 * inline. Stick and gyro entries come from the LeftStick, RightStick and Gyro group classes and
 * are merged in. No state is kept between calls, and every property value is computed each time it
 * is read.
 */
namespace reWASDCommon.SupportedControllers
{
    using JalraLia.NET.Common.Localization;
    using reWASDCommon.Enums;
    using reWASDCommon.SupportedControllers.Base;
    using reWASDCommon.SupportedControllers.Groups;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Declares only overrides, so every member it does not override, and the way these values are
    /// consumed, comes from SupportedGamepad.
    /// </summary>
    internal class SonyDualshock4USB : SupportedGamepad
    {
        /// <summary>
        /// Fixed to the SonyDualshock4USB enum member, which is the value that distinguishes this
        /// description from other SupportedGamepad subclasses.
        /// </summary>
        public override ControllerTypeEnum ControllerType
        {
            get
            {
                return ControllerTypeEnum.SonyDualshock4USB;
            }
        }

        /// <summary>
        /// Icon and IconBT are plain resource name strings that differ only by the Bluetooth
        /// suffix, so a misspelt name is not caught at compile time.
        /// </summary>
        public override string Icon
        {
            get
            {
                return "MiniGamepadDS4";
            }
        }

        /// <summary>
        /// Bluetooth counterpart of Icon, also a fixed literal with no per-connection logic in this
        /// class.
        /// </summary>
        public override string IconBT
        {
            get
            {
                return "MiniGamepadDS4Bluetooth";
            }
        }

        /// <summary>
        /// Builds the whole table again on every read, so DTLocalization.GetString runs each time
        /// and labels follow whatever language is active at the moment of the call. Repeated reads
        /// each pay for the full construction. The top-level dictionary is always new, so entries a
        /// caller adds or removes are not seen by later reads.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // A duplicate key inside the collection initializer makes Dictionary.Add throw
            // ArgumentException here, before any merging, so each GamepadButton may appear only
            // once in the literal.
            get
            {
                // Labels are either localized through numeric DTLocalization keys or literal
                // strings such as L1, R3 and PS that are not translated, and the four virtual
                // touchpad entries pass a null label. The trigger zone entries share one icon per
                // zone and add a side-specific second name: for example, LOW uses UriZoneLow with
                // UriZoneLowLT on the left and UriZoneLowRT on the right. The last argument is
                // true only for the BTN_TOUCHPAD gesture entries and the virtual touchpad entries;
                // trackpad entries pass false. Union yields this literal's pairs first, then
                // LeftStick, RightStick and Gyro pairs in that order.
                var source = new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    {
                        GamepadButton.BUTTON_1,
                        new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross", null, false)
                    },
                    {
                        GamepadButton.BUTTON_2,
                        new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle", null, false)
                    },
                    {
                        GamepadButton.BUTTON_3,
                        new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare", null, false)
                    },
                    {
                        GamepadButton.BUTTON_4,
                        new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle", null, false)
                    },
                    {
                        GamepadButton.BUTTON_5,
                        new SupportedGamepadButton("L1", "IcoDSBtnL1", null, false)
                    },
                    {
                        GamepadButton.BUTTON_6,
                        new SupportedGamepadButton("R1", "IcoDSBtnR1", null, false)
                    },
                    {
                        GamepadButton.BUTTON_7,
                        new SupportedGamepadButton(DTLocalization.GetString(11677), "IcoDSBtnShare", null, false)
                    },
                    {
                        GamepadButton.BUTTON_8,
                        new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoDSBtnOptions", null, false)
                    },
                    {
                        GamepadButton.BUTTON_9,
                        new SupportedGamepadButton("L3", "IcoDSBtnL3", null, false)
                    },
                    {
                        GamepadButton.BUTTON_10,
                        new SupportedGamepadButton("R3", "IcoDSBtnR3", null, false)
                    },
                    {
                        GamepadButton.BUTTON_11,
                        new SupportedGamepadButton("PS", "IcoPSButton", null, false)
                    },
                    {
                        GamepadButton.BTN_DPAD_UP,
                        new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp", null, false)
                    },
                    {
                        GamepadButton.BTN_DPAD_DOWN,
                        new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown", null, false)
                    },
                    {
                        GamepadButton.BTN_DPAD_LEFT,
                        new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft", null, false)
                    },
                    {
                        GamepadButton.BTN_DPAD_RIGHT,
                        new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight", null, false)
                    },
                    {
                        GamepadButton.BTN_LEFT_TRIGGER,
                        new SupportedGamepadButton("L2", "IcoDSBtnL2", null, false)
                    },
                    {
                        GamepadButton.BTN_LEFT_TRIGGER_LOW,
                        new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT", false)
                    },
                    {
                        GamepadButton.BTN_LEFT_TRIGGER_MED,
                        new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT", false)
                    },
                    {
                        GamepadButton.BTN_LEFT_TRIGGER_HIGH,
                        new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT", false)
                    },
                    {
                        GamepadButton.BTN_RIGHT_TRIGGER,
                        new SupportedGamepadButton("R2", "IcoDSBtnR2", null, false)
                    },
                    {
                        GamepadButton.BTN_RIGHT_TRIGGER_LOW,
                        new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT", false)
                    },
                    {
                        GamepadButton.BTN_RIGHT_TRIGGER_MED,
                        new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT", false)
                    },
                    {
                        GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
                        new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT", false)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_TAP_LEFT,
                        new SupportedGamepadButton(DTLocalization.GetString(11250), "IcoTapLeft", null, true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_TAP_RIGHT,
                        new SupportedGamepadButton(DTLocalization.GetString(11251), "IcoTapRight", null, true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_TAP_CENTER,
                        new SupportedGamepadButton(DTLocalization.GetString(11252), "IcoTapCenter", null, true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_MULTI_TAP,
                        new SupportedGamepadButton(DTLocalization.GetString(11253), "IcoTapDouble", null, true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_ZOOM_IN,
                        new SupportedGamepadButton(DTLocalization.GetString(11254), "IcoZoomIn", null, true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_ZOOM_OUT,
                        new SupportedGamepadButton(DTLocalization.GetString(11255), "IcoZoomOut", null, true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP,
                        new SupportedGamepadButton(DTLocalization.GetString(11256), "IcoSwipeUp", null, true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN,
                        new SupportedGamepadButton(DTLocalization.GetString(11257), "IcoSwipeDown", null, true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT,
                        new SupportedGamepadButton(DTLocalization.GetString(11258), "IcoSwipeLeft", null, true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT,
                        new SupportedGamepadButton(DTLocalization.GetString(11259), "IcoSwipeRight", null, true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP,
                        new SupportedGamepadButton(DTLocalization.GetString(11260), "IcoTwoSwipeUp", null, true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN,
                        new SupportedGamepadButton(DTLocalization.GetString(11261), "IcoTwoSwipeDown", null, true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT,
                        new SupportedGamepadButton(DTLocalization.GetString(11262), "IcoTwoSwipeLeft", null, true)
                    },
                    {
                        GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT,
                        new SupportedGamepadButton(DTLocalization.GetString(11263), "IcoTwoSwipeRight", null, true)
                    },
                    {
                        GamepadButton.BTN_TRACKPAD_1_UP,
                        new SupportedGamepadButton(DTLocalization.GetString(11690), "IcoDSTouchLeftTop", null, false)
                    },
                    {
                        GamepadButton.BTN_TRACKPAD_1_DOWN,
                        new SupportedGamepadButton(DTLocalization.GetString(11696), "IcoDSTouchRightBottom", null, false)
                    },
                    {
                        GamepadButton.BTN_TRACKPAD_1_LEFT,
                        new SupportedGamepadButton(DTLocalization.GetString(11694), "IcoDSTouchLeftBottom", null, false)
                    },
                    {
                        GamepadButton.BTN_TRACKPAD_1_RIGHT,
                        new SupportedGamepadButton(DTLocalization.GetString(11692), "IcoDSTouchRightTop", null, false)
                    },
                    {
                        GamepadButton.BTN_TRACKPAD_1_CLICK,
                        new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoDSTouchClick", null, false)
                    },
                    {
                        GamepadButton.BTN_TRACKPAD_1_TAP,
                        new SupportedGamepadButton(DTLocalization.GetString(12375), "IcoTapCenter", null, false)
                    },
                    {
                        GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP,
                        new SupportedGamepadButton(null, "DS4TouchPadUp", null, true)
                    },
                    {
                        GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN,
                        new SupportedGamepadButton(null, "DS4TouchPadDown", null, true)
                    },
                    {
                        GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT,
                        new SupportedGamepadButton(null, "DS4TouchPadLeft", null, true)
                    },
                    {
                        GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT,
                        new SupportedGamepadButton(null, "DS4TouchPadRight", null, true)
                    }
                }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).Union(new Gyro().Buttons);
                // Union drops only pairs equal to one already yielded, comparing both key and
                // value. If the same GamepadButton arrives from two sources with values that do
                // not compare equal, both pairs survive and ToDictionary throws ArgumentException,
                // so the group classes must not reuse a key listed above. Union is lazy, so the
                // group Buttons getters are enumerated here rather than on the line before.
                return source.ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}
