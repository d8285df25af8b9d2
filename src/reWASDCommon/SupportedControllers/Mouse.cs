/*
 * Describes the mouse as both gamepad and peripheral, so it exposes a button map and a key list
 * from standard mouse groups.
 */
using reWASDCommon.Enums;
using System.Collections.Generic;

namespace reWASDCommon.SupportedControllers
{
    internal class Mouse : Base.SupportedGamepadAndPeripheral
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Mouse;

        public override string Icon => "MiniGamepadMouse5btn";

        public override string IconBT => null;

        /// <summary>
        /// Each read builds a new group and returns its map.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons =>
            new Groups.MouseStandardGamepadButtons().Buttons;

        /// <summary>
        /// Likewise rebuilt on each read.
        /// </summary>
        public override List<SupportedKey> Keys => new Groups.MouseStandardKeys().Keys;
    }
}
