/*
 * Keeps the HTTP server's settings under Config\Http through RegistryHelper: port, emulator port,
 * interface, device name, device id and the local-network flag. Setters catch write failures and
 * return false instead of throwing. The reservation methods build netsh commands for http.sys URL
 * reservations and inbound firewall rules, and each command runs through ExecuteNetsh. The bulk
 * reserve and cleanup methods loop over DEFAULT_PORTS and OR the results together. The static
 * CurrentRoute is shared state that GetActualLocalRoute and GetIsLocalRoute read.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using JalraLia.NET.Common.Utils;

namespace reWASDCommon.Utils
{
    public static class HttpServerSettings
    {
        /// <summary>
        /// The first entry is the port GetPort falls back to when none is stored. The bulk reserve
        /// and cleanup methods process all three entries.
        /// </summary>
        public static int[] DEFAULT_PORTS = new[] { 35474, 35475, 35476 };
        /// <summary>
        /// GetFirewallRuleName appends the port to this prefix, and adding and deleting a rule both
        /// depend on that exact name.
        /// </summary>
        const string PORT_OPENING_NAME = "reWASD Engine Http (In)";
        /// <summary>
        /// This UDP port is opened and closed by the bulk reserve and cleanup methods.
        /// GetEmulatorPort also falls back to it.
        /// </summary>
        public static int DEFAULT_EMULATOR_PORT = 36474;

        private const string HTTP_NAMESPACE = @"Config\Http";

        /// <summary>
        /// When this is null or empty, GetActualLocalRoute falls back to a route derived from the
        /// local-network flag.
        /// </summary>
        public static string CurrentRoute { get; set; }

        /// <summary>
        /// Returns True if the server is enabled over the local network (default is True)
        /// </summary>
        public static bool IsEnabledOverLocalNetwork()
        {
            return RegistryHelper.GetBool(HTTP_NAMESPACE, "EnabledOverLocal", true);
        }

        /// <summary>
        /// Sets the parameter
        /// </summary>
        public static bool SetEnabledOverLocalNetwork(bool enabled)
        {
            // A failed write is reported as false rather than propagated, so callers must check
            // the return value; the other setters follow the same pattern.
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

        /// <summary>
        /// Retrieves the http port
        /// </summary>
        public static int GetPort()
        {
            // With nothing stored this returns 35474, the first entry of DEFAULT_PORTS.
            return RegistryHelper.GetValue(HTTP_NAMESPACE, "Port", DEFAULT_PORTS[0]);
        }

        public static int GetEmulatorPort()
        {
            return RegistryHelper.GetValue(HTTP_NAMESPACE, "EmulatorPort", DEFAULT_EMULATOR_PORT);
        }

        /// <summary>
        /// Stores the port
        /// </summary>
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

        /// <summary>
        /// Gets the reWASD Engine internal server interface
        /// </summary>
        public static string GetInterface()
        {
            return RegistryHelper.GetString(HTTP_NAMESPACE, "Interface", "");
        }

        /// <summary>
        /// Stores the interface to use. Empty means all interfaces.
        /// </summary>
        /// <param name="interf"></param>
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

        /// <summary>
        /// Gets the device name, falling back to the machine name
        /// </summary>
        public static string GetDeviceName()
        {
            var interf = RegistryHelper.GetString(HTTP_NAMESPACE, "DeviceName", "");
            // A whitespace-only stored name also counts as unset; for example "  " yields the
            // machine name.
            if (string.IsNullOrWhiteSpace(interf))
                return GetDefaultMachineName();

            return interf;
        }

        public static string GetDefaultMachineName()
        {
            try
            {
                // Environment.MachineName can throw when the name cannot be read, and the fixed
                // fallback below covers that case.
                return Environment.MachineName;
            }
            catch (Exception)
            {
            }

            return "reWASD_WINDOWS_PC";
        }

        /// <summary>
        /// Stores the device name. Empty means the machine name.
        /// </summary>
        /// <param name="name"></param>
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
        /// Adds necessary Url Reservations and OpenPort rules in Windows Firewall
        /// return false in a degraded mode
        /// </summary>
        public static bool ReserveDefaultHttpUrls()
        {
            // Each call is the left operand of ||, so every command still runs after result
            // becomes true. The method returns true if at least one command succeeded; for
            // example, only the 35476 firewall rule succeeding still gives true.
            var result = false;
            foreach (int port in DEFAULT_PORTS)
            {
                // Each port gets both the "*" and the "localhost" form of the reservation, so
                // either listening mode finds one.
                result = ReserveUrl(true, port) || result;
                result = ReserveUrl(false, port) || result;
                result = AddFirewallRule(port) || result;
            }

            // Only the default emulator port is opened here, not the value from GetEmulatorPort.
            result = ReserveEmulatorPortCommand(DEFAULT_EMULATOR_PORT) || result;
            return result;
        }

        /// <summary>
        /// Adds necessary Url Reservations and OpenPorts rules in Windows Firewall
        /// return false in a degraded mode
        /// </summary>
        /// <param name="isOverLocalNetwork">true - to listen on all interfaces;false - for localhost only</param>
        /// <param name="port">port over which it has to listen</param>
        public static async Task<bool> ReserveHttpUrl(bool isOverLocalNetwork, int port)
        {
            // The && short-circuits, so if adding the firewall rule fails the URL is never
            // reserved. There is no await, so both netsh calls run synchronously before the task
            // is returned.
            return AddFirewallRule(port) && ReserveUrl(isOverLocalNetwork, port);
        }

        /// <summary>
        /// Clear the url reservation for make it awailable
        /// </summary>
        /// <param name="isOverLocalNetwork">true - to listen on all interfaces;false - for localhost only</param>
        /// <param name="port">port over which it has opened the listening</param>
        public static async Task<bool> RemoveHttpUrlReservation(bool isOverLocalNetwork, int port)
        {
            // If deleting the firewall rule fails, the URL reservation is left in place and false
            // is returned.
            return RemoveFirewallRule(port) && RemoveUrlReservation(isOverLocalNetwork, port);
        }

        public static async Task<bool> ReserveEmulatorPort(int port)
        {
            return ReserveEmulatorPortCommand(port);
        }

        public static async Task<bool> CloseEmulatorPort(int port)
        {
            return CloseEmulatorPortCommand(port);
        }

        private static bool AddFirewallRule(int port)
        {
            try
            {
                return ExecuteNetsh(
                    $"advfirewall firewall add rule name=\"{GetFirewallRuleName(port)}\" dir=in action=allow protocol=TCP localport={port}");
            }
            catch (Exception ex)
            {
                Tracer.TraceWrite("Add firewall rule failed");
                Tracer.TraceException(ex, "AddFirewallRule");
            }

            return false;
        }

        private static bool ReserveUrl(bool isOverLocalNetwork, int port)
        {
            var interf = GetInterfaceValue(isOverLocalNetwork);

            try
            {
                return ExecuteNetsh(
                    $"http add urlacl url=http://{interf}:{port}/ sddl=D:(A;;GX;;;S-1-1-0)");
            }
            catch (Exception ex)
            {
                Tracer.TraceWrite("URL Reservation failed");
                Tracer.TraceException(ex, "ReserveUrl");
            }

            return false;
        }

        private static bool ReserveEmulatorPortCommand(int port)
        {
            try
            {
                // The port is embedded in angle brackets, for example "reWASD UDP Emulator Port
                // <36474>". CloseEmulatorPortCommand must reproduce this exact name to delete the
                // rule.
                return ExecuteNetsh(
                    $"advfirewall firewall add rule name=\"reWASD UDP Emulator Port <{port}>\" dir=in action=allow protocol=UDP localport={port}");
            }
            catch (Exception ex)
            {
                Tracer.TraceWrite("Add firewall rule failed");
                Tracer.TraceException(ex, "ReserveEmulatorPortCommand");
            }

            return false;
        }

        private static string GetInterfaceValue(bool isOverLocalNetwork)
        {
            // In an http.sys URL reservation, "*" matches any host name, while "localhost" limits
            // the URL to that host.
            if (isOverLocalNetwork)
                return "*";

            return "localhost";
        }

        public static bool CleanupHttpUrlReservations()
        {
            var result = false;
            foreach (int port in DEFAULT_PORTS)
            {
                result = RemoveUrlReservation(true, port) || result;
                result = RemoveUrlReservation(false, port) || result;
                result = RemoveFirewallRule(port) || result;
            }

            // This also removes the reservation and rule for the stored port and mode, which may
            // differ from the defaults. If the stored port is a default one, this second delete
            // only adds a false that the OR absorbs.
            result = RemoveUrlReservation(IsEnabledOverLocalNetwork(), GetPort()) || result;
            result = RemoveFirewallRule(GetPort()) || result;
            // Closes the UDP rule that ReserveDefaultHttpUrls creates for the default emulator
            // port.
            result = CloseEmulatorPortCommand(DEFAULT_EMULATOR_PORT) || result;
            return result;
        }

        private static bool CloseEmulatorPortCommand(int port)
        {
            try
            {
                return ExecuteNetsh(
                    $"advfirewall firewall delete rule name=\"reWASD UDP Emulator Port <{port}>\"");
            }
            catch (Exception ex)
            {
                Tracer.TraceWrite("Firewall Rule remove failed");
                Tracer.TraceException(ex, "CloseEmulatorPortCommand");
            }

            return false;
        }


        /// <summary>
        /// Port 35475 gives "reWASD Engine Http (In) 35475", the name that both AddFirewallRule and
        /// RemoveFirewallRule use.
        /// </summary>
        private static string GetFirewallRuleName(int port)
        {
            return $"{PORT_OPENING_NAME} {port}";
        }

        private static bool RemoveFirewallRule(int port)
        {
            try
            {
                return ExecuteNetsh(
                    $"advfirewall firewall delete rule name=\"{GetFirewallRuleName(port)}\"");
            }
            catch (Exception ex)
            {
                Tracer.TraceWrite("Firewall Rule remove failed");
                Tracer.TraceException(ex, "RemoveFirewallRule");
            }

            return false;
        }

        private static bool RemoveUrlReservation(bool isOverLocalNetwork, int port)
        {
            var interf = GetInterfaceValue(isOverLocalNetwork);

            try
            {
                // netsh deletes by exact URL, so the host form and trailing slash must match what
                // ReserveUrl registered.
                return ExecuteNetsh($"http delete urlacl url=http://{interf}:{port}/");
            }
            catch (Exception ex)
            {
                Tracer.TraceWrite("URL Reservation remove failed");
                Tracer.TraceException(ex, "RemoveUrlReservation");
            }

            return false;
        }

        private static bool ExecuteNetsh(string args)
        {
            try
            {
                // Launches netsh.exe directly, without a shell or a visible window.
                using (var process = new Process()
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
                    process.Start();
                    // Blocks until netsh exits. Success is judged only by exit code 0, and a
                    // failure to start is caught and reported as false.
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                Tracer.TraceWrite("ExecuteNetsh failed");
                Tracer.TraceException(ex, "ExecuteNetsh");
            }

            return false;
        }

        public static string GetDevId()
        {
            // The id is generated once and persisted, and later calls return the stored value. If
            // persisting fails, the method returns null instead of an id that would change on the
            // next call, so callers must handle null.
            var value = RegistryHelper.GetString(HTTP_NAMESPACE, "DevId", "");
            if (string.IsNullOrWhiteSpace(value))
            {
                value = Guid.NewGuid().ToString();
                try
                {
                    RegistryHelper.SetString(HTTP_NAMESPACE, "DevId", value);
                }
                catch (Exception ex)
                {
                    Tracer.TraceWrite("DevId creation failed");
                    Tracer.TraceException(ex, "GetDevId");
                    return null;
                }
            }

            return value;
        }

        public static bool GetIsLocalRoute()
        {
            return (GetActualLocalRoute() == "127.0.0.1" || GetActualLocalRoute() == "localhost");
        }

        public static string GetActualLocalRoute()
        {
            var defaultRoute = "127.0.0.1";
            if (!IsEnabledOverLocalNetwork())
                defaultRoute = "localhost";

            return string.IsNullOrEmpty(CurrentRoute) ? defaultRoute : CurrentRoute;
        }
    }
}
