/*
 * Holds the numeric service controller type codes that device descriptions return from
 * ServiceControllerType to identify each device.
 */
using reWASDCommon.Infrastructure.SupportedControllers.Base;
using static reWASDCommon.Infrastructure.SupportedControllers.SupportedControllerList;

namespace reWASDCommon.Infrastructure.SupportedControllers
{
    public class SupportedControllerList
    {
        public const uint SERVICE_CONTROLLER_TYPE_UNKNOWN = 0;
        public const uint SERVICE_CONTROLLER_TYPE_SWITCH_ONLINE_N64 = 56;
        public const uint SERVICE_CONTROLLER_TYPE_SYSTEM = 0x80000003;

    }
}
