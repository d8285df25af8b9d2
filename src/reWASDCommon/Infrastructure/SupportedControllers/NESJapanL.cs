/*
 * Describes a retro gamepad with only two face buttons, two shoulder buttons, two menu buttons and
 * a D-pad. Unlike the other gamepads here, it adds no stick or trigger entries, and it hides the
 * back view by returning false from IsBackVisible.
 */
using System.Collections.Generic;
using System.Linq;

using JalraLia.NET.Base.Localization;

using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;


namespace reWASDCommon.Infrastructure.SupportedControllers
{
    class NESJapanL : SupportedGamepad
    {
        //"NES and SNES accessories (Japanese version)"
        public override reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType { get { return reWASDProtocol.Infrastructure.Enums.ControllerType.NESandSNESControllers; } }
        public override uint ServiceControllerType => 53;
        public override string Icon { get { return "MiniGamepadNESJapaneseversionI"; } }
        /// <summary>
        /// Built from Icon on each read, giving MiniGamepadNESJapaneseversionIBluetooth, so
        /// renaming Icon also renames the Bluetooth icon.
        /// </summary>
        public override string IconBT { get { return Icon + "Bluetooth"; } }

        public override bool IsBackVisible => false;
        public override string Image { get => "GamepadNESJapaneseversionI"; }

        /// <summary>
        /// BUTTON_1 is labeled B and BUTTON_2 is labeled A. BUTTON_3, BUTTON_4, the triggers and
        /// the sticks are left out, so a lookup of those keys in this table finds no entry. The
        /// dictionary and its localized labels are rebuilt on every read.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Dictionary<GamepadButton, SupportedGamepadButton>()
            {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA") },

                { GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoSNESBtnLB") },
                { GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoSNESBtnRB") },

                { GamepadButton.BUTTON_7,               new SupportedGamepadButton(DTLocalization.GetString(11676), "IcoSNESBtnStart") },
                { GamepadButton.BUTTON_8,               new SupportedGamepadButton(DTLocalization.GetString(11681), "IcoSNESBtnStart") },
                { GamepadButton.BTN_DPAD_UP,            new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp") },
                { GamepadButton.BTN_DPAD_DOWN,          new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown") },
                { GamepadButton.BTN_DPAD_LEFT,          new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")},
                { GamepadButton.BTN_DPAD_RIGHT,         new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")},
            }.ToDictionary(k => k.Key, v => v.Value);
    }
}
