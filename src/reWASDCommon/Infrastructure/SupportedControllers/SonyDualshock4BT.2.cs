/*
 * Reuses the SonyDualshock4USB layout unchanged, overriding only the controller type and service
 * code 24.
 */
using reWASDCommon.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class SonyDualshock4BT : SonyDualshock4USB
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SonyDualshock4BT;
        public override uint ServiceControllerType => 24;
    }
}
