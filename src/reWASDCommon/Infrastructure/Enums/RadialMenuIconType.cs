/*
 * Icon source. Unknown is -1, so the default value 0 means Standard, not Unknown.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum RadialMenuIconType
	{
		Unknown = -1,
		Standard,
		User
	}
}
