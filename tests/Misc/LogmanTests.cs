using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using JalraLia.NET.Common;
using XBEliteWPF.Infrastructure.XBEliteService;
using Xunit;

namespace Tests.Misc
{
    public class LogmanTests
    {
        // Turning driver/service tracing on makes one run folder "<version>.dd.MM.yyyy_HH-mm-ss"
        // under the common documents' <PRODUCT_NAME>\Logs and points the sessions there. logman.exe is not
        // on this machine, so the session starts fail after the folder is made (followed, not run:
        // the sessions themselves, the stop prompt and the boot restart).
        [Fact]
        public void StartingServiceTracingMakesOneTimestampedRunFolder()
        {
            string logRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), MainApplication.PRODUCT_NAME, "Logs");
            string[] before = Directory.Exists(logRoot) ? Directory.GetDirectories(logRoot) : new string[0];
            DateTime start = DateTime.Now.AddSeconds(-1);

            var tracers = new JalraLiaReWASDLogman().StartStop(true, false, false).ToList();

            DateTime end = DateTime.Now.AddSeconds(1);
            string[] made = Directory.GetDirectories(logRoot).Except(before).ToArray();
            try
            {
                Assert.Equal(new[] { false, false, true }, tracers.Select(t => t.IsBootLogging));
                string name = Assert.Single(made).Substring(logRoot.Length + 1);
                Match match = Regex.Match(name, @"^7\.2\.0\.9014\.(\d\d\.\d\d\.\d{4}_\d\d-\d\d-\d\d)$");
                Assert.True(match.Success, name);
                DateTime stamp = DateTime.ParseExact(match.Groups[1].Value, "dd.MM.yyyy_HH-mm-ss", CultureInfo.InvariantCulture);
                Assert.InRange(stamp, start, end);
                Assert.Equal(Path.Combine(logRoot, name), tracers[0].TraceFolderPath);
                Assert.Null(tracers[2].TraceFolderPath);
            }
            finally
            {
                foreach (string folder in made)
                    Directory.Delete(folder, true);
            }
        }
    }
}
