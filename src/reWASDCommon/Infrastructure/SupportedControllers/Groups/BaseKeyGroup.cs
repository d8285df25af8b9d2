/*
 * Abstract base for a group that supplies its supported keys as a plain list, not a keyed map.
 */
namespace reWASDCommon.Infrastructure.SupportedControllers.Groups
{
  using System.Collections.Generic;

  using Buttons;

  internal abstract class BaseKeyGroup
  {
    /// <summary>
    /// The keys
    /// </summary>
    public abstract List<SupportedKey> Keys { get; }
  }
}
