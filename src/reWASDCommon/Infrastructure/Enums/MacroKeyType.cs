/*
 * Key phase of a macro step: Down is 0, Up 1, SingleDown 2.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum MacroKeyType
	{
		Down,
		Up,
		SingleDown,
		InvalidType
	}
}
