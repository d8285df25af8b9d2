/*
 * Flashes a firmware image onto a controller through an AVR boot loader by running the bundled
 * avrdude executable. The constructor resolves the tool and firmware paths relative to the running
 * assembly. It then records in AreToolsAvailable whether both files exist. Write checks that flag,
 * starts avrdude, waits for it and judges the result by its exit code. Failures during the run are
 * logged and turned into a false result rather than thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;

namespace GIMXEngine
{
    public partial class FirmwareLoader
    {
        /// <summary>
        /// Folder holding the running assembly; the avrdude and firmware subfolders are resolved
        /// under it, and subclasses can read it.
        /// </summary>
        protected readonly string _solutionPath;
        private readonly string _avrdudePath;

        private string _firmwarePath;
        protected string _loaderComPort;

        public bool AreToolsAvailable { get; protected set; }

        /// <summary>
        /// SetFirmwarePath has to run before the availability check, which reads _firmwarePath. If
        /// no firmware file was found, the path stays null and File.Exists returns false for it.
        /// </summary>
        public FirmwareLoader(string loaderComPort)
        {
            _loaderComPort = loaderComPort;
            _solutionPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            _avrdudePath = _solutionPath + @"\avrdude\avrdude.exe";

            SetFirmwarePath();

            AreToolsAvailable = File.Exists(_avrdudePath) && File.Exists(_firmwarePath);
        }

        protected virtual void SetFirmwarePath()
        {
            try
            {
                // user could have multiple firmware files in firmware folder.
                // get last to have it up to date
                var files = Directory.GetFiles(_solutionPath + @"\firmware\");
                // Takes whichever file GetFiles lists last; with an empty folder, _firmwarePath
                // keeps its previous value.
                if (files.Length > 0) _firmwarePath = files.Last();
                Logger.LogMessage(_firmwarePath + " firmware file was chosen.");
            }
            catch (Exception exc)
            {
                Logger.LogError(exc);
                AreToolsAvailable = false;
            }
        }

        /// <summary>
        /// Returns false without starting any process when the constructor found a component
        /// missing; otherwise the result is that of the avrdude run.
        /// </summary>
        public bool Write()
        {
            if (!AreToolsAvailable)
            {
                Logger.LogMessage("Unable to write firmware due to the lack of components " +
                                          "for controller firmware.");
                return false;
            }
           return StartAvrdude();
        }

        private bool StartAvrdude()
        {
            int AVRDUDE_TIMEOUT_MS = 15000;
            string standardErrorMessage = string.Empty;

            try
            {
                Logger.LogMessage("AVR boot loader appeared on " + _loaderComPort + " port.");

                // A port name with whitespace or a double quote would split or break the argument
                // string built next, so it is refused; a null port passes this check.
                if (_loaderComPort != null && _loaderComPort.Any(ch => char.IsWhiteSpace(ch) || ch == '"'))
                    throw new ArgumentException("Invalid loader port name.");

                // For port COM5 this gives -p atmega32u4 -c avr109 -P COM5 -D -U
                // flash:w:"<firmware path>":i. That selects the ATmega32U4 part and the avr109
                // boot loader protocol, skips the chip erase, and writes an Intel HEX file to
                // flash. The path is quoted so spaces in it stay one argument.
                string arguments = "-p atmega32u4 -c avr109 -P " + _loaderComPort + " -D -U flash:w:\"" + _firmwarePath + "\":i";

                Logger.LogMessage("Arguments: " + arguments);

                Process process = new Process { StartInfo = new ProcessStartInfo
                {
                    FileName = _avrdudePath,
                    UseShellExecute =  false,
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    Arguments = arguments
                }};

                Logger.LogMessage("Write firmware process started.");

                process.Start();

                // After 15000 ms the process is killed and the message reports 15 seconds; the
                // exception lands in the catch below and the method returns false.
                if (!process.WaitForExit(AVRDUDE_TIMEOUT_MS))
                {
                    process.Kill();
                    throw new System.ServiceProcess.TimeoutException($"TimeoutException: avrdude process did not return a " +
                                                     $"response within {AVRDUDE_TIMEOUT_MS / 1000} seconds.");
                }

                while (!process.StandardError.EndOfStream)
                {
                    // Each stderr line is kept with a + appended, and the collected text is logged
                    // as a single message.
                    standardErrorMessage += process.StandardError.ReadLine() + "+" + Environment.NewLine;
                }

                if (!string.IsNullOrEmpty(standardErrorMessage))
                {
                    Logger.LogMessage(standardErrorMessage); // avrdude always print to STDERR
                }

                // avrdude exits non-zero when it cannot open the port or write or verify the
                // flash; that failure shares the catch below with the timeout.
                if (process.ExitCode != 0)
                    throw new Exception($"avrdude exited with code {process.ExitCode}.");

                Logger.LogMessage("Write firmware process finished successfully.");
                return true;
            }
            catch (Exception exc)
            {
                Logger.LogError(exc);
                Logger.LogMessage("Write firmware process finished with errors!");
                return false;
            }
        }


    }
}
