using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using GIMXEngine;
using reWASDCommonUI.Infrastructure.ExternalDevices;
using Xunit;

namespace Tests.Adapters
{
    // The loaders run avrdude and esptool; here they run the shell stand-ins in stubs/Tools, which
    // log their arguments to TOOL_STANDIN_LOG and fail as the tools do when TOOL_STANDIN_FAIL says.
    // avrdude and the firmware folder are found where the loader builds their paths, beside the
    // product assembly ("<dir>\avrdude\avrdude.exe", "<dir>\firmware\"); esptool through
    // ESP32FirmwareLoader._esptoolPath. One class, so the tests sharing that folder run in turn.
    public class FirmwareLoaderTests : IDisposable
    {
        /// <summary>
        /// The loaders look for the firmware folder and avrdude beside the assembly that holds
        /// FirmwareLoader, so the tests build the same paths from that location.
        /// </summary>
        private static readonly string SolutionPath = Path.GetDirectoryName(typeof(FirmwareLoader).Assembly.Location);
        private static readonly string FirmwareFolder = SolutionPath + @"\firmware\";
        private static readonly string AvrdudePath = SolutionPath + @"\avrdude\avrdude.exe";

        /// <summary>
        /// A random name under the temp path, so each test instance gets its own folder for the log
        /// and esptool.
        /// </summary>
        private readonly string _work = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string _log;

