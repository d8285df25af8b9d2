/*
 * Holds the JSON body that describes a controller to add: its Id, the controller types it exposes,
 * its name and its battery info, each under the field's own name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [JsonObject(MemberSerialization.OptOut)]
    public class AddEngineControllerInfo
    {
        [JsonProperty("Id")]
        public ulong Id;
        [JsonProperty("EngineControllerTypes")]
        public List<EngineControllerType> EngineControllerTypes;
        [JsonProperty("Name")]
        public string Name;
        [JsonProperty("BatteryInfo")]
        public EngineBatteryInfo BatteryInfo;
    }
}
