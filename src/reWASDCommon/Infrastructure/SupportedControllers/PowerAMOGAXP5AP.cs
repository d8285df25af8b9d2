/*
 * Describes one gamepad model to the rest of the tool by overriding the SupportedGamepad members:
 * a protocol controller type, a numeric service code, three image resource names, and a map from
 * each GamepadButton to the label and icon the remapping screens show. Every member is read-only
 * and computed on access, so callers need no setup and no call order. The button map is built anew
 * on every read rather than stored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    using Localization = JalraLia.NET.Common.Localization;

    /// <summary>
    /// Holds no fields and no state; each member returns a constant or a freshly built value, so
    /// any two instances behave the same.
    /// </summary>
    internal class PowerAMOGAXP5AP : SupportedGamepad
    {
        /// <summary>
        /// Returns the protocol-side enum member for this model; the fully qualified name pins it
        /// to the reWASDProtocol enum rather than to any ControllerType reachable through the
        /// usings above.
        /// </summary>
        public override reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType => reWASDProtocol.Infrastructure.Enums.ControllerType.AMOGAXP5AP;

        /// <summary>
        /// A fixed numeric device code kept apart from ControllerType; nothing here derives one
        /// from the other, so changing either leaves the other as it is.
        /// </summary>
        public override uint ServiceControllerType => 202u;
        /// <summary>
        /// Resource name of the small icon; it shares its base name with IconBT below.
        /// </summary>
        public override string Icon => "MiniGamepadPowerAMOGAXP5-XPlus";

        /// <summary>
        /// Same base name as Icon with a Bluetooth suffix, giving the icon variant for that
        /// connection.
        /// </summary>
        public override string IconBT => "MiniGamepadPowerAMOGAXP5-XPlusBluetooth";

        /// <summary>
        /// Name of the full-size controller picture, which drops the Mini prefix the two icon names
        /// carry.
        /// </summary>
        public override string Image => "GamepadPowerAMOGAXP5-XPlus";

        /// <summary>
        /// Built on every read: the literal table is joined by Union with the pairs from new
        /// LeftStick and RightStick objects, then ToDictionary makes a fresh dictionary, so edits
        /// to a returned map never persist. Union drops only pairs equal as key and value together,
        /// so a stick key that repeats a key above with a different value makes ToDictionary throw
        /// ArgumentException. Labels are fetched from DTLocalization at each read. Trigger zone
        /// entries pass one more icon name, ending in LT or RT, next to the zone icon that both
        /// triggers share. BUTTON_11 is the only entry beyond BUTTON_10.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>()
            {
                {
                    GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA")
                },
                {
                    GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB")
                },
                {
                    GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX")
                },
                {
                    GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY")
                },
                {
                    GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoXbBtnLB")
                },
                {
                    GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoXbBtnRB")
                },
                {
                    GamepadButton.BUTTON_7, new SupportedGamepadButton(
                        Localization.DTLocalization.GetString(11046), "IcoMXP5BtnView")
                },
                {
                    GamepadButton.BUTTON_8, new SupportedGamepadButton(
                        Localization.DTLocalization.GetString(11680), "IcoMXP5BtnMenu")
                },
                {
                    GamepadButton.BUTTON_9, new SupportedGamepadButton(
                        Localization.DTLocalization.GetString(11683), "IcoXBLThumb")
                },
                {
                    GamepadButton.BUTTON_10, new SupportedGamepadButton(
                        Localization.DTLocalization.GetString(11683), "IcoXBRThumb")
                },
                {
                    GamepadButton.BUTTON_11, new SupportedGamepadButton(
                        "Xbox", "IcoXbButton")
                },
                {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(
                        Localization.DTLocalization.GetString(11047), "IcoXBDPADUp")
                },
                {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(
                        Localization.DTLocalization.GetString(11048), "IcoXBDPADDown")
                },
                {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(
                        Localization.DTLocalization.GetString(11049), "IcoXBDPADLeft")
                },
                {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(
                        Localization.DTLocalization.GetString(11050), "IcoXBDPADRight")
                },
                {GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(
                        Localization.DTLocalization.GetString(11817), "IcoMXP5BtnLT")
                },
                {
                    GamepadButton.BTN_LEFT_TRIGGER_LOW,
                    new SupportedGamepadButton(Localization.DTLocalization.GetString(11697),
                        "UriZoneLow", "UriZoneLowLT")
                },
                {
                    GamepadButton.BTN_LEFT_TRIGGER_MED,
                    new SupportedGamepadButton(Localization.DTLocalization.GetString(11704),
                        "UriZoneMed", "UriZoneMedLT")
                },
                {
                    GamepadButton.BTN_LEFT_TRIGGER_HIGH,
                    new SupportedGamepadButton(Localization.DTLocalization.GetString(11711),
                        "UriZoneHigh", "UriZoneHighLT")
                },
                {GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(
                        Localization.DTLocalization.GetString(11819), "IcoMXP5BtnRT")
                },
                {
                    GamepadButton.BTN_RIGHT_TRIGGER_LOW,
                    new SupportedGamepadButton(Localization.DTLocalization.GetString(11699),
                        "UriZoneLow", "UriZoneLowRT")
                },
                {
                    GamepadButton.BTN_RIGHT_TRIGGER_MED,
                    new SupportedGamepadButton(Localization.DTLocalization.GetString(11706),
                        "UriZoneMed", "UriZoneMedRT")
                },
                {
                    GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
                    new SupportedGamepadButton(Localization.DTLocalization.GetString(11713),
                        "UriZoneHigh", "UriZoneHighRT")
                },
            }
            .Union(new LeftStick().Buttons)
            .Union(new RightStick().Buttons)
            .ToDictionary(k => k.Key, v => v.Value);
    }
}
