/*
 * Lighting effects with display text and a LocalizedDescription number. None is 0, the effects
 * run 1 to 6, and JSON uses member names.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System.ComponentModel;
using JalraLia.NET.Base.Utils.Attributes;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum LEDColorMode
	{
		[Description("None")]
		[LocalizedDescription(4403)]
		None,
		[Description("Solid Glow")]
		[LocalizedDescription(11847)]
		Solid,
		[Description("Shimmer")]
		[LocalizedDescription(11848)]
		Shimmer,
		[Description("Heartbeat")]
		[LocalizedDescription(11849)]
		Heartbeat,
		[Description("Stroboscope")]
		[LocalizedDescription(11850)]
		Stroboscope,
		[Description("Breath")]
		[LocalizedDescription(11873)]
		Breath,
		/// <summary>
		/// Breath (5) comes before Rainbow (6) here, the reverse of LedDefaultMode's order.
		/// </summary>
		[Description("Rainbow")]
		[LocalizedDescription(11851)]
		Rainbow
	}
}
