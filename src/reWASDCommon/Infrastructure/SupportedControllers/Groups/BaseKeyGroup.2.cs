/*
 * Common base for groups that offer a list of SupportedKey entries instead of gamepad buttons.
 */
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using System.Collections.Generic;

namespace reWASDCommon.Infrastructure.SupportedControllers.Groups;

internal abstract class BaseKeyGroup
{
    public abstract List<SupportedKey> Keys { get; }
}
