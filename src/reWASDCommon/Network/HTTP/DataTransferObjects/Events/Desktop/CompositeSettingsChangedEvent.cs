/*
 * An event whose only content is EventType.CompositeSettingsChanged; GetTestInstance returns a new
 * instance typed as BaseEvent.
 */
using Newtonsoft.Json;
namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Desktop
{
    [JsonObject(MemberSerialization.OptOut)]
    public class CompositeSettingsChangedEvent : BaseEvent
    {
        public CompositeSettingsChangedEvent() : base(EventType.CompositeSettingsChanged)
        {
        }

        internal static BaseEvent GetTestInstance()
        {
            return new CompositeSettingsChangedEvent();
        }
    }
}
