/*
 * Four shift kinds; Unlock is 2 here but 1 in ShiftType.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(ShiftTypeConverter))]
public enum ShiftTypeJson
{
	Default,
	Toggle,
	Unlock,
	RadialMenu,
}
