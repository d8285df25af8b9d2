/*
 * Describes the right-hand western NES-style controller as a SupportedGamepad: its controller
 * type, service code, icon and picture names, and its ten buttons with labels and icons. Each
 * getter builds its value on read, so callers get a new Buttons dictionary every time.
 */
using System.Collections.Generic;
using System.Linq;
using JalraLia.NET.Common.Localization;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class NESWestR : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.NESNsoWestR;
        /// <summary>
        /// Only this code and ControllerType separate it from NESWestL, which uses 0x33.
        /// </summary>
        public override uint ServiceControllerType => 0x34;

        public override string Icon => "MiniGamepadNES";

        /// <summary>
        /// Appends "Bluetooth" to Icon, giving "MiniGamepadNESBluetooth".
        /// </summary>
        public override string IconBT => Icon + "Bluetooth";
        public override bool IsBackVisible => false;
        public override string Image => "GamepadNES";
        /// <summary>
        /// ToDictionary copies the initializer's entries into another dictionary. Changes a caller
        /// makes to the result never reach later reads, which rebuild it and fetch the D-pad
        /// strings from DTLocalization again.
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
        }.ToDictionary(k => k.Key, v => v.Value);
    }
}
