/*
 * Exposes the UDP gamepad server's port and enabled flag as static properties that read and write
 * values under Config\Udp through RegistryHelper.
 */
using JalraLia.NET.Common.Utils;

namespace reWASDCommon.Utils
{
    public static class GamepadUdpServerSettings
    {
        private const string UDP_NAMESPACE = @"Config\Udp";
        public static int[] DEFAULT_PORTS = new[] { 26760, 26761, 26762 };

        public static int Port
        {
            get => RegistryHelper.GetValue(UDP_NAMESPACE, "Port", DEFAULT_PORTS[0]);
            set => RegistryHelper.SetValue(UDP_NAMESPACE, "Port", value);
        }

        public static bool Status
        {
            // Any stored value other than 1, including the missing-value default of 0, reads as
            // disabled.
            get => RegistryHelper.GetValue(UDP_NAMESPACE, "IsEnabled", 0) == 1;
            set => RegistryHelper.SetValue(UDP_NAMESPACE, "IsEnabled", value);
        }
    }
}
