/*
 * Kinds of shift layer with display text; Overlay's text calls it a radial menu. The numbers
 * differ from ShiftTypeJson's.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System.ComponentModel;
using JalraLia.NET.Base.Utils.Attributes;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum ShiftType
	{
		[Description("Shift Common")]
		Common = 0,
		[Description("Shift Unlock")]
		Unlock = 1,
		[Description("Shift Radial Menu")]
		Overlay = 2,
	}
}
