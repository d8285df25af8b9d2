/*
 * The colour changer a light effect drives for one device: it sends each colour to the device's
 * LED SDK, opened by the device's LED kind and id, and on Reset hands the light back to the device.
 */
using JalraLia.NET.Base.ColorStuff;
using LedDevices;

namespace reWASDCommon.Infrastructure.LED
{
	public class LedDeviceColorChanger : IColorChanger
	{
		public void SetColor(LEDDeviceInfo deviceInfo, zColor color)
		{
			Device(deviceInfo).SetColor(color.A, color.R, color.G, color.B);
		}

		public void Reset(LEDDeviceInfo deviceInfo)
		{
			Device(deviceInfo).Reset();
		}

		private static LedDevice Device(LEDDeviceInfo deviceInfo)
		{
			return LedSdk.Open(deviceInfo.SupportedDevice.ToString(), deviceInfo.DeviceID);
		}
	}
}
