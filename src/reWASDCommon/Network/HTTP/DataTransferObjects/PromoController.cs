/*
 * Pairs a numeric controller type with a name, both serialized as plain properties.
 */
using Newtonsoft.Json;
using System.Runtime;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [JsonObject(MemberSerialization.OptOut)]
    public class PromoController
    {
        public uint ControllerType { get; set; }
        public string Name { get; set; }
    }
}
