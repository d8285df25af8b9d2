/*
 * Reuses every GameCube icon and button entry unchanged and only reports
 * ControllerTypeEnum.GameCubeMayFlash, so edits to GameCube's table apply here too.
 */
using JalraLia.NET.Common.Localization;
using reWASDCommon.Enums;
using reWASDCommon.SupportedControllers.Base;
using reWASDCommon.SupportedControllers.Groups;

namespace reWASDCommon.SupportedControllers
{
    class GameCubeMayFlash : GameCube
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.GameCubeMayFlash;

        public GameCubeMayFlash()
        {
        }
    }
}
