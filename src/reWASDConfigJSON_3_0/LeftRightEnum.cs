/*
 * Left 0, Right 1, Gyro 2; Stick puts Gyro at 3.
 */
using Newtonsoft.Json;

namespace reWASDConfigJSON_3_0;

[JsonConverter(typeof(LeftRightEnumConverter))]
public enum LeftRightEnum
{
	Left = 0,
	Right,
	Gyro
}
