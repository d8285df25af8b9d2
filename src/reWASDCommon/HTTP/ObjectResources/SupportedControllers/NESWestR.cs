/*
 * Declares, as overrides of SupportedGamepad, how one controller type is shown: its
 * ControllerTypeEnum value, the base icon name and its Bluetooth variant, a hidden back view, and
 * the button table. No fields are kept, so every read of a property rebuilds its value.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    internal class NESWestR : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NESNsoWestR;
        public override string Icon => "MiniGamepadNES";
        public override string IconBT => Icon + "Bluetooth";
        public override bool IsBackVisible => false;

        /// <summary>
        /// Each of the ten keys must be distinct, since Dictionary.Add in the initializer throws on
        /// a repeat. BUTTON_7 and BUTTON_8 share the icon name "IcoSNESBtnStart" and differ only in
        /// their localized label. ToDictionary hands back a separate copy, so callers may change it
        /// freely.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>() {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA") },

                { GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoSNESBtnLB") },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoSNESBtnRB") },

                { GamepadButton.BUTTON_7, new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoSNESBtnStart") },
                { GamepadButton.BUTTON_8, new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoSNESBtnStart") },

                { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft") },
                { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight") }
            }.ToDictionary(k => k.Key, v => v.Value);
    }
}
