/*
 * Flashes and erases ESP32 and ESP32-S2 adapters over a serial port by running an external esptool
 * executable. SetFirmwarePath overrides the base loader; it picks the firmware archives from the
 * firmware folder and clears AreToolsAvailable when that folder can't be read. Each write call
 * first checks the tools. It then unpacks its archive into a temporary folder, verifies every
 * image with CheckMD5File, builds an esptool command line and hands it to StartEsptool.
 * StartEsptool turns the tool's exit into a FirwareUpdateResult. After extraction, every exit path
 * deletes the temporary folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;
using JalraLia.NET.Base.Utils;
using GIMXEngine;
using reWASDCommon.Infrastructure;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommonUI.Infrastructure.ExternalDevices
{
    public class ESP32FirmwareLoader: FirmwareLoader
    {
        /// <summary>
        /// Archive paths chosen by SetFirmwarePath. They stay null when no matching zip is found,
        /// and extracting from a null path then ends in AccessDeniedForFirmware.
        /// </summary>
        private string _esp32FirmwarePath;
        private string _esp32S2FirmwarePath;

        /// <summary>
        /// Lower-case hex thumbprint that the signing certificate of esptool.exe must have for
        /// IsEsptoolExistAndCorrect to return true.
        /// </summary>
        public static readonly string EsptoolThumbprint = "a29af09d98cc733e44c9f358d147f3246a574bee";
        internal static string _esptoolPath = Path.Combine(Constants.PROGRAMM_DATA_DIRECTORY_PATH, @"esptool\esptool.exe");
        
        public ESP32FirmwareLoader(string loaderComPort) : base(loaderComPort)
        {
            // Only the ESP32 archive is checked here. File.Exists returns false for a null path,
            // so the tools count as unavailable if that path hasn't been set yet.
            AreToolsAvailable = File.Exists(_esp32FirmwarePath);
        }

        public static bool IsEsptoolExistAndCorrect()
        {
            if (!File.Exists(_esptoolPath))
                return false;

            // The thumbprint is lower-cased before the comparison, so one reported in upper-case
            // hex still matches the constant.
            var thumbprint = XBUtilsNative.GetCertThumbprint(_esptoolPath);
            return thumbprint.ToLower() == EsptoolThumbprint;
        }

        protected override void SetFirmwarePath()
        {
            try
            {
                // A missing or unreadable firmware folder throws here and lands in the catch,
                // which marks the tools as unavailable.
                var firmwareFolder = Directory.GetFiles(_solutionPath + "\\firmware\\");

                // When several archives match a pattern, the last one returned by GetFiles wins.
                // The two patterns don't overlap: REWASD_ESP32-S2_x.zip lacks the substring
                // REWASD_ESP32_ because a hyphen follows ESP32, so it only matches the second
                // test.
                foreach (var file in firmwareFolder)
                {
                    if (Path.GetFileName(file).Contains("REWASD_ESP32_") && Path.GetExtension(file).ToLower() == ".zip")
                        _esp32FirmwarePath = file;
                    if (Path.GetFileName(file).Contains("REWASD_ESP32-S2") && Path.GetExtension(file).ToLower() == ".zip")
                        _esp32S2FirmwarePath = file;
                }
                
                Logger.LogMessage($"{nameof(SetFirmwarePath)}: {_esp32FirmwarePath} firmware for ESP32 file was chosen.");
                Logger.LogMessage($"{nameof(SetFirmwarePath)}: {_esp32S2FirmwarePath} firmware for ESP32S2 file was chosen.");
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                AreToolsAvailable = false;
            }
        }

        public FirwareUpdateResult ClearESP32(bool isEsp32S2)
        {
            if (!AreToolsAvailable || !File.Exists(_esptoolPath))
            {
                Logger.LogMessage($"{nameof(ClearESP32)}: Unable to write firmware due to the lack of components for controller firmware.");
                return FirwareUpdateResult.NoTools;
            }

            // The chip name selects the esptool target. erase_flash wipes the whole flash,
            // including the config region that the write methods place at 0xF000.
            var chip = isEsp32S2 ? "esp32s2" : "esp32";

            var arguments = $"--port {_loaderComPort} --chip {chip} erase_flash";

            return StartEsptool(arguments);
        }

        public FirwareUpdateResult WriteESP32(string configFileName, bool onlyUpdate)
        {
            if (!AreToolsAvailable || !File.Exists(_esptoolPath))
            {
                Logger.LogMessage($"{nameof(WriteESP32)}: Unable to write firmware due to the lack of components for controller firmware.");
                return FirwareUpdateResult.NoTools;
            }

            // From here on every exit path deletes this folder. Deletion errors are swallowed, so
            // they never change the returned result.
            var esp32TmpPath = DSUtils.GetTemporaryDirectory();
            try
            {
                ZipFile.ExtractToDirectory(_esp32FirmwarePath, esp32TmpPath);
            }
            catch (Exception)
            {
                try { Directory.Delete(esp32TmpPath, true); } catch { }
                Logger.LogMessage($"{nameof(WriteESP32)}: Unable to extract firmware to temp folder.");
                return FirwareUpdateResult.AccessDeniedForFirmware;
            }
            
            // Every image must pass CheckMD5File before anything is written, and the || chain
            // stops at the first failure. The config image named by configFileName is read from
            // this same folder, so it has to be one of the extracted files.
            if (!CheckMD5File(esp32TmpPath + "\\bootloader.bin") || !CheckMD5File(esp32TmpPath + "\\partition-table.bin") || !CheckMD5File(esp32TmpPath + "\\ReWASDDongle.bin") || !CheckMD5File(esp32TmpPath + "\\generic_dongle.bin") || !CheckMD5File(esp32TmpPath + "\\atom_matrix_dongle.bin"))
            {       
                Logger.LogMessage($"{nameof(WriteESP32)}: Invalid MD5 hashsum for ESP32 firmware");
                try { Directory.Delete(esp32TmpPath, true); } catch { }
                return FirwareUpdateResult.Falied;
            }
                
            // write_flash takes address and file pairs: bootloader at 0x1000, partition table at
            // 0x8000, application at 0x10000. default_reset puts the chip into its bootloader
            // before writing, and hard_reset restarts it afterwards.
            var arguments = $"--port {_loaderComPort} --baud 500000 --chip esp32 --before default_reset --after hard_reset write_flash 0x1000 \"{esp32TmpPath}\\bootloader.bin\" 0x8000 \"{esp32TmpPath}\\partition-table.bin\" 0x10000 \"{esp32TmpPath}\\ReWASDDongle.bin\"";

            if (!onlyUpdate)
            {
                // Quotes are stripped so the name stays inside its quoted argument. With
                // onlyUpdate set, this pair is left out and the 0xF000 region isn't written.
                arguments += $" 0xF000 \"{esp32TmpPath}\\{configFileName?.Replace("\"", "")}\"";
            }

            var result = StartEsptool(arguments);

            try { Directory.Delete(esp32TmpPath, true); } catch { }

            return result;
        }
        
        public FirwareUpdateResult WriteESP32S2(bool onlyUpdate)
        {
            if (!AreToolsAvailable || !File.Exists(_esptoolPath))
            {
                Logger.LogMessage($"{nameof(WriteESP32S2)}: Unable to write firmware due to the lack of components for controller firmware.");
                return FirwareUpdateResult.NoTools;
            }
            
            var esp32Path = DSUtils.GetTemporaryDirectory();
            try
            {
                ZipFile.ExtractToDirectory(_esp32S2FirmwarePath, esp32Path);
            }
            catch (Exception)
            {
                try { Directory.Delete(esp32Path, true); } catch { }
                Logger.LogMessage($"{nameof(WriteESP32)}: Unable to extract firmware to temp folder.");
                return FirwareUpdateResult.AccessDeniedForFirmware;
            }
            
            if (!CheckMD5File(esp32Path + "\\bootloader.bin") || !CheckMD5File(esp32Path + "\\partition-table.bin") || !CheckMD5File(esp32Path + "\\ReWASDBridge.bin") || !CheckMD5File(esp32Path + "\\generic_bridge.bin"))
            {       
                Logger.LogMessage($"{nameof(WriteESP32)}: Invalid MD5 hashsum for ESP32 firmware");
                try { Directory.Delete(esp32Path, true); } catch { }
                return FirwareUpdateResult.Falied;
            }
                
            var arguments = $"--port {_loaderComPort} --baud 500000 --chip esp32s2 --before default_reset --after hard_reset write_flash 0x1000 \"{esp32Path}\\bootloader.bin\" 0x8000 \"{esp32Path}\\partition-table.bin\" 0x10000 \"{esp32Path}\\ReWASDBridge.bin\"";

            if (!onlyUpdate)
            {
                // The S2 config region always receives generic_bridge.bin; the caller can't choose
                // another file.
                arguments += $" 0xF000 \"{esp32Path}\\generic_bridge.bin\"";
            }

            var result = StartEsptool(arguments);

            try { Directory.Delete(esp32Path, true); } catch { }

            return result;
        }

        private FirwareUpdateResult StartEsptool(string arguments)
        {
            try
            {
                Logger.LogMessage($"{nameof(StartEsptool)}: esptool {_loaderComPort} port.");
                Logger.LogMessage($"{nameof(StartEsptool)}: Arguments: {arguments}");
                int exitCode = ExecTool(_esptoolPath, arguments, out var wrngBootmode);

                // A wrong boot mode reported by ExecTool is returned before the exit code is
                // examined, so it takes precedence over a non-zero exit.
                if (wrngBootmode)
                {
                    return FirwareUpdateResult.WrongBootMode;
                }

                // A non-zero exit is turned into an exception so it shares the catch below. For
                // example, exit code 2 without the boot-mode flag logs the error and returns
                // Falied.
                if (exitCode != 0)
                    throw new System.TimeoutException("Write firmware failed");

                Logger.LogMessage($"{nameof(StartEsptool)}: Write firmware process finished successfully.");
                return FirwareUpdateResult.Success;
            }
            catch (Exception exc)
            {
                Logger.LogError(exc);
                Logger.LogMessage($"{nameof(StartEsptool)}: Write firmware process finished with errors!");
                return FirwareUpdateResult.Falied;
            }
        }
    }
}
