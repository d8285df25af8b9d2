/*
 * Inherits all of SonyDualshock4USB's members and overrides only ControllerType, so this variant
 * reports ControllerTypeEnum.SonyDualshock4BT.
 */
using reWASDCommon.Enums;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    internal class SonyDualshock4BT : SonyDualshock4USB
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SonyDualshock4BT;
    }
}
