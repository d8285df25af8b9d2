/*
 * Supplies one controller's description to the supported-controller model: its type tag, icon
 * names for wired and Bluetooth connections, and a map from each GamepadButton to the label and
 * icon that stand for it. The map is built anew on every read of Buttons. It combines the entries
 * listed here with the button sets of the left stick, right stick and gyro groups. Labels come
 * partly from DTLocalization string ids and partly from fixed text such as "L1" or "PS". The
 * localized labels therefore reflect whatever language is active at the moment Buttons is read,
 * while the fixed ones never change.
 */
using JalraLia.NET.Common.Localization;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using VirtualToReal = reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Holds no fields and only overrides members of SupportedGamepad, so every instance returns
    /// the same values. The button table covers the face and system buttons BUTTON_1 to BUTTON_11,
    /// the D-pad, each trigger with low, medium and high zone entries, touchpad taps, zoom and
    /// swipes, the first trackpad's directions, click and tap, and four virtual touchpad
    /// directions.
    /// </summary>
    internal class EngineController : SupportedGamepad
    {
        /// <summary>
        /// The enum value this description answers for; it is the only member here that ties the
        /// class to a controller type.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.EngineController;
        /// <summary>
        /// Returns a constant resource name and loads nothing, so a wrong name only shows up where
        /// the icon is looked up.
        /// </summary>
        public override string Icon => "MiniGamepadDS4";
        /// <summary>
        /// Written as its own literal, so changing Icon does not change it. SwitchOnlineN64 differs
        /// here because it derives its Bluetooth name from Icon.
        /// </summary>
        public override string IconBT => "MiniGamepadDS4Bluetooth";
        /// <summary>
        /// As an expression body, every read allocates a new dictionary, new button objects and new
        /// group objects, and calls GetString again, so two reads never return the same instance.
        /// The initializer adds each entry in turn, and a repeated key in the list throws
        /// ArgumentException. Union drops only pairs that compare equal as whole key and value
        /// pairs. ToDictionary then throws on any key that is still present twice, so no group may
        /// share a GamepadButton with this list or with another group. The LeftStick alias pins
        /// that group to the Infrastructure Groups type.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>()
            {
                // buttons
                { GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle") },
                { GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare") },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle") },
                { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1") },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1") },
                { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11677), "IcoDSBtnShare") },
                { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoDSBtnOptions") },
                { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3") },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3") },
                { GamepadButton.BUTTON_11, new SupportedGamepadButton("PS", "IcoPSButton") },
                // dpad
                { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight") },

                // csBtnLeftTrigger
                { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2") },
                { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT") },
                // csBtnRightTrigger
                { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoDSBtnR2") },
                { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT") },

                //TouchPadTap
                { GamepadButton.BTN_TOUCHPAD_TAP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11250), "IcoTapLeft", isVirtual: true) },
                { GamepadButton.BTN_TOUCHPAD_TAP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11251), "IcoTapRight", isVirtual: true) },
                { GamepadButton.BTN_TOUCHPAD_TAP_CENTER, new SupportedGamepadButton(DTLocalization.GetString(11252), "IcoTapCenter", isVirtual: true) },
                { GamepadButton.BTN_TOUCHPAD_MULTI_TAP, new SupportedGamepadButton(DTLocalization.GetString(11253), "IcoTapDouble", isVirtual: true) },

                //TouchPadZoom
                { GamepadButton.BTN_TOUCHPAD_ZOOM_IN, new SupportedGamepadButton(DTLocalization.GetString(11254), "IcoZoomIn", isVirtual: true) },
                { GamepadButton.BTN_TOUCHPAD_ZOOM_OUT, new SupportedGamepadButton(DTLocalization.GetString(11255), "IcoZoomOut", isVirtual: true) },

                //TouchPadSwipeOneFinger
                { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_UP, new SupportedGamepadButton(DTLocalization.GetString(11256), "IcoSwipeUp", isVirtual: true) },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11257), "IcoSwipeDown", isVirtual: true) },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11258), "IcoSwipeLeft", isVirtual: true) },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_ONE_FINGER_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11259), "IcoSwipeRight", isVirtual: true) },

                //TouchPadSwipeTwoFinger
                { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_UP, new SupportedGamepadButton(DTLocalization.GetString(11260), "IcoTwoSwipeUp", isVirtual: true) },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11261), "IcoTwoSwipeDown", isVirtual: true) },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11262), "IcoTwoSwipeLeft", isVirtual: true) },
                { GamepadButton.BTN_TOUCHPAD_SWIPE_TWO_FINGERS_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11263), "IcoTwoSwipeRight", isVirtual: true) },

                { GamepadButton.BTN_TRACKPAD_1_UP, new SupportedGamepadButton(DTLocalization.GetString(11690), "IcoDSTouchLeftTop", realButton: new VirtualToReal.RealButton(GamepadButton.BTN_TRACKPAD_1_UP, GamepadButton.BTN_TRACKPAD_1_UP, true)) },
                { GamepadButton.BTN_TRACKPAD_1_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11696), "IcoDSTouchRightBottom", realButton: new VirtualToReal.RealButton(GamepadButton.BTN_TRACKPAD_1_DOWN, GamepadButton.BTN_TRACKPAD_1_DOWN, true)) },
                { GamepadButton.BTN_TRACKPAD_1_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11694), "IcoDSTouchLeftBottom", realButton: new VirtualToReal.RealButton(GamepadButton.BTN_TRACKPAD_1_LEFT, GamepadButton.BTN_TRACKPAD_1_LEFT, true)) },
                { GamepadButton.BTN_TRACKPAD_1_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11692), "IcoDSTouchRightTop", realButton: new VirtualToReal.RealButton(GamepadButton.BTN_TRACKPAD_1_RIGHT, GamepadButton.BTN_TRACKPAD_1_RIGHT, true)) },
                { GamepadButton.BTN_TRACKPAD_1_CLICK, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoDSTouchClick") },
                { GamepadButton.BTN_TRACKPAD_1_TAP, new SupportedGamepadButton(DTLocalization.GetString(12375), "IcoTapCenter") },

                { GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP, new SupportedGamepadButton(null, "DS4TouchPadUp", isVirtual: true) },
                { GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN, new SupportedGamepadButton(null, "DS4TouchPadDown", isVirtual: true) },
                { GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT, new SupportedGamepadButton(null, "DS4TouchPadLeft", isVirtual: true) },
                { GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT, new SupportedGamepadButton(null, "DS4TouchPadRight", isVirtual: true) },
            }.Union(new LeftStick().Buttons)
            .Union(new RightStick().Buttons)
            .Union(new Gyro().Buttons)
            .ToDictionary(k => k.Key, v => v.Value);
    }
}
