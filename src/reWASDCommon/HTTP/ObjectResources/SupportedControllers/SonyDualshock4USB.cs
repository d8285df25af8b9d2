/*
 * Describes one controller type by overriding members of SupportedGamepad: a type tag, two icon
 * keys, and a Buttons table that maps each GamepadButton to a SupportedGamepadButton. Buttons
 * builds that table from a literal list of face, shoulder, d-pad, trigger, touchpad and trackpad
 * entries. It then appends the entries of the left stick, right stick and gyro groups and collects
 * everything into one dictionary. No state is kept between calls, and every read of Buttons
 * constructs new objects.
 */
using reWASDCommon.Enums;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using JalraLia.NET.Common.Localization;

using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons.VirtualToReal;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal to its assembly and can only
    /// be used from inside it.
    /// </summary>
    class SonyDualshock4USB : SupportedGamepad
    {
        /// <summary>
        /// Ties this description to one enum member; SonyPs3Navigation returns a different member,
        /// so each class answers for exactly one controller type.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SonyDualshock4USB;
        public override string Icon => "MiniGamepadDS4";
        /// <summary>
        /// The two icon keys share a stem and differ only by a Bluetooth suffix, the same pattern
        /// that SonyPs3Navigation follows.
        /// </summary>
        public override string IconBT => "MiniGamepadDS4Bluetooth";
        /// <summary>
        /// There is no backing field. Each read allocates new dictionaries and new
        /// SupportedGamepadButton and RealButton objects, and calls DTLocalization.GetString again
        /// for every localized label, so two reads never return the same instances. Callers that
        /// read it in a loop pay for the rebuild each time.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // Most entries pass a label, an icon key and null. The trigger LOW, MED and HIGH zones
            // pass a second key ending in LT or RT instead of null. Touchpad gestures and the four
            // virtual touchpad entries pass true as a fourth argument, and those virtual entries
            // are the only ones with a null label. The four trackpad directions pass false plus a
            // RealButton whose first two arguments name the same button.
            get
            {
                // The collection initializer calls Add, so a key written twice in the literal
                // throws ArgumentException on every read of Buttons. Union then drops only pairs
                // equal to ones already yielded, and ToDictionary throws on any key that still
                // repeats. The LeftStick, RightStick and Gyro groups therefore must not supply a
                // key already listed here, or one from each other, unless the pair compares equal.
                // For example, if Gyro also returned BUTTON_1 with its own SupportedGamepadButton,
                // both pairs could pass through Union and ToDictionary would fail.
                return new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    { GamepadButton.BUTTON_1, new SupportedGamepadButton(DTLocalization.GetString(11671), "IcoDSBtnCross", null) },
                    { GamepadButton.BUTTON_2, new SupportedGamepadButton(DTLocalization.GetString(11672), "IcoDSBtnCircle", null) },
                    { GamepadButton.BUTTON_3, new SupportedGamepadButton(DTLocalization.GetString(11673), "IcoDSBtnSquare", null) },
                    { GamepadButton.BUTTON_4, new SupportedGamepadButton(DTLocalization.GetString(11674), "IcoDSBtnTriangle", null) },
                    { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1", null) },
                    { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1", null) },
                    { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11677), "IcoDSBtnShare", null) },
                    { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11679), "IcoDSBtnOptions", null) },
                    { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoDSBtnL3", null) },
                    { GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoDSBtnR3", null) },
                    { GamepadButton.BUTTON_11, new SupportedGamepadButton("PS", "IcoPSButton", null) },
                    { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoDSDPADUp", null) },
                    { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoDSDPADDown", null) },
                    { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoDSDPADLeft", null) },
                    { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoDSDPADRight", null) },
                    { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2", null) },
                    { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT") },
                    { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoDSBtnR2", null) },
                    { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT") },
                    { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT") },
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
                    { GamepadButton.BTN_TRACKPAD_1_UP, new SupportedGamepadButton(DTLocalization.GetString(11690), "IcoDSTouchLeftTop", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_UP, GamepadButton.BTN_TRACKPAD_1_UP, true)) },
                    { GamepadButton.BTN_TRACKPAD_1_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11696), "IcoDSTouchRightBottom", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_DOWN, GamepadButton.BTN_TRACKPAD_1_DOWN, true)) },
                    { GamepadButton.BTN_TRACKPAD_1_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11694), "IcoDSTouchLeftBottom", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_LEFT, GamepadButton.BTN_TRACKPAD_1_LEFT, true)) },
                    { GamepadButton.BTN_TRACKPAD_1_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11692), "IcoDSTouchRightTop", null, false, new RealButton(GamepadButton.BTN_TRACKPAD_1_RIGHT, GamepadButton.BTN_TRACKPAD_1_RIGHT, true)) },
                    { GamepadButton.BTN_TRACKPAD_1_CLICK, new SupportedGamepadButton(DTLocalization.GetString(11683), "IcoDSTouchClick", null, false) },
                    { GamepadButton.BTN_TRACKPAD_1_TAP, new SupportedGamepadButton(DTLocalization.GetString(12375), "IcoTapCenter", null, false) },
                    { GamepadButton.BTN_VIRTUAL_TOUCHPAD_UP, new SupportedGamepadButton(null, "DS4TouchPadUp", null, true) },
                    { GamepadButton.BTN_VIRTUAL_TOUCHPAD_DOWN, new SupportedGamepadButton(null, "DS4TouchPadDown", null, true) },
                    { GamepadButton.BTN_VIRTUAL_TOUCHPAD_LEFT, new SupportedGamepadButton(null, "DS4TouchPadLeft", null, true) },
                    { GamepadButton.BTN_VIRTUAL_TOUCHPAD_RIGHT, new SupportedGamepadButton(null, "DS4TouchPadRight", null, true) },
                }.Union(new reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick().Buttons)
                .Union(new Groups.RightStick().Buttons)
                .Union(new Groups.Gyro().Buttons)
                .ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}
