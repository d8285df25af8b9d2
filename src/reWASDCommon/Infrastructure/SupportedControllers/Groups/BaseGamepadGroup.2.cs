/*
 * Common base for control groups: each subclass supplies its own dictionary of offered buttons
 * keyed by GamepadButton.
 */
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using System.Collections.Generic;

namespace reWASDCommon.Infrastructure.SupportedControllers.Groups;

internal abstract class BaseGamepadGroup
{
    public abstract Dictionary<GamepadButton, SupportedGamepadButton> Buttons { get; }
}
