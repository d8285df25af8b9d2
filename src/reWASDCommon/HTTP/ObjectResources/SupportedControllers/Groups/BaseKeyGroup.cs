/*
 * Defines a key group as a single Keys list of SupportedKey items that subclasses supply.
 */
namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups
{
    using System.Collections.Generic;

    using reWASDCommon.Infrastructure.SupportedControllers.Buttons;

    internal abstract class BaseKeyGroup
    {
        public abstract List<SupportedKey> Keys { get; }
    }
}
