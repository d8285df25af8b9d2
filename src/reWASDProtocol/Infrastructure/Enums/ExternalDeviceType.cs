/*
 * The kind of external output device a virtual gamepad can be sent through (Bluetooth dongle,
 * GIMX or ESP32 serial adapters, HID devices). Firmware* are the newer names of the ESP32 kinds.
 * The numbers are this project's own choice (see README).
 */
namespace reWASDProtocol.Infrastructure.Enums;

public enum ExternalDeviceType
{
    NotExist = 0,
    NotSelected = 1,
    Dummy = 2,
    Bluetooth = 3,
    BluetoothAdapter = 4,
    BleDevice = 5,
    GIMX = 6,
    ESP32 = 7,
    Firmware = ESP32,
    ESP32S2 = 8,
    FirmwareEsp32s2 = ESP32S2,
    ESP32S3 = 9,
    FirmwareEsp32s3 = ESP32S3,
    HIDDevice = 10,
    SerialPortDevice = 11,
    SerialPortDeviceExternalOrBluetooth = 12
}
