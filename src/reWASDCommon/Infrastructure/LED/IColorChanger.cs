/*
 * Contract for setting a device's color and for resetting it, both keyed by the LEDDeviceInfo
 * passed in.
 */
using JalraLia.NET.Base.ColorStuff;

namespace reWASDCommon.Infrastructure.LED
{
	public interface IColorChanger
	{
		void SetColor(LEDDeviceInfo deviceInfo, zColor color);

		/// <summary>
		/// Reset current controller settings to the default state
		/// </summary>
		/// <param name="deviceInfo">Device to reset</param>
		void Reset(LEDDeviceInfo deviceInfo);
	}
}
