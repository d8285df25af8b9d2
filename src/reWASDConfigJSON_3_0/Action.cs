/*
 * Order is Down, SingleDown, Up; MacroKeyType puts Up second instead.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(ActionConverter))]
public enum Action
{
	Down,
	SingleDown,
	Up
}
