/*
 * Describes one gamepad model to the shared SupportedGamepad base by overriding its identity
 * values, its image resource keys and its button map. The button map is rebuilt on every read. A
 * literal dictionary of face, shoulder, menu, thumb, guide, D-pad and trigger-zone entries is
 * merged with the entries of new LeftStick and RightStick instances, then copied into a fresh
 * dictionary, so no two callers ever share one instance.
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
    /// Holds no fields and no constructor logic; every member is an expression-bodied override, so
    /// an instance carries no state of its own.
    /// </summary>
    internal class PowerAMOGAXP5AP : SupportedGamepad
    {
        /// <summary>
        /// Identifies the model by its enum member; the value is a constant, not read from any
        /// device data.
        /// </summary>
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.PowerAMOGAXP5AP;
        /// <summary>
        /// Fixed numeric code kept apart from the ControllerType enum value; the other model here
        /// returns 204.
        /// </summary>
        public override uint ServiceControllerType => 202;
        public override string Icon => "MiniGamepadPowerAMOGAXP5-XPlus";
        /// <summary>
        /// Variant of the Icon key with a Bluetooth suffix.
        /// </summary>
        public override string IconBT => "MiniGamepadPowerAMOGAXP5-XPlusBluetooth";
        public override string Image => "GamepadPowerAMOGAXP5-XPlus";

        /// <summary>
        /// Built fresh on each read, including the DTLocalization.GetString calls, so labels come
        /// from whatever strings the localization layer holds at that moment. The collection
        /// initializer throws ArgumentException on a repeated key. ToDictionary also throws if a
        /// stick group supplies a key already present with a different value, because Union only
        /// drops pairs that are equal in both key and value. The trigger-zone entries pass a third
        /// icon key, unlike the two-argument entries.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    {GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
                    {GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
                    {GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
                    {GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },
                    {GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoXbBtnLB") },
                    {GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoXbBtnRB") },
                    {GamepadButton.BUTTON_7, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11046), "IcoMXP5BtnView") },
                    {GamepadButton.BUTTON_8, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11680), "IcoMXP5BtnMenu") },
                    {GamepadButton.BUTTON_9, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11683), "IcoXBLThumb") },
                    {GamepadButton.BUTTON_10, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11683), "IcoXBRThumb") },
                    {GamepadButton.BUTTON_11, new SupportedGamepadButton("Xbox", "IcoXbButton") },
                    {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11047), "IcoXBDPADUp") },
                    {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11048), "IcoXBDPADDown") },
                    {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                    {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11050), "IcoXBDPADRight") },
                    {GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11817), "IcoMXP5BtnLT") },
                    {GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
                    {GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
                    {GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
                    {GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11819), "IcoMXP5BtnRT") },
                    {GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
                    {GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
                    {GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(JalraLia.NET.Common.Localization.DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") },
                }
        .Union(new LeftStick().Buttons)
        .Union(new RightStick().Buttons)
        .ToDictionary(k => k.Key, v => v.Value);
    }
}
