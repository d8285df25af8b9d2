/*
 * Flat form of one relation with plain properties, used as the saved record: the adapter, client
 * and authorising gamepad fields are spelled out rather than held as objects. It has no client
 * Dummy flag; the bindable relation derives that again from the client MAC on load.
 */
using System;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;

namespace XBEliteWPF.Infrastructure.ExternalDeviceRelationsModel
{
    public class ExternalDeviceRelation
    {
        public ExternalDeviceType ExternalDeviceType { get; set; }
        public string ExternalDeviceSerialPort { get; set; }
        public string ExternalDeviceHardwareDongleBluetoothMacAddress { get; set; }
        public bool ExternalDeviceHardwareDongleLedPresent { get; set; }
        public string ExternalDeviceAlias { get; set; }
        public UInt32 ExternalDeviceBaudRate { get; set; }

        /// <summary>
        /// True only for type NotExist; CopyFromModel and the relations collection use it to skip
        /// empty records.
        /// </summary>
        public bool IsExternalDeviceDummy { get { return ExternalDeviceType == ExternalDeviceType.NotExist; } }

        public UInt64 ExternalClientMacAddress { get; set; }
        public ConsoleType ExternalClientConsoleType { get; set; }
        public string ExternalClientAlias { get; set; }

        public string ControllerId { get; set; }
        public string ControllerDescription { get; set; }
        public string GameName { get; set; }
        public string ConfigName { get; set; }

        public string AuthId { get; set; }
        public ControllerType AuthType { get; set; }
        public string AuthDescription { get; set; }

        public string ExternalDeviceId
        {
            get
            {
                // Builds a text key from type and upper-cased serial port; for example Firmware on
                // port "com3" with no dongle MAC gives "ESP32COM3". The port must not be null for
                // any listed type except Bluetooth, which ignores it; unlisted types give an empty
                // string.
                switch (ExternalDeviceType)
                {
                    case ExternalDeviceType.Bluetooth:      return "Bluetooth";
                    case ExternalDeviceType.GIMX:           return "GIMX" + ExternalDeviceSerialPort.ToUpper();
                    // When a dongle MAC is set it is appended after " BluetoothMacAddress ", so
                    // the key changes with the MAC as well as with the port.
                    case ExternalDeviceType.Firmware:   if (string.IsNullOrEmpty(ExternalDeviceHardwareDongleBluetoothMacAddress))
                                                                return "ESP32" + ExternalDeviceSerialPort.ToUpper();
                                                        else  return "ESP32" + ExternalDeviceSerialPort.ToUpper() + " BluetoothMacAddress " + ExternalDeviceHardwareDongleBluetoothMacAddress;
                    case ExternalDeviceType.FirmwareEsp32s2:     return "ESP32S2" + ExternalDeviceSerialPort.ToUpper();
                    case ExternalDeviceType.FirmwareEsp32s3:     return "ESP32S3" + ExternalDeviceSerialPort.ToUpper();
                }

                return "";
            }
        }
    }
}
