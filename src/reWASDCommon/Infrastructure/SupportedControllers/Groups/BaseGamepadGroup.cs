/*
 * Abstract base for reusable gamepad button groups; a controller merges each group's Buttons map
 * into its own button map.
 */
namespace reWASDCommon.Infrastructure.SupportedControllers.Groups
{
  using System.Collections.Generic;

  using Buttons;

  using Enums;

  internal abstract class BaseGamepadGroup
  {
    /// <summary>
    /// The buttons
    /// </summary>
    public abstract Dictionary<GamepadButton, SupportedGamepadButton> Buttons { get; }
  }
}
