/*
 * Three zone levels with display text: Low 0, Med 1, High 2, unlike ZoneName's order.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum Zone
	{
		[Description("Low")]
		Low = 0,
		[Description("Med")]
		Med,
		[Description("High")]
		High
	}
}
