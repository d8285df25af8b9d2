/*
 * An event tagged EventType.ControllerChanged that carries a whole IBaseController; Json.NET
 * serializes that controller by the members of its runtime object. GetTestInstance fills it with
 * the test implementation.
 */
using Newtonsoft.Json;
using reWASDCommon.Network.HTTP.Interfaces.Controllers;

namespace reWASDCommon.Network.HTTP.DataTransferObjects.Events.Desktop
{
    /// <summary>
    /// When <see cref="IBaseController"/> changed.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class ControllerChangedEvent : BaseEvent
    {
        public IBaseController Controller;

        public ControllerChangedEvent(IBaseController controller)
            : base(EventType.ControllerChanged)
        {
            // Stores the controller reference as given.
            Controller = controller;
        }

        internal static BaseEvent GetTestInstance()
        {
            return new ControllerChangedEvent(new Test.IBaseControllerTestImpl());
        }
    }
}
