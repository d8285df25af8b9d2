/*
 * An emulator event carrying nothing but its Heartbeat type, which the constructor fixes.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Emulator
{
    [JsonObject(MemberSerialization.OptOut)]
    public class EmulatorHeartbeatEvent : EmulatorEvent
    {
        public EmulatorHeartbeatEvent()
            : base(EmulatorEventType.Heartbeat)
        {
        }
    }
}
