/*
 * Toggles diagnostic tracing for the driver, the service and boot time, giving each run its own
 * timestamped folder under LOG_ROOT_PATH. The constructor turns three parameter entries into
 * LogmanListener objects kept in LogmanTracers, and StartStop reads their live state to decide
 * whether to start or stop. Starting creates the run folder and points every matching listener at
 * it. Stopping stops the matching listeners, zips that folder beside itself and can open the log
 * root in the shell. Boot tracing is started just before an immediate reboot and this process
 * exits, so the folder held in _currentLogFolderPath is lost and later recovered from the newest
 * folder on disk.
 */
namespace XBEliteWPF.Infrastructure.XBEliteService;

using JalraLia.NET.Base.Localization;
using JalraLia.NET.Base.Utils;
using JalraLia.NET.Common;
using JalraLia.NET.Common.Logging;
using JalraLia.NET.Common.View.SecondaryWindows.DTMessageBox;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System;
using System.Linq;
using System.Windows;

/// <summary>
///     Project: reWASD
/// </summary>
public class JalraLiaReWASDLogman
{
    #region Public and private fields, properties, constructor

    /// <summary>
    /// Listeners built in the same order as LogmanListenerParameterCollection, rebuilt by
    /// AddLogmanParameterListener and handed back by StartStop so callers can read each listener's
    /// state.
    /// </summary>
    public List<LogmanListener> LogmanTracers;
    /// <summary>
    /// Shared by the driver listener and the boot listener, which differ only in name and in the
    /// boot flag.
    /// </summary>
    private const string REWASD_BOOT_LOG_GUID = "{CC6AEC39-B441-4BC8-A92D-2EC99B921C82}";
    private const string REWASD_BOOT_LOGMAN_NAME = "REWASD_boot";
    private static readonly string PROGRAMM_DATA_DIRECTORY_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "JalraLia", MainApplication.PRODUCT_NAME);

    /// <summary>
    /// Log root choice: a product name starting with "reWASD" keeps logs in the public Documents
    /// folder under &lt;product&gt;\Logs; any other name keeps them under ProgramData in
    /// JalraLia\&lt;product&gt;\Logs.
    /// </summary>
    private static readonly string COMMON_DOCUMENTS_DIRECTORY_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), MainApplication.PRODUCT_NAME);

    /// <summary>
    ///     Путь к папке с трассировочными файлами
    /// </summary>
    private static readonly string LOG_ROOT_PATH = MainApplication.PRODUCT_NAME.StartsWith("reWASD") ? Path.Combine(COMMON_DOCUMENTS_DIRECTORY_PATH, "Logs") : Path.Combine(PROGRAMM_DATA_DIRECTORY_PATH, "Logs");

    /// <summary>
    /// Ordered listener settings; filled by the constructor and copied into LogmanTracers by
    /// AddLogmanParameterListener.
    /// </summary>
    private readonly LogmanListenerParameterCollection LogmanListenerParameterCollection = new();

    /// <summary>
    /// Folder of the current run: set by StartLogging, used and then cleared by StopLogging, and
    /// null between runs and in a freshly started process.
    /// </summary>
    private string _currentLogFolderPath;

    /// <summary>
    ///     Конструктор
    /// </summary>
    public JalraLiaReWASDLogman()
    {
        // Порядок добавления трейсов имеет значение. Первым должен быть добавлен обязательно драйверный параметр!
        // Driverpart logger - mostly should be first, major fix is Controller Friendly Name parsing. 64bit

        LogmanListenerParameter driverLoggerParameter = new() { Name = "REWASD_driver", GUID = REWASD_BOOT_LOG_GUID, IsBootLogging = false };

        LogmanListenerParameterCollection?.Add(driverLoggerParameter);

        // service-msg guid
        LogmanListenerParameter serviceLoggerParameter = new() { Name = "REWASD_service", GUID = "{0CEA7670-4CD6-45B1-9133-71A9DC48464E}", IsBootLogging = false };

        LogmanListenerParameterCollection?.Add(serviceLoggerParameter);

        // Boot entry: same GUID as the driver entry, but only StartLogging(true) and
        // StopLogging(true) select it.
        LogmanListenerParameter bootLoggerParameter = new() { Name = REWASD_BOOT_LOGMAN_NAME, GUID = REWASD_BOOT_LOG_GUID, IsBootLogging = true };

        LogmanListenerParameterCollection?.Add(bootLoggerParameter);

        // Must run after all three Add calls, because it snapshots the collection into
        // LogmanTracers.
        AddLogmanParameterListener();
    }

    /// <summary>
    /// True when any non-boot listener reports logging; each access queries every listener through
    /// GetIsLogging, and a null list counts as not logging.
    /// </summary>
    private bool IsDriverServiceLogging => LogmanTracers?.Where(tracer => !tracer.IsBootLogging).Any(tracer => tracer.GetIsLogging()) ?? false;

    private bool IsBootLogging => LogmanTracers?.Where(tracer => tracer.IsBootLogging).Any(tracer => tracer.GetIsLogging()) ?? false;

    #endregion

    #region Public and private methods

    /// <summary>
    ///     Старт или Стоп Трашировки
    /// </summary>
    public IEnumerable<LogmanListener> StartStop(bool isServiceLogging, bool isBootLogging, bool showFileLocation = true)
    {
        // Each flag toggles its kind on its own: the live listener state, not the caller, decides
        // start or stop. Both flags may be set in one call, and the service pass runs first.
        if (isServiceLogging)
        {
            if (IsDriverServiceLogging == false)
            {
                // 6828 Start logging

                // Запускаем службу и ждем окончания, трассируя службу
                StartLogging();
            }
            else
            {
                // Запускаем службу и ждем окончания, трассируя службу +
                // дополнительно запускаем процедура остановки сбора данных +
                // добавляем в вывод сбора данных и ошибки
                StopLog(false, showFileLocation);
            }
        }

        if (isBootLogging)
        {
            // Not boot logging yet: Reboot asks for confirmation and, once confirmed, never
            // returns because the process exits.
            if (IsBootLogging == false)
            {
                // Перезагружаем машину и ждем окончания с запуском трассировки
                Reboot();
            }
            else
            {
                // Запускаем службу и ждем окончания, трассируя службу +
                // дополнительно запускаем процедура остановки сбора данных +
                // добавляем в вывод сбора данных и ошибки
                StopLog(isBootLogging, showFileLocation);
            }
        }

        return LogmanTracers;
    }

    #region Private

    private void AddLogmanParameterListener()
    {
        // In the constructor LogmanTracers is still null, so Clear is skipped; on later calls the
        // old list is emptied before being replaced.
        LogmanTracers?.Clear();
        this.LogmanTracers = new List<LogmanListener>();
        foreach (LogmanListenerParameter logmanListenerParameter in LogmanListenerParameterCollection)
        {
            this.LogmanTracers.Add(new LogmanListener(logmanListenerParameter.Name, logmanListenerParameter.GUID, logmanListenerParameter.IsBootLogging));
        }
    }

    // Запускаем службу и ждем окончания, трассируя службу
    private void StartLogging(bool isBoot = false)
    {
        int errcode = 0;
        try
        {
            // The folder name is a fixed prefix plus the local start time as
            // day.month.year_hour-minute-second, so two starts in the same second share one
            // folder; CreateDirectory does not fail when the folder already exists.
            this._currentLogFolderPath = Path.Combine(LOG_ROOT_PATH, $"7.2.0.9014.{DateTime.Now:dd.MM.yyyy_HH-mm-ss}");
            Directory.CreateDirectory(this._currentLogFolderPath);
        }
        catch (DirectoryNotFoundException ex)
        {
            Tracer.TraceException(ex, nameof(StartLogging));
            errcode = 3;
        }
        catch (Exception ex)
        {
            Tracer.TraceException(ex, nameof(StartLogging));
            errcode = 5;
        }

        // A folder failure (3 when part of the path is missing, 5 for anything else) skips every
        // listener, so nothing starts.
        if (errcode == 0)
        {
            foreach (LogmanListener logmanTracer in LogmanTracers.Where(x => x.IsBootLogging == isBoot))
            {
                logmanTracer.TraceFolderPath = this._currentLogFolderPath;

                // The first listener returning a nonzero code ends the loop; listeners already
                // started keep running and the code is not passed to the caller.
                errcode = logmanTracer.Start();
                if (errcode != 0)
                {
                    return;
                }
            }
        }
    }

    private int StopLogging(bool isBootLogging)
    {
        // ToList forces Stop on every matching listener before the first nonzero code is picked,
        // so one failure does not leave the others running. With all zeros, or no listeners,
        // retval is 0 and zipping goes ahead.
        int retval = LogmanTracers?.Where(x => x.IsBootLogging == isBootLogging).Select(logmanTracer => logmanTracer.Stop()).ToList().FirstOrDefault(i => i != 0) ?? 0;
        if (retval == 0)
        {
            try
            {
                // Null here after a reboot or an app restart: the newest subfolder of
                // LOG_ROOT_PATH by creation time is taken as the run to zip.
                if (this._currentLogFolderPath == null)
                {
                    //find first directory time creation
                    try
                    {
                        var createdLogDir = Directory.EnumerateDirectories(LOG_ROOT_PATH)
                            .Select(dir => new DirectoryInfo(dir))
                            .ToList()
                            .OrderByDescending(di => di.CreationTimeUtc)
                            .FirstOrDefault();

                        this._currentLogFolderPath = createdLogDir?.FullName;
                    }
                    catch (Exception ex)
                    {
                        Tracer.TraceException(ex, nameof(StopLogging));
                    }
                }

                // The archive goes beside the folder as <folder>.zip and holds its files without
                // the folder itself. An existing archive, or a path still null because no folder
                // was found, lands in the catch below with 5.
                ZipFile.CreateFromDirectory(this._currentLogFolderPath, this._currentLogFolderPath + ".zip", CompressionLevel.Fastest, false);
            }
            catch (DirectoryNotFoundException ex)
            {
                Tracer.TraceException(ex, nameof(StopLogging));
                retval = 3;
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, nameof(StopLogging));
                retval = 5;
            }
        }

        // Cleared whatever the outcome, so the next start makes a fresh folder.
        this._currentLogFolderPath = null;
        return retval;
    }

    private void StopLog(bool isBootLogging, bool showFileLocation)
    {
        // The message box and the folder are shown only when every listener stopped and the zip
        // was written.
        if (this.StopLogging(isBootLogging).Equals(0))
        {
            if (showFileLocation)
            {
                string boxText = string.Format(DTLocalization.GetString(12369), MainApplication.PRODUCT_NAME);
                string boxCaption = string.Format(DTLocalization.GetString(11814), MainApplication.PRODUCT_NAME);
                if (DTMessageBox.Show(boxText, boxCaption, MessageBoxButton.OKCancel, MessageBoxImage.Information, DTLocalization.GetString(12195)) != MessageBoxResult.OK)
                {
                    return;
                }

                // UseShellExecute lets the shell open the log root folder instead of trying to run
                // it as a program.
                Process myProcess = new();
                myProcess.StartInfo.FileName = LOG_ROOT_PATH;
                myProcess.StartInfo.UseShellExecute = true;
                myProcess.Start();
            }
        }
    }

    /// <summary>
    ///     Перезагрузка машины с запуском трассировки
    /// </summary>
    private void Reboot()
    {
        string boxText = string.Format(DTLocalization.GetString(12322), MainApplication.PRODUCT_NAME);
        string boxCaption = string.Format(DTLocalization.GetString(4627), MainApplication.PRODUCT_NAME);
        if (DTMessageBox.Show(boxText, boxCaption, MessageBoxButton.OKCancel, MessageBoxImage.Information, DTLocalization.GetString(11477)) != MessageBoxResult.OK)
        {
            return;
        }

        // Boot listeners are started before the reboot, so tracing is already configured when the
        // machine comes back up.
        StartLogging(true);

        RebootNow();
    }

    /// <summary>
    ///     Перезагрузка машины
    /// </summary>
    private static void RebootNow()
    {
        try
        {
            Process compilation = new();
            compilation.StartInfo.FileName = @"ShutDown.exe";
            compilation.StartInfo.Arguments = "/r /t 0";
            compilation.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            compilation.Start();
        }
        catch (Exception)
        {
        }

        // Reached even when ShutDown.exe failed to launch, so the application always exits here.
        Environment.Exit(0);
    }
    #endregion
    #endregion
}
