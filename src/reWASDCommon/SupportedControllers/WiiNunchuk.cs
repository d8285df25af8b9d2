/*
 * Describes the Wii Nunchuk to the SupportedGamepad model with a type tag, a mini icon name and a
 * short button map. The map has four face entries, a C icon on BUTTON_5 and a Z icon on the left
 * trigger, and both stick groups are merged in on each read.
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
    /// IsBackVisible is not overridden, so the base class value applies here, unlike in WiiClassic.
    /// </summary>
    class WiiNunchuk : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.WiiNunchuk;

        public override string Icon => "MiniGamepadWiiNunchuk";
        public override string IconBT => null;

        /// <summary>
        /// Built fresh on every read like the other Wii maps, but with no D-pad, menu or trigger
        /// zone entries, so lookups of those keys find nothing.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
                new Dictionary<GamepadButton, SupportedGamepadButton>
                {
                    { GamepadButton.BUTTON_1, new SupportedGamepadButton( "A", "IcoXbBtnA") },
                    { GamepadButton.BUTTON_2, new SupportedGamepadButton( "B", "IcoXbBtnB") },
                    { GamepadButton.BUTTON_3, new SupportedGamepadButton( "X", "IcoXbBtnX") },
                    { GamepadButton.BUTTON_4, new SupportedGamepadButton( "Y", "IcoXbBtnY") },
                    { GamepadButton.BUTTON_5, new SupportedGamepadButton( DTLocalization.GetString(11816), "IcoWNBtnC") },
                    { GamepadButton.BTN_LEFT_TRIGGER, new SupportedGamepadButton( DTLocalization.GetString(11817), "IcoWNBtnZ") },
                }.Union(
                    new LeftStick().Buttons).Union(
                    new RightStick().Buttons)
                    .ToDictionary(k => k.Key, v => v.Value);
    }
}
