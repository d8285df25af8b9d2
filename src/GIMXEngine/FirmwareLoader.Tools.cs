/*
 * The two helpers the derived ESP32 loader uses around its flashing tool: CheckMD5File compares an
 * extracted firmware image with the MD5 sum shipped beside it, and ExecTool runs the tool, logs
 * what it printed and reports its exit code and whether it complained about the chip's boot mode.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;

namespace GIMXEngine
{
    public partial class FirmwareLoader
    {
        /// <summary>
        /// The image passes when a file of the same name plus ".md5" stands beside it and its first
        /// word is the image's MD5 in hex (the md5sum form "hash  name" fits), compared in any
        /// case. A missing image or sum file fails.
        /// </summary>
        protected bool CheckMD5File(string filePath)
        {
            try
            {
                // The loaders join their paths with Windows separators.
                filePath = filePath.Replace('\\', Path.DirectorySeparatorChar);
                var md5FilePath = filePath + ".md5";
                if (!File.Exists(filePath) || !File.Exists(md5FilePath))
                {
                    Logger.LogMessage($"{nameof(CheckMD5File)}: {filePath} or its MD5 file is missing.");
                    return false;
                }

                var expected = File.ReadAllText(md5FilePath).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                string actual;
                using (var md5 = MD5.Create())
                using (var stream = File.OpenRead(filePath))
                    actual = Convert.ToHexString(md5.ComputeHash(stream));

                if (expected.Length > 0 && string.Equals(expected[0], actual, StringComparison.OrdinalIgnoreCase))
                    return true;

                Logger.LogMessage($"{nameof(CheckMD5File)}: MD5 of {filePath} is {actual}, not the one in its MD5 file.");
                return false;
            }
            catch (Exception exc)
            {
                Logger.LogError(exc);
                return false;
            }
        }

        /// <summary>
        /// Runs the tool with the arguments, waits for it to exit and returns its exit code. Its
        /// output is logged; wrongBootMode is set when it reports "Wrong boot mode detected", which
        /// esptool prints when the chip is not in download mode.
        /// </summary>
        protected int ExecTool(string toolPath, string arguments, out bool wrongBootMode)
        {
            using var process = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = toolPath,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                    Arguments = arguments
                }
            };

            process.Start();
            // Both streams are drained while the tool runs, so a full pipe never stalls it.
            var output = process.StandardOutput.ReadToEndAsync();
            var error = process.StandardError.ReadToEndAsync();
            process.WaitForExit();

            var text = output.Result + error.Result;
            if (!string.IsNullOrEmpty(text))
                Logger.LogMessage(text);

            wrongBootMode = text.Contains("Wrong boot mode detected");
            return process.ExitCode;
        }
    }
}
