/*
 * Abstract root of the EventType-based events: each subclass passes its fixed type here, and
 * StringEnumConverter writes Type as its name rather than its number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events
{
    [JsonObject(MemberSerialization.OptOut)]
    public abstract class BaseEvent
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public EventType Type { get; set; }
        
        public BaseEvent(EventType type)
        {
            Type = type;
        }
    }
}
