/*
 * Gamepad description whose buttons sit in a dictionary keyed by GamepadButton. Each button
 * therefore appears at most once, and lookup goes by button.
 */
using System.Collections.Generic;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Controllers.Interfaces;


namespace reWASDCommon.Infrastructure.SupportedControllers.interfaces
{
	internal interface ISupportedGamepad : ISupportedControllerInfo
	{
		Dictionary<GamepadButton, SupportedGamepadButton> Buttons { get;}
	}
}
