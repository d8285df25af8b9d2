/*
 * Derives from SonyDualSenseUSB and overrides only ControllerType, so instances report
 * SonyDualSenseBT as their type.
 */
using reWASDCommon.Enums;

namespace reWASDCommon.HTTP.ObjectResources.SupportedControllers
{
  internal class SonyDualSenseBT : SonyDualSenseUSB
  {
    public override ControllerTypeEnum ControllerType
    {
      get
      {
        return ControllerTypeEnum.SonyDualSenseBT;
      }
    }
  }
}
