/*
 * Layer view choice, Main 0 or All 1, sent by name.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum LayerViews
	{
		Main = 0,
		All = 1
	}
}
