/*
 * Describes the Ipega9023 gamepad: its controller type, a mini icon with a Bluetooth variant, and
 * a button map. The map has face buttons, L1/R1, L2/R2, L3/R3 and the D-pad, and then appends the
 * left and right stick group buttons.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// Unlike HID and Logitech, it maps each trigger only as a whole, with no low, medium or high
    /// zone entries.
    /// </summary>
    internal class Ipega9023 : Base.SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Ipega9023;

        public override string Icon => "MiniGamepadiPegaPG-9023";

        /// <summary>
        /// Supplies a separate Bluetooth icon name, where HID, Logitech, Keyboard and Mouse return
        /// null.
        /// </summary>
        public override string IconBT => "MiniGamepadiPegaPG-9023Bluetooth";

        /// <summary>
        /// Rebuilt on every read. Shoulder and trigger buttons use icon names specific to this
        /// model, while the other entries reuse the shared Xbox-style icons. As in HID, the keys
        /// here must not overlap the stick groups, or ToDictionary throws.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
                { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },
                { GamepadButton.BUTTON_5, new SupportedGamepadButton("L1", "IcoIP9023BtnLB") },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton("R1", "IcoIP9023BtnRB") },
                { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoXbBtnView") },
                { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoXbBtnMenu") },
                { GamepadButton.BUTTON_9, new SupportedGamepadButton("L3", "IcoXBLThumb") },
                { GamepadButton.BUTTON_10, new SupportedGamepadButton("R3", "IcoXBRThumb") },
                { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") },
                { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton("L2", "IcoIP9023BtnL2") },
                { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton("R2", "IcoIP9023BtnR2") },
            }.Union(new Groups.LeftStick().Buttons).Union(new Groups.RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}
