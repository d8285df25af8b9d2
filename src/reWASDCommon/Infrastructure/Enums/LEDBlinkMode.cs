/*
 * Two ways LEDs blink; JSON stores the member name, not 0 or 1.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum LEDBlinkMode
	{
		Сonsistently,
		Together
	}
}
