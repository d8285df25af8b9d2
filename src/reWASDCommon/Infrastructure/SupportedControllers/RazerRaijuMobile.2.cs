/*
 * Declares the RazerRaijuMobile model to the SupportedGamepad base in the same shape as the other
 * model here: constant identity and resource-key overrides, plus a button map merged from a
 * literal table and the LeftStick and RightStick groups. Each read of Buttons allocates the table,
 * both stick groups and a new resulting dictionary. Changing the map therefore means editing the
 * literal here, since changes to a returned instance are not kept.
 */
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Stateless subclass whose members differ from the other model mainly in shoulder, trigger and
    /// menu icons and labels, which use L1/R1/L2/R2 style keys here.
    /// </summary>
    internal class RazerRaijuMobile : SupportedGamepad
    {
        /// <summary>
        /// Enum identity constant; it and ServiceControllerType are separate keys, both fixed per
        /// class.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.RazerRaijuMobile;
        /// <summary>
        /// Fixed numeric code kept apart from the enum value; it is 204 here against 202 for the
        /// other model.
        /// </summary>
        public override uint ServiceControllerType => 204;
        public override string Icon => "MiniGamepadRazerRaijuMobile";
        public override string IconBT => "MiniGamepadRazerRaijuMobileBluetooth";
        /// <summary>
        /// Large image key; this class overrides no Bluetooth variant of it.
        /// </summary>
        public override string Image => "GamepadRazerRaijuMobile";

        /// <summary>
        /// Triggers use the literal labels "L2" and "R2" while their zones use localized strings.
        /// There is no BUTTON_11 entry, so indexing the result with that key throws
        /// KeyNotFoundException and TryGetValue returns false. As in the other model, a repeated
        /// key in the initializer or a conflicting key from a stick group makes this getter throw
        /// ArgumentException on every read.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    {GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
                    {GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
                    {GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
                    {GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },
                    {GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoDSBtnL1") },
                    {GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoDSBtnR1") },
                    {GamepadButton.BUTTON_7, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11676), "IcoRRMBtnSelect") },
                    {GamepadButton.BUTTON_8, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11681), "IcoRRMBtnStart") },
                    {GamepadButton.BUTTON_9, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11683), "IcoXBLThumb") },
                    {GamepadButton.BUTTON_10, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11683), "IcoXBRThumb") },
                    {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11047), "IcoXBDPADUp") },
                    {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11048), "IcoXBDPADDown") },
                    {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                    {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11050), "IcoXBDPADRight") },
                    {GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoDSBtnL2") },
                    {GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11698), "UriZoneLow", "UriZoneLowLT") },
                    {GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11705), "UriZoneMed", "UriZoneMedLT") },
                    {GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11712), "UriZoneHigh", "UriZoneHighLT") },
                    {GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoDSBtnR2") },
                    {GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11700), "UriZoneLow", "UriZoneLowRT") },
                    {GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11707), "UriZoneMed", "UriZoneMedRT") },
                    {GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11714), "UriZoneHigh", "UriZoneHighRT") },
                }
        .Union(new LeftStick().Buttons)
        .Union(new RightStick().Buttons)
        .ToDictionary(k => k.Key, v => v.Value);
    }
}
