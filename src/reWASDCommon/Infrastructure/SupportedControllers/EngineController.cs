/*
 * Defines the controller model reported as ControllerType.EngineController, supplying fixed
 * identifiers, resource names for its icons and picture, and a map from each GamepadButton it
 * exposes to a label and icon. The Buttons getter builds a hand-written table of face buttons,
 * bumpers, menu buttons, D-pad, triggers with three pressure zones each, touchpad gestures,
 * trackpad directions and virtual touchpad directions. It then appends the sets produced by new
 * LeftStick, RightStick and Gyro instances and copies the merged sequence into a fresh Dictionary.
 * Every member overrides SupportedGamepad, so callers reach this data through the base type, and
 * nothing here keeps state between calls.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using JalraLia.NET.Base.Localization;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Only overrides are declared, with no fields or constructor, so each value is either a
    /// constant or rebuilt on access, and any two instances give the same answers.
    /// </summary>
    internal class EngineController : SupportedGamepad
    {
        /// <summary>
        /// Ties this description to the shared ControllerType enum; ServiceControllerType below is
        /// the second identifier for the same model, and the two are read from the same object, so
        /// they must change together.
        /// </summary>
        public override ControllerType ControllerType => ControllerType.EngineController;

        /// <summary>
        /// Returned as a fixed constant rather than read from a device; the literal has seven hex
        /// digits, so the top four bits of the uint are always zero.
        /// </summary>
        public override uint ServiceControllerType => 0xfffffff;

        /// <summary>
        /// Icon and Image are resource names, not paths, resolved by whatever consumes them, so
        /// renaming a resource means changing these literals as well.
        /// </summary>
        public override string Icon => "MiniEngineControllerGamepad";

        /// <summary>
        /// IconBT is null for this model, so any reader of it must handle a missing value rather
        /// than assume every icon string is set.
        /// </summary>
        public override string IconBT => null;

        public override string Image => "EngineControllerGamepad";

        /// <summary>
        /// Fixed to false; no member here reads it, so it only affects code that asks the base
        /// type.
        /// </summary>
        public override bool IsBackVisible => false;

        /// <summary>
        /// Keys not present in this map are simply absent for this model; there is no fallback
        /// entry.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // Rebuilt on every get: the literal, the three helper objects and every
            // DTLocalization.GetString call run again each time, so labels follow the localization
            // state at the moment of the call, and a caller that edits the returned dictionary
            // does not change what the next caller receives.
            get
            {
                // The entries differ only in the arguments passed. Trigger zone entries pass a
                // shared zone icon plus a trigger-specific one, for example UriZoneLow with
                // UriZoneLowLT or UriZoneLowRT. Touchpad gestures and the four virtual touchpad
                // entries pass null and true; the virtual entries also have a null label. The four
                // trackpad directions pass false plus a RealButton built on the same GamepadButton
                // as their key. Because the collection initializer calls Dictionary.Add for each
                // entry, repeating a key inside this literal throws ArgumentException the first
                // time the getter runs. Union then compares whole KeyValuePair values, key and
                // value together, and keeps first-seen order: literal entries, then LeftStick,
                // RightStick and Gyro.
                IEnumerable<KeyValuePair<GamepadButton, SupportedGamepadButton>> buttons =
                    new Dictionary<GamepadButton, SupportedGamepadButton>
                    {
                        {
                            GamepadButton.BUTTON_1,
                            new SupportedGamepadButton("A", "IcoECGBtnA")
                        },
                        {
                            GamepadButton.BUTTON_2,
                            new SupportedGamepadButton("B", "IcoECGBtnB")
                        },
                        {
                            GamepadButton.BUTTON_3,
                            new SupportedGamepadButton("X", "IcoECGBtnX")
                        },
                        {
                            GamepadButton.BUTTON_4,
                            new SupportedGamepadButton("Y", "IcoECGBtnY")
                        },
                        {
                            GamepadButton.BUTTON_5,
                            new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoECGBtnLB")
                        },
                        {
                            GamepadButton.BUTTON_6,
                            new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoECGBtnRB")
                        },
                        {
                            GamepadButton.BUTTON_7,
                            new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoECGBtnSelect")
                        },
                        {
                            GamepadButton.BUTTON_8,
                            new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoECGBtnStart")
                        },
                        {
                            GamepadButton.BUTTON_9,
                            new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoECGBtnLThumb")
                        },
                        {
                            GamepadButton.BUTTON_10,
                            new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoECGBtnRThumb")
                        },
                        {
                            GamepadButton.BUTTON_11,
                            new SupportedGamepadButton(DTLocalization.GetString(11684), "IcoECGBtnHome")
                        },
                        {
                            GamepadButton.BTN_DPAD_UP,
                            new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoECGBtnUp")
                        },
                        {
                            GamepadButton.BTN_DPAD_DOWN,
                            new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoECGBtnDown")
                        },
                        {
                            GamepadButton.BTN_DPAD_LEFT,
                            new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoECGBtnLeft")
                        },
                        {
                            GamepadButton.BTN_DPAD_RIGHT,
                            new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoECGBtnRight")
                        },
                        {
                            GamepadButton.BTN_LEFT_TRIGGER,
                            new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoECGBtnLT")
                        },
                        {
                            GamepadButton.BTN_LEFT_TRIGGER_LOW,
                            new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT")
                        },
                        {
                            GamepadButton.BTN_LEFT_TRIGGER_MED,
                            new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT")
                        },
                        {
                            GamepadButton.BTN_LEFT_TRIGGER_HIGH,
                            new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT")
                        },
                        {
                            GamepadButton.BTN_RIGHT_TRIGGER,
                            new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoECGBtnRT")
                        },
                        {
                            GamepadButton.BTN_RIGHT_TRIGGER_LOW,
                            new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT")
                        },
                        {
                            GamepadButton.BTN_RIGHT_TRIGGER_MED,
                            new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT")
                        },
                        {
                            GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
                            new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT")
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
                            new SupportedGamepadButton(DTLocalization.GetString(11690), "IcoECTBtnTouchLeftTop", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_UP, true))
                        },
                        {
                            GamepadButton.BTN_TRACKPAD_1_DOWN,
                            new SupportedGamepadButton(DTLocalization.GetString(11696), "IcoECTBtnTouchRightBottom", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_DOWN, true))
                        },
                        {
                            GamepadButton.BTN_TRACKPAD_1_LEFT,
                            new SupportedGamepadButton(DTLocalization.GetString(11694), "IcoECTBtnTouchLeftBottom", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_LEFT, true))
                        },
                        {
                            GamepadButton.BTN_TRACKPAD_1_RIGHT,
                            new SupportedGamepadButton(DTLocalization.GetString(11692), "IcoECTBtnTouchRightTop", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_RIGHT, true))
                        },
                        {
                            GamepadButton.BTN_TRACKPAD_1_CLICK,
                            new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoECTBtnTouchClick", null, false)
                        },
                        {
                            GamepadButton.BTN_TRACKPAD_1_TAP,
                            new SupportedGamepadButton(DTLocalization.GetString(12375), "IcoECTBtnTouchTap", null, false)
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

                // ToDictionary turns the merged sequence back into a Dictionary. Union drops a
                // pair only when both key and value compare equal, so a key shared between the
                // literal and LeftStick, RightStick or Gyro with a value that does not compare
                // equal reaches this line twice and makes it throw ArgumentException. For example,
                // if Gyro().Buttons held BUTTON_1 with its own SupportedGamepadButton, both pairs
                // would survive Union and this call would fail on the second one, so each helper
                // set must use keys not found in the literal or in the other helpers.
                return buttons.ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}
