/*
 * The vendor/product id checks ControllerTypeConverter uses to tell a model from the pad whose
 * service code it reports (HORI vendor 0x0F0D, Razer 0x1532), and the service codes a profile can
 * be applied to on the physical pad.
 */
using System.Collections.Generic;
using System.Linq;
using BelsaZo;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.MacroData;

namespace reWASDCommon.Utils
{
    public static partial class UtilsCommon
    {
        /// <summary>
        /// Fighting Commander OCTA in its PC mode, where it enumerates as an XInput pad.
        /// </summary>
        public static bool IsVidPidHoriFightingCommanderOctaSonySvgPC(ushort vendorId, ushort productId)
        {
            return vendorId == 0x0F0D && productId == 0x0164;
        }

        /// <summary>
        /// Fighting Commander OCTA in its PS4 mode.
        /// </summary>
        public static bool IsVidPidHoriFightingCommanderOctaSonySvgPS4(ushort vendorId, ushort productId)
        {
            return vendorId == 0x0F0D && productId == 0x0162;
        }

        /// <summary>
        /// Fighting Commander OCTA in its PS5 mode.
        /// </summary>
        public static bool IsVidPidHoriFightingCommanderOctaSonySvgPS5(ushort vendorId, ushort productId)
        {
            return vendorId == 0x0F0D && productId == 0x0163;
        }

        /// <summary>
        /// Fighting Commander OCTA for Xbox Series X|S.
        /// </summary>
        public static bool IsVidPidHoriFightingCommanderOctaXboxSvg(ushort vendorId, ushort productId)
        {
            return vendorId == 0x0F0D && productId == 0x0150;
        }

        /// <summary>
        /// HORI mini wired gamepad for PS4.
        /// </summary>
        public static bool IsVidPidHoriMiniDualshock4(ushort vendorId, ushort productId)
        {
            return vendorId == 0x0F0D && productId == 0x00EE;
        }

        public static bool IsVidPidRazerWolverine2(ushort vendorId, ushort productId)
        {
            return vendorId == 0x1532 && productId == 0x0A29;
        }

        /// <summary>
        /// True for the Xbox 360, Xbox One/Series, DualShock 4 and DualSense codes of
        /// reWASDServiceControllerType, the pads whose own report the service can remap; false for
        /// the engine, HID and peripheral codes and for 0 (a type missing from the catalog).
        /// </summary>
        public static bool IsSupportedForPhysicalApply(uint physicalType)
        {
            switch (physicalType)
            {
                case (uint)reWASDServiceControllerType.Xbox360Gamepad:
                case (uint)reWASDServiceControllerType.XboxOneGamepad:
                case (uint)reWASDServiceControllerType.XboxOneSGamepad:
                case (uint)reWASDServiceControllerType.Dualshock4Gamepad:
                case (uint)reWASDServiceControllerType.Dualshock4ControllerPC:
                case (uint)reWASDServiceControllerType.Dualshock4ControllerPS4:
                case (uint)reWASDServiceControllerType.DualSenseGamepad:
                case (uint)reWASDServiceControllerType.DualSenseController:
                case (uint)reWASDServiceControllerType.DualSenseControllerPC:
                case (uint)reWASDServiceControllerType.DualSenseControllerPS5:
                    return true;
                default:
                    return false;
            }
        }
    
        /// <summary>
        /// The entries of the service's full controller list the user does not pick on their own:
        /// the keypad and mouse a gamepad brings along (same ContainerId as a gamepad entry of the
        /// list). The controller arrays take them in after their gamepad, while a stored
        /// external-device relation names only the controllers the user chose.
        /// </summary>
        public static List<REWASD_CONTROLLER_INFO> GetHiddenControllers(List<REWASD_CONTROLLER_INFO> fullControllersList)
        {
            return fullControllersList.Where(x =>
                    x.GetAdditionalControllerType() is AdditionalControllerType.GamepadInternalKeyboard or AdditionalControllerType.GamepadInternalMouse &&
                    fullControllersList.Any(gamepad => !gamepad.IsPeripheral() && gamepad.ContainerId == x.ContainerId))
                .ToList();
        }

        /// <summary>
        /// The controller ids without those of hidden controllers (same id and type as an entry of
        /// hiddenControllers), in their order.
        /// </summary>
        public static ulong[] FilterControllersIdsWithHiddenControllers(ulong[] controllerIds, ControllerType[] controllerTypes, List<REWASD_CONTROLLER_INFO> hiddenControllers)
        {
            return controllerIds.Where((id, i) => !hiddenControllers.Any(hidden =>
                    hidden.Id == id && i < controllerTypes.Length &&
                    ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerType.Unknown, hidden.Type) == controllerTypes[i]))
                .ToArray();
        }
}
}
