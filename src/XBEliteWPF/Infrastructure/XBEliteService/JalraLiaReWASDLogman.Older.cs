/*
 * Runs Windows event-trace sessions through LogmanListener objects of two kinds: normal sessions
 * that record while the app runs, and a boot session that is started just before an immediate
 * machine restart. The constructor builds the parameter list and one listener per entry. StartStop
 * turns each kind on or off depending on whether any listener of that kind reports that it is
 * logging. Starting creates a timestamped folder and stores it in _currentLogFolderPath; stopping
 * zips that folder and then clears the field. If no start ran in the same instance, stopping falls
 * back to the newest folder on disk.
 */
namespace XBEliteWPF.Infrastructure.XBEliteService
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Windows;

    using JalraLia.NET.Common.Localization;
    using JalraLia.NET.Common.Logging;
    using JalraLia.NET.Common.Utils;
    using JalraLia.NET.Common.View.SecondaryWindows.DTMessageBox;

    public class JalraLiaReWASDLogman
    {
        /// <summary>
        /// The same provider GUID is used under two session names, REWASD_driver for normal logging
        /// and REWASD_boot for boot logging.
        /// </summary>
        private const string REWASD_BOOT_LOG_GUID = "{CC6AEC39-B441-4BC8-A92D-2EC99B921C82}";
        private const string REWASD_BOOT_LOGMAN_NAME = "REWASD_boot";

        private static readonly string PROGRAMM_DATA_DIRECTORY_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ExampleVendor", "reWASD");
        private static readonly string COMMON_DOCUMENTS_DIRECTORY_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "reWASD");

        /// <summary>
        /// The literal always starts with itself, so the root is always the Logs folder under the
        /// common documents path and the program data path is never chosen.
        /// </summary>
        private static readonly string LOG_ROOT_PATH = "reWASD".StartsWith("reWASD") ? Path.Combine(COMMON_DOCUMENTS_DIRECTORY_PATH, "Logs") : Path.Combine(PROGRAMM_DATA_DIRECTORY_PATH, "Logs");

        /// <summary>
        /// Коллекция параметров для создание logman процессов
        /// </summary>
        private readonly LogmanListenerParameterCollection LogmanListenerParameterCollection = new LogmanListenerParameterCollection();

        /// <summary>
        /// AddLogmanParameterListener rebuilds this list with one listener per parameter, and
        /// StartStop returns the list itself so callers can read each listener's state.
        /// </summary>
        public List<LogmanListener> LogmanTracers;

        private string _currentLogFolderPath;

        /// <summary>
        /// Создает новый класс управления трассировками logman процессов.
        /// </summary>
        public JalraLiaReWASDLogman()
        {
            // Listeners are created, started and stopped in this order, so a failed start of an
            // earlier session leaves the later ones unstarted.
            LogmanListenerParameterCollection?.Add(new LogmanListenerParameter
            {
                Name = "REWASD_driver",
                GUID = REWASD_BOOT_LOG_GUID,
                IsBootLogging = false
            });

            LogmanListenerParameterCollection?.Add(new LogmanListenerParameter
            {
                Name = "REWASD_service",
                GUID = "{0CEA7670-4CD6-45B1-9133-71A9DC48464E}",
                IsBootLogging = false
            });

            LogmanListenerParameterCollection?.Add(new LogmanListenerParameter
            {
                Name = REWASD_BOOT_LOGMAN_NAME,
                GUID = REWASD_BOOT_LOG_GUID,
                IsBootLogging = true
            });

            AddLogmanParameterListener();
        }

        /// <summary>
        /// Both properties give false when LogmanTracers is null, because the null-conditional
        /// result is compared with true.
        /// </summary>
        private bool IsDriverServiceLogging => LogmanTracers?.Where(tracer => tracer.IsBootLogging == false).Any(tracer => tracer.GetIsLogging()) == true;
        private bool IsBootLogging => LogmanTracers?.Where(tracer => tracer.IsBootLogging).Any(tracer => tracer.GetIsLogging()) == true;

        /// <summary>
        /// Each flag toggles only its own kind. If both flags are set and nothing is running, the
        /// normal sessions start first; Reboot may then start the boot session, which overwrites
        /// _currentLogFolderPath, and end the process.
        /// </summary>
        public IEnumerable<LogmanListener> StartStop(bool isServiceLogging, bool isBootLogging, bool showFileLocation = true)
        {
            if (isServiceLogging)
            {
                switch (IsDriverServiceLogging)
                {
                    case false:
                        StartLogging();
                        break;

                    default:
                        // Only the non-boot sessions are stopped here, whatever the boot flag is.
                        StopLog(false, showFileLocation);
                        break;
                }
            }
            
            if (isBootLogging)
            {
                switch (IsBootLogging)
                {
                    case false:
                        Reboot();
                        break;

                    default:
                        StopLog(isBootLogging, showFileLocation);
                        break;
                }
            }

            return LogmanTracers;
        }

        /// <summary>
        /// Добавляет listener для каждого GUID из списка GUIDS.
        /// </summary>
        private void AddLogmanParameterListener()
        {
            // On the first call the list is still null and Clear is skipped; later calls empty the
            // old list before it is replaced.
            LogmanTracers?.Clear();
            LogmanTracers = new List<LogmanListener>();
            foreach (var parameter in LogmanListenerParameterCollection)
            {
                LogmanTracers.Add(new LogmanListener(parameter.Name, parameter.GUID, parameter.IsBootLogging, null));
            }
        }

        /// <summary>
        /// Запускает запись лога всем Logman процессам.
        /// </summary>
        /// <param name="isBoot">Является ли запись boot записью.</param>
        private void StartLogging(bool isBoot = false)
        {
            int result = 0;
            // The folder name is this constant, a dot, and the local time formatted as
            // dd.MM.yyyy_HH-mm-ss, so two starts within the same second share one folder.
            const string dirName = "6.2.1.6168";
            try
            {
                _currentLogFolderPath = Path.Combine(LOG_ROOT_PATH, dirName + "." + DateTime.Now.ToString("dd.MM.yyyy_HH-mm-ss"));
                Directory.CreateDirectory(_currentLogFolderPath);
            }
            catch (DirectoryNotFoundException ex)
            {
                Tracer.TraceException(ex, "StartLogging");
                // A missing path maps to ERROR_PATH_NOT_FOUND and any other failure maps to
                // ERROR_ACCESS_DENIED; in both cases the check below keeps every session from
                // starting.
                result = (int)WinError.Error.ERROR_PATH_NOT_FOUND;
            }
            catch (Exception ex)
            {
                Tracer.TraceException(ex, "StartLogging");
                result = (int)WinError.Error.ERROR_ACCESS_DENIED;
            }

            
            if (result != 0)
            {
                // error on directory creation
                return;
            }
            
            // Only listeners whose boot flag matches isBoot receive the folder and start, and the
            // loop ends at the first non-zero Start result.
            foreach (LogmanListener logmanTracer in LogmanTracers.Where(x => x.IsBootLogging == isBoot))
            {
                logmanTracer.TraceFolderPath = _currentLogFolderPath;
                result = logmanTracer.Start();
                if (result != 0)
                {
                    // bad error somewhere in logman process
                    return;
                }
            }
        }

        /// <summary>
        /// Останавливает запись лога всем Logman процессам.
        /// </summary>
        /// <param name="isBootLogging">if set to <c>true</c> [is boot logging].</param>
        /// <returns>Если вернет !0, значит произошла ошибка в одном из Logman процессов.</returns>
        private int StopLogging(bool isBootLogging)
        {
            // stopping logman sessions
            List<int> codes = LogmanTracers?.Where(x => x.IsBootLogging == isBootLogging).Select(logmanTracer => logmanTracer.Stop()).ToList();
            // resulting code takes first occurred error
            int endResult = codes?.FirstOrDefault(i => i != 0) ?? 0;
            // ToList forces Stop on every matching listener even after one fails, and the first
            // non-zero code wins. For example, codes [0, 5] give 5 and no archive is made.
            if (endResult == 0)
            {
                // The archive is written next to the folder as the folder path plus .zip, with the
                // folder's contents at its root; the folder itself stays in place.
                try
                {
                    // The field is null when no start ran in this instance, for example after the
                    // boot restart ended the process; the subfolder of the log root with the
                    // latest creation time is used instead.
                    if (_currentLogFolderPath == null)
                    {
                        try
                        {
                            _currentLogFolderPath = Directory.EnumerateDirectories(LOG_ROOT_PATH)
                                .Select(dir => new DirectoryInfo(dir)).ToList()
                                .OrderByDescending(di => di.CreationTimeUtc).FirstOrDefault()?.FullName;
                        }
                        catch(Exception ex)
                        {
                            // If enumeration fails, the path stays null, CreateFromDirectory then
                            // throws, and the outer general catch turns that into
                            // ERROR_ACCESS_DENIED.
                            Tracer.TraceException(ex, "StopLogging");
                        }
                    }

                    // files accumulate in their folder
                    ZipFile.CreateFromDirectory(_currentLogFolderPath, _currentLogFolderPath + ".zip", CompressionLevel.Fastest, false);
                }
                catch (DirectoryNotFoundException ex)
                {
                    Tracer.TraceException(ex, "StopLogging");
                    endResult = (int)WinError.Error.ERROR_PATH_NOT_FOUND;
                }
                catch (Exception ex)
                {
                    Tracer.TraceException(ex, "StopLogging");
                    endResult = (int)WinError.Error.ERROR_ACCESS_DENIED;
                }
            }
            // The field is cleared on failure too, so the next stop without a new start falls back
            // to the newest folder on disk.
            _currentLogFolderPath = null;
            return endResult;
        }

        /// <summary>
        /// Остановка записи log.
        /// </summary>
        /// <param name="isBootLogging">If set to <c>true</c> [is boot logging].</param>
        /// <param name="showFileLocation">if set to <c>true</c> [show file location].</param>
        private void StopLog(bool isBootLogging, bool showFileLocation)
        {
            // A non-zero code from stopping or archiving suppresses the dialog, and the code is
            // not passed on.
            if (StopLogging(isBootLogging) != 0)
            {
                return;
            }

            if (showFileLocation)
            {
                string text = string.Format(DTLocalization.GetString(12369), "reWASD");

                string caption = string.Format(DTLocalization.GetString(11814), "reWASD");

                if (DTMessageBox.Show(text, caption, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, DTLocalization.GetString(12195), false) != MessageBoxResult.OK)
                {
                    return;
                }

                // The process is given the log root as its file name, not the session folder that
                // was just archived.
                new Process { StartInfo = { FileName = LOG_ROOT_PATH } }.Start();
            }
        }

        private void Reboot()
        {
            var caption = string.Format(DTLocalization.GetString(12322), "reWASD"); 
           
            var text = string.Format(DTLocalization.GetString(4627), "reWASD");

            // Only OK continues; Cancel leaves boot logging off and the process running.
            if (DTMessageBox.Show(caption, text, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, 
                    DTLocalization.GetString(11477), false) != MessageBoxResult.OK)
            {
                return;
            }

            // The boot session starts before the restart is issued; RebootNow ends the process, so
            // nothing after it runs in this instance.
            StartLogging(true);
            RebootNow();
        }

        private static void RebootNow()
        {
            // Asks ShutDown.exe for a restart (/r) with a zero-second timeout in a hidden window,
            // and ignores any failure to launch it.
            try
            {
                new Process
                {
                    StartInfo =
                    {
                        FileName = "ShutDown.exe",
                        Arguments = "/r /t 0",
                        WindowStyle = ProcessWindowStyle.Hidden
                    }
                }.Start();
            }
            catch (Exception)
            {
            }

            // The process exits with code 0 whether or not the restart command could be launched.
            Environment.Exit(0);
        }
    }
}
