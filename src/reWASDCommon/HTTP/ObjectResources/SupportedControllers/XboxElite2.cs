/*
 * Reuses every XboxElite button and icon, changing only the reported controller type.
 */
using reWASDCommon.Enums;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    internal class XboxElite2 : XboxElite
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.XboxElite2;
    }
}
