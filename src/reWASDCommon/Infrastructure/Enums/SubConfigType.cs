/*
 * Which device kind a sub-config covers, with display text and LocalizedDescription numbers. The
 * numbers are pinned to 0, 1 and 2, so reordering the members keeps them.
 */
using System.ComponentModel;
using JalraLia.NET.Base.Utils.Attributes;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;


namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum SubConfigType
	{
		[Description("Gamepad")]
		[LocalizedDescription( 11322 ) ]
		Gamepad = 0,

		[Description("Keyboard")]
		[LocalizedDescription( 11323 ) ]
		Keyboard = 1,

		[Description("Mouse")]
		[LocalizedDescription( 11324 ) ]
		Mouse = 2
	}
}
