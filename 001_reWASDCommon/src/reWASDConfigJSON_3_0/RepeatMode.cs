/*
 * Fixed or random repeat, handled by RepeatModeConverter in System.Text.Json.
 */
using System.Text.Json.Serialization;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(RepeatModeConverter))]
public enum RepeatMode
{
	Fixed,
	Random
}
