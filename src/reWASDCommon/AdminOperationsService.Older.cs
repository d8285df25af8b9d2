/*
 * Runs privileged setup work over WCF. It installs the service and driver by launching
 * reWASDService.exe with command-line switches, and it stops and starts installed services through
 * the Service Control Manager. It also clears reboot-flag registry keys, flips a driver registry
 * parameter, and hands Bluetooth and HTTP URL reservation work to helper classes. Most methods
 * raise the inherited RunningTasksCounter on entry and lower it again before returning. Install
 * and service methods return 0 on success and -1 or a process exit code otherwise.
 */
using JalraLia.NET.Common.Threading;
using JalraLia.NET.Common.Utils;
using JalraLia.NET.Common.WCF;
using Microsoft.Win32;
using reWASDCommon.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading.Tasks;

namespace reWASDCommon
{
    /// <summary>
    /// PerCall with Multiple concurrency: each call gets its own instance and calls may overlap, so
    /// instance members are not shared between calls.
    /// </summary>
    [ServiceBehavior(
        ConcurrencyMode = ConcurrencyMode.Multiple,
        InstanceContextMode = InstanceContextMode.PerCall,
        UseSynchronizationContext = false)]
    public class AdminOperationsService : BaseInterProcessCommunicationServiceWCF, IAdminOperations
    {
        /// <summary>
        /// Matched against installed service names; InstallServices also builds each installer path
        /// as the name plus ".exe" in the app's base directory.
        /// </summary>
        public List<string> ServicesNameList { get; } = new List<string> {
            "reWASDService"
        };

        /// <summary>
        /// Queries the Service Control Manager again on every access, so each use sees the current
        /// installs, filtered to the names listed above.
        /// </summary>
        private List<ServiceController> ServicesList => ServiceController.GetServices().Where(s => ServicesNameList.Contains(s.ServiceName)).ToList();

        public int InstallServices()
        {
            RunningTasksCounter++;

            List<int> rez = new List<int>();

            try
            {
                // Installing starts only if some listed service is missing, and then the installer
                // runs for every name, including ones already installed.
                if (ServicesList.Count < ServicesNameList.Count)
                {
                    foreach (string svc in ServicesNameList)
                    {

                        using (Process process = Process.Start(new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + svc + ".exe", "-install") { UseShellExecute = false }))
                        {

                        // Waits up to 60 seconds. A process still running after that is recorded
                        // as 1460 instead of an exit code and is left running.
                        process.WaitForExit(60000);

                        if (!process.HasExited)
                        {
                            rez.Add(1460);
                        }
                        else
                        {
                            rez.Add(process.ExitCode);
                        }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, "InstallServices");
                rez.Add(-1);
            }

            RunningTasksCounter--;
            // Returns the first non-zero exit code, or 0 when all succeeded or nothing needed
            // installing; an exception counts as -1.
            return rez.FirstOrDefault(i => i != 0);
        }

        public int InstallDriver()
        {
            RunningTasksCounter++;

            try
            {
                using (Process process = Process.Start(new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + "reWASDService.exe", "-drvinstall") { UseShellExecute = false }))
                {

                // The driver install gets up to 10 minutes, and the same 1460 code marks a process
                // still running after that.
                process.WaitForExit(600000);

                // Lowered here because both returns below leave the method. If Process.Start
                // throws, this line is skipped and the counter is lowered after the catch instead.
                RunningTasksCounter--;

                if (!process.HasExited) return 1460;
                return process.ExitCode;
                }


            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, "InstallDriver");
            }

            RunningTasksCounter--;
            return -1;
        }

        public int RestartServices()
        {
            // && short-circuits: if stopping fails, no start is attempted and -1 is returned.
            if (StopSystemServices() == 0 && StartSystemServices() == 0)
            {
                return 0;
            }

            return -1;
        }

        public int StopSystemServices()
        {
            RunningTasksCounter++;

            int rez = 0;


            try
            {
                foreach (var service in ServicesList)
                {
                    // Only Running services are stopped, so paused or pending ones are skipped.
                    if (service.Status != ServiceControllerStatus.Running) continue;

                    try
                    {
                        service.Stop();

                        var timeout = new TimeSpan(0, 0, 60);
                        // WaitForStatus throws a TimeoutException after 60 seconds. The catch
                        // turns it into -1, and the loop goes on to the next service.
                        service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);

                    }
                    catch (Exception ex)
                    {
                        Tracer.TraceException(ex, "StopSystemServices");
                        rez = -1;
                    }

                }
            }
            finally
            {
                RunningTasksCounter--;
            }

