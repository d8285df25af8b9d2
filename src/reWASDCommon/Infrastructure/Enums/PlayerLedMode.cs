/*
 * Picks when player LEDs light, each choice with display text and a LocalizedDescription number.
 * ControllerConnected is 0, so it is the default, and Never is last at 3.
 */
using System.ComponentModel;
using JalraLia.NET.Base.Utils.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum PlayerLEDMode
	{
		[LocalizedDescription( 12432 ) ][Description("Controller is connected")]
		ControllerConnected,
		[LocalizedDescription( 12433 ) ][Description("Dedicated slot is active")]
		SlotActive,
		[LocalizedDescription( 12448 ) ][Description("Main or Shift is active ")]
		MainOrShiftActive,
		[LocalizedDescription( 11965 ) ][Description("Never")]
		Never
	}
}
