/*
 * Describes one detected device by its identifiers and a Properties bit mask. The constructor
 * decodes each capability bit of Properties into a readonly boolean, so callers can test features
 * without masking. Only InvalidDevice stays writable after construction.
 */
using System;
using System.Runtime.InteropServices;

namespace XBEliteWPF.Infrastructure
{
    public struct SimpleDeviceInfo
    {
        /// <summary>
        /// Not readonly, so it can be flagged after construction; the constructor starts it false,
        /// as does default(SimpleDeviceInfo).
        /// </summary>
        public bool InvalidDevice;

        public readonly ulong Id;

        public readonly ushort VendorId;

        public readonly ushort ProductId;

        public readonly uint Type;

        public readonly Guid ContainerId;

        public readonly bool AnalogTriggersPresent;

        public readonly bool TriggerRumbleMotorPresent;

        public readonly bool MotorRumbleMotorPresent;

        public readonly bool GyroscopePresent;

        public readonly bool AccelerometerPresent;

        public readonly bool TouchpadPresent;

        public readonly bool AdaptiveTriggersPresent;

        public readonly bool BluetoothConnection;

        public readonly uint Properties;

        public readonly bool SteamExtendedPresent;

        public readonly bool RightHandDevice;

        public SimpleDeviceInfo(ulong id, ushort vendorId, ushort productId, uint type,  uint properties,
            Guid containerId)
        {
            InvalidDevice = false;
            Id = id;
            VendorId = vendorId;
            ProductId = productId;
            Type = type;
            Properties = properties;
            ContainerId = containerId;
            // Convert.ToBoolean on a uint is true for any non-zero value, so each flag is true
            // exactly when its bit is set. Example: Properties 0x101 sets AnalogTriggersPresent
            // and BluetoothConnection and leaves the rest false.
            AnalogTriggersPresent = Convert.ToBoolean(Properties & 0x1);
            TriggerRumbleMotorPresent = Convert.ToBoolean(Properties & 0x400);
            MotorRumbleMotorPresent = Convert.ToBoolean(Properties & (0x200));
            AdaptiveTriggersPresent = Convert.ToBoolean(Properties & 0x00010000);
            AccelerometerPresent = Convert.ToBoolean(Properties & 0x00000008);
            GyroscopePresent = Convert.ToBoolean(Properties & 0x00000010);
            TouchpadPresent = Convert.ToBoolean(Properties & 0x00000020);
            BluetoothConnection = Convert.ToBoolean(Properties & 0x100);
            SteamExtendedPresent = Convert.ToBoolean(Properties & 0x00020000);
            RightHandDevice = Convert.ToBoolean(Properties & 0x00400000);
        }
    }

}
