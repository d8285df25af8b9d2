/*
 * Identical in shape to AllControllersDisconnectedEvent; only the tag differs,
 * UIAllControllersDisconnected. GetTestInstance returns a new instance as BaseEvent.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Desktop
{
    [JsonObject(MemberSerialization.OptOut)]
    public class AllControllersDisconnectedUIEvent : BaseEvent
        {
        public AllControllersDisconnectedUIEvent() : base(EventType.UIAllControllersDisconnected)
        {
        }

        internal static BaseEvent GetTestInstance()
        {
            return new AllControllersDisconnectedUIEvent();
        }
    }
}
