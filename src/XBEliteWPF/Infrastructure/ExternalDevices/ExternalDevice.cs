/*
 * Models an external adapter: either the local Bluetooth radio or a serial-attached GIMX or ESP32
 * variant. Presence is checked live against the system's serial port list or the Bluetooth helpers
 * on every read. For serial types, GetSerialPortInformation scans WMI PnP entities to fill
 * SerialPortInfo. The FTDI and CH340 checks and the latency reading all depend on that value, so
 * it must be filled before they mean anything; NeedChangeLatencySpeed does this lazily. The FTDI
 * latency itself is read from the FTDIBUS registry tree.
 */
using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using Newtonsoft.Json;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Utils;
using reWASDProtocol.Infrastructure.Enums;

namespace XBEliteWPF.Infrastructure.ExternalDevices
{
    /// <summary>
    /// Only JsonProperty members persist, so SerialPortInfo, IsEditing and every derived flag are
    /// rebuilt at runtime.
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptIn)]
    public class ExternalDevice : INotifyPropertyChanged
    {
        [JsonProperty(PropertyName = "DeviceType")]
        public ExternalDeviceType DeviceType { get; set; }

        [JsonProperty(PropertyName = "TargetConsoleType")]
        public ConsoleType TargetConsoleType { get; set; }

        public bool IsDummy => DeviceType == ExternalDeviceType.Dummy;

        /// <summary>
        /// ESP32 counts as Bluetooth and ESP32S2 as USB, while ESP32S3 falls into neither group.
        /// </summary>
        public bool HasBluetoothTransport => DeviceType == ExternalDeviceType.Bluetooth || DeviceType == ExternalDeviceType.ESP32;

        public bool HasUSBTransport => DeviceType == ExternalDeviceType.GIMX || DeviceType == ExternalDeviceType.ESP32S2;

        [JsonProperty(PropertyName = "SortIndex")]
        public int SortIndex { get; set; }

        /// <summary>
        /// Serial-based types join the type name and the upper-cased port with no separator, for
        /// example "GIMXCOM3" for port "com3". For these types SerialPort must be set, because it
        /// is upper-cased here.
        /// </summary>
        public string ExternalDeviceId
        {
            get
            {
                switch (DeviceType)
                {
                    case ExternalDeviceType.Bluetooth:
                        {
                            return "Bluetooth";
                        }
                    case ExternalDeviceType.GIMX:
                        {
                            return $"GIMX{SerialPort.ToUpper()}";
                        }
                    case ExternalDeviceType.ESP32:
                        {
                            return $"ESP32{SerialPort.ToUpper()}";
                        }
                    case ExternalDeviceType.ESP32S2:
                        {
                            return $"ESP32S2{SerialPort.ToUpper()}";
                        }
                    case ExternalDeviceType.ESP32S3:
                        {
                            return $"ESP32S3{SerialPort.ToUpper()}";
                        }
                    default:
                        {
                            return "";
                        }
                }
            }
        }

        /// <summary>
        /// Like the id but with a dash, for example "GIMX-COM3". Bluetooth shows its local radio
        /// address instead, and unknown or dummy types give "AddNewAdapter".
        /// </summary>
        public string ExternalDeviceFriendlyString
        {
            get
            {
                switch (DeviceType)
                {
                    case ExternalDeviceType.Bluetooth:
                        {
                            return $"BT-{BluetoothLocalRadioAddress.ToUpper()}";
                        }
                    case ExternalDeviceType.GIMX:
                        {
                            return $"GIMX-{SerialPort.ToUpper()}";
                        }
                    case ExternalDeviceType.ESP32:
                        {
                            return $"ESP32-{SerialPort.ToUpper()}";
                        }
                    case ExternalDeviceType.ESP32S2:
                        {
                            return $"ESP32S2-{SerialPort.ToUpper()}";
                        }
                    case ExternalDeviceType.ESP32S3:
                        {
                            return $"ESP32S3-{SerialPort.ToUpper()}";
                        }
                    default:
                        {
                            return "AddNewAdapter";
                        }
                }
            }
        }

        [JsonProperty(PropertyName = "BaudRate")]
        public uint BaudRate { get; set; }

        private string _serialPort;
        [JsonProperty(PropertyName = "SerialPort")]
        public string SerialPort
        {
            get => _serialPort;
            set
            {
                if (value == _serialPort) return;
                _serialPort = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True only when the PnP DeviceID begins with "FTDIBUS", compared in any case; a null
        /// SerialPortInfo gives false.
        /// </summary>
        public bool IsSerialPortFTDI => SerialPortInfo != null &&
                                        !String.IsNullOrEmpty(SerialPortInfo.DeviceID) &&
                                        SerialPortInfo.DeviceID.ToUpper().StartsWith("FTDIBUS");

        /// <summary>
        /// True when any hardware ID contains the given USB vendor and product string, ignoring
        /// case.
        /// </summary>
        public bool IsSerialPortCH340 => SerialPortInfo?.HardwareID != null &&
                                         SerialPortInfo.HardwareID.Any(x => !String.IsNullOrEmpty(x) && x.ToUpper().Contains("USB\\VID_1A86&PID_7523"));

        [JsonProperty(PropertyName = "DefaultLatencySpeed")]
        public int DefaultLatencySpeed { get; set; }
        /// <summary>
        /// Gives 0 for non-FTDI ports and whenever the registry lookup fails or finds no value.
        /// </summary>
        public int LatencySpeed
        {
            get
            {
                if (!IsSerialPortFTDI)
                    return 0;
                GetESP32Latency(out int latencySpeed);
                return latencySpeed;
            }
        }

        /// <summary>
        /// Fills SerialPortInfo on first use so the FTDI check has data. Only latencies from 2 to 4
        /// are accepted: 16 gives true, 3 gives false, and 0 from a missing value gives true.
        /// </summary>
        public bool NeedChangeLatencySpeed
        {
            get
            {
                if (SerialPortInfo == null)
                    RefreshComPorts();
                if (!IsSerialPortFTDI)
                    return false;
                var latencySpeed = LatencySpeed;
                return latencySpeed > 4 || latencySpeed < 2;
            }
        }

        /// <summary>
        /// Filled only by GetSerialPortInformation; it is not serialized and is not copied by
        /// Clone.
        /// </summary>
        public SerialPortInfo SerialPortInfo { get; set; }

        [JsonProperty(PropertyName = "HardwareDongleBluetoothMacAddress")]
        public string HardwareDongleBluetoothMacAddress { get; set; }

        [JsonProperty(PropertyName = "HardwareDongleLedPresent")]
        public bool HardwareDongleLedPresent { get; set; }

        /// <summary>
        /// Re-enumerates the system port names on every read and compares them with the configured
        /// port, ignoring case.
        /// </summary>
        public bool IsSerialPortExists
        {
            get
            {
                if (SerialPort == null)
                    return false;
                var availableSerialPorts = System.IO.Ports.SerialPort.GetPortNames().ToList();
                return availableSerialPorts.Exists(x => string.Equals(x, SerialPort, StringComparison.CurrentCultureIgnoreCase));
            }
        }

        private string _alias;
        [JsonProperty(PropertyName = "Alias")]
        public string Alias
        {
            get => _alias;
            set
            {
                if (value == _alias) return;
                _alias = value;
                OnPropertyChanged();
            }
        }

        private bool _isEditing;
        public bool IsEditing
        {
            get => _isEditing;
            set
            {
                if (value == _isEditing) return;
                _isEditing = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// For Bluetooth, queries the local radio on every read and gives "" when the address comes
        /// back 0. For ESP32, gives the stored dongle MAC, which may be null. Other types give "".
        /// </summary>
        public string BluetoothLocalRadioAddress
        {
            get
            {
                if (DeviceType == ExternalDeviceType.Bluetooth)
                {
                    BluetoothUtils.BluetoothGetLocalRadioAddress(out UInt64 bluetoothAddress);
                    if (bluetoothAddress == 0)
                        return "";
                    return UtilsCommon.MacAddressToString(bluetoothAddress, ":");
                }
                if (DeviceType == ExternalDeviceType.ESP32)
                {
                    return HardwareDongleBluetoothMacAddress;
                }
                return "";
            }
        }


        /// <summary>
        /// Copies the persisted adapter settings. SerialPortInfo stays null on the clone, so
        /// NeedChangeLatencySpeed will refresh it there.
        /// </summary>
        public ExternalDevice Clone() =>
            new ExternalDevice
            {
                DeviceType = DeviceType,
                TargetConsoleType = TargetConsoleType,
                SortIndex = SortIndex,
                Alias = Alias,
                SerialPort = SerialPort,
                DefaultLatencySpeed = DefaultLatencySpeed,
                HardwareDongleBluetoothMacAddress = HardwareDongleBluetoothMacAddress,
                HardwareDongleLedPresent = HardwareDongleLedPresent,
                BaudRate = BaudRate,
            };

        public bool Equals(ExternalDevice other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Alias, baud rate and LED flag do not take part in identity.
            return DeviceType == other.DeviceType && SerialPort == other.SerialPort && HardwareDongleBluetoothMacAddress == other.HardwareDongleBluetoothMacAddress;
        }

        /// <summary>
        /// Online requires the adapter to be present first. Bluetooth then also needs the helper's
        /// permission, and serial types need the port, so dummy and unknown types always give
        /// false.
        /// </summary>
        public bool IsOnlineAndCorrect
        {
            get
            {
                if (IsOffline)
                    return false;

                switch (DeviceType)
                {
                    case ExternalDeviceType.Bluetooth:
                        return BluetoothUtils.CanUseBluetoothInRewasd;
                    case ExternalDeviceType.GIMX:
                    case ExternalDeviceType.ESP32:
                    case ExternalDeviceType.ESP32S2:
                    case ExternalDeviceType.ESP32S3:
                        return IsSerialPortExists;
                }
                return false;
            }
        }

        /// <summary>
        /// Dummy and unknown types are never reported offline, even though they are never online
        /// either.
        /// </summary>
        public bool IsOffline
        {
            get
            {
                switch (DeviceType)
                {
                    case ExternalDeviceType.Bluetooth:
                        return !BluetoothUtils.IsBluetoothExist();
                    case ExternalDeviceType.GIMX:
                    case ExternalDeviceType.ESP32:
                    case ExternalDeviceType.ESP32S2:
                    case ExternalDeviceType.ESP32S3:
                        return !IsSerialPortExists;
                }
                return false;
            }
        }

        public bool IsBluetoothSecureSimpleParingIsNotPresent
        {
            get
            {
                if (DeviceType != ExternalDeviceType.Bluetooth)
                    return false;
                return BluetoothUtils.IsLmpSecureSimpleParingIsNotPresent();
            }
        }

        public bool IsBluetoothRebootRequired
        {
            get
            {
                if (DeviceType != ExternalDeviceType.Bluetooth)
                    return false;
                return BluetoothUtils.IsRebootRequired();
            }
        }

        /// <summary>
        /// Gives false for Bluetooth, for an empty port and on any WMI failure. Otherwise it gives
        /// true even when no entity matched, in which case any earlier SerialPortInfo is kept.
        /// </summary>
        public bool GetSerialPortInformation()
        {
            if (DeviceType == ExternalDeviceType.Bluetooth || String.IsNullOrEmpty(_serialPort))
                return false;

            try
            {
                using (ManagementClass mclass = new ManagementClass("Win32_PnPEntity"))
                using (ManagementObjectCollection instances = mclass.GetInstances())
                foreach (ManagementObject device in instances)
                {
                    var obj = device?.GetPropertyValue("Name");
                    if (device == null || obj == null)
                    {
                        device?.Dispose();
                        continue;
                    }

                    // Matches entity names that contain the port in parentheses, such as "(COM3)",
                    // ignoring case; the first match wins.
                    if (obj.ToString().ToUpper().Contains($"({_serialPort.ToUpper()})"))
                    {
                        SerialPortInfo = new SerialPortInfo(device);
                        device.Dispose();
                        break;
                    }
                    device.Dispose();
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Skips the WMI scan when the port is unset or not currently present.
        /// </summary>
        public void RefreshComPorts()
        {
            if (!String.IsNullOrEmpty(_serialPort) && IsSerialPortExists)
            {
                GetSerialPortInformation();
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handlers = PropertyChanged;
            if (handlers != null)
                handlers(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Walks the registry depth-first. A key without subkeys matches when its PortName equals
        /// the port, compared ordinally, so callers pass the name upper-cased. A key with subkeys
        /// checks its children before its own PortName. The matching key is returned still open for
        /// the caller to close, and any exception gives null.
        /// </summary>
        private static RegistryKey FindFDTIRegKey(RegistryKey Key, string SerialPort, bool writable)
        {
            try
            {
                var SubKeysNames = Key.GetSubKeyNames();
                if (SubKeysNames == null || SubKeysNames.Length == 0)
                {
                    var value = (string)Key.GetValue("PortName");
                    if (value == SerialPort)
                        return Key;
                    return null;
                }
                else
                {
                    foreach (var subKeyName in SubKeysNames)
                    {
                        var tmp_key = Key.OpenSubKey(subKeyName, writable);
                        if (tmp_key != null)
                        {
                            var ret_key = FindFDTIRegKey(tmp_key, SerialPort, writable);
                            if (ret_key != null)
                            {
                                if (ret_key != tmp_key)
                                    tmp_key.Close();
                                return ret_key;
                            }
                            // Subkeys that did not lead to a match are closed before the walk
                            // moves on to the next sibling.
                            tmp_key.Close();
                        }
                    }
                    var value = (string)Key.GetValue("PortName");
                    if (value == SerialPort)
                        return Key;
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        /// <summary>
        /// Opens the 64-bit view of HKLM and searches the FTDIBUS enumeration tree for the port.
        /// The caller owns and closes the key that is returned.
        /// </summary>
        public static RegistryKey GetESP32ParametersRegistryKey(string SerialPort, bool writable)
        {
            var FTDIKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                            .OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\FTDIBUS", writable);
            if (FTDIKey != null)
            {
                var ParametersKey = FindFDTIRegKey(FTDIKey, SerialPort.ToUpper(), writable);
                FTDIKey.Close();
                return ParametersKey;
            }
            return null;
        }

        /// <summary>
        /// Gives false with latency 0 for non-FTDI ports or when no registry key is found.
        /// </summary>
        public bool GetESP32Latency(out int latency)
        {
            latency = 0;
            if (!IsSerialPortFTDI)
                return false;
            var FDTIParams = GetESP32ParametersRegistryKey(SerialPort.ToUpper(), false);
            if (FDTIParams != null)
            {
                try
                {
                    // A missing or non-integer LatencyTimer value throws on the cast and is
                    // swallowed. Latency then stays 0 while the method still returns true, because
                    // the key was found.
                    latency = (int)FDTIParams.GetValue("LatencyTimer");
                }
                catch (Exception)
                {
                }
                FDTIParams.Close();
                return true;
            }
            return false;
        }
    }
}
