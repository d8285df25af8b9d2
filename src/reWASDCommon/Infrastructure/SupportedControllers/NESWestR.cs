/*
 * Declares a pad model with the same ten buttons, icons and image as NESWestL, told apart only by
 * its ControllerType value and service id 52. The labels for BUTTON_7, BUTTON_8 and the d-pad are
 * localized, while B, A, L and R are fixed strings that stay the same in every language. Nothing
 * is cached: each property read returns a freshly computed value.
 */
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDProtocol.Infrastructure.Enums;
using System.Collections.Generic;
using System.Linq;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using JalraLia.NET.Base.Localization;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class NESWestR : SupportedGamepad
    {
        public override ControllerType ControllerType { get => ControllerType.NESWestR; }
        public override uint ServiceControllerType => 52;
        
        public override string Icon => "MiniGamepadNES";
        /// <summary>
        /// This uses the same derivation as in the other pads, so MiniGamepadNES becomes
        /// MiniGamepadNESBluetooth.
        /// </summary>
        public override string IconBT => Icon + "Bluetooth";
        public override bool IsBackVisible => false;

        public override string Image => "GamepadNES";
        /// <summary>
        /// Keys must be unique, because the collection initializer calls Add and a duplicate throws
        /// ArgumentException. BUTTON_3 and BUTTON_4 are absent, so lookups for them find nothing.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>
            {
                {GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB")},
                {GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA")},
                {GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoSNESBtnLB")},
                {GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoSNESBtnRB")},
                {GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoSNESBtnStart")},
                {GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoSNESBtnStart")},
                {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp")},
                {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")},
                {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")},
                {GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")}
            }.ToDictionary(k => k.Key, v => v.Value);
    }
}
