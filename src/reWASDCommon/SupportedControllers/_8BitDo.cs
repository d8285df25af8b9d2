/*
 * Describes the 8BitDo gamepad as a smaller map of buttons to labels and icon names. The map is
 * rebuilt on every read from a literal table merged with the left and right stick groups' buttons.
 * Its numbered buttons carry fixed labels but borrow Xbox icon names. It offers only a plain icon,
 * with no Bluetooth icon name.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.SupportedControllers
{
    /// <summary>
    /// Unlike the Xbox classes, BUTTON_1 to BUTTON_10 use fixed English labels such as "Button 1"
    /// instead of DTLocalization. There is no BUTTON_11, no paddles, and no trigger LOW, MED or
    /// HIGH zone entries.
    /// </summary>
    internal class _8BitDo : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum._8BitDo;
        public override string Icon => "MiniGamepadPlain";
        /// <summary>
        /// Null rather than a name, so any code reading IconBT for this controller has to handle a
        /// null icon.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// Only the D-pad and trigger labels come from DTLocalization here. Each read still builds
        /// a new dictionary and new stick groups, and ToDictionary throws on a key repeated with a
        /// different value.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>() {
            { GamepadButton.BUTTON_1, new SupportedGamepadButton("Button 1", "IcoXbBtnA", null, false) },
            { GamepadButton.BUTTON_2, new SupportedGamepadButton("Button 2", "IcoXbBtnB", null, false) },
            { GamepadButton.BUTTON_3, new SupportedGamepadButton("Button 3", "IcoXbBtnX", null, false) },
            { GamepadButton.BUTTON_4, new SupportedGamepadButton("Button 4", "IcoXbBtnY", null, false) },
            { GamepadButton.BUTTON_5, new SupportedGamepadButton("Button 5", "IcoXbBtnLB", null, false) },
            { GamepadButton.BUTTON_6, new SupportedGamepadButton("Button 6", "IcoXbBtnRB", null, false) },
            { GamepadButton.BUTTON_7, new SupportedGamepadButton("Button 7", "IcoXbBtnView", null, false) },
            { GamepadButton.BUTTON_8, new SupportedGamepadButton("Button 8", "IcoXbBtnMenu", null, false) },
            { GamepadButton.BUTTON_9, new SupportedGamepadButton("Button 9", "IcoXBLThumb", null, false) },
            { GamepadButton.BUTTON_10, new SupportedGamepadButton("Button 10", "IcoXBRThumb", null, false) },
            { GamepadButton.BTN_DPAD_UP, new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp", null, false) },
            { GamepadButton.BTN_DPAD_DOWN, new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown", null, false) },
            { GamepadButton.BTN_DPAD_LEFT, new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft", null, false) },
            { GamepadButton.BTN_DPAD_RIGHT, new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight", null, false) },
            { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT", null, false) },
            { GamepadButton.BTN_RIGHT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT", null, false) }
        }.Union(new LeftStick().Buttons).Union(new RightStick().Buttons).ToDictionary(k => k.Key, v => v.Value);
    }
}
