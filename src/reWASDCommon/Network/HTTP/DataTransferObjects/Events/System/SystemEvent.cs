/*
 * Abstract base for system events. Each subclass passes its fixed SystemEventType, so the
 * serialized Type identifies the kind of event.
 */
using System;
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.System
{
    [JsonObject(MemberSerialization.OptOut)]
    public abstract class SystemEvent
    {
        public SystemEventType Type { get; set; }

        public SystemEvent(SystemEventType type)
        {
            this.Type = type;
        }
    }
}
