using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using reWASDCommon.Infrastructure;

namespace reWASDCommon.Utils
{
    /// <summary>
    /// Small helpers shared by the compiler, the service communicators and the config readers:
    /// MAC address text, byte array comparison, the default profile, starting the engine and the
    /// vendor/product id checks of gamepads that enumerate under another type.
    /// </summary>
    public static partial class UtilsCommon
    {
        private const string EngineExecutableName = "reWASDEngine.exe";

        /// <summary>
        /// How long TryRunEngine(true) waits for a started engine to create its mutex.
        /// </summary>
        private static readonly TimeSpan EngineStartTimeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// The six low bytes of address as upper-case hex pairs, most significant first, joined by
        /// separator: 0x001A7DDA7113 gives "00:1A:7D:DA:71:13".
        /// </summary>
        public static string MacAddressToString(ulong address, string separator = ":")
        {
            var parts = new string[6];
            for (var i = 0; i < 6; i++)
            {
                parts[i] = ((byte)(address >> (8 * (5 - i)))).ToString("X2");
            }

            return string.Join(separator, parts);
        }

        /// <summary>
        /// Reads an address written by MacAddressToString with any separator (':', '-' or none).
        /// Text that is not twelve hex digits gives 0, the empty address.
        /// </summary>
        public static ulong MacAddressToUlong(string address)
        {
            if (string.IsNullOrEmpty(address))
                return 0;

            var digits = new string(address.Where(Uri.IsHexDigit).ToArray());
            if (digits.Length != 12)
                return 0;

            return ulong.Parse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// True when both arrays hold the same bytes in the same order; two nulls count as equal,
        /// a null and an array do not.
        /// </summary>
        public static bool CompareTwoByteArrays(byte[] first, byte[] second)
        {
            if (first == null || second == null)
                return first == second;

            return first.SequenceEqual(second);
        }

        /// <summary>
        /// The paddle whose virtual slot a touchpad direction takes: up, down, left and right map
        /// in order onto left upper, right upper, left lower and right lower. Any other button is
        /// returned unchanged.
        /// </summary>
        public static GamepadButton ConvertTrackPadDirectionToPaddle(GamepadButton button)
        {
            switch (button)
            {
                case GamepadButton.BTN_TRACKPAD_1_UP:
                    return GamepadButton.BTN_LEFT_UPPER_PADDLE;
                case GamepadButton.BTN_TRACKPAD_1_DOWN:
                    return GamepadButton.BTN_RIGHT_UPPER_PADDLE;
                case GamepadButton.BTN_TRACKPAD_1_LEFT:
                    return GamepadButton.BTN_LEFT_LOWER_PADDLE;
                case GamepadButton.BTN_TRACKPAD_1_RIGHT:
                    return GamepadButton.BTN_RIGHT_LOWER_PADDLE;
                default:
                    return button;
            }
        }

        /// <summary>
        /// The default profile shipped as a manifest resource of this assembly; an empty string
        /// when the resource is missing.
        /// </summary>
        public static string GetDefaultConfig()
        {
            using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(Constants.ManifestCommonResourceDefaultProfile);
            if (stream == null)
                return "";

            using var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }

        /// <summary>
        /// True when the engine runs or could be started. The engine holds a named mutex while it
        /// runs; when it is missing, the engine executable beside this program is started.
        /// </summary>
        public static bool TryRunEngine()
        {
            return IsEngineRunning() || StartEngine();
        }

        /// <summary>
        /// As TryRunEngine(); with waitForStart the answer is true only once the started engine
        /// has created its mutex, checked every 100 ms for up to ten seconds.
        /// </summary>
        public static async Task<bool> TryRunEngine(bool waitForStart)
        {
            if (IsEngineRunning())
                return true;

            if (!StartEngine())
                return false;

            if (!waitForStart)
                return true;

            var watch = Stopwatch.StartNew();
            while (watch.Elapsed < EngineStartTimeout)
            {
                if (IsEngineRunning())
                    return true;

                await Task.Delay(100);
            }

            return false;
        }

        private static bool IsEngineRunning()
        {
            if (!Mutex.TryOpenExisting(Constants.sEngineMutexName, out var mutex))
                return false;

            mutex.Dispose();
            return true;
        }

        private static bool StartEngine()
        {
            try
            {
                var path = Path.Combine(AppContext.BaseDirectory, EngineExecutableName);
                if (!File.Exists(path))
                    return false;

                return Process.Start(new ProcessStartInfo(path) { UseShellExecute = true }) != null;
            }
            catch (Exception e)
            {
                Tracer.TraceException(e, "TryRunEngine");
                return false;
            }
        }

        /// <summary>
        /// The user's VirtualUsbHubEnabled setting under Config; off when it was never saved.
        /// </summary>
        public static bool GetVirtualUsbHubEnabledOption()
        {
            return RegistryHelper.GetBool("Config", "VirtualUsbHubEnabled", false);
        }

        /// <summary>
        /// Logitech F310, F510 and F710 in XInput mode.
        /// </summary>
        public static bool IsVidPidLogitechXinput(ushort vendorId, ushort productId)
        {
            return vendorId == 0x046D && productId is 0xC21D or 0xC21E or 0xC21F;
        }

        /// <summary>
        /// Logitech F310, F510 and F710 in DirectInput mode.
        /// </summary>
        public static bool IsVidPidLogitechDirectInput(ushort vendorId, ushort productId)
        {
            return vendorId == 0x046D && productId is 0xC216 or 0xC218 or 0xC219;
        }

        public static bool IsVidPidPowerAMOGAXP5AP(ushort vendorId, ushort productId)
        {
            return vendorId == 0x24C6 && productId is 0x891A or 0x891B or 0x891D;
        }

        public static bool IsVidPidSonyDualSenseEdge(ushort vendorId, ushort productId)
        {
            return vendorId == 0x054C && productId == 0x0DF2;
        }
    }
}
