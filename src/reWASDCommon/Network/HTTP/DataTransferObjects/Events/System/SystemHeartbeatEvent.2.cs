/*
 * A system event with no data, tagged SystemEventType.Heartbeat; the tag is its whole payload.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.System
{
    [JsonObject(MemberSerialization.OptOut)]
    public class SystemHeartbeatEvent : SystemEvent
    {
        public SystemHeartbeatEvent() : base(SystemEventType.Heartbeat)
        {
        }
    }
}
