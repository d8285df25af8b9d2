/*
 * Describes the mouse as a device that exposes both a gamepad-style button map and a key list,
 * taken from MouseStandardGamepadButtons and MouseStandardKeys, with no Bluetooth icon.
 */
using System.Collections.Generic;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class Mouse : SupportedGamepadAndPeripheral
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Mouse;

        public override string Icon => "MiniGamepadMouse5btn";
        public override string IconBT => null;

        /// <summary>
        /// Each of these members builds a new source object on every read.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new MouseStandardGamepadButtons().Buttons;

        public override List<SupportedKey> Keys => new MouseStandardKeys().Keys;
    }
}
