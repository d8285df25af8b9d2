/*
 * An emulator event with no data, tagged EmulatorEventType.Heartbeat; the tag is its whole
 * content.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Emulator
{
    [JsonObject(MemberSerialization.OptOut)]
    public class EmulatorHeartbeatEvent : EmulatorEvent
    {
        public EmulatorHeartbeatEvent() : base(EmulatorEventType.Heartbeat)
        {
        }
    }
}
