/*
 * A service controller type code named by a catalog entry; the value is the service's constant.
 */
using static BelsaZo.JalraLiaReWASDService;

namespace reWASDProtocol.Infrastructure.Enums;

public enum eServiceControllerType : uint
{
    eFlydigiVader3Pro = REWASD_CONTROLLER_TYPE_FLYDIGI_VADER_3_PRO
}
