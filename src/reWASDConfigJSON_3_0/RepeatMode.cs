/*
 * Fixed or random repeat, handled by RepeatModeConverter in Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(RepeatModeConverter))]
public enum RepeatMode
{
	Fixed,
	Random
}
