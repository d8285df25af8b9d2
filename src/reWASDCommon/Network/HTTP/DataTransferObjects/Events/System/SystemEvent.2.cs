/*
 * The abstract base of the system events; it only stores the SystemEventType tag that each
 * subclass passes up.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.System
{
    [JsonObject(MemberSerialization.OptOut)]
    public abstract class SystemEvent
    {
        public SystemEventType Type { get; set; }

        public SystemEvent(SystemEventType type)
        {
            Type = type;
        }
    }
}
