/*
 * Describes a mouse that is both a gamepad-style device and a peripheral. Its buttons come from
 * the standard mouse button group, and its keys are the mouse keys followed by every MaxKeyboard
 * key.
 */
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDProtocol.Infrastructure.Enums;
using System.Collections.Generic;
using System.Linq;
using Enums = reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers.Controllers
{
	internal class MaxMouse : SupportedGamepadAndPeripheral
	{
		public override ControllerType ControllerType => ControllerType.MaxMouse;
		public override uint ServiceControllerType => 0;
		public override string Icon => "MiniGamepadMouse5btn";
		public override string IconBT => null;

		public override Dictionary<Enums.GamepadButton, SupportedGamepadButton> Buttons => new MouseStandardGamepadButtons().Buttons;
		/// <summary>
		/// Mouse keys come first in the list. A new MaxKeyboard, and so a new combined list, is
		/// built on every read.
		/// </summary>
		public override List<SupportedKey> Keys => new MouseStandardKeys().Keys.Union(new MaxKeyboard().Keys).ToList();
	}
}
