/*
 * The virtual gamepad a config emulates. Xbox360 is 0, the value read when the registry holds no
 * choice; the compiler turns each member into the service's own virtual type number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum VirtualGamepadType
	{
		Xbox360 = 0,
		SonyDualshock4,
		SonyDualshock3,
		XboxOneBT,
		NintendoSwitchPro
	}
}
