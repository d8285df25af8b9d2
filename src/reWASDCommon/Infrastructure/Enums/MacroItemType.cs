/*
 * Kinds of step a macro can hold; InvalidType is last, with value 8.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum MacroItemType
	{
		Key,
		Gamepad,
		GamepadStickAxis,
		GamepadTouchSwipe,
		GamepadTouchZoom,
		Pause,
		Rumble,
		Break,
		InvalidType
	}
}
