using System;
using System.Linq;
using System.Threading.Tasks;
using BelsaZo;
using JalraLia.NET.Common.Utils;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Network.HTTP.DataTransferObjects;
using reWASDCommon.Services;
using XBEliteWPF.License.Licensing.Enums;
using XBEliteWPF.Services;
using Xunit;

namespace Tests.Service
{
    [Collection(ServicePipeCollection.Name)]
    public class ServiceClientTests
    {
        private static readonly TimeSpan Limit = TimeSpan.FromSeconds(30);

        [Fact]
        public async Task RadiosAndBluetoothDevicesComeFromTheServiceAndUnpairingChangesTheScan()
        {
            XBServiceCommunicatorLite lite = await XBServiceCommunicatorLite.GetInstance().WaitAsync(Limit);

            var radios = await lite.GetRadioInfoList().WaitAsync(Limit);
            Assert.Equal(JalraLiaReWASDService.REWASD_RADIO_FLAG_LIAC, Assert.Single(radios).Flags);

            var devices = await lite.GetBluetoothDeviceInfoList(0).WaitAsync(Limit);
            Assert.Equal(new[] { "Paired pad", "New pad" }, devices.Select(d => d.Name));
            var notPaired = await lite.GetBluetoothDeviceInfoList(JalraLiaReWASDService.REWASD_BLUETOOTH_SCAN_FLAG_NEW).WaitAsync(Limit);
            Assert.Equal(ServiceStandInProcess.NewPadAddress, Assert.Single(notPaired).Address);

            Assert.True(await lite.UnpairController(ServiceStandInProcess.PairedPadAddress).WaitAsync(Limit));
            notPaired = await lite.GetBluetoothDeviceInfoList(JalraLiaReWASDService.REWASD_BLUETOOTH_SCAN_FLAG_NEW).WaitAsync(Limit);
            Assert.Equal(2, notPaired.Count);
            // A device that is no longer paired cannot be unpaired again.
            Assert.False(await lite.UnpairController(ServiceStandInProcess.PairedPadAddress).WaitAsync(Limit));
        }

        [Fact]
        public async Task TheServiceAnswersItsVersionAndRefusesTheLicenceCommand()
        {
            var communicator = new LicensingCommunicator(null);
            bool inited = false;
            communicator.LicensingCommunicatorInited += () => inited = true;
            await communicator.ReinitService(false).WaitAsync(Limit);
            Assert.True(inited);

            var version = await communicator.GetVersion().WaitAsync(Limit);
            Assert.True(version.IsResponseValid);
            Assert.Equal(0u, version.ServiceResponse.Header.Status);

            byte[] payload = { (byte)REWASD_LICENSE_CONTROL_SUBCOMMAND.REWASD_LICENSE_CONTROL_SUBCOMMAND_SET_FILE_USERS_WRITE_ACCESS, (byte)'a', 0, 0, 0 };
            var licence = await communicator.LicenseControl(payload, (uint)payload.Length, 0).WaitAsync(Limit);
            Assert.False(licence.IsResponseValid);
            Assert.Equal((uint)Win32Error.ERROR_ACCESS_DENIED, licence.ServiceResponse.Header.Status);
        }

        [Fact]
        public async Task ConnectingFailsClearlyWhenNoServiceServesThePipe()
        {
            string pipeName = NativeNamedPipeClient.PipeName;
            NativeNamedPipeClient.PipeName = "svc-test-nobody-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                var communicator = new LicensingCommunicator(null);
                await Assert.ThrowsAsync<TimeoutException>(() => communicator.ReinitService(false).WaitAsync(Limit));
            }
            finally
            {
                NativeNamedPipeClient.PipeName = pipeName;
            }
        }
    }

    public class LicensingServiceTests
    {
        [Fact]
        public async Task WithNoLicenceEveryPaidFeatureStaysLockedAndAConfigNeedingOneIsNotApplied()
        {
            var service = new LicensingService();

            Assert.Equal(LicenseCheckingResultEnum.lcrNotActivated, (await service.CheckLicenseAsync(true)).Result);
            Assert.False(service.IsValidLicense || service.IsPaidUser);
            var info = new LicenseInfo(service);
            Assert.False(info.IsSlotFeatureUnlocked || info.IsMacroFeatureUnlocked || info.IsAdvancedMappingFeatureUnlocked
                || info.IsTurboFeatureUnlocked || info.IsToggleFeatureUnlocked || info.IsMobileControllerFeatureUnlocked
                || info.IsRadialMenuFeatureUnlocked);

            Assert.False(await service.TryActivateFeatureOnApplyConfig(true, false, false, false));
            Assert.False(await service.TryActivateFeatureOnApplyConfig(false, false, true, false));
            Assert.True(await service.TryActivateFeatureOnApplyConfig(false, false, false, false));
        }
    }
}
