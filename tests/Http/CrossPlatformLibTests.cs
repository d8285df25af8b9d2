using System;
using System.Runtime.InteropServices;
using reWASDCommon.Services.HttpServer;
using Xunit;

namespace Tests.Http
{
    // The native discovery library is Windows-only; Init (LoadLibrary) is followed through the code.
    public class CrossPlatformLibTests
    {
        [Fact]
        public void BeforeTheLibraryIsLoadedEveryCallIsANoOpAndTheDeviceRecordKeepsItsNativeLayout()
        {
            Assert.Equal(IntPtr.Zero, CrossPlatformLib.crossPlatformLib);
            var info = new CrossPlatformLib.ConnDeviceInfo { devId = "id", name = "PC", ip = "10.0.0.2", port = 35474, devType = 1 };

            Assert.False(CrossPlatformLib.Initialize(null, null, info, 0));
            Assert.False(CrossPlatformLib.FindLostDevice(ref info));
            CrossPlatformLib.StartDiscoverDevices(35474);
            CrossPlatformLib.Stop();
            CrossPlatformLib.FreeLib();

            // Three string pointers (devId, name, ip) then the two ints.
            Assert.Equal(3 * IntPtr.Size, (int)Marshal.OffsetOf<CrossPlatformLib.ConnDeviceInfo>("port"));
            Assert.Equal(3 * IntPtr.Size + 8, Marshal.SizeOf<CrossPlatformLib.ConnDeviceInfo>());
        }
    }
}
