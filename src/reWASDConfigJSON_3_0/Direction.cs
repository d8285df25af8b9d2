/*
 * Four directions listed alphabetically, so Down is 0; DirectionConverter handles JSON.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(DirectionConverter))]
public enum Direction
{
	Down,
	Left,
	Right,
	Up
}
