/*
 * Side view choice, Front 0 or All 1, sent by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum SideViews
	{
		Front = 0,
		All = 1
	}
}
