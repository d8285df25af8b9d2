/*
 * The catalog's ControllerType for the handheld machines whose built-in pad reports the Xbox 360
 * service code; ControllerTypeConverter asks it before the VID/PID checks.
 */
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;

namespace XBEliteWPF.Utils.Extensions
{
	public static class MachineTypeExtensions
	{
		public static ControllerType ConvertToControllerType(this MachineType machineType)
		{
			switch (machineType)
			{
				case MachineType.AsusRogAlly:
					return ControllerType.ASUSROGAlly;
				case MachineType.Ayaneo2S:
					return ControllerType.Ayaneo2S;
				case MachineType.AokzoeA1:
					return ControllerType.AOKZOEA1;
				default:
					return ControllerType.Unknown;
			}
		}
	}
}
