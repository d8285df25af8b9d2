/*
 * Whether stick output follows absolute or relative deflection, with display text and
 * LocalizedDescription numbers; Absolute is 0.
 */
using System.ComponentModel;
using JalraLia.NET.Base.Utils.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum StickInterpretation
	{
		[LocalizedDescription( 11793 ) ][Description("Absolute deflection")]
		Absolute = 0,
		[LocalizedDescription( 11794 ) ][Description("Relative deflection")]
		Relative
	}
}
