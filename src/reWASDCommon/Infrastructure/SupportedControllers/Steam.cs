/*
 * Defines the Steam controller's profile as a subclass of the shared gamepad base, which reads its
 * type codes, icon names, picture name and button table through overridden members. Most of the
 * work is in Buttons. It builds a dictionary of this controller's own controls: face and shoulder
 * buttons, two back paddles, triggers with low, medium, high and full-pull zones, touch gestures,
 * and both trackpads. It then merges in the entries supplied by LeftStick and Gyro. Labels come
 * either from DTLocalization lookups or from fixed strings.
 */
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;
using reWASDProtocol.Infrastructure.Enums;

#nullable enable

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Holds no state of its own. Every member either returns a constant or builds its value from
    /// constants and the LeftStick and Gyro helpers, so any number of instances describe the same
    /// controller. Being internal, it is reached only from inside this assembly, through the
    /// SupportedGamepad members it overrides.
    /// </summary>
    internal class Steam : Base.SupportedGamepad
    {
        /// <summary>
        /// Expression-bodied, so every read returns the same enum value. This value is what ties
        /// this profile to ControllerType.Steam wherever the base type's ControllerType is
        /// compared.
        /// </summary>
        public override ControllerType ControllerType => ControllerType.Steam;
        /// <summary>
        /// A fixed numeric code returned on every read. It is kept apart from ControllerType, so
        /// changing one does not change the other. Any code that matches controllers by this number
        /// expects exactly this value.
        /// </summary>
        public override uint ServiceControllerType => 140;
        /// <summary>
        /// Initialized once per instance from a string literal, unlike Buttons, which is rebuilt on
        /// each read. It is the name of a resource, not a path; the Bluetooth variant comes from
        /// IconBT.
        /// </summary>
        public override string Icon { get; } = "MiniGamepadSteam";
        /// <summary>
        /// Mirrors Icon with a separate resource name, so the base type can pick a different mini
        /// icon for the Bluetooth connection.
        /// </summary>
        public override string IconBT { get; } = "MiniGamepadSteamBluetooth";
        /// <summary>
        /// Resource name of the full controller picture, set once per instance like the icon
        /// properties.
        /// </summary>
        public override string Image { get; } = "GamepadSteam";
        /// <summary>
        /// Expression-bodied, so each read builds a new dictionary and calls
        /// DTLocalization.GetString again for every entry. Keys must be unique across this list,
        /// LeftStick().Buttons and Gyro().Buttons: Union removes only pairs that compare equal, and
        /// ToDictionary throws ArgumentException on a repeated key. Trigger zones pass a third
        /// side-specific icon such as UriZoneLowLT, while touch gestures pass true with a null
        /// third icon. Left trackpad directions link to D-pad buttons and right ones to right-stick
        /// directions, right click links to BUTTON_10, diagonals get no RealButton, and both pads
        /// reuse the same diagonal labels.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {
            {
                GamepadButton.BUTTON_1,
                new SupportedGamepadButton("A", "IcoXbBtnA")
            },
            {
                GamepadButton.BUTTON_2,
                new SupportedGamepadButton("B", "IcoXbBtnB")
            },
            {
                GamepadButton.BUTTON_3,
                new SupportedGamepadButton("X", "IcoXbBtnX")
            },
            {
                GamepadButton.BUTTON_4,
                new SupportedGamepadButton("Y", "IcoXbBtnY")
            },
            {
                GamepadButton.BUTTON_5,
                new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoSBtnLB")
            },
            {
                GamepadButton.BUTTON_6,
                new SupportedGamepadButton(DTLocalization.GetString(11818), "IcoSBtnRB")
            },
            {
                GamepadButton.BUTTON_7,
                new SupportedGamepadButton(DTLocalization.GetString(11675), "IcoSBtnBack")
            },
            {
                GamepadButton.BUTTON_8,
                new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoSBtnStart")
            },
            {
                GamepadButton.BUTTON_9,
                new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoXBLThumb")
            },
            {
                GamepadButton.BUTTON_11,
                new SupportedGamepadButton("Steam", "IcoSBtnSteam")
            },
            {
                GamepadButton.BTN_LEFT_LOWER_PADDLE,
                new SupportedGamepadButton(DTLocalization.GetString(11939), "IcoSRPaddle")
            },
            {
                GamepadButton.BTN_RIGHT_LOWER_PADDLE,
                new SupportedGamepadButton(DTLocalization.GetString(11940), "IcoSLPaddle")
            },
            {
                GamepadButton.BTN_LEFT_TRIGGER,
                new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoSBtnLT")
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
                new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoSBtnRT")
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
                new SupportedGamepadButton("Button 77", "IcoTapLeft", null, true)
            },
            {
                GamepadButton.BTN_TOUCHPAD_TAP_RIGHT,
                new SupportedGamepadButton("Button 78", "IcoTapRight", null, true)
            },
            {
                GamepadButton.BTN_TOUCHPAD_TAP_CENTER,
                new SupportedGamepadButton("Button 79", "IcoTapCenter", null, true)
            },
            {
                GamepadButton.BTN_TOUCHPAD_MULTI_TAP,
                new SupportedGamepadButton("Button 80", "IcoTapDouble", null, true)
            },
            {
                GamepadButton.BTN_TOUCHPAD_ZOOM_IN,
                new SupportedGamepadButton("Button 81", "IcoZoomIn", null, true)
            },
            {
                GamepadButton.BTN_TOUCHPAD_ZOOM_OUT,
                new SupportedGamepadButton("Button 82", "IcoZoomOut", null, true)
            },
            {
                GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP,
                new SupportedGamepadButton("Button 83", "IcoSwipeUp", null, true)
            },
            {
                GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN,
                new SupportedGamepadButton("Button 84", "IcoSwipeDown", null, true)
            },
            {
                GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT,
                new SupportedGamepadButton("Button 85", "IcoSwipeLeft", null, true)
            },
            {
                GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT,
                new SupportedGamepadButton("Button 86", "IcoSwipeRight", null, true)
            },
            {
                GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP,
                new SupportedGamepadButton("Button 87", "IcoTwoSwipeUp", null, true)
            },
            {
                GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN,
                new SupportedGamepadButton("Button 88", "IcoTwoSwipeDown", null, true)
            },
            {
                GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT,
                new SupportedGamepadButton("Button 89", "IcoTwoSwipeLeft", null, true)
            },
            {
                GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT,
                new SupportedGamepadButton("Button 90", "IcoTwoSwipeRight", null, true)
            },
            {
                GamepadButton.BTN_TRACKPAD_1_UP,
                new SupportedGamepadButton(DTLocalization.GetString(11927), "IcoSTrackPadUpL", null, false, new RealButton(null, GamepadButton.BTN_DPAD_UP))
            },
            {
                GamepadButton.BTN_TRACKPAD_1_DOWN,
                new SupportedGamepadButton(DTLocalization.GetString(11928), "IcoSTrackPadDownL", null, false, new RealButton(null, GamepadButton.BTN_DPAD_DOWN))
            },
            {
                GamepadButton.BTN_TRACKPAD_1_LEFT,
                new SupportedGamepadButton(DTLocalization.GetString(11929), "IcoSTrackPadLeftL", null, false, new RealButton(null, GamepadButton.BTN_DPAD_LEFT))
            },
            {
                GamepadButton.BTN_TRACKPAD_1_RIGHT,
                new SupportedGamepadButton(DTLocalization.GetString(11930), "IcoSTrackPadRightL", null, false, new RealButton(null, GamepadButton.BTN_DPAD_RIGHT))
            },
            {
                GamepadButton.BTN_TRACKPAD_1_UP_LEFT,
                new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSTrackPadUp-LeftL")
            },
            {
                GamepadButton.BTN_TRACKPAD_1_UP_RIGHT,
                new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSTrackPadUp-RightL")
            },
            {
                GamepadButton.BTN_TRACKPAD_1_DOWN_LEFT,
                new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSTrackPadDown-LeftL")
            },
            {
                GamepadButton.BTN_TRACKPAD_1_DOWN_RIGHT,
                new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSTrackPadDown-RightL")
            },
            {
                GamepadButton.BTN_TRACKPAD_1_CLICK,
                new SupportedGamepadButton(DTLocalization.GetString(11931), "IcoSTrackPadClickL", null, false, new RealButton(null))
            },
            {
                GamepadButton.BTN_TRACKPAD_1_TAP,
                new SupportedGamepadButton(DTLocalization.GetString(11932), "IcoSTrackPadTapL", null, false, new RealButton(null))
            },
            {
                GamepadButton.BTN_TRACKPAD_2_UP,
                new SupportedGamepadButton(DTLocalization.GetString(11933), "IcoSTrackPadUpR", null, false, new RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_UP))
            },
            {
                GamepadButton.BTN_TRACKPAD_2_DOWN,
                new SupportedGamepadButton(DTLocalization.GetString(11934), "IcoSTrackPadDownR", null, false, new RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN))
            },
            {
                GamepadButton.BTN_TRACKPAD_2_LEFT,
                new SupportedGamepadButton(DTLocalization.GetString(11935), "IcoSTrackPadLeftR", null, false, new RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT))
            },
            {
                GamepadButton.BTN_TRACKPAD_2_RIGHT,
                new SupportedGamepadButton(DTLocalization.GetString(11936), "IcoSTrackPadRightR", null, false, new RealButton(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT))
            },
            {
                GamepadButton.BTN_TRACKPAD_2_UP_LEFT,
                new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSTrackPadUp-LeftR")
            },
            {
                GamepadButton.BTN_TRACKPAD_2_UP_RIGHT,
                new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSTrackPadUp-RightR")
            },
            {
                GamepadButton.BTN_TRACKPAD_2_DOWN_LEFT,
                new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSTrackPadDown-LeftR")
            },
            {
                GamepadButton.BTN_TRACKPAD_2_DOWN_RIGHT,
                new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSTrackPadDown-RightR")
            },
            {
                GamepadButton.BTN_TRACKPAD_2_CLICK,
                new SupportedGamepadButton(DTLocalization.GetString(11937), "IcoSTrackPadClickR", null, false, new RealButton(GamepadButton.BUTTON_10))
            },
            {
                GamepadButton.BTN_TRACKPAD_2_TAP,
                new SupportedGamepadButton(DTLocalization.GetString(11938), "IcoSTrackPadTapR", null, false, new RealButton(null))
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
            },
            {
                GamepadButton.BTN_LEFT_TRIGGER_FULL_PULL,
                new SupportedGamepadButton(DTLocalization.GetString(11957), "UriTriggerFullL")
            },
            {
                GamepadButton.BTN_RIGHT_TRIGGER_FULL_PULL,
                new SupportedGamepadButton(DTLocalization.GetString(11958), "UriTriggerFullR")
            }
        }.Union(new LeftStick().Buttons).Union(new Gyro().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}
