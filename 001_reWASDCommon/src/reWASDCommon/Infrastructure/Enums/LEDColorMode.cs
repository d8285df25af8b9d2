/*
 * Lighting effects with display text. None is 0, the effects run 1 to 6, and JSON uses member
 * names.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System.ComponentModel;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum LEDColorMode
	{
		[Description("None")]
		None,
		[Description("Solid Glow")]
		Solid,
		[Description("Shimmer")]
		Shimmer,
		[Description("Heartbeat")]
		Heartbeat,
		[Description("Stroboscope")]
		Stroboscope,
		[Description("Breath")]
		Breath,
		/// <summary>
		/// Breath (5) comes before Rainbow (6) here, the reverse of LedDefaultMode's order.
		/// </summary>
		[Description("Rainbow")]
		Rainbow
	}
}
