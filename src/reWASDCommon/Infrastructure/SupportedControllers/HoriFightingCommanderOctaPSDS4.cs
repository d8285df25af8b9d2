/*
 * Fighting pad in DS4 mode: it inherits the DualSense table and back-side rule, and overrides only
 * the type, service code 23 and the same picture name.
 */
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
  internal class HoriFightingCommanderOctaPSDS4 : HoriFightingCommanderOctaPSDualSense
  {
    public override ControllerType ControllerType => ControllerType.HoriFightingCommanderOctaPSDS4;

    public override uint ServiceControllerType => 23;

    public override string Image => "GamepadHoriFightingCommanderOctaPS";
  }
}
