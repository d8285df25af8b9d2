/*
 * Describes one controller model to the SupportedGamepad base through read-only overrides: its
 * enum value, its icon names, a hidden back view, and a map from generic GamepadButton codes to
 * display labels and icon names. Nothing is stored, and each member is computed on access.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    internal class NESJapanL : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NESNsoJapanL;
        public override string Icon => "MiniGamepadNESJapaneseversionI";
        /// <summary>
        /// Derived from Icon on each read, so this yields
        /// "MiniGamepadNESJapaneseversionIBluetooth".
        /// </summary>
        public override string IconBT => Icon + "Bluetooth";
        public override bool IsBackVisible => false;

        /// <summary>
        /// Each read builds a fresh map, and ToDictionary copies it again, so callers own the
        /// ten-entry result and changes to it never reach later reads. The localized labels are
        /// also fetched anew on every read. A duplicate key in the initializer throws
        /// ArgumentException on every read.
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
