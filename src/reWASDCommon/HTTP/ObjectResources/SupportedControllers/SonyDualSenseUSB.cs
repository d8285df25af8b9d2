/*
 * Describes the USB-connected DualSense gamepad to the supported-controllers resource layer as a
 * fixed controller type, two icon keys and a button table. The button table is the only computed
 * member. Each read builds the device's own face, shoulder, D-pad, trigger-zone, touchpad and
 * trackpad entries. It then merges in the buttons reported by the left-stick, right-stick and gyro
 * groups and returns the result as one dictionary. Nothing is cached or shared between reads, so
 * callers can read members in any order but get new objects every time.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Inherits the base gamepad contract and overrides only identity, icons and buttons, so any
    /// other behaviour comes from the base class.
    /// </summary>
    class SonyDualSenseUSB : SupportedGamepad
    {
        /// <summary>
        /// Enum value that ties this description to the USB DualSense; it must stay unique among
        /// supported gamepads for a type lookup to resolve to this class.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SonyDualSenseUSB;

        /// <summary>
        /// Resource key for the small gamepad picture used for the wired connection.
        /// </summary>
        public override string Icon => "MiniGamepadDualSense";

        /// <summary>
        /// Alternate resource key for the same device when shown as connected over Bluetooth, even
        /// though the class itself is the USB variant.
        /// </summary>
        public override string IconBT => "MiniGamepadDualSenseBluetooth";
        /// <summary>
        /// Maps each supported button id to its display name and icon keys. Reading it twice yields
        /// two independent dictionaries, so edits to a returned dictionary never affect later
        /// reads.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // Rebuilds everything on every call, including localized strings, so a language change
            // is reflected on the next read.
            get
            {
                // Entries vary in shape. Stick-style labels such as L1 or R3 are literals, while
                // other labels come from localized string ids. Trigger zones pass a third icon
                // key. Touchpad gestures and virtual touchpad directions pass null for it and true
                // for the fourth argument, and the virtual directions have no label at all.
                // BUTTON_12 is not listed, so the ids jump from 11 to 13. Each trackpad direction
                // carries a RealButton built from its own id twice.
                var btns = new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    {GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross")},
                    {GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle")},
                    {GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare")},
                    {GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle")},
                    {GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1")},
                    {GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1")},
                    {GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(12094), "IcoDS5BtnCreate")},
                    {GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoDS5BtnOptions")},
                    {GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3")},
                    {GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3")},
                    {GamepadButton.BUTTON_11, new SupportedGamepadButton("PS", "IcoDS5BtnButton")},
                    {GamepadButton.BUTTON_13, new SupportedGamepadButton(DTLocalization.GetString(12078), "IcoDS5BtnMic")},


                    {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp")},
                    {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown")},
                    {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft")},
                    {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight")},

                    {GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2")},
                    {GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT")},
                    {GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT")},
                    {GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT")},
                    {GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoDSBtnR2")},
                    {GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT")},
                    {GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT")},
                    {GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT")},


                    {GamepadButton.BTN_TOUCHPAD_TAP_LEFT,  new SupportedGamepadButton(DTLocalization.GetString(11250), "IcoTapLeft", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_TAP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11251), "IcoTapRight", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_TAP_CENTER, new SupportedGamepadButton(DTLocalization.GetString(11252), "IcoTapCenter", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_MULTI_TAP, new SupportedGamepadButton(DTLocalization.GetString(11253), "IcoTapDouble", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_ZOOM_IN, new SupportedGamepadButton(DTLocalization.GetString(11254), "IcoZoomIn", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_ZOOM_OUT, new SupportedGamepadButton(DTLocalization.GetString(11255), "IcoZoomOut", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP, new SupportedGamepadButton(DTLocalization.GetString(11256), "IcoSwipeUp", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11257), "IcoSwipeDown", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11258), "IcoSwipeLeft", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11259), "IcoSwipeRight", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP, new SupportedGamepadButton(DTLocalization.GetString(11260), "IcoTwoSwipeUp", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11261), "IcoTwoSwipeDown", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11262), "IcoTwoSwipeLeft", null, true)},
                    {GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11263), "IcoTwoSwipeRight", null, true)},

                    {GamepadButton.BTN_TRACKPAD_1_UP, new SupportedGamepadButton(DTLocalization.GetString(11690), "IcoDSTouchLeftTop", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_UP, GamepadButton.BTN_TRACKPAD_1_UP, true))},
                    {GamepadButton.BTN_TRACKPAD_1_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11696), "IcoDSTouchRightBottom", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_DOWN, GamepadButton.BTN_TRACKPAD_1_DOWN, true))},
                    {GamepadButton.BTN_TRACKPAD_1_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11694), "IcoDSTouchLeftBottom", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_LEFT, GamepadButton.BTN_TRACKPAD_1_LEFT, true))},
                    {GamepadButton.BTN_TRACKPAD_1_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11692), "IcoDSTouchRightTop", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_RIGHT, GamepadButton.BTN_TRACKPAD_1_RIGHT, true))},
                    {GamepadButton.BTN_TRACKPAD_1_CLICK, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoDSTouchClick")},
                    {GamepadButton.BTN_TRACKPAD_1_TAP, new SupportedGamepadButton(DTLocalization.GetString(12375), "IcoTapCenter")},
                    {GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP, new SupportedGamepadButton(null, "DS4TouchPadUp", null, true)},
                    {GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN, new SupportedGamepadButton(null, "DS4TouchPadDown", null, true)},
                    {GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT, new SupportedGamepadButton(null, "DS4TouchPadLeft", null, true)},
                    {GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT, new SupportedGamepadButton(null, "DS4TouchPadRight", null, true)},
                };
                // The local entries come first, so for duplicate pairs Union keeps the local copy.
                // LeftStick is the aliased type from the Infrastructure groups namespace, while
                // RightStick and Gyro resolve through the imported HTTP groups namespace. Union
                // removes only pairs that compare equal as whole key/value pairs. A key that two
                // sources supply with values that do not compare equal therefore survives twice.
                var allButtons = btns
                    .Union(new LeftStick().Buttons)
                    .Union(new RightStick().Buttons)
                    .Union(new Gyro().Buttons);
                // ToDictionary throws ArgumentException if the merged sequence still holds the
                // same key twice, so a stick or gyro group must not reuse an id listed above
                // unless its value compares equal.
                return allButtons.ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}
