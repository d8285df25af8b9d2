/*
 * Stick sources where Mouse is 1 and Right is 2, unlike Stick.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(StickEnumConverter))]
public enum StickEnum
{
	Left = 0,
	Mouse,
	Right,
	Gyro,
	Additional,
}
