/*
 * Input sources treated as sticks, with display text. The numbering Left 0, Right 1, Mouse 2
 * differs from StickEnum, where Mouse is 1.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System.ComponentModel;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum Stick
	{
		[Description("Left")]
		Left = 0,
		[Description("Right")]
		Right,
		[Description("Mouse")]
		Mouse,
		[Description("Gyro")]
		Gyro,
		[Description("Left TrackPad")]
		TrackPad1,
		[Description("Right TrackPad")]
		TrackPad2,

		//additional combined function stick
		[Description("Additional")]
		Additional,
	}
}
