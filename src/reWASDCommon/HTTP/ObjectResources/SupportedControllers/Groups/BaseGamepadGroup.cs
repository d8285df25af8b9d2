/*
 * Abstract base for groups that map each GamepadButton to its SupportedGamepadButton entry.
 */
using System.Collections.Generic;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups
{
    internal abstract class BaseGamepadGroup
    {
        public abstract Dictionary<GamepadButton, SupportedGamepadButton> Buttons { get; }
    }
}
