/*
 * Describes one controller model to the rest of the tool by overriding SupportedGamepad members: a
 * fixed ControllerType, a numeric service type, icon and image resource keys, a name that depends
 * on the vendor id, and the full map from GamepadButton to label and icon. Buttons builds its own
 * table of face buttons, shoulders, trigger zones, D-pad, touchpad gestures and trackpad
 * directions. It then merges in the entries supplied by LeftStick, RightStick and Gyro. Nothing is
 * cached, so every read of Buttons builds a new dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Holds no state of its own; every member returns either a constant or a freshly built table.
    /// </summary>
    internal class SonyDualshock4USB : SupportedGamepad
    {
        public override ControllerType ControllerType
        {
            get
            {
                return ControllerType.SonyDualshock4USB;
            }
        }

        public override uint ServiceControllerType
        {
            get
            {
                // A plain number kept separately from ControllerType; SonyPs3Navigation in this
                // document returns 21 here instead.
                return 23U;
            }
        }

        public override string Icon
        {
            get
            {
                return "MiniGamepadDS4";
            }
        }

        public override string IconBT
        {
            get
            {
                // Same base key as Icon with a Bluetooth suffix added.
                return "MiniGamepadDS4Bluetooth";
            }
        }

        public override string Image
        {
            get
            {
                return "GamepadDS4";
            }
        }

        /// <summary>
        /// Chooses the display name from the vendor id carried in manufacturerInfo.
        /// </summary>
        public override string GetName(ManufacturerInfo manufacturerInfo)
        {
            // Any id other than 1356, zero included, takes this branch.
            if (manufacturerInfo.VendorId != 1356)
            {
                // Fixed English text; unlike most labels in this class, it is not looked up
                // through DTLocalization.
                return "PS4 controller";
            }
            // Only vendor id 1356 reaches the base naming.
            return base.GetName(manufacturerInfo);
        }

        /// <summary>
        /// Maps every input this model exposes, keyed by GamepadButton. Each value carries a label,
        /// an icon key, an optional second key, a flag and sometimes a RealButton. Labels come from
        /// numeric DTLocalization ids, except L1, R1, L2, R2, L3, R3 and PS, which are literal
        /// text, and the four virtual touchpad entries, which have a null label.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // The trigger zone entries share one icon per level (Low, Med, High) for both triggers
            // and differ only in the second key, which ends in LT or RT. Touchpad gestures and
            // virtual touchpad entries pass true as the flag, while physical buttons pass false.
            // The four trackpad directions also pass false but add a RealButton that names their
            // own key with true. BTN_TRACKPAD_1_TAP reuses the IcoTapCenter icon of the touchpad
            // center tap, but with false.
            get
            {
                // Union drops only pairs that are equal as whole key/value pairs. A GamepadButton
                // present both here and in a stick or gyro group therefore survives twice unless
                // its values compare equal, and ToDictionary then throws ArgumentException, so the
                // key sets must stay disjoint. The from/select is an identity pass. New group
                // objects and new localized strings are made on each read, so a caller may change
                // the returned dictionary without affecting later reads.
                return (from k in (new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    { GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross", null, false) },
                    { GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle", null, false) },
                    { GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare", null, false) },
                    { GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle", null, false) },
                    { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1", null, false) },
                    { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1", null, false) },
                    { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11677), "IcoDSBtnShare", null, false) },
                    { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoDSBtnOptions", null, false) },
                    { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3", null, false) },
                    { GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3", null, false) },
                    { GamepadButton.BUTTON_11, new SupportedGamepadButton("PS", "IcoPSButton", null, false) },
                    { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp", null, false) },
                    { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown", null, false) },
                    { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft", null, false) },
                    { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight", null, false) },
                    { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2", null, false) },
                    { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT", false) },
                    { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT", false) },
                    { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT", false) },
                    { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoDSBtnR2", null, false) },
                    { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT", false) },
                    { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT", false) },
                    { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT", false) },
                    { GamepadButton.BTN_TOUCHPAD_TAP_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11250), "IcoTapLeft", null, true) },
                    { GamepadButton.BTN_TOUCHPAD_TAP_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11251), "IcoTapRight", null, true) },
                    { GamepadButton.BTN_TOUCHPAD_TAP_CENTER, new SupportedGamepadButton(DTLocalization.GetString(11252), "IcoTapCenter", null, true)},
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
                    { GamepadButton.BTN_TRACKPAD_1_UP, new SupportedGamepadButton(DTLocalization.GetString(11690), "IcoDSTouchLeftTop", null, false, new RealButton(new GamepadButton?(GamepadButton.BTN_TRACKPAD_1_UP), true)) },
                    { GamepadButton.BTN_TRACKPAD_1_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11696), "IcoDSTouchRightBottom", null, false, new RealButton(new GamepadButton?(GamepadButton.BTN_TRACKPAD_1_DOWN), true)) },
                    { GamepadButton.BTN_TRACKPAD_1_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11694), "IcoDSTouchLeftBottom", null, false, new RealButton(new GamepadButton?(GamepadButton.BTN_TRACKPAD_1_LEFT), true)) },
                    { GamepadButton.BTN_TRACKPAD_1_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11692), "IcoDSTouchRightTop", null, false, new RealButton(new GamepadButton?(GamepadButton.BTN_TRACKPAD_1_RIGHT), true)) },
                    { GamepadButton.BTN_TRACKPAD_1_CLICK, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoDSTouchClick", null, false) },
                    { GamepadButton.BTN_TRACKPAD_1_TAP, new SupportedGamepadButton(DTLocalization.GetString(12375), "IcoTapCenter", null, false) },
                    { GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP, new SupportedGamepadButton(null, "DS4TouchPadUp", null, true) },
                    { GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN, new SupportedGamepadButton(null, "DS4TouchPadDown", null, true) },
                    { GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT, new SupportedGamepadButton(null, "DS4TouchPadLeft", null, true) },
                    { GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT, new SupportedGamepadButton(null, "DS4TouchPadRight", null, true) }
                }).Union(new LeftStick().Buttons).Union(new RightStick().Buttons).Union(new Gyro().Buttons) select k).ToDictionary((KeyValuePair<GamepadButton, SupportedGamepadButton> k) => k.Key, (KeyValuePair<GamepadButton, SupportedGamepadButton> v) => v.Value);
            }
        }
    }
}
