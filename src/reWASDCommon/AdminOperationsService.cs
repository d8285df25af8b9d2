/*
 * Exposes admin-only actions to other processes as a CoreWCF service, with a new instance per call
 * and calls allowed to run in parallel. It installs the service and the driver by running
 * reWASDService.exe with switches and reading its exit code, stops and starts the listed Windows
 * services through ServiceController, and writes or deletes settings under HKLM and HKCU. Most
 * operations raise the inherited RunningTasksCounter on entry and lower it on exit, so it counts
 * operations in progress; the async ones keep it raised across the await. The meaning of 0 in the
 * int results differs between methods, as noted on each.
 */
namespace reWASDCommon;

using JalraLia.NET.Common.Logging;
using JalraLia.NET.Common.WCF;
using JalraLia.NET.Common.Interfaces;
using System.Collections.Generic;
using System.ServiceProcess;
using System;
using Microsoft.Win32;
using CoreWCF;
using JalraLia.NET.Base.Utils;
using System.Threading.Tasks;
using reWASDCommon.Utils;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using JalraLia.NET.Base.Localization;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.AspNetCore.Hosting;

/// <summary>
///     Сервис для выполнения действий, требующих полных прав доступа (UAC/администратор)
/// </summary>
[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
public class AdminOperationsService : BaseInterProcessCommunicationServiceWCF, IAdminOperations
{
    /// <summary>
    /// Names matched against installed services; InstallServices also builds each installer path
    /// from these names.
    /// </summary>
    public static List<string> ServicesNameList { get; } = ["reWASDService"];

    /// <summary>
    /// Queries the service manager on every access and keeps only installed services whose names
    /// are listed, so its count falls below ServicesNameList.Count while any is missing.
    /// </summary>
    public static List<ServiceController> ServicesList =>
        new(ServiceController.GetServices().Where(s => ServicesNameList.Contains(s.ServiceName)));

    /// <summary>
    /// True if at least one listed service is running.
    /// </summary>
    public static bool IsServicesStarted => ServicesList.Any(s => s.Status == ServiceControllerStatus.Running);

    public int InstallServices()
    {
        RunningTasksCounter++;

        List<int> services = [];

        try
        {
            // Installers run only when some listed service is absent, and then for every listed
            // name, including ones already installed.
            if (ServicesList.Count < ServicesNameList.Count)
            {
                foreach (var serviceUtilityName in ServicesNameList)
                {
                    using var compilation = Process.Start(new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + serviceUtilityName + ".exe", "-install")
                    {
                        UseShellExecute = false
                    }
                    );

                    // Waits up to 60 seconds; a process still running is recorded as 1460 and left
                    // running.
                    compilation.WaitForExit(60000);
                    if (compilation.HasExited == false)
                    {
                        services.Add(1460);
                        continue;
                    }

                    services.Add(compilation.ExitCode);
                }
            }
        }
        catch (Exception ex)
        {
            Tracer.TraceException(ex, nameof(InstallServices));
            services.Add(-1);
        }

        RunningTasksCounter--;
        // First nonzero exit code, or 0 when all succeeded or nothing needed installing; an
        // exception counts as -1.
        return services.FirstOrDefault(i => i != 0);
    }

    public int InstallDriver()
    {
        RunningTasksCounter++;
        try
        {
            using var compilation = Process.Start(new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + "reWASDService.exe", "-drvinstall")
            {
                UseShellExecute = false
            }
            );

            // Allows up to ten minutes (10 × 60000 ms) for the driver install, far longer than the
            // service installers get.
            compilation.WaitForExit(10 * 60000);

            // Lowered here on the normal paths; the exception path lowers it below instead.
            RunningTasksCounter--;

            if (compilation.HasExited == false)
            {
                return 1460; // Return TIMEOUT error
            }

            return compilation.ExitCode;
        }
        catch (Exception ex)
        {
            Tracer.TraceException(ex, nameof(InstallDriver));
        }

        RunningTasksCounter--;
        // -1 is returned when launching or waiting on the installer threw.
        return -1;
    }

    public int RestartServices()
    {
        // Short-circuit: services are started only if every stop succeeded; any failure in either
        // step gives -1.
        if (StopSystemServices() == 0 && StartSystemServices() == 0)
        {
            return 0;
        }

        return -1;
    }

    public int StopSystemServices()
    {
        RunningTasksCounter++;
        int error = 0;
        try
        {
            foreach (ServiceController sc in ServicesList)
            {
                // Only running services are stopped; each waits up to 60 seconds for Stopped, and
                // a failure or timeout sets -1 while the loop goes on to the rest.
                if (sc.Status == ServiceControllerStatus.Running)
                {
                    try
                    {
                        sc.Stop();
                        TimeSpan to = new(0, 0, 60);
                        sc.WaitForStatus(ServiceControllerStatus.Stopped, to);
                    }
                    catch (Exception ex)
                    {
                        Tracer.TraceException(ex, nameof(StopSystemServices));
                        error = -1;
                    }
                }
            }
        }
        finally
        {
            // The finally keeps the counter balanced even when listing services throws; that
            // exception still reaches the caller.
            RunningTasksCounter--;
        }

        return error;
    }

    // Запуск системных служб reWASD.exe
    // -1 - если есть ошибки, 0 - если все хорошо
    public int StartSystemServices()
    {
        RunningTasksCounter++;
        int error = 0;
        try
        {
            foreach (ServiceController sc in ServicesList)
            {
                // Paused services are resumed and stopped ones started; running or pending ones
                // are left alone.
                if (sc.Status == ServiceControllerStatus.Stopped || sc.Status == ServiceControllerStatus.Paused)
                {
                    try
                    {
                        if (sc.Status == ServiceControllerStatus.Paused) sc.Continue();
                        else sc.Start();
                        TimeSpan to = new(0, 0, 60);
                        sc.WaitForStatus(ServiceControllerStatus.Running, to);
                    }
                    catch (Exception ex)
                    {
                        Tracer.TraceException(ex, nameof(StartSystemServices));
                        error = -1;
                    }
                }
            }
        }
        finally
        {
            RunningTasksCounter--;
        }

        return error;
    }

    private void DeleteNonVolatileRebootKey(RegistryKey rootKey, string key)
    {
        try
        {
            using var rk = rootKey.OpenSubKey(key, true);
            // A missing key is a no-op, and any failure, including a denied write, is swallowed.
            if (rk != null)
            {
                // Normally when you delete a subkey using RegistryKey.DeleteSubKeyTree,
                // ..you get a RegistryKey instance that you can write to even though you..
                // ..do not have access rights.
                // But If I add another nested subkey under the subkey I just deleted,
                // ..it magically works. 
                using var test = rk.CreateSubKey("Test");
                if (test != null)
                {
                    // Removes the key with all its subkeys, the probe key included.
                    rootKey.DeleteSubKeyTree(key);
                }
            }
        }
        catch (Exception)
        {
            //swallow
        }
        finally
        {
            rootKey.Dispose();
        }
    }

    public int DeleteNonVolatileRebootKeys()
    {
        // The HKCU flag sits under the program key; the HKLM flag is removed from both the 64-bit
        // and 32-bit registry views so neither copy survives. Always returns 0.
        DeleteNonVolatileRebootKey(RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default), RegistryHelper.strProgramKey + "Config\\RebootRequired");
        DeleteNonVolatileRebootKey(RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64), "SOFTWARE\\JalraLia\\reWASD\\RebootFlag");
        DeleteNonVolatileRebootKey(RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32), "SOFTWARE\\JalraLia\\reWASD\\RebootFlag");

        return 0;
    }

    public Task<bool> SetUsePhysicalUSBHub(bool value)
    {
        // When the hidgamemap Parameters key is missing nothing is written, yet true is still
        // returned; true stores 1 in VirtualUsbHubEnabled, false stores 0.
        var hPName = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\hidgamemap\\Parameters", true);

        if (hPName != null)
        {
            hPName.SetValue("VirtualUsbHubEnabled", value ? 1 : 0, RegistryValueKind.DWord);
            hPName.Close();
        }

        return Task.FromResult(true);
    }

    public Task<bool> SetAppleTrackPadSupport(bool value)
    {
        // Same pattern for AppleMagicTrackpad2Enabled: 1 or 0 as a DWORD, and true even when the
        // key is absent.
        var hPName = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Services\\hidgamemap\\Parameters", true);

        if (hPName != null)
        {
            hPName.SetValue("AppleMagicTrackpad2Enabled", value ? 1 : 0, RegistryValueKind.DWord);
            hPName.Close();
        }

        return Task.FromResult(true);
    }

    /// <summary>
    ///     Changes the latency for the USB composit device 
    /// </summary>
    /// <param name="serialPort">The name of serial port.</param>
    /// <param name="value">The latency value.</param>
    public Task<bool> ChangeESP32DeviceLatency(string serialPort, int value)
    {
        // The port name is upper-cased before the lookup, so "com3" and "COM3" find the same key;
        // a null port throws here.
        var hPName = XBEliteWPF.Infrastructure.ExternalDevices.ExternalDevice.GetESP32ParametersRegistryKey(serialPort.ToUpper(), true);
        if (hPName != null)
        {
            // The latency is written as given, with no range check; a missing key is skipped and
            // true is still returned.
            hPName.SetValue("LatencyTimer", value, RegistryValueKind.DWord);
            hPName.Close();
        }

        return Task.FromResult(true);
    }

    /// <summary>
    ///     Delete ESP32 target keys (device link keys) for managment
    /// </summary>
    /// <param name="bluetoothMacAddress">The Bluetooth MAC address.</param>
    public Task<bool> DeleteESP32DeviceRegKeys(string bluetoothMacAddress)
    {
        var rootUid = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
        // throwOnMissingSubKey is false, so deleting an absent device key does nothing.
        rootUid?.DeleteSubKey("SOFTWARE\\JalraLia\\reWASD\\Bluetooth\\Keys\\" + bluetoothMacAddress, false);

        return Task.FromResult(true);
    }

    /// <summary>
    ///     Delete ESP32 target values (device link keys) for managment
    /// </summary>
    /// <param name="bluetoothMacAddress">The Bluetooth MAC address.</param>
    public Task<bool> DeleteESP32TargetRegValues(string bluetoothMacAddress)
    {
        var rootUid = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
        var regKey1 = rootUid?.OpenSubKey("SOFTWARE\\JalraLia\\reWASD\\Bluetooth\\Keys\\", true);

        // Each subkey under Keys is a client; the MAC is removed as a value from every client that
        // has it.
        var regKeyArray = regKey1?.GetSubKeyNames();
        if (regKey1 != null && regKeyArray != null)
        {
            foreach (string clientName in regKeyArray)
            {
                try
                {
                    var regKey2 = regKey1.OpenSubKey(clientName, true);
                    // DeleteValue throws when a client lacks this value; the catch swallows it so
                    // the remaining clients are still processed.
                    regKey2?.DeleteValue(bluetoothMacAddress);
                }
                catch (Exception)
                {
                    //swallow
                }
            }
        }

        return Task.FromResult(true);
    }

    public bool SetDisableOnCadValue(bool value)
    {
        const string subKey = @"SOFTWARE\JalraLia\reWASD\Options";
        const string valueName = @"DisableProfilesOnCAD";

        // On a 64-bit OS the 64-bit view is used so the value lands in the native hive rather than
        // the 32-bit redirected one.
        var localMachineRegistryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);

        var key = localMachineRegistryKey.OpenSubKey(subKey, true);
        if (key == null)
        {
            // The Options key is created when absent; false is returned only if creation also
            // yields null.
            key = localMachineRegistryKey.CreateSubKey(subKey, true);
            if (key == null)
            {
                return false;
            }
        }

        // Stored as a DWORD, 1 for true and 0 for false.
        key.SetValue(valueName, value ? 1 : 0);

        return true;
    }

    public Task<bool> SwitchVirtualAdapter(bool isEnabled)
    {
        RunningTasksCounter++;
        // Lowered in finally, as in the operations below: a registry error would otherwise leave
        // the counter raised, and the helper would neither time out nor let the session end. A
        // missing Parameters key (no driver) returns false.
        try
        {
            const string subKey = @"SYSTEM\CurrentControlSet\Services\hidgamemap\Parameters";
            const string valueName = @"VirtualInputDeviceEnabled";

            using var localMachineRegistryKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            using var key = localMachineRegistryKey.OpenSubKey(subKey, true);
            if (key == null)
            {
                return Task.FromResult(false);
            }

            // The stored value is inverted: isEnabled true means 0, false means 1, and a missing value
            // reads as 1. Example: isEnabled true with no value reads 1, which differs from 0, so 0 is
            // written and true returned; a second identical call reads 0 and returns false without
            // writing.
            if (key.GetValue(valueName, 1).Equals(isEnabled ? 0 : 1))
            {
                return Task.FromResult(false);
            }

            key.SetValue(valueName, isEnabled ? 0 : 1);

            return Task.FromResult(true);
        }
        finally
        {
            RunningTasksCounter--;
        }
    }

    public async Task<int> InitBluetoothSettingsForRewasd()
    {
        var result = await BluetoothUtils.InitForRewasd();

        // Maps success to 1 and failure to 0, the reverse of the 0-for-success codes of the
        // install methods.
        return result ? 1 : 0;
    }

    public async Task<int> RemoveBluetoothSettingsForRewasd()
    {
        var result = await BluetoothUtils.RemoveSettings();

        return result ? 1 : 0;
    }

    public async Task<bool> ReserveHttpUrl(bool isOverLocalNetwork, int port)
    {
        // Raised before the await and lowered in finally, so it stays raised while the reservation
        // runs and drops even if it throws; the three methods below follow the same pattern.
        RunningTasksCounter++;
        try
        {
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

    public async Task<bool> ReserveUDPEmulatorPort(int port)
    {
        RunningTasksCounter++;
        try
        {
            return await HttpServerSettings.ReserveEmulatorPort(port);
        }
        finally
        {
            RunningTasksCounter--;
        }
    }

    public async Task<bool> RemoveUDPEmulatorPort(int port)
    {
        RunningTasksCounter++;
        try
        {
            return await HttpServerSettings.CloseEmulatorPort(port);
        }
        finally
        {
            RunningTasksCounter--;
        }
    }
}
