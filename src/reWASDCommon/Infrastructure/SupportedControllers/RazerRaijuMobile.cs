/*
 * Describes the Razer Raiju Mobile to the tool through the SupportedGamepad overrides: a protocol
 * controller type, a numeric service code, icon and picture names, and the table of buttons,
 * triggers, trigger zones and sticks with their labels and icons. As in PowerAMOGAXP5AP,
 * everything is computed on access with no shared state. Its table mixes Xbox-style face and D-pad
 * icons with DualShock-style shoulder icons.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using reWASDCommon.Infrastructure;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    using Localization = JalraLia.NET.Common.Localization;

    /// <summary>
    /// Stateless: no fields, only overrides that return constants or newly built values.
    /// </summary>
    internal class RazerRaijuMobile : SupportedGamepad
    {
        /// <summary>
        /// Returns this model's member of the protocol-side ControllerType enum, written fully
        /// qualified so no other ControllerType in scope is picked up.
        /// </summary>
        public override reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType => reWASDProtocol.Infrastructure.Enums.ControllerType.RazerRaijuMobile;

        /// <summary>
        /// Independent numeric device code returned as a plain constant, not computed from
        /// ControllerType.
        /// </summary>
        public override uint ServiceControllerType => 204u;

        /// <summary>
        /// Small icon resource; IconBT below uses the same base name with a Bluetooth suffix.
        /// </summary>
        public override string Icon => "MiniGamepadRazerRaijuMobile";

        /// <summary>
        /// Bluetooth variant of the small icon, built from the Icon name plus the suffix.
        /// </summary>
        public override string IconBT => "MiniGamepadRazerRaijuMobileBluetooth";

        /// <summary>
        /// Full-size picture name, without the Mini prefix of the icon names.
        /// </summary>
        public override string Image => "GamepadRazerRaijuMobile";

        /// <summary>
        /// Rebuilt on every read: Union appends the LeftStick and RightStick pairs and ToDictionary
        /// creates a new map, which throws if a stick key repeats a key here with a different
        /// value. No BUTTON_11 entry exists, so an indexer lookup of that key throws
        /// KeyNotFoundException and TryGetValue returns false. The bumpers and the L2 and R2
        /// triggers use DualShock-style icons, and the trigger labels are fixed strings, not
        /// DTLocalization lookups. Each zone entry pairs a shared zone icon with one ending in LT
        /// or RT.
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
                    GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1")
                },
                {
                    GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1")
                },
                {
                    GamepadButton.BUTTON_7, new SupportedGamepadButton(
                        Localization.DTLocalization.GetString(11676), "IcoRRMBtnSelect")
                },
                {
                    GamepadButton.BUTTON_8, new SupportedGamepadButton(
                        Localization.DTLocalization.GetString(11681), "IcoRRMBtnStart")
                },
                {
                    GamepadButton.BUTTON_9, new SupportedGamepadButton(
                        Localization.DTLocalization.GetString(11683), "IcoXBLThumb")
                },
                {
                    GamepadButton.BUTTON_10, new SupportedGamepadButton(
                        Localization.DTLocalization.GetString(11683), "IcoXBRThumb")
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
                        "L2", "IcoDSBtnL2")
                },
                {
                    GamepadButton.BTN_LEFT_TRIGGER_LOW,
                    new SupportedGamepadButton(Localization.DTLocalization.GetString(11698),
                        "UriZoneLow", "UriZoneLowLT")
                },
                {
                    GamepadButton.BTN_LEFT_TRIGGER_MED,
                    new SupportedGamepadButton(Localization.DTLocalization.GetString(11705),
                        "UriZoneMed", "UriZoneMedLT")
                },
                {
                    GamepadButton.BTN_LEFT_TRIGGER_HIGH,
                    new SupportedGamepadButton(Localization.DTLocalization.GetString(11712),
                        "UriZoneHigh", "UriZoneHighLT")
                },
                {GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(
                        "R2", "IcoDSBtnR2")
                },
                {
                    GamepadButton.BTN_RIGHT_TRIGGER_LOW,
                    new SupportedGamepadButton(Localization.DTLocalization.GetString(11700),
                        "UriZoneLow", "UriZoneLowRT")
                },
                {
                    GamepadButton.BTN_RIGHT_TRIGGER_MED,
                    new SupportedGamepadButton(Localization.DTLocalization.GetString(11707),
                        "UriZoneMed", "UriZoneMedRT")
                },
                {
                    GamepadButton.BTN_RIGHT_TRIGGER_HIGH,
                    new SupportedGamepadButton(Localization.DTLocalization.GetString(11714),
                        "UriZoneHigh", "UriZoneHighRT")
                },
            }
            .Union(new LeftStick().Buttons)
            .Union(new RightStick().Buttons)
            .ToDictionary(k => k.Key, v => v.Value);
    }
}
