using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace reWASDCommon.Utils
{
    /// <summary>
    /// The PC's own Bluetooth radio (through the Windows Bluetooth API) and the program's Bluetooth
    /// settings. The settings are a mark under HKLM\SOFTWARE\JalraLia\reWASD\Bluetooth that the
    /// admin helper writes or removes and the service reads when it starts; a change takes effect
    /// only after a reboot, which a volatile subkey (gone at the next boot) records.
    /// </summary>
    public static class BluetoothUtils
    {
        private const string SettingsKeyPath = "SOFTWARE\\JalraLia\\reWASD\\Bluetooth";
        private const string SettingsValueName = "Initialized";
        private const string RebootPendingKeyName = "RebootPending";

        /// <summary>
        /// IOCTL_BTH_GET_LOCAL_INFO: CTL_CODE(FILE_DEVICE_BLUETOOTH, 0x00, METHOD_BUFFERED,
        /// FILE_ANY_ACCESS).
        /// </summary>
        private const uint IOCTL_BTH_GET_LOCAL_INFO = 0x00410000;

        /// <summary>
        /// LMP feature bit 51: Secure Simple Pairing (host support).
        /// </summary>
        private const ulong LMP_SECURE_SIMPLE_PAIRING = 0x0008000000000000;

        [StructLayout(LayoutKind.Sequential)]
        private struct BLUETOOTH_FIND_RADIO_PARAMS
        {
            public uint dwSize;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct BLUETOOTH_RADIO_INFO
        {
            public uint dwSize;
            public ulong address;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 248)]
            public string szName;
            public uint ulClassofDevice;
            public ushort lmpSubversion;
            public ushort manufacturer;
        }

        [StructLayout(LayoutKind.Sequential)]
        private unsafe struct BTH_DEVICE_INFO
        {
            public uint flags;
            public ulong address;
            public uint classOfDevice;
            public fixed byte name[248];
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct BTH_RADIO_INFO
        {
            public ulong lmpSupportedFeatures;
            public ushort mfg;
            public ushort lmpSubversion;
            public byte lmpVersion;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct BTH_LOCAL_RADIO_INFO
        {
            public BTH_DEVICE_INFO localInfo;
            public uint flags;
            public ushort hciRevision;
            public byte hciVersion;
            public BTH_RADIO_INFO radioInfo;
        }

        [DllImport("bthprops.cpl", SetLastError = true)]
        private static extern IntPtr BluetoothFindFirstRadio(ref BLUETOOTH_FIND_RADIO_PARAMS pbtfrp, out IntPtr phRadio);

        [DllImport("bthprops.cpl", SetLastError = true)]
        private static extern bool BluetoothFindRadioClose(IntPtr hFind);

        [DllImport("bthprops.cpl", SetLastError = true)]
        private static extern uint BluetoothGetRadioInfo(IntPtr hRadio, ref BLUETOOTH_RADIO_INFO pRadioInfo);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, IntPtr lpInBuffer, uint nInBufferSize,
            out BTH_LOCAL_RADIO_INFO lpOutBuffer, uint nOutBufferSize, out uint lpBytesReturned, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// True when the settings are in place, no reboot is pending for them and a radio is
        /// present.
        /// </summary>
        public static bool CanUseBluetoothInRewasd => IsSettingsInitialized() && !IsRebootRequired() && IsBluetoothExist();

        public static bool IsBluetoothExist()
        {
            return WithFirstRadio(_ => true);
        }

        /// <summary>
        /// The address of the first local radio; 0 (BLUETOOTH_ADDRESS_NULL) when there is none.
        /// </summary>
        public static bool BluetoothGetLocalRadioAddress(out ulong address)
        {
            ulong found = 0;
            var result = WithFirstRadio(radio =>
            {
                var info = new BLUETOOTH_RADIO_INFO { dwSize = (uint)Marshal.SizeOf<BLUETOOTH_RADIO_INFO>() };
                if (BluetoothGetRadioInfo(radio, ref info) != 0)
                    return false;
                found = info.address;
                return true;
            });
            address = found;
            return result;
        }

        /// <summary>
        /// True when the local radio reports its LMP features and Secure Simple Pairing is not
        /// among them; false when there is no radio or it cannot be asked.
        /// </summary>
        public static bool IsLmpSecureSimpleParingIsNotPresent()
        {
            return WithFirstRadio(radio =>
                DeviceIoControl(radio, IOCTL_BTH_GET_LOCAL_INFO, IntPtr.Zero, 0, out var info,
                    (uint)Marshal.SizeOf<BTH_LOCAL_RADIO_INFO>(), out _, IntPtr.Zero)
                && (info.radioInfo.lmpSupportedFeatures & LMP_SECURE_SIMPLE_PAIRING) == 0);
        }

        /// <summary>
        /// True from a change of the settings until the next boot.
        /// </summary>
        public static bool IsRebootRequired()
        {
            using var key = OpenSettingsKey(false);
            using var pending = key?.OpenSubKey(RebootPendingKeyName);
            return pending != null;
        }

        /// <summary>
        /// Writes the settings mark (admin rights needed) and marks a reboot as pending.
        /// </summary>
        public static Task<bool> InitForRewasd()
        {
            return Task.Run(() => ChangeSettings(key => key.SetValue(SettingsValueName, 1, RegistryValueKind.DWord)));
        }

        /// <summary>
        /// Removes the settings mark (admin rights needed) and marks a reboot as pending.
        /// </summary>
        public static Task<bool> RemoveSettings()
        {
            return Task.Run(() => ChangeSettings(key => key.DeleteValue(SettingsValueName, false)));
        }

        private static bool IsSettingsInitialized()
        {
            using var key = OpenSettingsKey(false);
            return key?.GetValue(SettingsValueName) is int value && value != 0;
        }

        private static bool ChangeSettings(Action<RegistryKey> change)
        {
            try
            {
                using var key = OpenSettingsKey(true);
                change(key);
                key.CreateSubKey(RebootPendingKeyName, true, RegistryOptions.Volatile)?.Dispose();
                return true;
            }
            catch (Exception e)
            {
                Tracer.TraceException(e, "BluetoothUtils");
                return false;
            }
        }

        private static RegistryKey OpenSettingsKey(bool create)
        {
            using var root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            return create ? root.CreateSubKey(SettingsKeyPath, true) : root.OpenSubKey(SettingsKeyPath);
        }

        /// <summary>
        /// Runs use on the handle of the first local radio and closes it; false when there is no
        /// radio or the Bluetooth API is missing.
        /// </summary>
        private static bool WithFirstRadio(Func<IntPtr, bool> use)
        {
            try
            {
                var search = new BLUETOOTH_FIND_RADIO_PARAMS { dwSize = (uint)Marshal.SizeOf<BLUETOOTH_FIND_RADIO_PARAMS>() };
                var find = BluetoothFindFirstRadio(ref search, out var radio);
                if (find == IntPtr.Zero)
                    return false;

                try
                {
                    return use(radio);
                }
                finally
                {
                    CloseHandle(radio);
                    BluetoothFindRadioClose(find);
                }
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return false;
            }
        }
    }
}
