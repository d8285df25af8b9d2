/*
 * Maps a virtual gamepad kind to its controller kind and its console kind, and checks whether that
 * gamepad may be used with a given console. CanWorkOnConsole and GetConsoleType agree: for a
 * nonzero console, a gamepad passes only when GetConsoleType would return that console.
 */
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;

namespace XBEliteWPF.Utils.Extensions
{
	public static class VirtualControllerTypeExtensions
	{
		public static ControllerType GetControllerType(this VirtualGamepadType vgt)
		{
			switch (vgt)
			{
				case VirtualGamepadType.DualShock4:
					return ControllerType.DualShock4;
				case VirtualGamepadType.XboxElite:
					return ControllerType.XboxElite;
				case VirtualGamepadType.XboxOne:
					return ControllerType.XboxOne;
				case VirtualGamepadType.NintendoSwitchPro:
					return ControllerType.NintendoSwitchPro;
				default:
					// Every unlisted kind falls back to Xbox360, not to an error.
					return ControllerType.Xbox360;
			}
		}

		public static bool CanWorkOnConsole(this VirtualGamepadType vgt, ConsoleType consoleType)
		{
			// A console value of 0 places no limit, so any gamepad passes; otherwise only the
			// three matching pairs pass, and XboxElite passes for no console.
			if ((int)consoleType == 0
			    || (vgt == VirtualGamepadType.NintendoSwitchPro && consoleType == ConsoleType.NintendoSwitch)
			    || (vgt == VirtualGamepadType.DualShock4 && consoleType == ConsoleType.PS4)
			    || (vgt == VirtualGamepadType.XboxOne && consoleType == ConsoleType.Xbox))
				return true;
			return false;
		}

		public static ConsoleType GetConsoleType(this VirtualGamepadType vgt)
		{
			switch (vgt)
			{
				case VirtualGamepadType.DualShock4:
					return ConsoleType.PS4;
				case VirtualGamepadType.XboxOne:
					return ConsoleType.Xbox;
				case VirtualGamepadType.NintendoSwitchPro:
					return ConsoleType.NintendoSwitch;
				default:
					// XboxElite and every unlisted kind map to Unknown.
					return ConsoleType.Unknown;
			}
		}
	}
}
