/*
 * Bundles one controller's id and type with a single profile, without the slot arrays of the
 * multi-slot cache; the constructor only stores the three values.
 */
using BelsaZo;
using reWASDCommon.Enums;
using System.ServiceModel;

namespace XBEliteWPF.Infrastructure
{
    public struct REWASD_STEAM_CONTROLLER_PROFILE_CACHE
    {
        public ulong ControllerId;
        public ControllerTypeEnum ControllerType;
        public REWASD_CONTROLLER_PROFILE ControllerProfile;

        public REWASD_STEAM_CONTROLLER_PROFILE_CACHE(ulong controllerId, ControllerTypeEnum controllerType, REWASD_CONTROLLER_PROFILE controllerProfile)
        {
            ControllerId = controllerId;
            ControllerType = controllerType;
            ControllerProfile = controllerProfile;
        }
    }
}
