/*
 * Profile for unidentified gamepads: an unknown-controller mini icon, no Bluetooth icon and no
 * mapped buttons.
 */
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using System.Collections.Generic;

namespace reWASDCommon.SupportedControllers
{
    class Unknown : SupportedGamepad
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Unknown;

        public override string Icon => "MiniGamepadUnknown";

        public override string IconBT => null;

        /// <summary>
        /// Returns a new empty dictionary on every read, never null, so callers can enumerate it
        /// directly.
        /// </summary>
        public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons => new Dictionary<GamepadButton, SupportedGamepadButton> { };
    }
}
