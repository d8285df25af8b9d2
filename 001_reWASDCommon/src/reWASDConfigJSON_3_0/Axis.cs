/*
 * Stick axis, X or Y, handled by AxisConverter in System.Text.Json.
 */
using System.Text.Json.Serialization;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(AxisConverter))]
public enum Axis
{
	X,
	Y
}
