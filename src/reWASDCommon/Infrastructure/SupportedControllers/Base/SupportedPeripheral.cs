/*
 * Base for keyboard and mouse style peripherals that are described only by a list of supported
 * keys. Subclasses such as MaxKeyboard supply Keys, which is serialized, and the constructor fixes
 * the Peripheral UI category.
 */
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Controllers.Interfaces;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using reWASDCommon.Infrastructure.SupportedControllers.interfaces;
using System.Collections.Generic;

namespace reWASDCommon.Infrastructure.SupportedControllers.Base
{
	/// <summary>
	/// This class is intended for any peripheral amepping
	/// of mouse and keyboards types
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public abstract class SupportedPeripheral : SupportedControllerInfo, ISupportedPeripheral
	{
		#region Abstract and interface members
		[JsonProperty(nameof(Keys))]
		public abstract List<SupportedKey> Keys { get; }
		#endregion

		protected SupportedPeripheral() : base(SupportedControllerType.Peripheral)
		{ }
	}
}
