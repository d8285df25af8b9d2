using System.Linq;
using JalraLia.NET.Common.WCF;
using LedDevices;
using reWASDCommon;
using reWASDCommon._3dPartyManufacturersAPI;
using reWASDCommon.Infrastructure.Enums;
using Xunit;
using static LedDevices.LedWriteKind;

namespace Tests.Led
{
    // The LED helper's service, called in process as its host calls it, checked on what the
    // stand-in devices received. Its colour operations play on the WPF dispatcher and are followed
    // through the code.
    public class ThirdPartyOperationsServiceTests
    {
        [Fact]
        public void StopsPutOutThePlayerLightsAndHandBackTheColourAsTheFlagsAsk()
        {
            var service = new ThirdPartyOperationsService();
            var pad = new LEDDeviceInfo(301, 0, LEDSupportedDevice.DualShock4);
            var mouse = new LEDDeviceInfo(302, 0, LEDSupportedDevice.Mice);

            Assert.True(service.Stop2(pad));
            Assert.True(service.Stop2(mouse, resetColor: false));
            // The device-less Stop releases every device the helper drove but the mice here.
            Assert.True(service.Stop(resetSlotIndication: false, stopMice: false));

            var padWrites = LedSdk.Open(nameof(LEDSupportedDevice.DualShock4), 301).Writes;
            Assert.Equal(new[] { PlayerLights, Reset, Reset }, padWrites.Select(w => w.Kind));
            Assert.Equal(0, padWrites[0].PlayerLights);
            Assert.Equal(new[] { PlayerLights }, LedSdk.Open(nameof(LEDSupportedDevice.Mice), 302).Writes.Select(w => w.Kind));

            // ExitHelper lets the host loop end (once no config is active).
            Assert.True(service.ExitHelper());
            Assert.True(BaseInterProcessCommunicationServiceWCF.ClosePending);
            BaseInterProcessCommunicationServiceWCF.ClosePending = false;
        }
    }
}
