/*
 * A system event with no payload beyond its Heartbeat type.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.System
{
    [JsonObject(MemberSerialization.OptOut)]
    public class SystemHeartbeatEvent : SystemEvent
    {
        public SystemHeartbeatEvent() 
            : base(SystemEventType.Heartbeat)
        {
        }
    }
}
