/*
 * Two performance levels with display text and LocalizedDescription numbers. Normal 0 and High 1
 * match VirtualDevicePerformanceType's numbers.
 */
using System.ComponentModel;
using JalraLia.NET.Base.Utils.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum Performance
	{
		[LocalizedDescription( 12691 ) ][Description("Normal")]
		Normal = 0,
		[LocalizedDescription( 12692 ) ][Description("High")]
		High
	}
}
