/*
 * Declares a PS4-typed variant of the DualSense-layout fighting commander that inherits its button
 * map, icon and back-side rule, overriding only its type identifiers and image name.
 */
using reWASDCommon.Infrastructure.Enums;

#pragma warning disable 1591

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    internal class HoriFightingCommanderOctaPSDS4 : HoriFightingCommanderOctaPSDualSense
    {
        public override ControllerTypeEnum ControllerType => ControllerTypeEnum.HoriFightingCommanderOctaSonySvgPS4;
        public override uint ServiceControllerType => 23;

        public override string Image => "GamepadHoriFightingCommanderOctaPS";
    }
}
