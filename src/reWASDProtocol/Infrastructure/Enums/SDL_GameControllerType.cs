/*
 * Wii controller kinds, returned by the Wii catalog entries as their service controller type, so
 * the values are the service's type codes of those controllers.
 */
using static BelsaZo.JalraLiaReWASDService;

namespace reWASDProtocol.Infrastructure.Enums;

public enum SDL_GameControllerType : uint
{
    SDL_CONTROLLER_TYPE_WIIREMOTECONTROLLER = REWASD_CONTROLLER_TYPE_WII_REMOTE,
    SDL_CONTROLLER_TYPE_WIINUNCHUCKCONTROLLER = REWASD_CONTROLLER_TYPE_WII_NUNCHUK,
    SDL_CONTROLLER_TYPE_WIICLASSICCONTROLLER = REWASD_CONTROLLER_TYPE_WII_CLASSIC
}
