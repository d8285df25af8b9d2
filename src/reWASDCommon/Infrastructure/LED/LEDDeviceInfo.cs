/*
 * Identifies a device by its LED support type, with an optional id and controller type. Only
 * SupportedDevice is a data member, so DeviceID and DeviceType are lost on serialization. With the
 * one-argument constructor they keep their default values.
 */
using System.Runtime.Serialization;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;

namespace reWASDCommon.Infrastructure.LED
{
	[DataContract]
	public class LEDDeviceInfo
	{
		[DataMember]
		public LEDSupportedDevice SupportedDevice { get; init; }

		public ulong DeviceID { get; }

		public ControllerType DeviceType { get; }

		public LEDDeviceInfo(LEDSupportedDevice supportedDevice)
		{
			SupportedDevice = supportedDevice;
		}

		public LEDDeviceInfo(ulong deviceID, ControllerType deviceType, LEDSupportedDevice supportedDevice)
		{
			DeviceID = deviceID;
			DeviceType = deviceType;
			SupportedDevice = supportedDevice;
		}
	}
}
