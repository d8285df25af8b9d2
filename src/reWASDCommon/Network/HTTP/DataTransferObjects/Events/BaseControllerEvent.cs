/*
 * Abstract base for events about one controller. It adds the controller's id and display name as
 * public fields beside the EventType, which each subclass passes through this constructor to
 * BaseEvent.
 */
using Newtonsoft.Json;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events
{
    [JsonObject(MemberSerialization.OptOut)]
    public abstract class BaseControllerEvent : BaseEvent
    {
        public string ControllerId;

        public string ControllerDisplayName;
        public BaseControllerEvent(string controllerId, string controllerDisplayName, EventType eventType) : base(eventType)
        {
            ControllerId = controllerId;
            ControllerDisplayName = controllerDisplayName;
        }
    }
}
