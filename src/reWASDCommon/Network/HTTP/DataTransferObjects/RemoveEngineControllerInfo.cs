/*
 * A request body with a single field; JsonProperty pins its JSON key to Id.
 */
namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
	[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
	public class RemoveEngineControllerInfo
	{
		[Newtonsoft.Json.JsonProperty("Id")]
		public ulong Id;
	}
}
