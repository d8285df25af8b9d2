/*
 * Describes a second model beside the control pad class for the shared gamepad base type: identity
 * constants, icon and image names, a false IsBackVisible and the button map. The Buttons getter
 * lists touchpad gestures, four trackpad directions tied to RealButton objects, trackpad click and
 * tap, and four virtual touchpad directions. It then appends the Gyro entries and builds a new
 * dictionary on each read.
 */
using JalraLia.NET.Common.Localization;
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Keeps no state, and unlike the control pad class it does not override IsBackSideButton, so
    /// the base class result applies.
    /// </summary>
    internal class EngineController_Touchpad : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType
        {
            get
            {
                return ControllerTypeEnum.EngineController_Touchpad;
            }
        }

        public override uint ServiceControllerType
        {
            get
            {
                // Same 0xFFFFFFF constant as the control pad class, so only ControllerType
                // distinguishes the two models.
                return 0xFFFFFFF;
            }
        }

        public override string Icon { get { return "MiniEngineControllerTouchpad"; } }

        public override string IconBT { get { return null; } }

        public override string Image { get { return "EngineControllerTouchpad"; } }

        /// <summary>
        /// Overrides the base value with false, while the control pad class leaves the base value
        /// in place.
        /// </summary>
        public override bool IsBackVisible
        {
            get
            {
                return false;
            }
        }

        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // Each read builds new objects, including a new Gyro, so the caller gets its own copy
            // and can change it without affecting later reads.
            get
            {
                // Gesture entries pass null as the third argument and true as the fourth. The
                // virtual touchpad entries do the same and also have a null label, so only their
                // icon name identifies them. The four trackpad directions pass false and a
                // RealButton built from the same key they are stored under, while click and tap
                // use the two-argument form. Labels are fetched from DTLocalization by numeric id
                // every time the getter runs.
                var allButtons = new Dictionary<GamepadButton, SupportedGamepadButton>() {
                    { GamepadButton.BTN_TOUCHPAD_TAP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11250), "IcoTapLeft", null, true) },
                    { GamepadButton.BTN_TOUCHPAD_TAP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11251), "IcoTapRight", null, true) },
                    { GamepadButton.BTN_TOUCHPAD_TAP_CENTER, new SupportedGamepadButton(DTLocalization.GetString(11252), "IcoTapCenter", null, true) },
                    { GamepadButton.BTN_TOUCHPAD_MULTI_TAP, new SupportedGamepadButton(DTLocalization.GetString(11253), "IcoTapDouble", null, true) },
                    { GamepadButton.BTN_TOUCHPAD_ZOOM_IN, new SupportedGamepadButton(DTLocalization.GetString(11254), "IcoZoomIn", null, true) },
                    { GamepadButton.BTN_TOUCHPAD_ZOOM_OUT, new SupportedGamepadButton(DTLocalization.GetString(11255), "IcoZoomOut", null, true) },

                    { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP, new SupportedGamepadButton(DTLocalization.GetString(11256), "IcoSwipeUp", null, true) },
                    { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11257), "IcoSwipeDown", null, true) },
                    { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11258), "IcoSwipeLeft", null, true) },
                    { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11259), "IcoSwipeRight", null, true) },

                    { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP, new SupportedGamepadButton(DTLocalization.GetString(11260), "IcoTwoSwipeUp", null, true) },
                    { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11261), "IcoTwoSwipeDown", null, true) },
                    { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11262), "IcoTwoSwipeLeft", null, true) },
                    { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11263), "IcoTwoSwipeRight", null, true) },

                    { GamepadButton.BTN_TRACKPAD_1_UP, new SupportedGamepadButton(DTLocalization.GetString(11690), "IcoECTBtnTouchLeftTop", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_UP)) },
                    { GamepadButton.BTN_TRACKPAD_1_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11696), "IcoECTBtnTouchRightBottom", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_DOWN)) },
                    { GamepadButton.BTN_TRACKPAD_1_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11694), "IcoECTBtnTouchLeftBottom", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_LEFT)) },
                    { GamepadButton.BTN_TRACKPAD_1_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11692), "IcoECTBtnTouchRightTop", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_RIGHT)) },
                    { GamepadButton.BTN_TRACKPAD_1_CLICK, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoECTBtnTouchClick") },
                    { GamepadButton.BTN_TRACKPAD_1_TAP, new SupportedGamepadButton(DTLocalization.GetString(12375), "IcoECTBtnTouchTap") },


                    { GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP, new SupportedGamepadButton(null, "DS4TouchPadUp", null, true) },
                    { GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN, new SupportedGamepadButton(null, "DS4TouchPadDown", null, true) },
                    { GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT, new SupportedGamepadButton(null, "DS4TouchPadLeft", null, true) },
                    { GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT, new SupportedGamepadButton(null, "DS4TouchPadRight", null, true) },
                }.Union((new Gyro()).Buttons);

                // Union removes only fully equal pairs, so a Gyro key that repeats one listed
                // above with a non-equal entry makes ToDictionary throw ArgumentException.
                return allButtons.ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}
