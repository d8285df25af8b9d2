/*
 * An event with no data beyond its AllControllersDisconnected type. GetTestInstance returns a new
 * instance typed as BaseEvent.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Desktop
{
    [JsonObject(MemberSerialization.OptOut)]
    public class AllControllersDisconnectedEvent : BaseEvent
    {
        public AllControllersDisconnectedEvent() : base(EventType.AllControllersDisconnected)
        {
        }

        internal static BaseEvent GetTestInstance()
        {
            return new AllControllersDisconnectedEvent();
        }
    }
}
