/*
 * Reuses every GameCube label and image name, and changes only the two type codes.
 */
namespace reWASDCommon.Infrastructure.SupportedControllers;

internal class GameCubeMayFlash : GameCube
{
    public override reWASDProtocol.Infrastructure.Enums.ControllerType ControllerType => reWASDProtocol.Infrastructure.Enums.ControllerType.GAMECUBE_CONTROLLER_MAYFLASH;

    public override uint ServiceControllerType => 42;
}
