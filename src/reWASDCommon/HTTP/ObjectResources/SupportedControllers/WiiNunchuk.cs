/*
 * Describes the Wii Nunchuk as a SupportedGamepad: its controller type, its icon name and a button
 * map. The map has four lettered face buttons, plus BUTTON_5 and the left trigger with their own
 * icons, merged with the left and right stick groups.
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
    internal class WiiNunchuk : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.WiiNunchuk;

        public override string Icon => "MiniGamepadWiiNunchuk";

        /// <summary>
        /// Returns null as WiiClassic does, so callers must allow a missing value.
        /// </summary>
        public override string IconBT => null;

        /// <summary>
        /// Built anew on every read in the same way as WiiClassic. A key shared with either stick
        /// group that Union does not remove makes ToDictionary throw.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton>()
            {
                { GamepadButton.BUTTON_1, new SupportedGamepadButton("A", "IcoXbBtnA") },
                { GamepadButton.BUTTON_2, new SupportedGamepadButton("B", "IcoXbBtnB") },
                { GamepadButton.BUTTON_3, new SupportedGamepadButton("X", "IcoXbBtnX") },
                { GamepadButton.BUTTON_4, new SupportedGamepadButton("Y", "IcoXbBtnY") },
                { GamepadButton.BUTTON_5, new SupportedGamepadButton(DTLocalization.GetString(11816), "IcoWNBtnC") },
                { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton(DTLocalization.GetString(11817), "IcoWNBtnZ") },
            }
            .Union(new LeftStick().Buttons)
            .Union(new RightStick().Buttons)
            .ToDictionary(k => k.Key, v => v.Value);
    }
}
