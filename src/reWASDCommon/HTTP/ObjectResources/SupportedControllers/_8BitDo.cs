/*
 * Describes the 8BitDo controller in the same shape as the other supported gamepads: a controller
 * type, icon names and a button map. Its ten numbered buttons get plain literal labels, "Button 1"
 * to "Button 10", but reuse the Xbox icons for A, B, X, Y, the bumpers, View, Menu and the
 * thumbsticks. Only the D-pad and the two triggers take localized labels. The map has no BUTTON_11
 * and no trigger zone entries, and the left and right stick buttons are merged in from their group
 * classes.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups;
using LeftStick = reWASDCommon.Infrastructure.SupportedControllers.Groups.LeftStick;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    internal class _8BitDo : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum._8BitDo;
        public override string Icon => "MiniGamepadPlain";
        /// <summary>
        /// Returns null instead of a name, so no Bluetooth icon is given for this controller and
        /// anything reading IconBT gets null.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// Like the Xbox One map, this one is rebuilt on every read, with fresh stick groups and
        /// fresh localization lookups each time. BUTTON_11 and the LOW, MED and HIGH trigger zones
        /// are absent, so lookups for those keys in this map find nothing. Union followed by
        /// ToDictionary only tolerates repeats of identical pairs. Any stick-group key that matched
        /// a key listed here with a different value would make ToDictionary throw.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
        {
            {
                GamepadButton.BUTTON_1,
                new SupportedGamepadButton("Button 1", "IcoXbBtnA")
            },
            {
                GamepadButton.BUTTON_2,
                new SupportedGamepadButton("Button 2", "IcoXbBtnB")
            },
            {
                GamepadButton.BUTTON_3,
                new SupportedGamepadButton("Button 3", "IcoXbBtnX")
            },
            {
                GamepadButton.BUTTON_4,
                new SupportedGamepadButton("Button 4", "IcoXbBtnY")
            },
            {
                GamepadButton.BUTTON_5,
                new SupportedGamepadButton("Button 5", "IcoXbBtnLB")
            },
            {
                GamepadButton.BUTTON_6,
                new SupportedGamepadButton("Button 6", "IcoXbBtnRB")
            },
            {
                GamepadButton.BUTTON_7,
                new SupportedGamepadButton("Button 7", "IcoXbBtnView")
            },
            {
                GamepadButton.BUTTON_8,
                new SupportedGamepadButton("Button 8", "IcoXbBtnMenu")
            },
            {
                GamepadButton.BUTTON_9,
                new SupportedGamepadButton("Button 9", "IcoXBLThumb")
            },
            {
                GamepadButton.BUTTON_10,
                new SupportedGamepadButton("Button 10", "IcoXBRThumb")
            },
            {
                GamepadButton.BTN_DPAD_UP,
                new SupportedGamepadButton(DTLocalization.GetString(11047), "IcoXBDPADUp")
            },
            {
                GamepadButton.BTN_DPAD_DOWN,
                new SupportedGamepadButton(DTLocalization.GetString(11048), "IcoXBDPADDown")
            },
            {
                GamepadButton.BTN_DPAD_LEFT,
                new SupportedGamepadButton(DTLocalization.GetString(11049), "IcoXBDPADLeft")
            },
            {
                GamepadButton.BTN_DPAD_RIGHT,
                new SupportedGamepadButton(DTLocalization.GetString(11050), "IcoXBDPADRight")
            },
            {
                GamepadButton.BTN_LEFT_TRIGGER,
                new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoXbBtnLT")
            },
            {
                GamepadButton.BTN_RIGHT_TRIGGER,
                new SupportedGamepadButton(DTLocalization.GetString(11819), "IcoXbBtnRT")
            },
        }
        .Union(new LeftStick().Buttons)
        .Union(new RightStick().Buttons)
        .ToDictionary(k => k.Key, v => v.Value);
    }
}
