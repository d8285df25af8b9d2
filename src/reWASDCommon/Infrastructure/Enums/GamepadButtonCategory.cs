/*
 * Groups gamepad inputs into kinds: plain buttons, d-pad, paddles, and direction, zone and click
 * entries for sticks, triggers and gyro tilt. Newtonsoft writes each value as its member name.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum GamepadButtonCategory
	{
		/// <summary>
		/// None is 0, so an unset value reads as None.
		/// </summary>
		None = 0,
		Button = 1,
		Dpad = 2,
		LeftStickDirection = 3,
		LeftStickZone = 4,
		LeftStickClick = 5,
		RightStickDirection = 6,
		RightStickZone = 7,
		RightStickClick = 8,
		LeftTriggerDirection = 9,
		LeftTriggerZone = 10,
		LeftTriggerClick = 11,
		AdditionalStickDirection = 12,
		AdditionalStickZone = 13,
		RightTriggerDirection = 14,
		RightTriggerZone = 15,
		RightTriggerClick = 16,
		Paddles = 17,
		GyroTiltDirection = 18,
		GyroTiltDirectionZone = 19
	}
}
