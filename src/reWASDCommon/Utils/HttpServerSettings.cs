/*
 * Holds the local web server's settings (port, emulator port, interface, device name, device ID,
 * local-network switch) through RegistryHelper under Config\\Http, and opens or closes the Windows
 * firewall rules and HTTP URL reservations that server needs. Every open or close step builds a
 * netsh command line and hands it to ExecuteNetsh, which runs netsh.exe hidden and counts exit
 * code 0 as success. The single-port public methods chain two steps with && and return an
 * already-completed Task, so all the work runs on the caller's thread. The bulk methods sweep
 * every default port in both interface forms and OR the results together. The setters and the
 * netsh helpers trace or swallow their exceptions and report false instead of throwing.
 */
using JalraLia.NET.Base.Utils;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace reWASDCommon.Utils
{
    public static class HttpServerSettings
    {
        /// <summary>
        /// The first entry is the port GetPort falls back to; all three get reservations and
        /// firewall rules in ReserveDefaultHttpUrls and lose them in CleanupHttpUrlReservations.
        /// </summary>
        public static int[] DEFAULT_PORTS = new int[]
        {
            35474,
		    35475,
		    35476
        };

        public static int DEFAULT_EMULATOR_PORT = 36474;

        /// <summary>
        /// GetFirewallRuleName appends the port to this prefix, giving names such as "reWASD Engine
        /// Http (In) 35474", so adding and deleting a rule match by the same name.
        /// </summary>
        private const string PORT_OPENING_NAME = "reWASD Engine Http (In)";
        private const string HTTP_NAMESPACE = "Config\\Http";
        /// <summary>
        /// When non-empty, this overrides the route that GetActualLocalRoute would otherwise derive
        /// from the local-network setting.
        /// </summary>
        public static string CurrentRoute { get; set; }

        /// <summary>
        /// Defaults to true when no value has been stored.
        /// </summary>
        public static bool IsEnabledOverLocalNetwork() => RegistryHelper.GetBool(HTTP_NAMESPACE, "EnabledOverLocal", true);

        /// <summary>
        /// Like the other setters, this reports a storage failure as false instead of throwing.
        /// </summary>
        public static bool SetEnabledOverLocalNetwork(bool enabled)
        {
            try
            {
                RegistryHelper.SetValue(HTTP_NAMESPACE, "EnabledOverLocal", enabled);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public static int GetPort() => RegistryHelper.GetValue(HTTP_NAMESPACE, "Port", DEFAULT_PORTS[0], false);
        public static int GetEmulatorPort() => RegistryHelper.GetValue(HTTP_NAMESPACE, "EmulatorPort", DEFAULT_EMULATOR_PORT, false);

        public static bool SetPort(int port)
        {
            try
            {
                RegistryHelper.SetValue(HTTP_NAMESPACE, "Port", port);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public static bool SetEmulatorPort(int port)
        {
            try
            {
                RegistryHelper.SetValue(HTTP_NAMESPACE, "EmulatorPort", port);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public static string GetInterface() => RegistryHelper.GetString(HTTP_NAMESPACE, "Interface", string.Empty, false);

        public static bool SetInterface(string interf)
        {
            try
            {
                RegistryHelper.SetString(HTTP_NAMESPACE, "Interface", interf);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public static string GetDeviceName()
        {
            var devName = RegistryHelper.GetString(HTTP_NAMESPACE, "DeviceName", string.Empty, false);

            // An empty or whitespace-only stored name falls back to the computer name.
            if (string.IsNullOrWhiteSpace(devName))
            {
                return GetDefaultMachineName();
            }

            return devName;
        }

        public static string GetDefaultMachineName()
        {
            try
            {
                return Environment.MachineName;
            }
            catch (Exception)
            {
            }

            // Used only when reading the computer name throws.
            return "reWASD_WINDOWS_PC";
        }

        public static bool SetDeviceName(string name)
        {
            try
            {
                RegistryHelper.SetString(HTTP_NAMESPACE, "DeviceName", name);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Before first ReserveHttpUrl
        /// Gives right for local http connection http://127.0.0.1/
        /// </summary>
        public static bool ReserveDefaultHttpUrls()
        {
            // The |= operator does not short-circuit, so every command runs: 3 ports × 3 commands
            // plus the emulator rule makes 10 netsh runs. The result is true if any one of them
            // succeeded and false only if all failed.
            bool result = false;

            foreach (int port in DEFAULT_PORTS)
            {
                result |= ReserveUrl(isOverLocalNetwork: true, port);
                result |= ReserveUrl(isOverLocalNetwork: false, port);
                result |= AddFirewallRule(port);
            }

            result |= ReserveEmulatorPortCommand(DEFAULT_EMULATOR_PORT);

            return result;
        }

        public static Task<bool> ReserveHttpUrl(bool isOverLocalNetwork, int port)
        {
            // && short-circuits, so the URL is not reserved when adding the firewall rule fails.
            return Task.FromResult(AddFirewallRule(port) && ReserveUrl(isOverLocalNetwork, port));
        }

        public static Task<bool> RemoveHttpUrlReservation(bool isOverLocalNetwork, int port)
        {
            // If deleting the firewall rule fails, the URL reservation is left in place.
            return Task.FromResult(RemoveFirewallRule(port) && RemoveUrlReservation(isOverLocalNetwork, port));
        }

        public static Task<bool> ReserveEmulatorPort(int port)
        {
            return Task.FromResult(ReserveEmulatorPortCommand(port));
        }

        public static Task<bool> CloseEmulatorPort(int port)
        {
            return Task.FromResult(CloseEmulatorPortCommand(port));
        }

        private static bool AddFirewallRule(int port)
        {
            try
            {
                // An inbound TCP allow rule, one per port, named so that RemoveFirewallRule can
                // delete it.
                return ExecuteNetsh($"advfirewall firewall add rule name=\"{GetFirewallRuleName(port)}\" dir=in action=allow protocol=TCP localport={port}");
            }
            catch (System.Exception ex)
            {
                Tracer.TraceWrite($"Add firewall rule failed", false);

                Tracer.TraceException(ex, nameof(AddFirewallRule));
            }

            return false;
        }

        private static bool ReserveUrl(bool isOverLocalNetwork, int port)
        {
            string interfaceValue = GetInterfaceValue(isOverLocalNetwork);

            try
            {
                return ExecuteNetsh($"http add urlacl url=http://{interfaceValue}:{port}/ sddl=D:(A;;GX;;;S-1-1-0)");
            }
            catch (Exception ex)
            {
                Tracer.TraceWrite("URL Reservation failed", false);

                Tracer.TraceException(ex, nameof(ReserveUrl));
            }

            return false;
        }

        private static bool ReserveEmulatorPortCommand(int port)
        {
            try
            {
                // The UDP rule name embeds the port in angle brackets; CloseEmulatorPortCommand
                // must build exactly the same name to delete it.
                return ExecuteNetsh($"advfirewall firewall add rule name=\"reWASD UDP Emulator Port <{port}>\" dir=in action=allow protocol=UDP localport={port}");
            }
            catch (System.Exception ex)
            {
                Tracer.TraceWrite($"Add firewall rule failed", false);

                Tracer.TraceException(ex, nameof(ReserveEmulatorPortCommand));
            }

            return false;
        }

        private static string GetInterfaceValue(bool isOverLocalNetwork)
        {
            // "*" is the http.sys wildcard for all host names, while "localhost" limits the
            // reservation to that host name.
            return isOverLocalNetwork ? "*" : "localhost";
        }

        /// <summary>
        /// After PerformanceFallbackFunction callback or after reWASD uninstall
        /// </summary>
        public static bool CleanupHttpUrlReservations()
        {
            bool result = false;

            foreach (int port in DEFAULT_PORTS)
            {
                result |= RemoveUrlReservation(isOverLocalNetwork: true, port);
                result |= RemoveUrlReservation(isOverLocalNetwork: false, port);
                result |= RemoveFirewallRule(port);
            }

            // Also removes the configured port, which may not be a default. For that port only the
            // reservation matching the current interface setting is removed, while default ports
            // get both forms removed.
            result |= RemoveUrlReservation(IsEnabledOverLocalNetwork(), GetPort());
            result |= RemoveFirewallRule(GetPort());

            result |= CloseEmulatorPortCommand(DEFAULT_EMULATOR_PORT);

            return result;
        }

        private static bool CloseEmulatorPortCommand(int port)
        {
            try
            {
                // Deletes by the same name format that ReserveEmulatorPortCommand creates.
                return ExecuteNetsh($"advfirewall firewall delete rule name=\"reWASD UDP Emulator Port <{port}>\"");
            }
            catch (System.Exception ex)
            {
                Tracer.TraceWrite($"Firewall Rule remove failed", false);

                Tracer.TraceException(ex, nameof(CloseEmulatorPortCommand));
            }

            return false;
        }

        private static string GetFirewallRuleName(int port)
        {
            return $"{PORT_OPENING_NAME} {port}";
        }

        private static bool RemoveFirewallRule(int port)
        {
            try
            {
                return ExecuteNetsh($"advfirewall firewall delete rule name=\"{GetFirewallRuleName(port)}\"");
            }
            catch (System.Exception ex)
            {
                Tracer.TraceWrite($"Firewall Rule remove failed", false);

                Tracer.TraceException(ex, nameof(RemoveFirewallRule));
            }

            return false;
        }

        private static bool RemoveUrlReservation(bool isOverLocalNetwork, int port)
        {
            string interfaceValue = GetInterfaceValue(isOverLocalNetwork);

            try
            {
                return ExecuteNetsh($"http delete urlacl url=http://{interfaceValue}:{port}/");
            }
            catch (Exception ex)
            {
                Tracer.TraceWrite("URL Reservation remove failed", false);

                Tracer.TraceException(ex, nameof(RemoveUrlReservation));
            }

            return false;
        }

        /// <summary>
        /// Blocks until netsh exits and returns true only for exit code 0. A failure to start the
        /// process is traced and returned as false, so callers receive false either way.
        /// </summary>
        private static bool ExecuteNetsh(string args)
        {
            try
            {
                using (var logn = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = "netsh.exe",
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        RedirectStandardError = true,
                        RedirectStandardOutput = true,
                        Arguments = args
                    }
                })
                {
                    logn.Start();
                    logn.WaitForExit();

                    return logn.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                Tracer.TraceWrite("ExecuteNetsh failed", false);

                Tracer.TraceException(ex, nameof(ExecuteNetsh));
            }

            return false;
        }

        /// <summary>
        /// On the first call this creates a GUID and stores it, and later calls return the stored
        /// value. If storing the new GUID fails, it returns null rather than an ID that would not
        /// persist.
        /// </summary>
        public static string GetDevId()
        {
            string devId = RegistryHelper.GetString(HTTP_NAMESPACE, "DevId", string.Empty, false);
            if (string.IsNullOrWhiteSpace(devId))
            {
                devId = Guid.NewGuid().ToString();
                try
                {
                    RegistryHelper.SetString(HTTP_NAMESPACE, "DevId", devId);
                }
                catch (Exception ex)
                {
                    Tracer.TraceWrite("DevId creation failed", false);

                    Tracer.TraceException(ex, nameof(GetDevId));

                    return null;
                }
            }

            return devId;
        }

        public static bool GetIsLocalRoute()
        {
            // Also true when CurrentRoute has been set explicitly to one of these two values.
            return GetActualLocalRoute() == "127.0.0.1" || (GetActualLocalRoute() == "localhost");
        }

        public static string GetActualLocalRoute()
        {
            string realRoute = "127.0.0.1"; //ip localhost
            if (!IsEnabledOverLocalNetwork()) realRoute = "localhost"; //string localhost
            if (!string.IsNullOrEmpty(CurrentRoute)) return CurrentRoute;
            return realRoute;
        }
    }
}
