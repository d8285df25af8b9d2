/*
 * LED effects without None; Rainbow 4 and Breath 5 reverse LEDColorMode's order.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(LedDefaultModeConverter))]
public enum LedDefaultMode
{
	Solid,
	Shimmer,
	Heartbeat,
	Stroboscope,
	Rainbow,
	Breath
}
