/*
 * Inherits all of SonyDualshock3's members and overrides only ControllerType, so this variant
 * reports ControllerTypeEnum.SonyDualshock3Adapter.
 */
using reWASDCommon.Enums;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
    internal class SonyDualshock3Adapter : SonyDualshock3
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SonyDualshock3Adapter;
    }
}
