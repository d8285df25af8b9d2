/*
 * Declares the common base for key groups, each exposing its keys as a list.
 */
using System.Collections.Generic;

namespace reWASDCommon.SupportedControllers.Groups
{
    internal abstract class BaseKeyGroup
    {
        public abstract List<SupportedKey> Keys { get; }
    }
}
