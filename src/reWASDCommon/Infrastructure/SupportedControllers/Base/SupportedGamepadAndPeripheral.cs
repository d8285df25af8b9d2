/*
 * Base for devices that expose both a gamepad button map and a peripheral key list, such as
 * MaxMouse. Subclasses supply both, both are serialized, and the constructor fixes the
 * GamepadAndPeripheral UI category.
 */
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.interfaces;
using System.Collections.Generic;
using Enums = reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers.Base
{
	[JsonObject(MemberSerialization.OptIn)]
	public abstract class SupportedGamepadAndPeripheral : SupportedControllerInfo, ISupportedGamepad, ISupportedPeripheral
	{
		#region Abstract and interface members
		[JsonProperty(nameof(Keys))]
		public abstract List<SupportedKey> Keys { get; }

		[JsonProperty(nameof(Buttons))]
		public abstract Dictionary<Enums.GamepadButton, SupportedGamepadButton> Buttons { get; }
		#endregion

		protected SupportedGamepadAndPeripheral() : base(SupportedControllerType.GamepadAndPeripheral)
		{ }
	}
}
