/*
 * A controller as the engine's HTTP events carry it: ControllerConnectedEvent and
 * ControllerChangedEvent hold one and serialize it from the members of its runtime type.
 */
namespace reWASDCommon.Network.HTTP.Interfaces.Controllers
{
    public interface IBaseController
    {
    }
}
