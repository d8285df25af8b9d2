using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using JalraLia.NET.Common.Utils;
using Xunit;

namespace Tests.Service
{
    /// <summary>
    /// The service tests point the product's pipe client at a pipe of their own, so they run apart
    /// from the tests that serve the default pipe name.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class ServicePipeCollection : ICollectionFixture<ServiceStandInProcess>
    {
        public const string Name = "service pipe";
    }

    /// <summary>
    /// Runs the mapping-service stand-in (stubs/ServiceStandIn, copied beside the tests) as its own
    /// process on a fresh pipe name, with the devices below, and points NativeNamedPipeClient at it.
    /// </summary>
    public sealed class ServiceStandInProcess : IDisposable
    {
        public const ulong PairedPadAddress = 0x001A7DDA7113;
        public const ulong NewPadAddress = 0x001A7DDA7114;

        private const string Devices = @"{
  ""Controllers"": [
    { ""Id"": 4660, ""Type"": 2, ""ConnectionType"": 1, ""VendorId"": 1118, ""ProductId"": 2821, ""Buttons"": [ 1 ], ""LeftTrigger"": 500, ""LeftStickY"": 8000 },
    { ""Id"": 4661, ""Type"": 4, ""ConnectionType"": 2, ""VendorId"": 1118, ""ProductId"": 2885 }
  ],
  ""Radios"": [ { ""Flags"": 1 } ],
  ""BluetoothDevices"": [
    { ""Address"": 113780617491, ""ClassOfDevice"": 1288, ""Paired"": true, ""Name"": ""Paired pad"" },
    { ""Address"": 113780617492, ""ClassOfDevice"": 1288, ""Paired"": false, ""Name"": ""New pad"" }
  ]
}";

        private readonly Process _process;
        private readonly string _devicesFile;
        private readonly string _previousPipeName = NativeNamedPipeClient.PipeName;

        public string PipeName { get; } = "svc-test-" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public ServiceStandInProcess()
        {
            _devicesFile = Path.GetTempFileName();
            File.WriteAllText(_devicesFile, Devices);
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ServiceStandIn.dll"));
            start.ArgumentList.Add("--pipe");
            start.ArgumentList.Add(PipeName);
            start.ArgumentList.Add("--devices");
            start.ArgumentList.Add(_devicesFile);
            _process = Process.Start(start);
            Task<string> firstLine = _process.StandardOutput.ReadLineAsync();
            if (!firstLine.Wait(TimeSpan.FromSeconds(30)) || firstLine.Result == null || !firstLine.Result.StartsWith("serving"))
            {
                Dispose();
                throw new InvalidOperationException("The service stand-in did not start.");
            }
            NativeNamedPipeClient.PipeName = PipeName;
        }

        public void Dispose()
        {
            NativeNamedPipeClient.PipeName = _previousPipeName;
            if (!_process.HasExited)
            {
                _process.Kill();
                _process.WaitForExit();
            }
            _process.Dispose();
            File.Delete(_devicesFile);
            // On Linux the pipe is a Unix socket file, which a killed server leaves behind.
            if (!OperatingSystem.IsWindows())
                File.Delete(Path.Combine(Path.GetTempPath(), "CoreFxPipe_" + PipeName));
        }
    }
}
