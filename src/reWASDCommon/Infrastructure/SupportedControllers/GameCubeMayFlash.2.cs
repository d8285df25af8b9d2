/*
 * Reuses the base model's button table and pictures, changing only its two type codes.
 */
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers;

internal class GameCubeMayFlash : GameCube
{
	public override ControllerTypeEnum ControllerType => ControllerTypeEnum.GameCubeMayFlash;

	public override uint ServiceControllerType => 42u;
}
