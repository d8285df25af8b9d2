/*
 * Pairs a numeric controller type with a display name; both properties serialize.
 */
namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptOut)]
    public class PromoController
    {
		public uint ControllerType { get; set; }
		
		public string Name { get; set; }
    }
}