            return rez;
        }

        public int StartSystemServices()
        {
            RunningTasksCounter++;

            int rez = 0;

            try
            {
                foreach (var service in ServicesList)
                {
                    // Paused services are resumed too, so a restart brings them to Running as
                    // well.
                    if (service.Status != ServiceControllerStatus.Stopped && service.Status != ServiceControllerStatus.Paused) continue;

                    try
                    {
                        if (service.Status == ServiceControllerStatus.Paused) service.Continue();
                        else service.Start();

                        var timeout = new TimeSpan(0, 0, 60);
                        service.WaitForStatus(ServiceControllerStatus.Running, timeout);
                    }
                    catch (Exception ex)
                    {
                        Tracer.TraceException(ex, "StartSystemServices");
                        rez = -1;
                    }

                }
            }
            finally
            {
                RunningTasksCounter--;
            }

            return rez;
        }

        /// <summary>
        /// Deletes the key tree only when a "Test" subkey can be created under it, which needs the
        /// key opened writable; the probe subkey goes away with the tree. Every error is swallowed.
        /// rootKey is disposed here, so each caller passes a freshly opened base key.
        /// </summary>
        private void DeleteNonVolatileRebootKey(RegistryKey rootKey, string key)
        {
            try
            {
                using (rootKey)
                using (RegistryKey k = rootKey.OpenSubKey(key, true))
                using (RegistryKey test = k?.CreateSubKey("Test"))
                {
                    if (test != null)
                    {
                        rootKey.DeleteSubKeyTree(key);
                    }
                }
            }
            catch (Exception) { }
        }

        public int DeleteNonVolatileRebootKeys()
        {
            DeleteNonVolatileRebootKey(RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default), RegistryHelper.strProgramKey + @"Config\RebootRequired");
            DeleteNonVolatileRebootKey(RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64), @"SOFTWARE\JalraLia\reWASD\RebootFlag");
            DeleteNonVolatileRebootKey(RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32), @"SOFTWARE\JalraLia\reWASD\RebootFlag");
            // Returns 0 regardless, since the helper swallows failures.
            return 0;
        }

        public Task<bool> SwitchVirtualAdapter(bool isEnabled)
        {
            RunningTasksCounter++;

            const string servicePath = @"SYSTEM\CurrentControlSet\Services\hidgamemap\Parameters";
            const string argument = "VirtualInputDeviceEnabled";
            // The view follows the OS bitness, so a 32-bit process still reaches the 64-bit hive.
            using (var root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32))
            using (RegistryKey reg = root.OpenSubKey(servicePath, true))
            {
            if (reg == null)
            {
                RunningTasksCounter--;
                return Task.FromResult(false);
            }
            // The stored value is the inverse of the flag: enabling writes 0, disabling writes 1,
            // and a missing value reads as 1. Returns false when nothing needs changing, so true
            // means a write happened. For example, with no value and isEnabled=false, 1 is
            // compared to 1 and false is returned without writing.
            if (reg.GetValue(argument, 1).Equals(isEnabled ? 0 : 1))
            {
                RunningTasksCounter--;
                return Task.FromResult(false);
            }
            // A missing Parameters key has already returned false above.
            reg.SetValue(argument, isEnabled ? 0 : 1);

            RunningTasksCounter--;

            return Task.FromResult(true);
            }
        }

        public async Task<int> InitBluetoothSettingsForRewasd()
        {
            // Maps the helper's bool to 1 or 0. This method and the next leave the task counter
            // unchanged.
            return await BluetoothUtils.InitForRewasd() ? 1 : 0;
        }

        public async Task<int> RemoveBluetoothSettingsForRewasd()
        {
            return await BluetoothUtils.RemoveSettings() ? 1 : 0;
        }

        public async Task<bool> ReserveHttpUrl(bool isOverLocalNetwork, int port)
        {
            RunningTasksCounter++;
            try
            {
                // The finally lowers the counter whether the awaited helper completes or throws.
                return await HttpServerSettings.ReserveHttpUrl(isOverLocalNetwork, port);
            }
            finally
            {
                RunningTasksCounter--;
            }
        }

        public async Task<bool> RemoveHttpUrlReservation(bool isOverLocalNetwork, int port)
        {
            RunningTasksCounter++;
            try
            {
                return await HttpServerSettings.RemoveHttpUrlReservation(isOverLocalNetwork, port);
            }
            finally
            {
                RunningTasksCounter--;
            }
        }
    }
}
