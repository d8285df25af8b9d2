/*
 * How a macro runs, with display text. HoldUntilRelease 0 and Onetime 1 match the first two Mode
 * values.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum MacroSequenceType
	{
		[Description("Hold until release")]
		HoldUntilRelease,
		[Description("Execute at once")]
		Onetime
	}
}
