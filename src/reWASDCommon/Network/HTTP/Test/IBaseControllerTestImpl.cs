/*
 * The controller that the GetTestInstance samples of ControllerConnectedEvent and
 * ControllerChangedEvent carry.
 */
using reWASDCommon.Network.HTTP.Interfaces.Controllers;

namespace reWASDCommon.Network.HTTP.Test
{
    internal class IBaseControllerTestImpl : IBaseController
    {
    }
}
