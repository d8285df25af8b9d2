using System.Linq;
using reWASDCommon.Infrastructure.Enums;
using XBEliteWPF.Utils.Extensions;
using Xunit;

namespace Tests.Enums
{
    public class EnumJoinTests
    {
        // The LED mode list the settings offer is built from every member of the joined
        // LEDColorMode, so an old spelling added as a second name of a value would show twice.
        [Fact]
        public void LedModesOfferEachModeOnceAndMonochromeDevicesLoseRainbow()
        {
            var colour = LEDSupportedDevice.DualShock4.GetSupportedLEDColorModesColor(false);
            Assert.Equal(colour.Count, colour.Distinct().Count());
            Assert.Contains(LEDColorMode.Rainbow, colour);
            Assert.Contains(LEDColorMode.None, colour);

            var mono = LEDSupportedDevice.DualShock3.GetSupportedLEDColorModesColor(false);
            Assert.DoesNotContain(LEDColorMode.Rainbow, mono);
            Assert.Equal(colour.Count - 1, mono.Count);
        }
    }
}
