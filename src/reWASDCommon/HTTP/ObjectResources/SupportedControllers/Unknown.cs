/*
 * Describes a gamepad of unknown type, which reports the Unknown controller type, an icon name, no
 * Bluetooth icon and no supported buttons.
 */
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers.Base;
using System.Collections.Generic;
using reWASDCommon.HTTP.ObjectResources.SupportedControllers;
using reWASDCommon.Enums;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
	class Unknown : SupportedGamepad
	{
		public override ControllerTypeEnum ControllerType => ControllerTypeEnum.Unknown;

		public override string Icon
		{
			get { return "MiniGamepadUnknown"; }
		}

		public override string IconBT
		{
			get { return null; }
		}

		public override Dictionary<GamepadButton, SupportedGamepadButton> Buttons
		{
			// Each read builds a new, empty dictionary, so callers see no buttons and any entries
			// they add are not kept.
			get { return new Dictionary<GamepadButton, SupportedGamepadButton>(); }
		}
	}
}
