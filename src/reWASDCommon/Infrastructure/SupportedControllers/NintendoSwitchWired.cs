/*
 * Describes one controller model for the remapping tool: fixed type codes, image keys, and a table
 * that pairs every supported input with a display label and icon keys. Every member overrides
 * SupportedGamepad, and all but Buttons return constants. Buttons is built anew on each read: a
 * literal table of face, menu, D-pad, stick, zone, diagonal and trigger inputs is merged with the
 * entries of a fresh Gyro instance and copied into a new Dictionary. Nothing is cached or shared
 * between reads, and the class holds no state of its own.
 */
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;
using JalraLia.NET.Base.Localization;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Has no fields or constructor logic, so every instance behaves the same. All behaviour comes
    /// from the overridden members below.
    /// </summary>
    internal class NintendoSwitchWired : SupportedGamepad
    {
        /// <summary>
        /// Identifies the model through the application's ControllerType enum.
        /// ServiceControllerType carries a separate raw number, and nothing in this class derives
        /// one from the other.
        /// </summary>
        public override ControllerType ControllerType => ControllerType.NSPro;

        /// <summary>
        /// Returned exactly as written, with no lookup or conversion from ControllerType. Editing
        /// it changes the value every reader of this property gets, and no check here keeps it in
        /// step with ControllerType.
        /// </summary>
        public override uint ServiceControllerType => 47;

        /// <summary>
        /// Icon and IconBT are plain resource key strings that differ only by a suffix. This class
        /// never resolves them, so a key with no matching resource is not detected here.
        /// </summary>
        public override string Icon => "MiniGamepadNSPro";
        public override string IconBT => "MiniGamepadNSProBluetooth";
        /// <summary>
        /// Also only a key string. The class does no loading, so its validity depends entirely on
        /// where it is resolved.
        /// </summary>
        public override string Image => "GamepadNSPro";

        /// <summary>
        /// Declared as a computed property, not a field. Each read pays the full cost of building
        /// the table, re-fetching every localized label and creating a new Gyro.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
        {
            // Builds a new table on every call. Two reads return two distinct Dictionary objects,
            // so a caller that adds or removes entries in one never affects the other or any later
            // read.
            get
            {
                IEnumerable<KeyValuePair<GamepadButton, SupportedGamepadButton>> buttons =
                    new Dictionary<GamepadButton, SupportedGamepadButton>
                    {
                        { GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB") },
                        { GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA") },
                        { GamepadButton.BUTTON_3, new SupportedGamepadButton("Y", "IcoNSBtnY") },
                        { GamepadButton.BUTTON_4, new SupportedGamepadButton("X", "IcoNSBtnX") },
                        { GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoNSBtnL") },
                        { GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoNSBtnR") },
                        { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11678), "IcoNSBtnMinus") },
                        { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11682), "IcoNSBtnPlus") },
                        {
                            GamepadButton.BUTTON_9, new SupportedGamepadButton(DTLocalization.GetString(11683),
                                "IcoNSLThumb")
                        },
                        {
                            GamepadButton.BUTTON_10, new SupportedGamepadButton(DTLocalization.GetString(11683),
                                "IcoNSRThumb")
                        },
                        {
                            GamepadButton.BUTTON_11, new SupportedGamepadButton(DTLocalization.GetString(11684),
                                "IcoNSBtnHome")
                        },
                        {
                            GamepadButton.BUTTON_12, new SupportedGamepadButton(DTLocalization.GetString(11687),
                                "IcoNSBtnCapture")
                        },
                        { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoNSDPADUp") },
                        {
                            GamepadButton.BTN_DPAD_DOWN,
                            new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoNSDPADDown")
                        },
                        {
                            GamepadButton.BTN_DPAD_LEFT,
                            new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSDPADLeft")
                        },
                        {
                            GamepadButton.BTN_DPAD_RIGHT,
                            new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoNSDPADRight")
                        },

                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_LOW,
                            new SupportedGamepadButton(DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowAllLS")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_MED,
                            new SupportedGamepadButton(DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedAllLS")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_HIGH,
                            new SupportedGamepadButton(DTLocalization.GetString(11715), "UriZoneHigh",
                                "UriZoneHighAllLS")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_UP,
                            new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoNSLStickUp")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_DOWN,
                            new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoNSLStickDown")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_LEFT,
                            new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSLStickLeft")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT,
                            new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoNSLStickRight")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_LOW,
                            new SupportedGamepadButton(DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowAllRS")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_MED,
                            new SupportedGamepadButton(DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedAllRS")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH,
                            new SupportedGamepadButton(DTLocalization.GetString(11716), "UriZoneHigh",
                                "UriZoneHighAllRS")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_UP,
                            new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoNSRStickUp")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN,
                            new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoNSRStickDown")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT,
                            new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoNSRStickLeft")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT,
                            new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoNSRStickRight")
                        },

                        {
                            GamepadButton.BTN_LEFT_TRIGGER,
                            new SupportedGamepadButton("ZL", "IcoNSBtnZL")
                        },
                        {
                            GamepadButton.BTN_RIGHT_TRIGGER,
                            new SupportedGamepadButton("ZR", "IcoNSBtnZR")
                        },


                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(
                                DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowUpLS")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_LOW_DOWN, new SupportedGamepadButton(
                                DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowDownLS")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(
                                DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowLeftLS")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_LOW_RIGHT, new SupportedGamepadButton(
                                DTLocalization.GetString(11701), "UriZoneLow", "UriZoneLowRightLS")
                        },

                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_MED_UP, new SupportedGamepadButton(
                                DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedUpLS")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(
                                DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedDownLS")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(
                                DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedLeftLS")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_MED_RIGHT, new SupportedGamepadButton(
                                DTLocalization.GetString(11708), "UriZoneMed", "UriZoneMedRightLS")
                        },

                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(
                                DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighUpLS")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_DOWN, new SupportedGamepadButton(
                                DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighDownLS")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_LEFT, new SupportedGamepadButton(
                                DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighLeftLS")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_HIGH_RIGHT, new SupportedGamepadButton(
                                DTLocalization.GetString(11715), "UriZoneHigh", "UriZoneHighRightLS")
                        },

                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_UP, new SupportedGamepadButton(
                                DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowUpRS")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_DOWN, new SupportedGamepadButton(
                                DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowDownRS")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_LEFT, new SupportedGamepadButton(
                                DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowLeftRS")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_LOW_RIGHT, new SupportedGamepadButton(
                                DTLocalization.GetString(11702), "UriZoneLow", "UriZoneLowRightRS")
                        },

                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_MED_UP, new SupportedGamepadButton(
                                DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedUpRS")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_MED_DOWN, new SupportedGamepadButton(
                                DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedDownRS")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_MED_LEFT, new SupportedGamepadButton(
                                DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedLeftRS")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_MED_RIGHT, new SupportedGamepadButton(
                                DTLocalization.GetString(11709), "UriZoneMed", "UriZoneMedRightRS")
                        },

                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_UP, new SupportedGamepadButton(
                                DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighUpRS")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_DOWN, new SupportedGamepadButton(
                                DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighDownRS")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_LEFT, new SupportedGamepadButton(
                                DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighLeftRS")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_HIGH_RIGHT, new SupportedGamepadButton(
                                DTLocalization.GetString(11716), "UriZoneHigh", "UriZoneHighRightRS")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_UP_LEFT,
                            new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftL")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_UP_RIGHT,
                            new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightL")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_LEFT,
                            new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftL")
                        },
                        {
                            GamepadButton.BTN_LEFT_THUMBSTICK_DOWN_RIGHT,
                            new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightL")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_UP_LEFT,
                            new SupportedGamepadButton(DTLocalization.GetString(11890), "IcoSStickUp-LeftR")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_UP_RIGHT,
                            new SupportedGamepadButton(DTLocalization.GetString(11889), "IcoSStickUp-RightR")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_LEFT,
                            new SupportedGamepadButton(DTLocalization.GetString(11892), "IcoSStickDown-LeftR")
                        },
                        {
                            GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN_RIGHT,
                            new SupportedGamepadButton(DTLocalization.GetString(11891), "IcoSStickDown-RightR")
                        }
                    }.Union(new Gyro().Buttons);

                // Union removes only entries that are equal as whole key-value pairs, and
                // KeyValuePair's default equality compares both Key and Value. If a Gyro entry
                // reuses a GamepadButton key from the literal with a different
                // SupportedGamepadButton object, both pairs reach this call, and ToDictionary
                // throws ArgumentException for the duplicate key. Any new input added to either
                // source must therefore use a key the other source does not already hold. When no
                // keys clash, the result holds every literal entry plus every Gyro entry under its
                // own key. Lookups for inputs in neither source miss, so callers must check for
                // absent keys themselves.
                return buttons.ToDictionary(k => k.Key, v => v.Value);
            }
        }
    }
}
