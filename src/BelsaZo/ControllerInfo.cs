/*
 * Device descriptions the service lists: a connected controller (REWASD_GET_CONTROLLER_LIST),
 * a Bluetooth radio (REWASD_GET_RADIO_INFO) and a Bluetooth device found by a scan
 * (REWASD_BLUETOOTH_SCAN). Sizes follow ServiceStructSizes (648, 192, 512 bytes); the fields the
 * code reads come first, in an order that is this project's own choice (see README), and the rest
 * of each entry is reserved bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace BelsaZo
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_CONTROLLER_INFO
    {
        public ulong Id;

        /// <summary>Service controller type code (REWASD_CONTROLLER_TYPE_*).</summary>
        public uint Type;

        /// <summary>REWASD_CONTROLLER_CONNECTION_TYPE_*.</summary>
        public uint ConnectionType;

        /// <summary>Shared by the devices (gamepad, keypad, mouse) of one physical controller.</summary>
        public Guid ContainerId;

        public ushort VendorId;
        public ushort ProductId;

        /// <summary>REWASD_CONTROLLER_PROPERTY_* bits.</summary>
        public uint Properties;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 608)]
        private byte[] _reserved;

        public static REWASD_CONTROLLER_INFO CreateBlankInstance()
        {
            return new REWASD_CONTROLLER_INFO { _reserved = new byte[608] };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct REWASD_RADIO_INFO
    {
        /// <summary>REWASD_RADIO_FLAG_* bits.</summary>
        public uint Flags;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 188)]
        private byte[] _reserved;

        public static REWASD_RADIO_INFO CreateBlankInstance()
        {
            return new REWASD_RADIO_INFO { _reserved = new byte[188] };
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct REWASD_BLUETOOTH_DEVICE_INFO
    {
        public ulong Address;
        public uint ClassOfDevice;

        [MarshalAs(UnmanagedType.U1)]
        public bool Paired;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        private byte[] _reserved;

        /// <summary>The device name, zero-terminated when shorter than the array.</summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 248)]
        public char[] Name;

        public static REWASD_BLUETOOTH_DEVICE_INFO CreateBlankInstance()
        {
            return new REWASD_BLUETOOTH_DEVICE_INFO { _reserved = new byte[3], Name = new char[248] };
        }
    }
}
