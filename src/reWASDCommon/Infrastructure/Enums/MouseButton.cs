/*
 * The five mouse buttons, saved in JSON by name; Left is 0.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum MouseButton
	{
		Left,
		Middle,
		Right,
		XButton1,
		XButton2
	}
}
