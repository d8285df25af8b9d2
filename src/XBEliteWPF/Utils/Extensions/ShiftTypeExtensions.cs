/*
 * Maps each shift layer type to a display label; Overlay is shown as a radial menu, and any
 * unlisted value gets an empty string.
 */
using reWASDCommon.Infrastructure.Enums;

namespace XBEliteWPF.Utils.Extensions
{
	public static class ShiftTypeExtensions
	{
		public static string GetDescription(this ShiftType shiftType)
		{
			switch (shiftType)
			{
				case ShiftType.Common:
					return "Shift Common";
				case ShiftType.Unlock:
					return "Shift Unlock";
				case ShiftType.Overlay:
					return "Shift Radial Menu";
				default:
					return "";
			}
		}
	}
}
