/*
 * Whether a supported device is a gamepad, a peripheral or both; JSON uses names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Infrastructure.SupportedControllers;

[JsonConverter(typeof(StringEnumConverter))]
public enum SupportedControllerType
{
	Gamepad,
	Peripheral,
	GamepadAndPeripheral
}
