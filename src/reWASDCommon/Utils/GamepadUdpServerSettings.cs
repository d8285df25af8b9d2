/*
 * Stores the gamepad data server's port and on/off switch through RegistryHelper under the
 * Config\\Udp namespace, with the first of three fixed ports as the default port.
 */
using JalraLia.NET.Base.Utils;

namespace reWASDCommon.Utils
{
    public static class GamepadUdpServerSettings
    {
        public static int[] DEFAULT_PORTS = new int[]
        {
            26760,
            26761,
            26762
        };

        private const string UDP_NAMESPACE = "Config\\Udp";

        public static int Port
        {
            get => RegistryHelper.GetValue(UDP_NAMESPACE, "Port", DEFAULT_PORTS[0], false);
            set => RegistryHelper.SetValue(UDP_NAMESPACE, "Port", value);
        }

        public static bool Status
        {
            // IsEnabled is read as a number and only the value 1 counts as enabled, so a missing
            // value (default 0) means disabled.
            get => RegistryHelper.GetValue(UDP_NAMESPACE, "IsEnabled", 0, false) == 1;
            set => RegistryHelper.SetValue(UDP_NAMESPACE, "IsEnabled", value);
        }
    }
}
