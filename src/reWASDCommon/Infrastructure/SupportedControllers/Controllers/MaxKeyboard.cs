/*
 * Describes a keyboard-only peripheral whose keys combine the standard, consumer and system
 * keyboard groups. It reports no Bluetooth icon and a service type of 0.
 */
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Groups;
using KeyboardStandard = reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups.KeyboardStandard;
using KeyboardConsumer = reWASDCommon.HTTP.ObjectResources.SupportedControllers.Groups.KeyboardConsumer;
using reWASDProtocol.Infrastructure.Enums;
using System.Collections.Generic;
using System.Linq;

namespace reWASDCommon.Infrastructure.SupportedControllers.Controllers
{
	internal class MaxKeyboard : SupportedPeripheral
	{
		public override ControllerType ControllerType => ControllerType.MaxKeyboard;
		public override uint ServiceControllerType => 0;
		public override string Icon => "MiniGamepadKeyboard";
		public override string IconBT => null;

		/// <summary>
		/// This list is rebuilt from fresh group objects on every read. Union drops only entries
		/// that are the same object, because SupportedKey does not override equality.
		/// </summary>
		public override List<SupportedKey> Keys => new KeyboardStandard().Keys
													.Union(new KeyboardConsumer().Keys)
													.Union(new KeyboardSystem().Keys)
													.ToList();
	}
}
