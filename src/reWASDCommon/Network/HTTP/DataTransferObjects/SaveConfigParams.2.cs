/*
 * A generic save request: client id, game name and config name, plus config data of the caller's
 * chosen type T.
 */
namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
	[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
	public class SaveConfigParams<T>
	{
		public string ClientID { get; set; }

		public string GameName { get; set; }
		
		public string ConfigName { get; set; }

		public T ConfigData { get; set; }
	}
}
