/*
 * Names specific machine models with display text. Unknown is 0, the default for an unset value.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Infrastructure.Enums;

[JsonConverter(typeof(StringEnumConverter))]
public enum MachineType
{
	[Description("Unknown")]
	Unknown,
	[Description("ASUS ROG Ally")]
	AsusRogAlly,
	[Description("AYANEO 2S")]
	Ayaneo2S,
	[Description("AOKZOE A1")]
	AokzoeA1,
}
