/*
 * Describes the right-hand Japanese NES-style controller as a SupportedGamepad: its controller
 * type, the code handed to the service, icon and picture names, and the eight buttons it exposes.
 * Every member is a computed override, so nothing is cached and members may be read in any order.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class NESJapanR : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NESNsoJapanR;
        public override uint ServiceControllerType => 0x36;

        public override string Icon => "MiniGamepadNESJapaneseversionII";

        /// <summary>
        /// Derived from Icon, so here it yields "MiniGamepadNESJapaneseversionIIBluetooth", and
        /// renaming Icon renames both.
        /// </summary>
        public override string IconBT => Icon + "Bluetooth";
        public override bool IsBackVisible => false;
        public override string Image => "GamepadNESJapaneseversionII";
        /// <summary>
        /// Rebuilt on every read, so the D-pad labels come from DTLocalization at that moment while
        /// the letter labels stay fixed. A repeated key would throw when the initializer adds it.
        /// There is no BUTTON_7 or BUTTON_8 entry, unlike the western variants.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
        {
            {GamepadButton.BUTTON_1, new SupportedGamepadButton("B", "IcoNSBtnB")},
            {GamepadButton.BUTTON_2, new SupportedGamepadButton("A", "IcoNSBtnA")},
            {GamepadButton.BUTTON_5, new SupportedGamepadButton("L", "IcoSNESBtnLB")},
            {GamepadButton.BUTTON_6, new SupportedGamepadButton("R", "IcoSNESBtnRB")},
            {GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp")},
            {GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")},
            {GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")},
            {GamepadButton.BTN_DPAD_RIGHT,new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")}
        }.ToDictionary(k=>k.Key, v=>v.Value);
    }
}