        public FirmwareLoaderTests()
        {
            Directory.CreateDirectory(_work);
            _log = Path.Combine(_work, "tool.log");
            Environment.SetEnvironmentVariable("TOOL_STANDIN_LOG", _log);
            Environment.SetEnvironmentVariable("TOOL_STANDIN_FAIL", null);

            // Deleting and recreating the folder keeps archives written by one test from being
            // found by the next.
            if (Directory.Exists(FirmwareFolder))
                Directory.Delete(FirmwareFolder, true);
            Directory.CreateDirectory(FirmwareFolder);
            Directory.CreateDirectory(Path.GetDirectoryName(AvrdudePath));
            PutTool("avrdude.sh", AvrdudePath);
            ESP32FirmwareLoader._esptoolPath = PutTool("esptool.sh", Path.Combine(_work, "esptool.exe"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("TOOL_STANDIN_LOG", null);
            Environment.SetEnvironmentVariable("TOOL_STANDIN_FAIL", null);
            Directory.Delete(FirmwareFolder, true);
            Directory.Delete(_work, true);
        }

        /// <summary>
        /// Walks up from the test binaries' directory to the first one containing stubs/Tools. It
        /// copies the named script over the target path and marks it user-executable so it can run
        /// as the tool. It returns the target path.
        /// </summary>
        private static string PutTool(string standIn, string path)
        {
            var dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs", "Tools")))
                dir = Path.GetDirectoryName(dir);
            File.Copy(Path.Combine(dir, "stubs", "Tools", standIn), path, true);
            File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            return path;
        }

        /// <summary>
        /// Writes a zip into the firmware folder holding, for each image, an entry with the text
        /// "image &lt;name&gt;" and a "&lt;name&gt;.md5" entry in md5sum form: lowercase hex, two
        /// spaces, name, newline.
        /// </summary>
        private static string PutZip(string name, string[] images, string badImage = null)
        {
            var path = Path.Combine(FirmwareFolder, name);
            using var zip = ZipFile.Open(path, ZipArchiveMode.Create);
            foreach (var image in images)
            {
                var bytes = System.Text.Encoding.ASCII.GetBytes("image " + image);
                using (var s = zip.CreateEntry(image).Open())
                    s.Write(bytes);
                // For badImage the sum is taken over a single zero byte instead of the entry's
                // text, so its checksum entry no longer matches the image.
                var sum = Convert.ToHexString(MD5.HashData(image == badImage ? new byte[1] : bytes)).ToLower();
                using (var w = new StreamWriter(zip.CreateEntry(image + ".md5").Open()))
                    w.Write(sum + "  " + image + "\n");
            }
            return path;
        }

        /// <summary>
        /// The two archives' image lists: both hold bootloader and partition table, then the ESP32
        /// one has two config images that WriteESP32 picks between by name and the S2 one has a
        /// bridge config image.
        /// </summary>
        private static readonly string[] Esp32Images = { "bootloader.bin", "partition-table.bin", "ReWASDDongle.bin", "generic_dongle.bin", "atom_matrix_dongle.bin" };
        private static readonly string[] Esp32S2Images = { "bootloader.bin", "partition-table.bin", "ReWASDBridge.bin", "generic_bridge.bin" };

        /// <summary>
        /// One line per tool run; before any run the log file does not exist, which counts as zero
        /// runs.
        /// </summary>
        private string[] Commands() => File.Exists(_log) ? File.ReadAllLines(_log) : Array.Empty<string>();

        /// <summary>
        /// Passing null clears the variable, so later runs succeed again.
        /// </summary>
        private static void Fail(string how) => Environment.SetEnvironmentVariable("TOOL_STANDIN_FAIL", how);

        [Fact]
        public void GimxWriteRunsAvrdudeOnThePortWithTheFirmwareAndReportsAFailedRun()
        {
            var firmware = Path.Combine(FirmwareFolder, "GIMX_1.2.hex");
            File.WriteAllText(firmware, ":00000001FF\n");

            var loader = new FirmwareLoader("COM7");
            Assert.True(loader.AreToolsAvailable);
            Assert.True(loader.Write());
            // The .hex file found in the firmware folder is written to flash on the given port as
            // Intel hex (":i"), with chip erase off (-D).
            Assert.Equal($"avrdude -p atmega32u4 -c avr109 -P COM7 -D -U flash:w:{firmware}:i", Commands().Single());

            // avrdude cannot open the port: it exits 1, which the loader reports as a failed write.
            Fail("port");
            Assert.False(loader.Write());
            // The failed run is still logged, making two runs in all.
            Assert.Equal(2, Commands().Length);

            // A port that would split the command line is refused before avrdude runs.
            Fail(null);
            Assert.False(new FirmwareLoader("COM7 -U").Write());
            // Still two runs: the port containing a space never reaches avrdude.
            Assert.Equal(2, Commands().Length);
        }

        [Fact]
        public void Esp32WriteFlashesTheCheckedImagesAndDeletesTheExtractedFolder()
        {
            PutZip("REWASD_ESP32_2.0.zip", Esp32Images);
            PutZip("REWASD_ESP32-S2_2.0.zip", Esp32S2Images);
            var loader = new ESP32FirmwareLoader("COM5");
            Assert.True(loader.AreToolsAvailable);

            Assert.Equal(FirwareUpdateResult.Success, loader.WriteESP32("atom_matrix_dongle.bin", onlyUpdate: false));
            // Group 1 captures the extraction folder, and each back-reference requires every image
            // to come from that same folder. The images go to 0x1000, 0x8000 and 0x10000, plus the
            // chosen config image at 0xF000.
            var m = Regex.Match(Commands().Last(), @"^esptool --port COM5 --baud 500000 --chip esp32 --before default_reset --after hard_reset write_flash " +
                @"0x1000 (\S+)\\bootloader\.bin 0x8000 \1\\partition-table\.bin 0x10000 \1\\ReWASDDongle\.bin 0xF000 \1\\atom_matrix_dongle\.bin$");
            Assert.True(m.Success, Commands().Last());
            // The extraction folder is gone once the write returns.
            Assert.False(Directory.Exists(m.Groups[1].Value));

            // The S2 bridge; an update leaves the config region at 0xF000 alone.
            Assert.Equal(FirwareUpdateResult.Success, loader.WriteESP32S2(onlyUpdate: true));
            Assert.Matches(@"^esptool --port COM5 --baud 500000 --chip esp32s2 --before default_reset --after hard_reset write_flash " +
                @"0x1000 (\S+)\\bootloader\.bin 0x8000 \1\\partition-table\.bin 0x10000 \1\\ReWASDBridge\.bin$", Commands().Last());
        }

        [Fact]
        public void Esp32EraseRunsEsptoolAndReportsWrongBootModeAndFailedRuns()
        {
            PutZip("REWASD_ESP32_2.0.zip", Esp32Images);
            var loader = new ESP32FirmwareLoader("COM5");

            Assert.Equal(FirwareUpdateResult.Success, loader.ClearESP32(isEsp32S2: true));
            // Erasing passes no baud rate, and the S2 flag selects the esp32s2 chip.
            Assert.Equal("esptool --port COM5 --chip esp32s2 erase_flash", Commands().Single());

            Fail("bootmode");
            Assert.Equal(FirwareUpdateResult.WrongBootMode, loader.ClearESP32(isEsp32S2: false));
            Assert.Equal("esptool --port COM5 --chip esp32 erase_flash", Commands().Last());

            Fail("port");
            Assert.Equal(FirwareUpdateResult.Falied, loader.ClearESP32(isEsp32S2: false));
            Assert.Equal(FirwareUpdateResult.Falied, loader.WriteESP32("generic_dongle.bin", onlyUpdate: false));
            // Four runs: two erases above, then one failing erase and one failing write, so the
            // write did start esptool before failing.
            Assert.Equal(4, Commands().Length);
        }

        [Fact]
        public void Esp32WriteRunsNoToolForABadImageSumOrWithoutToolOrArchive()
        {
            PutZip("REWASD_ESP32_2.0.zip", Esp32Images, badImage: "generic_dongle.bin");
            var loader = new ESP32FirmwareLoader("COM5");
            // The checksum of generic_dongle.bin does not match, so the write fails before esptool
            // runs.
            Assert.Equal(FirwareUpdateResult.Falied, loader.WriteESP32("generic_dongle.bin", onlyUpdate: false));

            // No S2 archive in the folder: nothing to extract.
            Assert.Equal(FirwareUpdateResult.AccessDeniedForFirmware, loader.WriteESP32S2(onlyUpdate: false));

            File.Delete(ESP32FirmwareLoader._esptoolPath);
            // With the esptool file gone, erasing answers NoTools without running anything.
            Assert.Equal(FirwareUpdateResult.NoTools, loader.ClearESP32(isEsp32S2: false));

            File.Delete(Path.Combine(FirmwareFolder, "REWASD_ESP32_2.0.zip"));
            // Without the ESP32 archive the tools count as unavailable even though the esptool
            // path is still set.
            Assert.False(new ESP32FirmwareLoader("COM5").AreToolsAvailable);
            // No test step above started a tool.
            Assert.Empty(Commands());
        }
    }
}
