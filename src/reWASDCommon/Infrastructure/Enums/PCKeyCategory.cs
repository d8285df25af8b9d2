/*
 * Sorts PC-side keys into groups such as normal, blacklisted, mouse, gamepad and command entries.
 * JSON stores the member names.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum PCKeyCategory
	{
		Normal,
		Blacklist,

		MouseAnalog,
		MouseDigital,
		Gamepad,
		GamepadStick,
		RewasdUserCommand,
		CMDUserCommand,
		GamepadTouchpad,
		GamepadGyroTilt
	}
}
