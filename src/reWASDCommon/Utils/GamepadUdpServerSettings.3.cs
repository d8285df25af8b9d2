/*
 * Stores the UDP server's port and enabled flag as registry values under Config\Udp, reading the
 * first default port (26760) when none is set.
 */
using JalraLia.NET.Common.Utils;

namespace reWASDCommon.Utils
{
    public static class GamepadUdpServerSettings
    {
        private const string UDP_NAMESPACE = @"Config\Udp";

        public static int Port
        {
            get => RegistryHelper.GetValue(UDP_NAMESPACE, "Port", DEFAULT_PORTS[0]);
            set => RegistryHelper.SetValue(UDP_NAMESPACE, "Port", value);
        }
        public static bool Status
        {
            // A missing value reads as 0, so the flag stays off until set.
            get => RegistryHelper.GetValue(UDP_NAMESPACE, "IsEnabled", 0) == 1;
            set => RegistryHelper.SetValue(UDP_NAMESPACE, "IsEnabled", value);
        }

        public static int[] DEFAULT_PORTS =
        {
            26760,
            26761,
            26762
        };
    }
}
