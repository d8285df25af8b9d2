/*
 * Touchpad output as analog or digital, handled by TouchpadModeConverter.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(TouchpadModeConverter))]
public enum TouchpadMode
{
	Analog,
	Digital
}
