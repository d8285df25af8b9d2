/*
 * Peripheral description that lists its keys. Unlike the gamepad's dictionary, a list keeps order
 * and permits repeats.
 */
using System.Collections.Generic;
using reWASDCommon.Infrastructure.SupportedControllers.Buttons;
using reWASDCommon.Infrastructure.SupportedControllers.Controllers.Interfaces;

namespace reWASDCommon.Infrastructure.SupportedControllers.interfaces
{
	internal interface ISupportedPeripheral : ISupportedControllerInfo
	{
		List<SupportedKey> Keys { get;}
	}
}
