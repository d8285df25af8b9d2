using System;
using reWASDCommon.Utils;
using Xunit;

namespace Tests.Http
{
    // The registry is Windows-only: here every read gives the default the code names and every write
    // fails, so these tests show the defaults, failed writes and the address rules, not a round trip.
    [Collection("HttpServerSettings.CurrentRoute")]
    public class SettingsTests
    {
        [Fact]
        public void UnsetSettingsReadAsTheCodesDefaults()
        {
            Assert.Equal(35474, HttpServerSettings.GetPort());
            Assert.Equal(36474, HttpServerSettings.GetEmulatorPort());
            Assert.True(HttpServerSettings.IsEnabledOverLocalNetwork());
            Assert.Equal(string.Empty, HttpServerSettings.GetInterface());
            Assert.Equal(Environment.MachineName, HttpServerSettings.GetDeviceName());

            Assert.Equal(26760, GamepadUdpServerSettings.Port);
            Assert.False(GamepadUdpServerSettings.Status);
        }

        [Fact]
        public void AFailedWriteReachesTheCaller()
        {
            Assert.False(HttpServerSettings.SetPort(40000));
            Assert.Equal(35474, HttpServerSettings.GetPort());
            // A new device id that cannot be kept is not handed out.
            Assert.Null(HttpServerSettings.GetDevId());
        }

        [Fact]
        public void TheEngineIsReachedOnLoopbackUnlessAnotherRouteIsSet()
        {
            try
            {
                HttpServerSettings.CurrentRoute = null;
                Assert.Equal("127.0.0.1", HttpServerSettings.GetActualLocalRoute());
                Assert.True(HttpServerSettings.GetIsLocalRoute());

                HttpServerSettings.CurrentRoute = "localhost";
                Assert.True(HttpServerSettings.GetIsLocalRoute());

                HttpServerSettings.CurrentRoute = "192.168.1.20";
                Assert.Equal("192.168.1.20", HttpServerSettings.GetActualLocalRoute());
                Assert.False(HttpServerSettings.GetIsLocalRoute());
            }
            finally
            {
                HttpServerSettings.CurrentRoute = null;
            }
        }
    }
}
