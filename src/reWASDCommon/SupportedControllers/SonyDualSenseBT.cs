/*
 * Reuses SonyDualSenseUSB's icons and buttons, reporting only a different ControllerType.
 */
using reWASDCommon.Enums;

namespace reWASDCommon.SupportedControllers
{
    class SonyDualSenseBT : SonyDualSenseUSB
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.SonyDualSenseBT;
    }
}
