/*
 * Describes a generic HID gamepad for the controller catalogue: a fixed controller type, a service
 * type code, an icon name and a button map. The map gives buttons 1–10 literal English names and
 * Xbox-style icons, while the D-pad and trigger entries get names from DTLocalization. It then
 * appends the button entries of the LeftStick and RightStick groups. Every property is
 * expression-bodied, so each read rebuilds its value and nothing is stored on the instance.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

#pragma warning disable 1591

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    /// <summary>
    /// Gives the catalogue a fallback layout that assumes nothing about the device beyond numbered
    /// buttons, a D-pad, two triggers with zones and two sticks.
    /// </summary>
    internal class HID : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.HID;
        /// <summary>
        /// Returns uint.MaxValue, the all-ones value, rather than one of the small codes the other
        /// controller classes use.
        /// </summary>
        public override uint ServiceControllerType => 0xffffffff;
        public override string Icon => "MiniGamepadPlain";
        /// <summary>
        /// No Bluetooth icon is supplied; `default` for a string is null, so callers reading IconBT
        /// must handle null.
        /// </summary>
        public override string IconBT => default;

        /// <summary>
        /// Each read builds a new dictionary and calls DTLocalization.GetString again. Trigger-zone
        /// entries pass a third argument: the second (for example "UriZoneLow") is the same for
        /// both sides, and the third differs by side ("…LT" or "…RT"). Union joins the stick
        /// groups' pairs, and ToDictionary throws ArgumentException if a key still appears twice.
        /// The stick groups must therefore not reuse any key listed here.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                {GamepadButton.BUTTON_1, new SupportedGamepadButton("Button 1", "IcoXbBtnA") },
                {GamepadButton.BUTTON_2, new SupportedGamepadButton("Button 2", "IcoXbBtnB") },
                {GamepadButton.BUTTON_3, new SupportedGamepadButton("Button 3", "IcoXbBtnX") },
                {GamepadButton.BUTTON_4, new SupportedGamepadButton("Button 4", "IcoXbBtnY") },
                {GamepadButton.BUTTON_5, new SupportedGamepadButton("Button 5", "IcoXbBtnLB") },
                {GamepadButton.BUTTON_6, new SupportedGamepadButton("Button 6", "IcoXbBtnRB") },
                {GamepadButton.BUTTON_7, new SupportedGamepadButton("Button 7", "IcoXbBtnView") },
                {GamepadButton.BUTTON_8, new SupportedGamepadButton("Button 8", "IcoXbBtnMenu") },
                {GamepadButton.BUTTON_9, new SupportedGamepadButton("Button 9", "IcoXBLThumb") },
                {GamepadButton.BUTTON_10, new SupportedGamepadButton("Button 10", "IcoXBRThumb") },

                {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
                {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },

                {GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT") },
                {GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
                {GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
                {GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },

                {GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT") },
                {GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
                {GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
                {GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") },
            }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}
