/*
 * Holds the debug view of an engine controller: its name and the list of controller types it
 * covers, all serialized to JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Network.HTTP.DataTransferObjects
{
    [JsonObject(MemberSerialization.OptOut)]
    public class DebugEngineController
    {
        public List<EngineControllerType> ControllerTypes { get; set; }
        public string Name { get; set; }
    }
}
