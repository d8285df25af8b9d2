/*
 * Defines two value holders for cached controller profile state: one tying a slot to its config
 * path and that path's Md5 string, and one bundling controller ids and types, per-slot entries,
 * the first configured slot, a virtual gamepad list and the full slot profile set.
 */
using BelsaZo;
using reWASDCommon.Enums;
using System.Collections.Generic;


namespace XBEliteWPF.Infrastructure
{
    public struct CacheSlotInfo
    {
        public Slot Slot;
        public string ConfigPath;
        public string ConfigPathMd5;

        public CacheSlotInfo(Slot slot, string configPath, string configPathMd5)
        {
            Slot = slot;
            ConfigPath = configPath;
            ConfigPathMd5 = configPathMd5;
        }
    }

    public struct REWASD_CONTROLLER_PROFILE_CACHE
    {
        public ulong[] ControllerIds;
        public ControllerTypeEnum[] ControllerTypes;
        public List<CacheSlotInfo> SlotInfoList;
        public Slot? FirstSlotWithConfig;
        public List<uint> VirtualGamepadList;
        public REWASD_CONTROLLER_PROFILE_EX ControllerProfileEx;

        /// <summary>
        /// The constructor stores the passed arrays, lists and profile object by reference, so
        /// later changes made through the caller's references show here.
        /// </summary>
        public REWASD_CONTROLLER_PROFILE_CACHE(ulong[] controllerIds, ControllerTypeEnum[] controllerTypes, List<CacheSlotInfo> slotInfoList, Slot? firstSlotWithConfig, List<uint> virtualGamepadList, REWASD_CONTROLLER_PROFILE_EX controllerProfileEx)
        {
            ControllerIds = controllerIds;
            ControllerTypes = controllerTypes;
            SlotInfoList = slotInfoList;
            FirstSlotWithConfig = firstSlotWithConfig;
            VirtualGamepadList = virtualGamepadList;
            ControllerProfileEx = controllerProfileEx;
        }
    }
}
