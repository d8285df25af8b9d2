/*
 * Describes one gamepad model to the shared controller-support code by overriding SupportedGamepad
 * members with fixed values: its enum type, a numeric service type, and icon and image resource
 * keys, with no Bluetooth icon and no back view. The Buttons property does the real work. Each
 * read builds a fresh map from GamepadButton to display metadata for the face, shoulder, menu,
 * D-pad, trigger, trigger-zone, touchpad-gesture, trackpad and virtual-touchpad inputs. It then
 * merges in the button sets exposed by LeftStick, RightStick and Gyro. Display names come from the
 * localization table through GetString, and no state is kept between calls.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using static JalraLia.NET.Common.Localization.DTLocalization;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Every member reports a constant except Buttons, which is rebuilt on each access.
    /// </summary>
    internal class EngineController : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.EngineController;
        /// <summary>
        /// Returned as a fixed unsigned literal that is the same for every instance.
        /// </summary>
        public override uint ServiceControllerType => 268435455u;
        public override string Icon => "MiniEngineControllerGamepad";
        /// <summary>
        /// Callers reading IconBT receive null here rather than a fallback resource name.
        /// </summary>
        public override string IconBT => null;
        public override string Image => "EngineControllerGamepad";
        /// <summary>
        /// Reports that this model has no back view to display.
        /// </summary>
        public override bool IsBackVisible => false;

        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // Every get allocates a new dictionary and new LeftStick, RightStick and Gyro
            // instances. A caller can therefore change the returned map without affecting later
            // reads, but reading the property in a loop repeats the whole construction each time.
            get
            {
                // Each SupportedGamepadButton takes five arguments. The first is a display name:
                // literal letters for the four face buttons, localized strings elsewhere, and null
                // for the virtual touchpad entries. Next come an icon key and a second icon key,
                // which is set only for the trigger-zone entries. Then comes a boolean, true only
                // for the touchpad gesture and virtual touchpad entries. Last is a RealButton, set
                // only for the four trackpad directions, each pointing at its own key with true.
                // Trigger zones share generic icons and differ by side only through the second
                // key; for example, BTN_LEFT_TRIGGER_MED gets UriZoneMed and UriZoneMedLT.
                var combinedDictionary = new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    [GamepadButton.BUTTON_1] = new SupportedGamepadButton("A", "IcoECGBtnA", null, false, null),
                    [GamepadButton.BUTTON_2] = new SupportedGamepadButton("B", "IcoECGBtnB", null, false, null),
                    [GamepadButton.BUTTON_3] = new SupportedGamepadButton("X", "IcoECGBtnX", null, false, null),
                    [GamepadButton.BUTTON_4] = new SupportedGamepadButton("Y", "IcoECGBtnY", null, false, null),
                    [GamepadButton.BUTTON_5] = new SupportedGamepadButton(GetString(11816), "IcoECGBtnLB", null, false, null),
                    [GamepadButton.BUTTON_6] = new SupportedGamepadButton(GetString(11818), "IcoECGBtnRB", null, false, null),
                    [GamepadButton.BUTTON_7] = new SupportedGamepadButton(GetString(11676), "IcoECGBtnSelect", null, false, null),
                    [GamepadButton.BUTTON_8] = new SupportedGamepadButton(GetString(11681), "IcoECGBtnStart", null, false, null),
                    [GamepadButton.BUTTON_9] = new SupportedGamepadButton(GetString(11683), "IcoECGBtnLThumb", null, false, null),
                    [GamepadButton.BUTTON_10] = new SupportedGamepadButton(GetString(11683), "IcoECGBtnRThumb", null, false, null),
                    [GamepadButton.BUTTON_11] = new SupportedGamepadButton(GetString(11684), "IcoECGBtnHome", null, false, null),
                    [GamepadButton.BTN_DPAD_UP] = new SupportedGamepadButton(GetString(11047), "IcoECGBtnUp", null, false, null),
                    [GamepadButton.BTN_DPAD_DOWN] = new SupportedGamepadButton(GetString(11048), "IcoECGBtnDown", null, false, null),
                    [GamepadButton.BTN_DPAD_LEFT] = new SupportedGamepadButton(GetString(11049), "IcoECGBtnLeft", null, false, null),
                    [GamepadButton.BTN_DPAD_RIGHT] = new SupportedGamepadButton(GetString(11050), "IcoECGBtnRight", null, false, null),
                    [GamepadButton.BTN_LEFT_TRIGGER] = new SupportedGamepadButton(GetString(11817), "IcoECGBtnLT", null, false, null),
                    [GamepadButton.BTN_LEFT_TRIGGER_LOW] = new SupportedGamepadButton(GetString(11697), "UriZoneLow", "UriZoneLowLT", false, null),
                    [GamepadButton.BTN_LEFT_TRIGGER_MED] = new SupportedGamepadButton(GetString(11704), "UriZoneMed", "UriZoneMedLT", false, null),
                    [GamepadButton.BTN_LEFT_TRIGGER_HIGH] = new SupportedGamepadButton(GetString(11711), "UriZoneHigh", "UriZoneHighLT", false, null),
                    [GamepadButton.BTN_RIGHT_TRIGGER] = new SupportedGamepadButton(GetString(11819), "IcoECGBtnRT", null, false, null),
                    [GamepadButton.BTN_RIGHT_TRIGGER_LOW] = new SupportedGamepadButton(GetString(11699), "UriZoneLow", "UriZoneLowRT", false, null),
                    [GamepadButton.BTN_RIGHT_TRIGGER_MED] = new SupportedGamepadButton(GetString(11706), "UriZoneMed", "UriZoneMedRT", false, null),
                    [GamepadButton.BTN_RIGHT_TRIGGER_HIGH] = new SupportedGamepadButton(GetString(11713), "UriZoneHigh", "UriZoneHighRT", false, null),
                    [GamepadButton.BTN_TOUCHPAD_TAP_LEFT] = new SupportedGamepadButton(GetString(11250), "IcoTapLeft", null, true, null),
                    [GamepadButton.BTN_TOUCHPAD_TAP_RIGHT] = new SupportedGamepadButton(GetString(11251), "IcoTapRight", null, true, null),
                    [GamepadButton.BTN_TOUCHPAD_TAP_CENTER] = new SupportedGamepadButton(GetString(11252), "IcoTapCenter", null, true, null),
                    [GamepadButton.BTN_TOUCHPAD_MULTI_TAP] = new SupportedGamepadButton(GetString(11253), "IcoTapDouble", null, true, null),
                    [GamepadButton.BTN_TOUCHPAD_ZOOM_IN] = new SupportedGamepadButton(GetString(11254), "IcoZoomIn", null, true, null),
                    [GamepadButton.BTN_TOUCHPAD_ZOOM_OUT] = new SupportedGamepadButton(GetString(11255), "IcoZoomOut", null, true, null),
                    [GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP] = new SupportedGamepadButton(GetString(11256), "IcoSwipeUp", null, true, null),
                    [GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN] = new SupportedGamepadButton(GetString(11257), "IcoSwipeDown", null, true, null),
                    [GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT] = new SupportedGamepadButton(GetString(11258), "IcoSwipeLeft", null, true, null),
                    [GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT] = new SupportedGamepadButton(GetString(11259), "IcoSwipeRight", null, true, null),
                    [GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP] = new SupportedGamepadButton(GetString(11260), "IcoTwoSwipeUp", null, true, null),
                    [GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN] = new SupportedGamepadButton(GetString(11261), "IcoTwoSwipeDown", null, true, null),
                    [GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT] = new SupportedGamepadButton(GetString(11262), "IcoTwoSwipeLeft", null, true, null),
                    [GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT] = new SupportedGamepadButton(GetString(11263), "IcoTwoSwipeRight", null, true, null),
                    [GamepadButton.BTN_TRACKPAD_1_UP] = new SupportedGamepadButton(GetString(11690), "IcoECTBtnTouchLeftTop", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_UP, true)),
                    [GamepadButton.BTN_TRACKPAD_1_DOWN] = new SupportedGamepadButton(GetString(11696), "IcoECTBtnTouchRightBottom", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_DOWN, true)),
                    [GamepadButton.BTN_TRACKPAD_1_LEFT] = new SupportedGamepadButton(GetString(11694), "IcoECTBtnTouchLeftBottom", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_LEFT, true)),
                    [GamepadButton.BTN_TRACKPAD_1_RIGHT] = new SupportedGamepadButton(GetString(11692), "IcoECTBtnTouchRightTop", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_RIGHT, true)),
                    [GamepadButton.BTN_TRACKPAD_1_CLICK] = new SupportedGamepadButton(GetString(11683), "IcoECTBtnTouchClick", null, false, null),
                    [GamepadButton.BTN_TRACKPAD_1_TAP] = new SupportedGamepadButton(GetString(12375), "IcoECTBtnTouchTap", null, false, null),
                    [GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP] = new SupportedGamepadButton(null, "DS4TouchPadUp", null, true, null),
                    [GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN] = new SupportedGamepadButton(null, "DS4TouchPadDown", null, true, null),
                    [GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT] = new SupportedGamepadButton(null, "DS4TouchPadLeft", null, true, null),
                    [GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT] = new SupportedGamepadButton(null, "DS4TouchPadRight", null, true, null)
                }
                .Union(new LeftStick().Buttons)
                .Union(new RightStick().Buttons)
                .Union(new Gyro().Buttons);
                // Union returns a sequence rather than a dictionary, so ToDictionary is needed to
                // match the property type. Union compares whole key-value pairs with default
                // equality, so it drops only pairs that match in both key and value. ToDictionary
                // then throws ArgumentException if any GamepadButton key still appears twice, for
                // example if a stick or gyro group returned a key that is also listed above with a
                // different value object.
                return combinedDictionary.ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}
