/*
 * Common shape for groups that publish a button-to-description dictionary for controller
 * definitions.
 */
using System.Collections.Generic;
using reWASDCommon.Enums;

namespace reWASDCommon.SupportedControllers.Groups
{
    abstract class BaseGamepadGroup
    {
        public abstract Dictionary<GamepadButton, SupportedGamepadButton> Buttons { get; }
    }
}
