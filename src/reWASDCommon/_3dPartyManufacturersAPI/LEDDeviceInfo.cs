/*
 * Holds the identity of one LED-capable controller (ID, type and supported-device kind), which
 * ColorOrchestrator passes to the device changer and writes to its traces.
 */
using reWASD3rdPartyHelper.Enums;

namespace reWASDCommon._3dPartyManufacturersAPI
{
    public class LEDDeviceInfo
    {
        public LEDSupportedDevice LEDSupportedDevice { get; set; }
        public ulong DeviceID { get; set; }
        public uint DeviceType { get; set; }
        public LEDDeviceInfo()
        {
        }

        public LEDDeviceInfo(LEDSupportedDevice ledSupportedDevice)
        {
            LEDSupportedDevice = ledSupportedDevice;
        }
        /// <summary>
        /// When not given, the supported-device kind defaults to DeviceIndependant.
        /// </summary>
        public LEDDeviceInfo(ulong deviceID, uint deviceType, LEDSupportedDevice ledSupportedDevice = LEDSupportedDevice.DeviceIndependant) : this(ledSupportedDevice)
        {
            DeviceID = deviceID;
            DeviceType = deviceType;
        }
    }
}
