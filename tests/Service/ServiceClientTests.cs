/*
 * Runs the client classes against the service reached over the named pipe. It covers the lite
 * communicator's radio and Bluetooth queries, the licensing communicator, and adding, listing,
 * enabling and deleting profiles. It also covers listing controllers, reading pressed buttons,
 * engine controllers, and a lite client created while nothing serves the pipe. All of these share
 * one pipe name, so the class sits in an xUnit collection, whose tests run one at a time. A
 * separate class checks LicensingService when no licence is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using BelsaZo;
using JalraLia.NET.Common.Utils;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure.Enums;
using reWASDCommon.Network.HTTP.DataTransferObjects;
using reWASDCommon.Services;
using reWASDProtocol.Infrastructure.Enums;
using XBEliteWPF.Infrastructure.XBEliteService;
using XBEliteWPF.License.Licensing.Enums;
using XBEliteWPF.Services;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using Xunit;

namespace Tests.Service
{
    [Collection(ServicePipeCollection.Name)]
    public class ServiceClientTests
    {
        /// <summary>
        /// Every await is bounded by WaitAsync, which throws TimeoutException after 30 seconds, so
        /// a silent pipe fails the test instead of hanging it.
        /// </summary>
        private static readonly TimeSpan Limit = TimeSpan.FromSeconds(30);

        // A communicator's finalizer closes the pipe all its instances share, so every instance a
        // test makes stays reachable until the tests end.
        private static readonly List<object> Kept = new();

        [Fact]
        public async Task RadiosAndBluetoothDevicesComeFromTheServiceAndUnpairingChangesTheScan()
        {
            XBServiceCommunicatorLite lite = await XBServiceCommunicatorLite.GetInstance().WaitAsync(Limit);

            var radios = await lite.GetRadioInfoList().WaitAsync(Limit);
            // Exactly one radio is reported, and it carries the LIAC flag.
            Assert.Equal(JalraLiaReWASDService.REWASD_RADIO_FLAG_LIAC, Assert.Single(radios).Flags);

            var devices = await lite.GetBluetoothDeviceInfoList(0).WaitAsync(Limit);
            // Flag 0 lists every device, paired or not, in the order the service gives them.
            Assert.Equal(new[] { "Paired pad", "New pad" }, devices.Select(d => d.Name));
            var notPaired = await lite.GetBluetoothDeviceInfoList(JalraLiaReWASDService.REWASD_BLUETOOTH_SCAN_FLAG_NEW).WaitAsync(Limit);
            Assert.Equal(ServiceStandInProcess.NewPadAddress, Assert.Single(notPaired).Address);

            // Unpairing the paired pad makes it appear in the new-device scan next to the new pad,
            // so that scan now returns two.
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
            Kept.Add(communicator);
            bool inited = false;
            // The handler is attached before ReinitService, so the event it raises is seen by the
            // assertion that follows.
            communicator.LicensingCommunicatorInited += () => inited = true;
            await communicator.ReinitService(false).WaitAsync(Limit);
            Assert.True(inited);

            var version = await communicator.GetVersion().WaitAsync(Limit);
            Assert.True(version.IsResponseValid);
            // Status 0 in the reply header means success; the licence reply below carries a Win32
            // error code there instead.
            Assert.Equal(0u, version.ServiceResponse.Header.Status);

            // The first byte is the subcommand, followed by the character 'a' and three zero
            // bytes, five bytes in all, which is the length passed below.
            byte[] payload = { (byte)REWASD_LICENSE_CONTROL_SUBCOMMAND.REWASD_LICENSE_CONTROL_SUBCOMMAND_SET_FILE_USERS_WRITE_ACCESS, (byte)'a', 0, 0, 0 };
            var licence = await communicator.LicenseControl(payload, (uint)payload.Length, 0).WaitAsync(Limit);
            Assert.False(licence.IsResponseValid);
            Assert.Equal((uint)Win32Error.ERROR_ACCESS_DENIED, licence.ServiceResponse.Header.Status);
        }

        // XBServiceCommunicator's constructor reads Application.Current (WPF) to connect once the main
        // window has rendered, so it cannot run here; it only keeps the two services and that hook,
        // which no profile or controller command reads. The one instance is made without it and
        // kept: its finalizer closes the pipe clients every instance shares.
        internal static readonly Lazy<Task<XBServiceCommunicator>> Communicator = new(async () =>
        {
            // GetUninitializedObject skips the constructor and every field initializer, so the
            // object holds only what ReinitService sets up; Lazy runs this once, so every test
            // shares the one connected instance.
            var communicator = (XBServiceCommunicator)RuntimeHelpers.GetUninitializedObject(typeof(XBServiceCommunicator));
            await communicator.ReinitService(false);
            return communicator;
        });

        /// <summary>
        /// The request AddProfile sends (its state machine names DTMessageBox, a WPF window, so it
        /// cannot run here), built and read as AddProfile does.
        /// </summary>
        internal static async Task<ushort> AddProfile(ulong padId, ulong guiContext)
        {
            var profile = REWASD_CONTROLLER_PROFILE.CreateBlankInstance();
            profile.Id[0] = padId;
            profile.Type[0] = JalraLiaReWASDService.REWASD_CONTROLLER_TYPE_XBOX_ONE;
            profile.GuiContext = guiContext;
            var request = REWASD_ADD_PROFILE_REQUEST.CreateBlankInstance();
            request.Profile = profile;
            // The size is that of the whole request, profile included.
            request.Header.Size = (uint)ServiceStructSizes.REWASD_ADD_PROFILE_REQUEST_SIZE;
            request.Header.Command = (uint)REWASD_COMMANDS.REWASD_ADD_PROFILE_COMMAND;
            // Each call opens its own pipe client and closes it after its single transaction.
            var pipe = new NativeNamedPipeClient();
            await pipe.Connect();
            var reply = new byte[Marshal.SizeOf<REWASD_ADD_PROFILE_RESPONSE>()];
            // GetBytes takes one controller type per remap entry, and all of them are XboxOne,
            // like the type written in slot 0.
            await pipe.Transact(request.GetBytes(Enumerable.Repeat(ControllerType.XboxOne, profile.Remap.Length).ToArray()), reply, reply.Length);
            pipe.Close();
            // The reply buffer is sized to the response struct and read back as one.
            var response = XBUtils.ByteArrayToStructure<REWASD_ADD_PROFILE_RESPONSE>(reply);
            Assert.Equal(0u, response.Header.Status);
            return response.ProfileId;
        }

        [Fact]
        public async Task ProfilesAddedToTheServiceAreListedEnabledAndTheSpecialOneDeleted()
        {
            XBServiceCommunicator communicator = await Communicator.Value.WaitAsync(Limit);
            // Slots wrapper 1, third slot; slots wrapper 2, marked special (bit 1 of the second flag byte).
            ushort game = await AddProfile(0x1234, 0x1_0000_0200).WaitAsync(Limit);
            ushort special = await AddProfile(0x1234, 0x2_0002_0000).WaitAsync(Limit);

            var listed = await communicator.GetProfilesList().WaitAsync(Limit);
            // Entries come back in wrapper order, and each keeps its service profile id at the
            // slot decoded from GuiContext.
            Assert.Equal(new uint[] { 1, 2 }, listed.Select(p => p.SlotsWrapperId));
            Assert.Equal(game, listed[0].ServiceProfileIds[(int)Slot.Slot3]);
            Assert.Equal(0x1234ul, listed[0].Profiles[(int)Slot.Slot3].Id[0]);
            Assert.Equal(special, listed[1].ServiceProfileIds[(int)Slot.Slot1]);
            // A freshly added profile is not enabled in any slot.
            Assert.DoesNotContain(listed, p => p.Enabled.Any(e => e));

            // As SetProfileActiveState asks (its state machine names DTMessageBox too).
            var enable = REWASD_SET_PROFILE_INFO.CreateBlankInstance();
            enable.ProfileId = game;
            // Enable is a bit in Flags, so it is ORed in rather than assigned.
            enable.Flags |= (uint)REWASD_SET_PROFILE_INFO_FLAG.REWASD_SET_PROFILE_INFO_FLAG_ENABLE;
            Assert.Equal(0u, (await communicator.SetProfileState(new[] { enable }).WaitAsync(Limit)).ServiceResponse.Header.Status);
            listed = await communicator.GetProfilesList().WaitAsync(Limit);
            // Both the per-slot Enabled array and the slot's profile state report it.
            Assert.True(listed[0].Enabled[(int)Slot.Slot3] && listed[0].ProfilesState[(int)Slot.Slot3].Enabled);
            Assert.False(listed[1].Enabled[(int)Slot.Slot1]);

            // What the profile compiler asks before it applies a config.
            await communicator.DeleteSpecialProfiles().WaitAsync(Limit);
            listed = await communicator.GetProfilesList().WaitAsync(Limit);
            // Only wrapper 1 remains, and its enabled state survives the deletion.
            Assert.Equal(game, Assert.Single(listed).ServiceProfileIds[(int)Slot.Slot3]);
            Assert.True(listed[0].Enabled[(int)Slot.Slot3]);
        }

        [Fact]
        public async Task ControllersTheServiceHoldsAreListedAPadsPressedButtonsReadAndEngineControllersAdded()
        {
            XBServiceCommunicator communicator = await Communicator.Value.WaitAsync(Limit);
            // GetControllersList names DTMessageBox; GetControllersResponse is the list it reads.
            var list = (await communicator.GetControllersResponse().WaitAsync(Limit)).ServiceResponse;
            // Header.Size counts the whole reply, so taking away the 8 header bytes and dividing
            // by the per-controller size gives the number of filled Controller entries; for two
            // controllers the reply is 8 + 2 × that size.
            int count = (int)(list.Header.Size - 8) / ServiceStructSizes.REWASD_CONTROLLER_INFO_SIZE;
            Assert.Equal(new ulong[] { 0x1234, 0x1235 }, list.Controller.Take(count).Select(c => c.Id));
            Assert.Equal((uint)JalraLiaReWASDService.REWASD_CONTROLLER_TYPE_XBOX_ELITE_2, list.Controller[1].Type);

            // The id and driver type come from the listing; the third argument gives the type the
            // buttons are read as.
            var pad = await communicator.GetControllerPressedButtons(list.Controller[0].Id, list.Controller[0].Type, ControllerType.XboxOne).WaitAsync(Limit);
            Assert.Equal(new[] { GamepadButton.BUTTON_1, GamepadButton.BTN_LEFT_THUMBSTICK_UP }, pad.PressedButtons.Select(b => b.Button));
            Assert.Equal((500, 8000), ((int)pad.LeftTrigger, (int)pad.LeftStickY));

            // The engine pipe: each reply is read whole, so the next one is its own.
            Assert.Equal(0u, (await communicator.AddEngineController(0x5001).WaitAsync(Limit)).ServiceResponse.Header.Status);
            Assert.Equal(0u, (await communicator.AddEngineController(0x5002).WaitAsync(Limit)).ServiceResponse.Header.Status);
            var state = REWASD_CONTROLLER_STATE.CreateBlankInstance();
            uint engine = JalraLiaReWASDService.REWASD_CONTROLLER_TYPE_ENGINE_GAMEPAD;
            Assert.Equal(0u, (await communicator.SetEngineControllerState(0x5002, engine, state).WaitAsync(Limit)).ServiceResponse.Header.Status);
            // 0x5003 was never added, so the service refuses its state with ERROR_FILE_NOT_FOUND.
            Assert.Equal((uint)Win32Error.ERROR_FILE_NOT_FOUND, (await communicator.SetEngineControllerState(0x5003, engine, state).WaitAsync(Limit)).ServiceResponse.Header.Status);
        }

        [Fact]
        public async Task ALiteClientMadeWhileNoServiceServesThePipeIsAnsweredOnceOneDoes()
        {
            string pipeName = NativeNamedPipeClient.PipeName;
            // The current instance is kept reachable, and the singleton is cleared so that
            // GetInstance builds a new client.
            Kept.Add(XBServiceCommunicatorLite._instance);
            XBServiceCommunicatorLite._instance = null;
            // Eight hex digits of a new Guid give a pipe name that no service answers.
            NativeNamedPipeClient.PipeName = "svc-test-nobody-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            XBServiceCommunicatorLite lite;
            try
            {
                // GetInstance still completes within the limit, even though nothing answers on
                // that name.
                lite = await XBServiceCommunicatorLite.GetInstance().WaitAsync(Limit);
            }
            finally
            {
                // The name is restored even if GetInstance fails, so the other tests still reach
                // the service.
                NativeNamedPipeClient.PipeName = pipeName;
            }
            // The client made under the unanswered name gets its radio list once the real name is
            // back.
            Assert.Single(await lite.GetRadioInfoList().WaitAsync(Limit));
        }
    }

    public class LicensingServiceTests
    {
        [Fact]
        public async Task WithNoLicenceEveryPaidFeatureStaysLockedAndAConfigNeedingOneIsNotApplied()
        {
            var service = new LicensingService();

            // CheckLicenseAsync reports lcrNotActivated, and neither the valid-licence flag nor
            // the paid-user flag is set.
            Assert.Equal(LicenseCheckingResultEnum.lcrNotActivated, (await service.CheckLicenseAsync(true)).Result);
            Assert.False(service.IsValidLicense || service.IsPaidUser);
            var info = new LicenseInfo(service);
            Assert.False(info.IsSlotFeatureUnlocked || info.IsMacroFeatureUnlocked || info.IsAdvancedMappingFeatureUnlocked
                || info.IsTurboFeatureUnlocked || info.IsToggleFeatureUnlocked || info.IsMobileControllerFeatureUnlocked
                || info.IsRadialMenuFeatureUnlocked);

            // Applying is refused when the first or third argument is set, and allowed when all
            // four are false.
            Assert.False(await service.TryActivateFeatureOnApplyConfig(true, false, false, false));
            Assert.False(await service.TryActivateFeatureOnApplyConfig(false, false, true, false));
            Assert.True(await service.TryActivateFeatureOnApplyConfig(false, false, false, false));
        }
    }
}
