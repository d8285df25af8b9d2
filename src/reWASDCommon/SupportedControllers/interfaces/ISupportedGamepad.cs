/*
 * What ControllersHelper of this catalog asks of a device with buttons: its button table.
 */
using reWASDCommon.Enums;
using System.Collections.Generic;

namespace reWASDCommon.SupportedControllers.interfaces
{
    internal interface ISupportedGamepad
    {
        Dictionary<GamepadButton, SupportedGamepadButton> Buttons { get; }
    }
}
