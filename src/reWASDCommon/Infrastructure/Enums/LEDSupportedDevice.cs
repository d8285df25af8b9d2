/*
 * Lists the device families the lighting code can target, each with display text and a
 * LocalizedDescription number. JSON keeps member names, so renaming a member changes saved JSON,
 * while reordering members changes only their numbers.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System.ComponentModel;
using JalraLia.NET.Base.Utils.Attributes;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum LEDSupportedDevice
	{
		/// <summary>
		/// DeviceIndependant is 0 and has no Description attribute, so it is the default value and
		/// has no display text of its own.
		/// </summary>
		DeviceIndependant,
		[Description("reWASD Mobile Controller")][LocalizedDescription( 12630 )]
		EngineController,
		[Description("DualShock 4")][LocalizedDescription( 11903 )]
		DualShock4,
		[Description("DualShock 3")][LocalizedDescription( 11904 )]
		DualShock3,
		[Description("PS3 Navigation")][LocalizedDescription( 11963 )]
		PS3Navigation,
		[Description("Nintendo controllers")][LocalizedDescription( 11905 )]
		Nintendo,
		[Description("Nintendo Switch Online")][LocalizedDescription( 12446 )]
		NintendoOnline,
		[Description("Steam controller")][LocalizedDescription( 11906 )]
		Steam,
		[Description("Razer Keyboards")][LocalizedDescription( 11907 )]
		Keyboards,
		[Description("Razer Mice")][LocalizedDescription( 11908 )]
		Mice,
		[Description("DualSense")][LocalizedDescription( 12077 )]
		DualSense,
		[Description("XBoxElite2")][LocalizedDescription( 12383 )]
		XBoxElite2,
		[Description("XBoxOneSX")][LocalizedDescription( 12384 )]
		XBoxOneSX,
		[Description("Flydigi controllers")][LocalizedDescription( 12406 )]
		Flydigi
	}
}
