/*
 * Copies a service-side Bluetooth device record into an object that can be written to JSON,
 * turning the record's name character buffer into a string and keeping the raw record in a private
 * field.
 */
using JalraLia.NET.Base.Utils;
using BelsaZo;
using Newtonsoft.Json;

namespace XBEliteWPF.Infrastructure
{
    /// <summary>
    /// Opt-out serialization writes every public property; the private raw record is left out
    /// because Newtonsoft only picks up public members by default.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class BluetoothDeviceInfo
    {
        private REWASD_BLUETOOTH_DEVICE_INFO _serviceBluetoothDeviceInfo;

        public uint ClassOfDevice { get; set; }
        public bool Paired { get; set; }
        public string? Name { get; set; }
        public ulong Address { get; set; }

        public BluetoothDeviceInfo(REWASD_BLUETOOTH_DEVICE_INFO serviceBluetoothDeviceInfo)
        {
            _serviceBluetoothDeviceInfo = serviceBluetoothDeviceInfo;
            ClassOfDevice = serviceBluetoothDeviceInfo.ClassOfDevice;
            Paired = serviceBluetoothDeviceInfo.Paired;
            Address = serviceBluetoothDeviceInfo.Address;
            Name = DSUtils.ConvertCharArrayToStringUntilNullSymbol(serviceBluetoothDeviceInfo.Name);
        }
    }
}
