/*
 * Describes the left-hand western NES-style controller as a SupportedGamepad, giving its
 * controller type, service code, icon and picture names, and the ten buttons it exposes. It
 * matches NESWestR in every member but ControllerType and ServiceControllerType, so the two share
 * icons, image and button layout.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class NESWestL : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NESNsoWestL;
        /// <summary>
        /// 0x33 here and 0x34 in NESWestR are the only service codes that differ between the two
        /// sides.
        /// </summary>
        public override uint ServiceControllerType => 0x33;

        public override string Icon => "MiniGamepadNES";

        /// <summary>
        /// Resolves to "MiniGamepadNESBluetooth", the same name that NESWestR yields.
        /// </summary>
        public override string IconBT => Icon + "Bluetooth";
        public override bool IsBackVisible => false;
        public override string Image => "GamepadNES";
        /// <summary>
        /// A new dictionary is built on each read, so localized labels follow the current
        /// DTLocalization strings.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>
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
            {GamepadButton.BTN_DPAD_RIGHT,new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")}
        }.ToDictionary(k=>k.Key, v=>v.Value);
    }
}
