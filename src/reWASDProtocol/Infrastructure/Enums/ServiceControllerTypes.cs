/*
 * Service controller type codes some catalog entries return as their ServiceControllerType; the
 * values are the service's constants of the same devices.
 */
using static BelsaZo.JalraLiaReWASDService;

namespace reWASDProtocol.Infrastructure.Enums;

public enum ServiceControllerTypes : uint
{
    SONY_DualSense_BT = REWASD_CONTROLLER_TYPE_DUALSENSE_BT,
    SNES = REWASD_CONTROLLER_TYPE_SNES,
    SNES_NSO = REWASD_CONTROLLER_TYPE_SNES_NSO
}
