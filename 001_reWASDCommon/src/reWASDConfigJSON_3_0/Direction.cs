/*
 * Four directions listed alphabetically, so Down is 0; DirectionConverter handles JSON.
 */
using System.Text.Json.Serialization;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(DirectionConverter))]
public enum Direction
{
	Down,
	Left,
	Right,
	Up
}
