using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.ExternalDevices;
using Xunit;

namespace Tests.Adapters
{
    // The Bluetooth radio's presence and address come from bthprops (Windows); the Bluetooth
    // adapter here is only added, found and removed.
    public class ExternalDevicesTests
    {
        [Fact]
        public void CollectionAddsFindsAndRemovesAdapters()
        {
            var gimx = new ExternalDevice { DeviceType = ExternalDeviceType.GIMX, SerialPort = "com3" };
            var esp32 = new ExternalDevice { DeviceType = ExternalDeviceType.ESP32, SerialPort = "COM4", HardwareDongleBluetoothMacAddress = "A4:CF:12:00:00:01", BaudRate = 500000, TargetConsoleType = ConsoleType.PS5, SortIndex = 1 };
            var devices = new ExternalDevicesCollection { gimx, esp32 };
            Assert.False(devices.IsBluetoothExist);
            Assert.Null(devices.GetBluetootDevice());

            var bluetooth = new ExternalDevice { DeviceType = ExternalDeviceType.Bluetooth };
            devices.Add(bluetooth);
            Assert.True(devices.IsBluetoothExist);
            Assert.Same(bluetooth, devices.GetBluetootDevice());

            // Found by id and by identity (type, port, dongle MAC; not alias or baud rate).
            Assert.Same(gimx, devices.Single(d => d.ExternalDeviceId == "GIMXCOM3"));
            Assert.Equal("ESP32-COM4", esp32.ExternalDeviceFriendlyString);
            var edited = esp32.Clone();
            // The copy keeps the saved settings.
            Assert.Equal((ConsoleType.PS5, 1), (edited.TargetConsoleType, edited.SortIndex));
            edited.Alias = "desk";
            edited.BaudRate = 115200;
            Assert.Same(esp32, devices.Single(d => d.Equals(edited)));
            edited.HardwareDongleBluetoothMacAddress = "A4:CF:12:00:00:02";
            Assert.DoesNotContain(devices, d => d.Equals(edited));

            // A serial adapter whose port the system does not list is offline.
            Assert.True(gimx.IsOffline);
            Assert.False(gimx.IsOnlineAndCorrect);

            devices.Remove(bluetooth);
            Assert.False(devices.IsBluetoothExist);
            Assert.Equal(new[] { "GIMXCOM3", "ESP32COM4" }, devices.Select(d => d.ExternalDeviceId));
        }
    }
}
