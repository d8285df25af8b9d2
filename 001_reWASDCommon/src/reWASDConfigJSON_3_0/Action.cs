/*
 * Order is Down, SingleDown, Up; MacroKeyType puts Up second instead.
 */
using System.Text.Json.Serialization;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(ActionConverter))]
public enum Action
{
	Down,
	SingleDown,
	Up
}
