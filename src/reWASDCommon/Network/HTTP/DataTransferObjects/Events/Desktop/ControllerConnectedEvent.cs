/*
 * An event announcing a controller by carrying the whole IBaseController. It is tagged
 * EventType.ControllerAdded, a name that does not match the class name, which matters to code that
 * matches on Type.
 */
using Newtonsoft.Json;
using reWASDCommon.Network.HTTP.Interfaces.Controllers;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Desktop
{
    /// <summary>
    /// When <see cref="IBaseController"/> connected.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class ControllerConnectedEvent : BaseEvent
    {
        public IBaseController Controller;

        public ControllerConnectedEvent(IBaseController controller)
            : base(EventType.ControllerAdded)
        {
            Controller = controller;
        }

        internal static BaseEvent GetTestInstance()
        {
            // Uses the same test controller implementation as ControllerChangedEvent.
            return new ControllerConnectedEvent(new Test.IBaseControllerTestImpl());
        }
    }
}
