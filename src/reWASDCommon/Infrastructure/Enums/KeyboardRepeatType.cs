/*
 * Chooses how held keys repeat. Each choice carries display text and a LocalizedDescription
 * number, and JSON stores the member name.
 */
using System.ComponentModel;
using JalraLia.NET.Base.Utils.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum KeyboardRepeatType
	{
		[LocalizedDescription( 11649 ) ][Description("Keyboard native")]
		Native = 0,
		[LocalizedDescription( 11648 ) ][Description("Fast")]
		Fast,
		[LocalizedDescription( 11650 ) ][Description("Slow")]
		Slow,
		/// <summary>
		/// Disabled gets 3 by counting on from Native = 0.
		/// </summary>
		[LocalizedDescription( 11651 ) ][Description("Do not repeat")]
		Disabled
	}
}
