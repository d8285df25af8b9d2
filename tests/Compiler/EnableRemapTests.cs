using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using reWASDCommon.MacroCompilers;
using Tests.Service;
using XBEliteWPF.Services;
using Xunit;

namespace Tests.Compiler
{
    /// <summary>
    /// The enable-remap executor through its JSON entry, on the service stand-in, with the program's
    /// licensing service. Here it runs up to CompileConfigToControllerProfileSlot, which the JIT
    /// cannot compile without WPF (see README, "Profile compiler"); the rest is followed by reading.
    /// </summary>
    [Collection(ServicePipeCollection.Name)]
    public class EnableRemapTests
    {
        private static readonly TimeSpan Limit = TimeSpan.FromSeconds(30);

        private const string TwoSlots = @"{ ""CurrentControllerId"": ""4660"", ""CurrentSlot"": 1, ""EnableRemapBundle"": { ""IsUI"": false },
  ""ControllerProfileInfoCollections"": [ { ""ControllerFamily"": 1, ""ControllerProfileInfos"": [ { ""ControllerType"": 2, ""Id"": 4660 } ] } ],
  ""Slots"": [ { ""SlotIndex"": 0, ""ConfigPath"": ""Racing.rewasd"" }, { ""SlotIndex"": 1, ""ConfigPath"": ""Shooter.rewasd"" } ] }";

        [Fact]
        public async Task ARequestIsReadTheSpecialProfilesRemovedAndEachSlotHandedToTheCompiler()
        {
            var service = await ServiceClientTests.Communicator.Value.WaitAsync(Limit);
            typeof(XBServiceCommunicator).GetProperty(nameof(XBServiceCommunicator.Instance)).SetValue(null, service);
            ushort special = await ServiceClientTests.AddProfile(0x1234, 0x2_0002_0000).WaitAsync(Limit);
            async Task<bool> SpecialListed() => (await service.GetProfilesList().WaitAsync(Limit)).Any(p => p.ServiceProfileIds.Contains(special));

            // A slot index written as text: the request's context refuses it before the service is asked.
            await Assert.ThrowsAsync<JsonException>(() => MacroCompilerExecutor.EnableRemap(TwoSlots.Replace("\"SlotIndex\": 1", "\"SlotIndex\": \"1\""), new LicensingService()));
            Assert.True(await SpecialListed());

            // Two slots: the special profiles go, the pad's wrapper is looked up, and the first slot's
            // compile is where this host stops (PresentationFramework).
            var stop = await Assert.ThrowsAsync<FileNotFoundException>(() => MacroCompilerExecutor.EnableRemap(TwoSlots, new LicensingService()).WaitAsync(Limit));
            Assert.StartsWith("PresentationFramework", stop.FileName);
            Assert.Contains(nameof(MacroCompiler.CompileConfigToControllerProfileSlot), stop.StackTrace.Split('\n')[0]);
            Assert.False(await SpecialListed());
        }
    }
}
