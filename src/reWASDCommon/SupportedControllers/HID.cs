/*
 * Describes a generic HID gamepad: its controller type, a plain mini icon with no Bluetooth
 * variant, and a button map. The map pairs ten numbered buttons, the D-pad and both triggers with
 * their low, medium and high zones, each with a label and icon names. It then appends the button
 * sets of the left and right stick groups.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// Overrides only the controller type, the two icon names and the button map from the base
    /// gamepad class.
    /// </summary>
    internal class HID : Base.SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.HID;

        public override string Icon => "MiniGamepadPlain";

        /// <summary>
        /// Returns null instead of a Bluetooth icon name, unlike controllers such as Ipega9023 that
        /// supply one.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// Each read builds a fresh dictionary and new stick group objects, so edits to a returned
        /// map are lost on the next read. Union keeps the entries listed here first, then the left
        /// stick, then the right stick. A key that shows up again with a different value survives
        /// Union and makes ToDictionary throw, so keys must not overlap across the three sources.
        /// The numbered buttons use fixed English labels. D-pad and trigger labels are looked up by
        /// numeric ID. Zone entries pass a second icon name that differs per side, for example
        /// UriZoneLowLT against UriZoneLowRT.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton("Button 1", "IcoXbBtnA") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton("Button 2", "IcoXbBtnB") },
                { GamepadButton.BUTTON_3, new SupportedGamepadButton("Button 3", "IcoXbBtnX") },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton("Button 4", "IcoXbBtnY") },
                { GamepadButton.BUTTON_5, new SupportedGamepadButton("Button 5", "IcoXbBtnLB") },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton("Button 6", "IcoXbBtnRB") },
                { GamepadButton.BUTTON_7, new SupportedGamepadButton("Button 7", "IcoXbBtnView") },
                { GamepadButton.BUTTON_8, new SupportedGamepadButton("Button 8", "IcoXbBtnMenu") },
                { GamepadButton.BUTTON_9, new SupportedGamepadButton("Button 9", "IcoXBLThumb") },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton("Button 10", "IcoXBRThumb") },
                { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },
                { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11697), "UriZoneLow", "UriZoneLowLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11704), "UriZoneMed", "UriZoneMedLT") },
                { GamepadButton.BTN_LEFT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11711), "UriZoneHigh", "UriZoneHighLT") },
                { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_LOW, new SupportedGamepadButton(DTLocalization.GetString(11699), "UriZoneLow", "UriZoneLowRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_MED, new SupportedGamepadButton(DTLocalization.GetString(11706), "UriZoneMed", "UriZoneMedRT") },
                { GamepadButton.BTN_RIGHT_TRIGGER_HIGH, new SupportedGamepadButton(DTLocalization.GetString(11713), "UriZoneHigh", "UriZoneHighRT") },
            }.Union(new Groups.LeftStick().Buttons).Union(new Groups.RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}
