/*
 * Stick axis, X or Y, handled by AxisConverter in Newtonsoft.Json.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(AxisConverter))]
public enum Axis
{
	X,
	Y
}
