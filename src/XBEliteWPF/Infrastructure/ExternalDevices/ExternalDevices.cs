/*
 * Describes an external output adapter, either a Bluetooth radio or a GIMX unit on a serial port,
 * and answers live status questions about it. Several properties query the system on every read:
 * the serial port list, the local radio address and Bluetooth availability. Their results can
 * change between reads, and each read costs a system call. DeviceType NotSelected marks a
 * placeholder that IsDummy reports. Only Alias and IsEditing raise PropertyChanged, and
 * ExternalDevicesCollection adds lookup of the Bluetooth entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using Newtonsoft.Json;
using JalraLia.NET.Common;
using reWASDCommon.Enums;
using reWASDCommon.Utils;

namespace XBEliteWPF.Infrastructure.ExternalDevices
{
    /// <summary>
    /// OptOut makes Json.NET serialize every public property, so writing JSON also reads the
    /// computed status properties and runs their system queries.
    /// </summary>
    [Serializable]
    [JsonObject(MemberSerialization.OptOut)]
    public class ExternalDevice : INotifyPropertyChanged
    {
        public ExternalDeviceType DeviceType { get; set; }

        public bool IsDummy
        {
            get
            {
                return (DeviceType == ExternalDeviceType.NotSelected);
            }
        }

        public int SortIndex { get; set; }

        public string ExternalDeviceId
        {
            get
            {
                string strVal = "";
                // Bluetooth gives the fixed text "Bluetooth" and GIMX gives "GIMX" plus the
                // upper-cased port; any other type gives empty.
                switch (DeviceType)
                {
                    case ExternalDeviceType.Bluetooth:
                        strVal = "Bluetooth";
                        break;
                    case ExternalDeviceType.GIMX:
                        strVal = "GIMX" + SerialPort.ToUpper();
                        break;
                }
                return strVal;
            }
        }
        public string ExternalDeviceFriendlyString
        {
            get
            {
                // Types other than Bluetooth and GIMX, NotSelected included, show AddNewAdapter;
                // Bluetooth shows "BT-" plus the upper-cased radio address.
                string strVal = "AddNewAdapter";
                switch (DeviceType)
                {
                    case ExternalDeviceType.Bluetooth:
                        strVal = ("BT-" + BluetoothLocalRadioAddress.ToUpper());
                        break;
                    case ExternalDeviceType.GIMX:
                        strVal = ("GIMX-" + SerialPort.ToUpper());
                        break;
                }
                return strVal;
            }
        }
        public string SerialPort { get; set; }

        public bool IsGIMXSerialPortExists
        {
            get
            {
                List<string> serialPorts = System.IO.Ports.SerialPort.GetPortNames().ToList();
                // Case-insensitive match against the ports present at this moment, so a stored
                // "com3" matches COM3.
                bool portExists = serialPorts.Exists(x => string.Equals(x, SerialPort, StringComparison.CurrentCultureIgnoreCase));
                return portExists;
            }
        }
        private string _alias;
        public string Alias
        {
            get { return _alias; }
            set
            {
                if (value == _alias)
                    return;
                _alias = value;
                OnPropertyChanged();
            }
        }
        private bool _isEditing;
        public bool IsEditing
        {
            get { return _isEditing; }
            set
            {
                if (value == _isEditing)
                    return;
                _isEditing = value;
                OnPropertyChanged();
            }
        }



        public string BluetoothLocalRadioAddress
        {
            get
            {
                // Empty for non-Bluetooth devices and when the radio query yields a zero address.
                if (DeviceType != ExternalDeviceType.Bluetooth)
                    return "";
                ulong localAddress;
                BluetoothUtils.BluetoothGetLocalRadioAddress(out localAddress);
                if (localAddress == 0 /*BLUETOOTH_ADDRESS_NULL*/)
                    return "";
                return UtilsCommon.MacAddressToString(localAddress);
            }
        }

        /// <summary>
        /// SortIndex and IsEditing are not copied, so the clone starts with their defaults.
        /// </summary>
        public ExternalDevice Clone()
        {
            var clone = new ExternalDevice()
            {
                DeviceType = this.DeviceType,
                Alias = this.Alias,
                SerialPort = this.SerialPort
            };
            return clone;
        }
        public bool Equals(ExternalDevice other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Alias, SortIndex and IsEditing take no part, so renaming a device keeps it equal.
            bool bRet = (DeviceType == other.DeviceType) &&
                      (SerialPort == other.SerialPort);
            return bRet;
        }


        /// <summary>
        /// The field: target puts NonSerialized on the event's backing field, so subscribers are
        /// not carried into binary serialization.
        /// </summary>
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public bool IsOnlineAndCorrect
        {
            get
            {
                // An offline device is never correct. Once online, Bluetooth also needs
                // CanUseBluetoothInRewasd and GIMX re-checks its port; other types give false.
                if (IsOffline)
                    return false;

                switch (this.DeviceType)
                {
                    case ExternalDeviceType.Bluetooth:
                        return (reWASDCommon.Utils.BluetoothUtils.CanUseBluetoothInRewasd);
                    case ExternalDeviceType.GIMX:
                        return IsGIMXSerialPortExists;
                }
                return false;
            }
        }
        public bool IsOffline
        {
            get
            {
                // Types other than Bluetooth and GIMX are never reported offline.
                switch (this.DeviceType)
                {
                    case ExternalDeviceType.Bluetooth:
                        return (!BluetoothUtils.IsBluetoothExist());
                    case ExternalDeviceType.GIMX:
                        return !IsGIMXSerialPortExists;
                }
                return false;
            }
        }

        public bool IsBluetoothSecureSimpleParingIsNotPresent
        {
            get
            {
                return (DeviceType == ExternalDeviceType.Bluetooth) && (BluetoothUtils.IsLmpSecureSimpleParingIsNotPresent());
            }
        }

        public bool IsBluetoothRebootRequired
        {
            get
            {
                return (DeviceType == ExternalDeviceType.Bluetooth) && (BluetoothUtils.IsRebootRequired());
            }
        }

    }

    [Serializable]
    public class ExternalDevicesCollection : ObservableCollection<ExternalDevice>
    {
        public ExternalDevicesCollection() : base() { }
        public ExternalDevicesCollection(ObservableCollection<ExternalDevice> collection) : base(collection) { }

        public bool IsBluetoothExist
        {
            get
            {
                return this.Any(item => item.DeviceType == ExternalDeviceType.Bluetooth);
            }
        }
          
        /// <summary>
        /// First Bluetooth entry in collection order, or null if there is none.
        /// </summary>
        public ExternalDevice GetBluetootDevice()
        {
            return this.FirstOrDefault(item => item.DeviceType == ExternalDeviceType.Bluetooth);
        }

    }

}
