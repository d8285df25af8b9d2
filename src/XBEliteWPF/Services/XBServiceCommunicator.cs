/*
 * Talks to a background Windows service over four named-pipe clients by sending fixed-layout
 * request structs and marshalling the byte replies back into structs. A request method waits for
 * Init to finish, takes the semaphore for its pipe, and fills a blank request with a header Size
 * and Command. It serializes the request and passes it, with the expected reply length, to
 * SendPipeRequst, and a non-empty reply becomes a valid ServiceResponseWrapper. Helper methods
 * build requests and forward them to these methods, while list methods split a reply payload into
 * fixed-size entries and then filter or group them. Init starts from the main window's rendered
 * event and has to end before the waiting request methods go on.
 */
using reWASDCommonUI.DSBaseApp;
using JalraLia.NET.Common.Localization;
using JalraLia.NET.Common.Utils;
using JalraLia.NET.Common.View.SecondaryWindows.DTMessageBox;
using BelsaZo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.XBEliteService;
using XBEliteWPF.Services.Interfaces;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.Extensions;
using XBEliteWPF.Utils.XBUtilModel;
using reWASDCommon;
using reWASDCommon.Enums;
using reWASDCommon.Infrastructure;
using reWASDCommon.Services;

namespace XBEliteWPF.Services
{
    /// <summary>
    /// Client side of the background service's pipe protocol. Four static pipe clients, each with
    /// its own semaphore, keep general commands, polling, LED and trigger output, and
    /// engine-controller input from queuing behind one another. Because the clients are static,
    /// every instance shares the same connections.
    /// </summary>
    public partial class XBServiceCommunicator : IXBServiceCommunicator, IAdminOperationsDeciderContainer
    {
        #region comminication fields

        /// <summary>
        /// WaitForCommunicatorInited polls this flag in 50 ms steps. Init sets it to true after the
        /// service check and all four connects, or as soon as one of them throws. A true value
        /// therefore means the init attempt has ended, not that the main pipe is connected. A
        /// request that then finds no usable client gets null from SendPipeRequst and returns an
        /// invalid wrapper.
        /// </summary>
        private bool _isCommunicatorInited;
        /// <summary>
        /// A count of 1 means only one request at a time runs on the main pipe, so a request and
        /// its reply are never interleaved with another caller's.
        /// </summary>
        private static readonly AsyncSemaphore _communicatorSemaphore = new AsyncSemaphore(1);
        /// <summary>
        /// This is the main pipe client. The SendPipeRequst(byte[], uint) overload reads it each
        /// time a request is sent. It stays null until Init assigns a client, and every Init run
        /// replaces it with a fresh instance, so the next sender uses whatever object the field
        /// holds at that moment.
        /// </summary>
        private static NativeNamedPipeClient _pipeClient = null;

        /// <summary>
        /// This is the init flag for the poller channel. Init sets it in the same block as the
        /// other three flags, so it turns true at the same moment as the main flag and gives poller
        /// callers no earlier start.
        /// </summary>
        private bool _isPollerCommunicatorInited;
        /// <summary>
        /// This is the single-holder lock for the poller pipe. GetControllerState and
        /// GetProfileState take it when isPoller is true, and SendControllerVibrationInternal
        /// always takes it. Vibration start and stop requests therefore queue with the polling
        /// reads, not with commands on the main pipe.
        /// </summary>
        private static readonly AsyncSemaphore _pollerCommunicatorSemaphore = new AsyncSemaphore(1);
        /// <summary>
        /// The poller pipe client is reached through PollerSendPipeRequst, which passes the field's
        /// current value to the shared SendPipeRequst overload at the moment of the call.
        /// </summary>
        private static NativeNamedPipeClient _pollerPipeClient = null;

        /// <summary>
        /// This is the init flag for the LED channel. WaitForLEDCommunicatorInited polls it before
        /// SetLed and SetAdaptiveTrigger take the LED semaphore.
        /// </summary>
        private bool _isLedCommunicatorInited;
        /// <summary>
        /// This semaphore allows up to 10 concurrent holders, so LED and adaptive-trigger requests
        /// can overlap on the one LED pipe.
        /// </summary>
        private static readonly AsyncSemaphore _ledCommunicatorSemaphore = new AsyncSemaphore(10);
        /// <summary>
        /// LEDSendPipeRequst uses this LED pipe client. Its semaphore admits up to ten callers, so
        /// several requests can be handed to this one client at the same time, and
        /// NativeNamedPipeClient decides how they are ordered on the pipe.
        /// </summary>
        private static NativeNamedPipeClient _ledPipeClient = null;

        /// <summary>
        /// This is the init flag for the engine-controller channel. AddEngineController and the
        /// request form of SetEngineControllerState wait on it before taking their lock.
        /// </summary>
        private bool _isEngineControllerCommunicatorInited;
        /// <summary>
        /// This is the single-holder lock for the engine-controller pipe. The two convenience
        /// overloads of SetEngineControllerState hold no lock of their own. They reach this one by
        /// forwarding to the request overload, so each engine-controller send in this class passes
        /// through it.
        /// </summary>
        private static readonly AsyncSemaphore _engineControllerCommunicatorSemaphore = new AsyncSemaphore(1);
        /// <summary>
        /// The engine-controller pipe client is reached through EngineControllerSendPipeRequst,
        /// which reads the field when the request is sent.
        /// </summary>
        private static NativeNamedPipeClient _engineControllerPipeClient = null;
        #endregion

        /// <summary>
        /// This is the length of one wait round in milliseconds. It fits in a ushort, and 60000 +
        /// 50 is still below 65535, so the wait counters cannot wrap.
        /// </summary>
        private const ushort INIT_WAIT_TIMEOUT = 60000;

        /// <summary>
        /// This property is exposed for IAdminOperationsDeciderContainer. It holds the object the
        /// constructor received as IAdminOperations, cast to the concrete AdminOperationsDecider
        /// type.
        /// </summary>
        public AdminOperationsDecider AdminOperationsDecider { get; set; }
        private ILicensingService _licensingService { get; set; }

        /// <summary>
        /// The constructor does not connect. The first connection starts when the main window has
        /// rendered, and any call made earlier waits on the matching init flag.
        /// </summary>
        public XBServiceCommunicator(IAdminOperations ao, ILicensingService ls)
        {
            Tracer.TraceWrite("Constructor for XBServiceCommunicator");
            // Instance is assigned before any pipe exists, so code that reaches the communicator
            // through it can call request methods at once. Those calls wait on the init flags
            // until Init has run.
            Instance = this;
            this._licensingService = ls;
            // This is an explicit reference cast. It throws InvalidCastException when the injected
            // IAdminOperations is some other implementation, and it lets a null through unchanged.
            AdminOperationsDecider = (AdminOperationsDecider)ao;
            // The as cast yields null when Application.Current is not a DSBaseApplication or there
            // is no current application. In that case no handler is attached, nothing in this
            // constructor starts Init, and requests wait until ReinitService is called some other
            // way.
            var mainWindow = Application.Current as DSBaseApplication;

            if (mainWindow != null)
            {
                // ReinitService is not awaited here. Callers rely on the WaitFor* loops rather
                // than on this handler finishing.
                mainWindow.OnMainWindowContentRendered += (s, a) =>
                {
                    // The handler runs each time the event is raised, and each run creates four
                    // new clients and connects them. The returned task is dropped, so work after
                    // the first await goes on after the handler has already returned to the
                    // event's raiser.
                    ReinitService();
                };
            }
        }

        /// <summary>
        /// The finalizer closes the shared static clients, so finalizing any one instance tears
        /// down the connections for all of them.
        /// </summary>
        ~XBServiceCommunicator()
        {
            // Null-conditional calls skip clients that were never created, for example when Init
            // never ran, so finalizing before init does not throw on these lines.
            _pipeClient?.Close();
            _pollerPipeClient?.Close();
            _ledPipeClient?.Close();
            _engineControllerPipeClient?.Close();
        }

        /// <summary>
        /// Creates and connects all four pipe clients again. With checkServices false, the service
        /// is assumed to be installed and running already.
        /// </summary>
        public async Task ReinitService(bool checkServices = true)
        { 
            // Init catches every exception from the service check and the connects, so this task
            // completes normally even when the pipes could not be opened. The failure shows up
            // only later, as null replies and invalid wrappers.
            await Init(checkServices);
        }

        /// <summary>
        /// Init builds each client and connects it in a fixed order: main, poller, LED, then engine
        /// controller. On a second run the flags are already true, so requests are not held back.
        /// Such a request may pick up a client whose Connect is still pending, because each static
        /// field is replaced before its Connect is awaited.
        /// </summary>
        private async Task Init(bool checkServices)
        {
            // Checking the service must come before connecting, because Connect needs the
            // service's pipe to exist.
            try
            {
                if (checkServices)
                    await CheckServicesAreStarted();
                // If a connect throws, the client that failed stays assigned but unconnected. The
                // clients after it keep their previous values, which are null on the first run,
                // and the flags below are still set.
                _pipeClient = new NativeNamedPipeClient();
                await _pipeClient.Connect();
                _pollerPipeClient = new NativeNamedPipeClient();
                await _pollerPipeClient.Connect();
                _ledPipeClient = new NativeNamedPipeClient();
                await _ledPipeClient.Connect();
                _engineControllerPipeClient = new NativeNamedPipeClient();
                await _engineControllerPipeClient.Connect();
            }
            catch (Exception ex)
            {
                // The exception is only traced. The flags are set below either way, so waiting
                // callers go on and learn of the failure only through null replies and invalid
                // wrappers.
                Tracer.TraceException(ex, "XBServiceCommunicator.Init");
            }
            // The four flags are set only after all four connects finish, or once the service check
            // or a connect throws. A caller of any one channel therefore waits until the whole init
            // is over, not just its own pipe.
            _isCommunicatorInited = true;
            // The poller, LED and engine-controller flags are set right after the main one with no
            // await in between, so no waiter can see some of them set and others not on a
            // different await resumption.
            _isPollerCommunicatorInited = true;
            _isLedCommunicatorInited = true;
            _isEngineControllerCommunicatorInited = true;
        }

        /// <summary>
        /// These are the service names matched against ServiceController.ServiceName.
        /// CheckServicesAreFound compares the number of matches with this list's count, so with the
        /// one entry shown exactly one installed service of that name is needed.
        /// </summary>
        private static readonly List<string> ServicesNameList = new List<string>
        {
            "reWASDService",
        };

        /// <summary>
        /// This property queries the service list again on every access, so each check below sees
        /// the status as it is at that moment.
        /// </summary>
        private static List<ServiceController> ServicesList => ServiceController.GetServices().Where(s => ServicesNameList.Contains(s.ServiceName)).ToList();

        /// <summary>
        /// Exits the process when any named service is missing, so the false return is never seen
        /// by a caller.
        /// </summary>
        private bool CheckServicesAreFound()
        {
            // ServicesList runs GetServices and the name filter afresh here. With one name in the
            // list, finding no matching service gives 0 < 1 and takes the exit branch.
            if (ServicesList.Count < ServicesNameList.Count)
            {
                DTMessageBox.Show("reWASD services are not found. Please reinstall application");
                Environment.Exit(0);
                return false;
            }

            return true;
        }

        /// <summary>
        /// First installs the service if none is found, then starts it if stopped or paused, and
        /// finally exits the process if it is still not Running. The returned task is already
        /// completed and holds no async work.
        /// </summary>
        private Task<bool> CheckServicesAreStarted()
        {
            // An empty result means no service of that name is installed, so an install is tried.
            // Each later check re-queries ServicesList, so the checks see a service added by that
            // call. If the list is still empty, both Any calls below are false and the method
            // reports true.
            if (!ServicesList.Any())
            {
                this.TryInstallService(false);
            }

            // Only Stopped and Paused lead to StartServices. A service in a pending state such as
            // StartPending skips the start call. The Running check below then tests it, and it
            // fails that check unless it has reached Running by then.
            if (ServicesList.Any(s => s.Status == ServiceControllerStatus.Stopped || s.Status == ServiceControllerStatus.Paused))
            {
                this.StartServices();
            }

            // This Any works on newly created controllers, so each Status is read now and not
            // taken from the objects used above. Any status other than Running, a pending one
            // included, shows the message and ends the process.
            if (ServicesList.Any(s => s.Status != ServiceControllerStatus.Running))
            {
                DTMessageBox.Show("Failed to start Services");
                Environment.Exit(0);
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// The outer while restarts the 60-second round each time it runs out, so in practice this
        /// waits with no upper limit until the flag is set, polling every 50 ms. It always returns
        /// true.
        /// </summary>
        private async Task<bool> WaitForCommunicatorInited()
        {
            while (!_isCommunicatorInited)
            {
                var wait_time_step = (ushort)50;
                // One round is 60000 / 50 = 1200 delays of 50 ms, with the flag checked before
                // each delay. When the flag turns true mid-round, the inner loop stops at its next
                // check and the outer while then ends too.
                for (ushort curWaitTime = 0; curWaitTime < INIT_WAIT_TIMEOUT && !_isCommunicatorInited; curWaitTime += wait_time_step)
                {
                    // Task.Delay frees the thread between checks, so a caller on the UI thread is
                    // not blocked while it waits. Because the flag is read again only after each
                    // delay, the wake-up can trail the flag by up to about 50 ms.
                    await Task.Delay(wait_time_step);
                }
            }
            return true;
        }

        /// <summary>
        /// Same unbounded 50 ms polling as WaitForCommunicatorInited, but for the poller pipe.
        /// </summary>
        private async Task<bool> WaitForPollerCommunicatorInited()
        {
            // This loop tests the poller flag. Init sets that flag in the same block as the main
            // flag, so this method returns at the same point in init as WaitForCommunicatorInited.
            while (!_isPollerCommunicatorInited)
            {
                var wait_time_step = (ushort)50;
                for (ushort curWaitTime = 0; curWaitTime < INIT_WAIT_TIMEOUT && !_isPollerCommunicatorInited; curWaitTime += wait_time_step)
                {
                    await Task.Delay(wait_time_step);
                }
            }
            return true;
        }

        /// <summary>
        /// Same unbounded 50 ms polling, for the LED pipe.
        /// </summary>
        private async Task<bool> WaitForLEDCommunicatorInited()
        {
            // This loop tests the LED flag, which turns true together with the other three when
            // Init ends, whether or not the LED pipe connected.
            while (!_isLedCommunicatorInited)
            {
                var wait_time_step = (ushort)50;
                for (ushort curWaitTime = 0; curWaitTime < INIT_WAIT_TIMEOUT && !_isLedCommunicatorInited; curWaitTime += wait_time_step)
                {
                    await Task.Delay(wait_time_step);
                }
            }
            return true;
        }
        
        /// <summary>
        /// Same unbounded 50 ms polling, for the engine-controller pipe.
        /// </summary>
        private async Task<bool> WaitForEngineControllerCommunicatorInited()
        {
            // This loop tests the engine-controller flag, which Init sets together with the other
            // three at the end of its run.
            while (!_isEngineControllerCommunicatorInited)
            {
                var wait_time_step = (ushort)50;
                for (ushort curWaitTime = 0; curWaitTime < INIT_WAIT_TIMEOUT && !_isEngineControllerCommunicatorInited; curWaitTime += wait_time_step)
                {
                    await Task.Delay(wait_time_step);
                }
            }
            return true;
        }

        /// <summary>
        /// Pattern shared by the request methods: wait for init, take the channel lock, and return
        /// a wrapper with IsResponseValid false when nothing usable came back. A non-empty reply
        /// counts as valid even if its header Status is an error, so callers check Status
        /// themselves.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_GET_VERSION_RESPONSE>> GetVersion()
        {
            await WaitForCommunicatorInited();
            // Each call builds a new AsyncLock around the shared static semaphore. Callers on
            // different instances therefore still contend for the one main pipe, and the lock
            // object itself is not kept between calls.
            var l = new AsyncLock(_communicatorSemaphore);
            // The using block disposes the handle from LockAsync on every exit, including the
            // early returns below. A refused, unserializable or failed request therefore does not
            // leave the semaphore held.
            using (await l.LockAsync())
            {
                // The wrapper starts from default, so every early return and every empty reply
                // gives the caller an invalid wrapper holding a default response struct.
                var rResponse = new ServiceResponseWrapper<REWASD_GET_VERSION_RESPONSE>(default);
                var request = REWASD_GET_VERSION_REQUEST.CreateBlankInstance();
                // The header size is the marshalled size of the whole request struct, so the
                // service is told that the full struct follows. Other commands in this class use
                // fixed numbers or the size table for this field instead.
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_GET_VERSION_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_GET_VERSION_COMMAND;
                // If serialization returns null, the invalid wrapper comes back before anything is
                // sent on the pipe, and the lock is released by the using block.
                var bytes = XBUtils.ObjectToByteArray(request);
                if (bytes == null)
                    return rResponse;

                // The second argument sets the reply buffer length. SendPipeRequst allocates
                // exactly that many bytes and returns them, or returns null when the pipe call
                // throws or the client is null.
                byte[] response = await SendPipeRequst(bytes, (uint)Marshal.SizeOf<REWASD_GET_VERSION_RESPONSE>());

                if (response != null && response.Length > 0)
                {
                    // ByteArrayToStructure maps the reply bytes onto the response struct layout.
                    // The wrapper is marked valid only after that succeeds, so an exception here
                    // would leave it unmarked.
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_GET_VERSION_RESPONSE>(response);
                    rResponse.IsResponseValid = true;
                }
                return rResponse;
            }
        }

        /// <summary>
        /// Unless skipValidation is set, a profile whose Id entries are all zero, or whose
        /// controller types are all Unknown, is rejected before anything is sent.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_ADD_PROFILE_RESPONSE>> AddProfile(
            REWASD_CONTROLLER_PROFILE profile, ControllerTypeEnum[] controllerTypes, ushort oldProfileId = 0, ushort flags = 0,
            bool showGuiMessages = false, EnableRemapBundle enableRemapBundle = null, EnableRemapResponse enableRemapResponse = null, bool skipValidation = false)
        {
            await WaitForCommunicatorInited();
            var l = new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_ADD_PROFILE_RESPONSE>(default);

                if (skipValidation == false)
                {
                    // All is true on an empty sequence, so an empty Id array or an empty
                    // controllerTypes array is rejected just like all zeros or all Unknown. For
                    // example, types {Unknown, Unknown} are refused, while {Unknown, some other
                    // type} are sent.
                    if (profile.Id.All(id => id == 0) ||
                        controllerTypes.All(ct => ct == ControllerTypeEnum.Unknown))
                    {
                        return rResponse;
                    }
                }

                var request = REWASD_ADD_PROFILE_REQUEST.CreateBlankInstance();
                // OldProfileId and Flags are passed through unchanged, so their defaults of 0 are
                // what the service receives when the caller gives neither.
                request.OldProfileId = oldProfileId;
                request.Flags = flags;
                request.Profile = profile;
                // The header size is the size table's request size (16 bytes and the profile),
                // rather than computed from the struct. It is the same number GetProfile uses as its
                // reply buffer size.
                request.Header.Size = (uint)ServiceStructSizes.REWASD_ADD_PROFILE_REQUEST_SIZE;
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_ADD_PROFILE_COMMAND;
                // Serialization takes controllerTypes, so the profile bytes depend on the
                // controller types passed in.
                var bytes = request.GetBytes(controllerTypes);

                // The reply buffer is the marshalled response size, while the request size came
                // from the size table. The two sides of this exchange are thus sized by different
                // means.
                byte[] response = await SendPipeRequst(bytes, (uint)Marshal.SizeOf<REWASD_ADD_PROFILE_RESPONSE>());

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_ADD_PROFILE_RESPONSE>(response);
                    // Validity is set before the status is examined, so a reply carrying an error
                    // status still returns IsResponseValid true, and callers must read
                    // Header.Status themselves.
                    rResponse.IsResponseValid = true;

                    // Any non-zero Status, or a zero Size, is logged. Only the remote-mapping
                    // status also reaches the user or the enable-remap flow.
                    if (rResponse.ServiceResponse.Header.Status != 0 || rResponse.ServiceResponse.Header.Size <= 0)
                    {
                        if (rResponse.ServiceResponse.Header.Status == (uint)REWASD_RESPONSE.REWASD_REMOTE_MAPPING_IS_UNAVAILABLE)
                        {
                            Tracer.TraceWrite("XBServiceCommunicator: AddProfile: Mapping is unavailable for remote users");

                            if (showGuiMessages)
                            {
                                // The message uses string 11144, the same text the queued dialog
                                // below carries. The immediate message and the dialog therefore
                                // show the same wording.
                                DTMessageBox.Show(DTLocalization.GetString(11144), MessageBoxButton.OK, MessageBoxImage.Error);
                            }

                            // When an enable-remap bundle is present, a single-button dialog is
                            // queued. DontReCallEnableRemap is set so the caller does not retry
                            // enabling the remap.
                            if (enableRemapBundle != null)
                            {
                                // A response created here is local to this method and does not
                                // reach the caller; only a response passed in carries the dialog
                                // back.
                                if (enableRemapResponse == null)
                                    enableRemapResponse = new EnableRemapResponse();

                                // The dialog gets one button, with its text from string 5004 and
                                // ButtonAction NoAction. It is added with true as the second
                                // argument to AddButton.
                                var dialogResult = new EnableRemapResponseDialog
                                {
                                    Message = DTLocalization.GetString(11144)
                                };
                                dialogResult.AddButton(new EnableRemapResponseButton
                                {
                                    Text = DTLocalization.GetString(5004),
                                    ButtonAction = EnableRemapButtonAction.NoAction,
                                }, true);
                                enableRemapResponse.AddDialog(dialogResult);
                                enableRemapResponse.DontReCallEnableRemap = true;
                            }
                        }
                        else
                        {
                            // Any other non-zero status, or a zero size with status 0, is traced
                            // with the status in decimal and nothing else is done. The caller
                            // still gets a valid wrapper.
                            Tracer.TraceWrite($"XBServiceCommunicator: AddProfile error {rResponse.ServiceResponse.Header.Status}");
                        }
                    }
                }
                return rResponse;
            }
        }

        /// <summary>
        /// Requests the service's profile index. GetProfilesList, GetExclusiveCaptureProfilesList
        /// and GetNintendoConsoleHoneypotProfilesList call this first, split its payload into
        /// fixed-size entries, and then fetch each listed profile with GetProfile.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_GET_PROFILE_INFO_RESPONSE>> GetProfileInfo()
        {
            await WaitForCommunicatorInited();
            var l = new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_GET_PROFILE_INFO_RESPONSE>(default);
                var request = REWASD_GET_PROFILE_INFO_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_GET_PROFILE_INFO_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_GET_PROFILE_INFO_COMMAND;
                var bytes = XBUtils.ObjectToByteArray(request);
                if (bytes == null)
                    return rResponse;

                // The buffer is the full response struct size, so the struct's layout bounds how
                // many Info entries can come back. The list methods check their computed count
                // against Info.Length before indexing.
                byte[] response = await SendPipeRequst(bytes, (uint)Marshal.SizeOf<REWASD_GET_PROFILE_INFO_RESPONSE>());

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_GET_PROFILE_INFO_RESPONSE>(response);
                    rResponse.IsResponseValid = true;
                }
                return rResponse;
            }
        }

        /// <summary>
        /// A profile id of 0 returns an invalid wrapper without contacting the service.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_GET_PROFILE_RESPONSE>> GetProfile(ushort serviceProfileId)
        {
            await WaitForCommunicatorInited();
            var l = new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_GET_PROFILE_RESPONSE>(default);
                // The id check runs after the lock is taken, so a call with id 0 still waits its
                // turn on the main pipe before it returns the invalid wrapper.
                if(serviceProfileId == 0)
                    return rResponse;

                var request = REWASD_GET_PROFILE_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_GET_PROFILE_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_GET_PROFILE_COMMAND;
                request.ProfileId = serviceProfileId;
                var bytes = XBUtils.ObjectToByteArray(request);
                if (bytes == null)
                    return rResponse;

                // The reply buffer uses the same size that AddProfile sends as its request size.
                // The reply is filled through FillWithBytes rather than plain marshalling.
                byte[] response = await SendPipeRequst(bytes, (uint)ServiceStructSizes.REWASD_GET_PROFILE_RESPONSE_SIZE);

                if (response != null && response.Length > 0)
                {
                    var temp_response = REWASD_GET_PROFILE_RESPONSE.CreateBlankInstance();
                    // The wrapper stores the value FillWithBytes returns, not temp_response
                    // itself. The blank instance is the object the reply bytes are parsed through.
                    rResponse.ServiceResponse = temp_response.FillWithBytes(response);
                    rResponse.IsResponseValid = true;
                }
                return rResponse;
            }
        }
        
        /// <summary>
        /// Uses the same DEL_PROFILES command as DeleteProfile and DeleteProfiles. The three differ
        /// only in the header size and in which id slots they fill, and that size decides how many
        /// bytes of the request are sent.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_DEL_PROFILES_RESPONSE>> DeleteAllProfiles()
        {
            await WaitForCommunicatorInited();
            var l = new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                Tracer.TraceWrite("XBServiceCommunicator: DeleteAllProfiles request");
                var rResponse = new ServiceResponseWrapper<REWASD_DEL_PROFILES_RESPONSE>(default);
                var request = REWASD_DEL_PROFILES_REQUEST.CreateBlankInstance();
                // The header size counts only the header, with no profile ids after it. Since the
                // serialized bytes are cut to this size, the request carries no ids at all.
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_REQUEST_HEADER>();
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_DEL_PROFILES_COMMAND;
                var bytes = XBUtils.ObjectToByteArray(request, (int)request.Header.Size);
                if (bytes == null)
                    return rResponse;

                byte[] response = await SendPipeRequst(bytes, (uint)Marshal.SizeOf<REWASD_DEL_PROFILES_RESPONSE>());

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_DEL_PROFILES_RESPONSE>(response);
                    rResponse.IsResponseValid = true;
                }
                return rResponse;
            }
        }

        /// <summary>
        /// Deletes one profile by its service id. An id of 0 returns an invalid wrapper before any
        /// trace or request, after the lock has been taken.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_DEL_PROFILES_RESPONSE>> DeleteProfile(ushort serviceProfileId)
        {
            await WaitForCommunicatorInited();
            var l = new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_DEL_PROFILES_RESPONSE>(default);
                if (serviceProfileId == 0)
                    return rResponse;
                // The id is traced in hex, so id 26 appears as ServiceProfileId 0x1A in the log.
                Tracer.TraceWrite($"XBServiceCommunicator: DeleteProfile request. ServiceProfileId 0x{serviceProfileId:X}");
                var request = REWASD_DEL_PROFILES_REQUEST.CreateBlankInstance();
                // A fixed 264-byte request size. Only ProfileId[0] is filled, so the other slots
                // stay at their blank values.
                request.Header.Size = 264;
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_DEL_PROFILES_COMMAND;
                request.ProfileId[0] = serviceProfileId;
                var bytes = XBUtils.ObjectToByteArray(request, (int)request.Header.Size);
                if (bytes == null)
                    return rResponse;

                byte[] response = await SendPipeRequst(bytes, (uint)Marshal.SizeOf<REWASD_DEL_PROFILES_RESPONSE>());

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_DEL_PROFILES_RESPONSE>(response);
                    rResponse.IsResponseValid = true;
                    // The success trace follows any non-empty reply, and Header.Status is not
                    // examined here. Callers read it from the wrapper to learn what the service
                    // reported.
                    Tracer.TraceWrite("XBServiceCommunicator: DeleteProfile success");
                }

                return rResponse;
            }
        }

        /// <summary>
        /// Returns without sending when every id is zero. Zero ids are skipped and the others are
        /// packed from index 0. Ids beyond the capacity of request.ProfileId are silently dropped,
        /// and the log lists only the ids actually sent.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_DEL_PROFILES_RESPONSE>> DeleteProfiles(ushort[] serviceProfileIDs)
        {
            await WaitForCommunicatorInited();
            var l = new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_DEL_PROFILES_RESPONSE>(default);
                // All is true for an empty array, so an empty or all-zero array returns an invalid
                // wrapper with no request and no trace.
                if (serviceProfileIDs.All(x => x == 0))
                    return rResponse;
                var request = REWASD_DEL_PROFILES_REQUEST.CreateBlankInstance();
                request.Header.Size = 264;
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_DEL_PROFILES_COMMAND;
                // ids gathers the sent ids in hex, each followed by a space. Input {0, 5, 31}
                // traces as "0x5 0x1F " with a trailing space, and the zero does not appear.
                string ids = "";
                int i = 0;
                foreach (var bid in serviceProfileIDs)
                {
                    // i counts only the slots actually written, so zeros leave no gaps. Input {0,
                    // 7, 0, 9} writes 7 to slot 0 and 9 to slot 1, and the remaining slots keep
                    // their blank values.
                    if (bid != 0 && i < request.ProfileId.Length)
                    {
                        request.ProfileId[i] = bid;
                        i++;
                        ids += $"0x{bid:X} ";
                    }
                }
                Tracer.TraceWrite($"XBServiceCommunicator: DeleteProfile request. ServiceProfileIDs {ids}");
                // Serialization is cut to the same 264 bytes that DeleteProfile sends, however
                // many ids were filled.
                var bytes = XBUtils.ObjectToByteArray(request, (int)request.Header.Size);
                if (bytes == null)
                    return rResponse;

                byte[] response = await SendPipeRequst(bytes, (uint)Marshal.SizeOf<REWASD_DEL_PROFILES_RESPONSE>());

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_DEL_PROFILES_RESPONSE>(response);
                    rResponse.IsResponseValid = true;
                    Tracer.TraceWrite("XBServiceCommunicator: DeleteProfile success");
                }
                return rResponse;
            }
        }

        /// <summary>
        /// Copies only Id, Type, Capture and State from the caller's struct into a fresh request.
        /// Any header values or other fields the caller set are not sent.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_SET_CONTROLLER_STATE_RESPONSE>> SetControllerState(REWASD_SET_CONTROLLER_STATE_REQUEST newRequest)
        {
            await WaitForCommunicatorInited();
            var l = new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_SET_CONTROLLER_STATE_RESPONSE>(default);
                // Requests with id 0 or the Unknown physical type are refused before any bytes are
                // built.
                if (newRequest.Id == 0 || newRequest.Type == ControllerTypeExtensions.ConvertEnumToPhysicalType(ControllerTypeEnum.Unknown))
                    return rResponse;
                var request = REWASD_SET_CONTROLLER_STATE_REQUEST.CreateBlankInstance();
                // A fixed 156 is written as the header size, the same number that every
                // SetEngineControllerState path in this class writes.
                request.Header.Size = 156u;
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_CONTROLLER_STATE_COMMAND;
                request.Id = newRequest.Id;
                request.Type = newRequest.Type;
                request.Capture = newRequest.Capture;
                request.State = newRequest.State;
                // Serialization is keyed by the controller type, so the state bytes depend on
                // Type.
                var bytes = request.GetBytes(newRequest.Type);

                // The reply is read into an 8-byte buffer, and the response struct is marshalled
                // from those bytes.
                byte[] response = await SendPipeRequst(bytes, 8u);

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_SET_CONTROLLER_STATE_RESPONSE>(response);
                    rResponse.IsResponseValid = true;
                }
                return rResponse;
            }
        }

        /// <summary>
        /// Uses the engine-controller pipe and lock, so these calls never wait behind general
        /// commands on the main pipe.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_ADD_ENGINE_CONTROLLER_RESPONSE>> AddEngineController(ulong id)
        {
            await WaitForEngineControllerCommunicatorInited();
            var l = new AsyncLock(_engineControllerCommunicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_ADD_ENGINE_CONTROLLER_RESPONSE>(default);
                // The id check runs after waiting for init and taking the lock, so even a refused
                // call queues on the engine-controller pipe.
                if (id == 0)
                    return rResponse;
                var request = REWASD_ADD_ENGINE_CONTROLLER_REQUEST.CreateBlankInstance();
                // The size table's 32 bytes: the whole struct is sent (header, Id, reserved bytes).
                request.Header.Size = (uint)ServiceStructSizes.REWASD_ADD_ENGINE_CONTROLLER_REQUEST_SIZE;
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_ADD_ENGINE_CONTROLLER_COMMAND;
                request.Id = id;
                var bytes = XBUtils.ObjectToByteArray(request);
                if (bytes == null)
                    return rResponse;

                // The reply length comes from the size table, not from Marshal.SizeOf, and the
                // request goes through the engine-controller pipe instead of the main one.
                byte[] response = await EngineControllerSendPipeRequst(bytes, ServiceStructSizes.REWASD_ADD_ENGINE_CONTROLLER_RESPONSE_SIZE);

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_ADD_ENGINE_CONTROLLER_RESPONSE>(response);
                    rResponse.IsResponseValid = true;
                }
                return rResponse;
            }
        }
        
        /// <summary>
        /// Only requests for the single type constant checked here are accepted. The caller's
        /// struct is modified in place: its header, Capture and trigger bits are overwritten.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_SET_CONTROLLER_STATE_RESPONSE>> SetEngineControllerState(REWASD_SET_CONTROLLER_STATE_REQUEST newRequest)
        {
            await WaitForEngineControllerCommunicatorInited();
            var l = new AsyncLock(_engineControllerCommunicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_SET_CONTROLLER_STATE_RESPONSE>(default);
                // Only one Type value is accepted. The two convenience overloads test the same
                // constant, and GetControllersList uses it to mark entries as peripheral gamepads.
                if (newRequest.Id == 0 || newRequest.Type != 268435455u)
                    return rResponse;
                newRequest.Header.Size = 156u;
                newRequest.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_CONTROLLER_STATE_COMMAND;
                newRequest.Capture = true;

                // A non-zero analog trigger also sets a digital bit in Buttons[0]. 67108864 is 1
                // << 26, the same bit 26 that PrepareGamepadStateBitArray sets for the left
                // trigger.
                if (newRequest.State.Gamepad.LeftTrigger > 0)
                {
                    newRequest.State.Gamepad.Buttons[0] |= 67108864ul;
                }

                // 134217728 is 1 << 27, the right-trigger bit, matching bit 27 in
                // PrepareGamepadStateBitArray.
                if (newRequest.State.Gamepad.RightTrigger > 0)
                {
                    newRequest.State.Gamepad.Buttons[0] |= 134217728ul;
                }

                // Serialization is keyed by Type, as in SetControllerState, and the trigger bits
                // set above are included in these bytes.
                var bytes = newRequest.GetBytes(newRequest.Type);

                // This uses the same 8-byte reply buffer as SetControllerState, but the request
                // goes over the engine-controller pipe.
                byte[] response = await EngineControllerSendPipeRequst(bytes, 8u);

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_SET_CONTROLLER_STATE_RESPONSE>(response);
                    rResponse.IsResponseValid = true;
                }
                return rResponse;
            }
        }

        /// <summary>
        /// This overload builds a full request from the state and forwards it. The id and type
        /// checks here repeat those inside the forwarded call.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_SET_CONTROLLER_STATE_RESPONSE>> SetEngineControllerState(ulong id, uint type, REWASD_CONTROLLER_STATE controllerState)
        {
            // These checks run before any wait or lock, so arguments the request overload would
            // refuse return at once, without waiting for init.
            var rResponse = new ServiceResponseWrapper<REWASD_SET_CONTROLLER_STATE_RESPONSE>(default);
            if (id == 0 || type != 268435455u)
                return rResponse;
            var request = REWASD_SET_CONTROLLER_STATE_REQUEST.CreateBlankInstance();
            request.Header.Size = 156u;
            request.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_CONTROLLER_STATE_COMMAND;
            request.Id = id;
            request.Type = type;
            request.Capture = true;
            // Only the Gamepad part of controllerState is copied; the rest of the request state
            // stays blank.
            request.State.Gamepad = controllerState.Gamepad;

            // The forwarded call waits for init, takes the engine-controller lock and adds the
            // trigger bits. This overload holds no lock of its own.
            var res = await SetEngineControllerState(request);
            return res;
        }

        /// <summary>
        /// Works like the overload above, except the caller supplies the Gamepad block directly
        /// instead of a whole controller state. Both build a blank request and forward it.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_SET_CONTROLLER_STATE_RESPONSE>> SetEngineControllerState(ulong id, uint type, REWASD_CONTROLLER_STATE_Gamepad gamepadState)
        {
            var rResponse = new ServiceResponseWrapper<REWASD_SET_CONTROLLER_STATE_RESPONSE>(default);
            if (id == 0 || type != 268435455u)
                return rResponse;
            var request = REWASD_SET_CONTROLLER_STATE_REQUEST.CreateBlankInstance();
            request.Header.Size = 156u;
            request.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_CONTROLLER_STATE_COMMAND;
            request.Id = id;
            request.Type = type;
            request.Capture = true;
            request.State.Gamepad = gamepadState;

            // Forwarding repeats the id and type checks inside the lock, after the wait for init.
            var res = await SetEngineControllerState(request);
            return res;
        }
        
        /// <summary>
        /// With isPoller set, the request goes through the poller pipe and lock, so frequent
        /// polling does not hold the main pipe.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_GET_CONTROLLER_STATE_RESPONSE>> GetControllerState(ulong id, uint type, bool isPoller = false)
        {
            if (isPoller)
            {
                // The wait matches the pipe chosen below, so a poller call goes on once the poller
                // flag is set.
                await WaitForPollerCommunicatorInited();
            }
            else
            {
                await WaitForCommunicatorInited();
            }
            // The lock and the pipe are chosen from the same flag. A poller request therefore
            // never holds the main semaphore, and a main request never holds the poller one.
            var l = isPoller ? new AsyncLock(_pollerCommunicatorSemaphore) : new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_GET_CONTROLLER_STATE_RESPONSE>(default);
                // These checks run after the lock is taken, so a refused call still queues behind
                // the pipe's current user before it returns.
                if (id == 0 || type == ControllerTypeExtensions.ConvertEnumToPhysicalType(ControllerTypeEnum.Unknown))
                    return rResponse;
                var request = REWASD_GET_CONTROLLER_STATE_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_GET_CONTROLLER_STATE_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_GET_CONTROLLER_STATE_COMMAND;
                request.Id = id;
                request.Type = type;
                var bytes = XBUtils.ObjectToByteArray(request);
                if (bytes == null)
                    return rResponse;

                // The reply buffer is the size table's 184 bytes (56 and the 128-byte state) and is
                // parsed through FillWithBytes.
                byte[] response = isPoller ? await PollerSendPipeRequst(bytes, ServiceStructSizes.REWASD_GET_CONTROLLER_STATE_RESPONSE_SIZE) : await SendPipeRequst(bytes, ServiceStructSizes.REWASD_GET_CONTROLLER_STATE_RESPONSE_SIZE);

                if (response != null && response.Length > 0)
                {
                    var temp_response = REWASD_GET_CONTROLLER_STATE_RESPONSE.CreateBlankInstance();
                    rResponse.ServiceResponse = temp_response.FillWithBytes(response);
                    rResponse.IsResponseValid = true;
                }

                return rResponse;
            }
        }

        /// <summary>
        /// Both motors get the same amplitude and the trigger motors are always 0. The types in the
        /// early return, plus id 0 and Unknown, are ignored without sending anything.
        /// </summary>
        private async Task SendControllerVibrationInternal(ulong id, uint type, byte amplitude, ushort profileId = 0)
        {
            await WaitForPollerCommunicatorInited();
            var l = new AsyncLock(_pollerCommunicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_SET_VIBRATION_RESPONSE>(default);
                // The four large constants are refused both here and in SendControllerVibration.
                // That method also refuses 100 and 101 before it ever calls this one.
                if (id == 0 || type == ControllerTypeExtensions.ConvertEnumToPhysicalType(ControllerTypeEnum.Unknown) || 
                    type == 2147483648u ||
                    type == 2147483649u ||
                    type == 2147483650u ||
                    type == 2147483651u)
                    return;
                var request = REWASD_SET_VIBRATION_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_SET_VIBRATION_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_VIBRATION_COMMAND;
                request.Id = id;
                request.Type = type;
                request.LeftMotor = amplitude;
                request.RightMotor = amplitude;
                request.LeftTriggerMotor = 0;
                request.RightTriggerMotor = 0;
                // profileId is sent with the request, and its default of 0 is what goes out when
                // the caller gives none.
                request.ProfileId = profileId;

                // For these two types only one motor is driven: 49 keeps the left motor, 50 keeps
                // the right.
                switch (type)
                {
                    case 49:
                        request.RightMotor = 0;
                        break;
                    case 50:
                        request.LeftMotor = 0;
                        break;
                }

                var bytes = XBUtils.ObjectToByteArray(request);
                if (bytes == null)
                    return;

                // Vibration travels on the poller pipe, so start and stop requests wait behind
                // polling reads and not behind general commands.
                byte[] response = await PollerSendPipeRequst(bytes, (uint)Marshal.SizeOf<REWASD_SET_VIBRATION_RESPONSE>());

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_SET_VIBRATION_RESPONSE>(response);
                    rResponse.IsResponseValid = true;
                }
            }
        }

        /// <summary>
        /// Starts a vibration of rumbleDuration ms and then stops it. Amplitude is clamped to 100
        /// and duration to 2550 ms, and a duration of 0 sends nothing. For example, amplitude 200
        /// with duration 5000 runs at 100 for 2550 ms.
        /// </summary>
        public async Task SendControllerVibration(ulong id, uint type, ushort rumbleDuration = 300, byte amplitude = 50, ushort profileId = 0)
        {
            if (id == 0 || type == ControllerTypeExtensions.ConvertEnumToPhysicalType(ControllerTypeEnum.Unknown) || 
                type == 2147483648u ||
                type == 2147483649u ||
                type == 2147483650u ||
                type == 2147483651u ||
                type == 100u ||
                type == 101u || 
                rumbleDuration == 0)
                return;

            // Amplitude is clamped before the thread starts, so the start request always carries
            // the clamped value. For example, amplitude 150 starts the motors at 100.
            if (amplitude > 100)
            {
                amplitude = 100;
            }

            // The clamp bounds how long the worker thread sleeps. A requested 3000 ms becomes 2550
            // ms.
            if (rumbleDuration > 2550)
            {
                rumbleDuration = 2550;
            }

            // The pause runs on a separate thread, so the calling thread is not blocked for the
            // rumble duration.
            Thread thread = new Thread(() =>
            {
                try
                {
                    // GetAwaiter().GetResult() blocks the worker thread until the start request
                    // has finished. The sleep below is therefore timed from the service's reply,
                    // not from the call.
                    SendControllerVibrationInternal(id, type, amplitude, profileId).GetAwaiter().GetResult();
                    // Thread.Sleep fits this dedicated thread. With the default 300 ms, the motors
                    // run for about 300 ms after the start reply before the stop request is sent.
                    System.Threading.Thread.Sleep(rumbleDuration);
                    // The second call, with amplitude 0, is what turns the motors off after the
                    // pause.
                    SendControllerVibrationInternal(id, type, 0, profileId).GetAwaiter().GetResult();
                }
                catch (Exception ex)
                {
                    // An exception from either send is traced and ends the thread. If the start
                    // request throws, the stop request is not sent.
                    Tracer.TraceException(ex, "SendControllerVibration");
                }
            });
            // The returned task completes once the thread has started, before the vibration has
            // begun or ended, so awaiting it does not wait for the rumble.
            thread.Start();
        }

        /// <summary>
        /// Only Sony types and the types in the list below are sent; any other type returns an
        /// invalid wrapper.
        /// </summary>
        private async Task<ServiceResponseWrapper<REWASD_SET_LED_RESPONSE>> SetLed(ulong id, uint type, byte red, byte green, byte blue, uint flags, byte userLeds, ushort profileId = 0)
        {
            await WaitForLEDCommunicatorInited();
            var l = new AsyncLock(_ledCommunicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_SET_LED_RESPONSE>(default);
                // ConvertPhysicalTypeToEnum gets Unknown as its first argument. The resulting enum
                // value is used only for the IsSony test below.
                var currentControllerType = ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, type);

                // The bracketed clause rejects a type only when IsSony is false and the type is
                // also missing from the numeric list, so passing either test is enough.
                if (id == 0 || type == ControllerTypeExtensions.ConvertEnumToPhysicalType(ControllerTypeEnum.Unknown) ||
                    (!currentControllerType.IsSony() && 
                    type != 48u &&
                    type != 49u &&
                    type != 50u &&
                    type != 140u &&
                    type != 4u &&
                    type != 2u &&
                    type != 5u &&
                    type != 81u &&
                    type != 82u &&
                    type != 83u &&
                    type != 51u &&
                    type != 52u &&
                    type != 53u &&
                    type != 54u &&
                    type != 55u &&
                    type != 56u &&
                    type != 57u))
                    return rResponse;
                var request = REWASD_SET_LED_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_SET_LED_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_LED_COMMAND;
                request.Id = id;
                request.Type = type;
                // Flags arrive already built from the public wrappers, which decide whether RGB,
                // USER_LEDS, DEFAULT or the option flags are set.
                request.Flags = flags;
                request.Red = red;
                request.Green = green;
                request.Blue = blue;
                // The RGB path passes userLeds 0 and the user-LED path passes zero colour bytes,
                // so each path leaves the other path's fields at 0.
                request.UserLeds = userLeds;
                request.ProfileId = profileId;
                var bytes = XBUtils.ObjectToByteArray(request);
                if (bytes == null)
                    return rResponse;

                // The LED semaphore admits up to ten holders, so this send can be in flight beside
                // other LED or trigger requests on the same client.
                byte[] response = await LEDSendPipeRequst(bytes, (uint)Marshal.SizeOf<REWASD_SET_LED_RESPONSE>());

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_SET_LED_RESPONSE>(response);
                    rResponse.IsResponseValid = true;
                }

                return rResponse;
            }
        }

        /// <summary>
        /// Returns only whether a non-empty reply arrived. The service's Status in that reply is
        /// not examined here.
        /// </summary>
        public async Task<bool> SetGamepadRGBLed(ulong id, uint type, byte red, byte green, byte blue, ushort profileId = 0, uint flag = 0, bool flagOverride = false)
        {
            // Without override, the RGB flag is always set and any non-NONE extra flag is OR-ed
            // onto it. With override, flag is used exactly as given, with no RGB flag added.
            uint flags = (uint)(flagOverride ? (REWASD_SET_LED_FLAG)flag : REWASD_SET_LED_FLAG.REWASD_SET_LED_FLAG_RGB);
            // For example, without override, flag PULSATION gives RGB | PULSATION and flag NONE
            // leaves RGB alone. With override, flag 0 sends flags 0.
            if (!flagOverride && flag != (uint)REWASD_SET_LED_FLAG.REWASD_SET_LED_FLAG_NONE)
            {
                flags |= flag;
            }
            var res = await SetLed(id, type, red, green, blue, flags, 0, profileId);
            return res.IsResponseValid;
        }

        /// <summary>
        /// The colour bytes are still sent alongside the DEFAULT flag, and profileId goes out as 0.
        /// </summary>
        public async Task<bool> SetGamepadRGBLedDefault(ulong id, uint type, byte red, byte green, byte blue)
        {
            // Sends the DEFAULT flag alone, in place of RGB.
            return await SetGamepadRGBLed(id, type, red, green, blue, 0, (uint)REWASD_SET_LED_FLAG.REWASD_SET_LED_FLAG_DEFAULT, true);
        }

        /// <summary>
        /// Accepts only the types listed below. With override, flag replaces the USER_LEDS flag
        /// instead of being added to it.
        /// </summary>
        public async Task<bool> SetGamepadUserLed(ulong id, uint type, byte userLeds, ushort profileId = 0, uint flag = 0, bool flagOverride = false)
        {
            // && binds tighter than ||, so this reads as id 0, or Unknown, or a type matching none
            // of the listed values. For example, type 140 passes and type 2 is refused.
            if (id == 0 || type == ControllerTypeExtensions.ConvertEnumToPhysicalType(ControllerTypeEnum.Unknown) || type != 140u &&
                type != 20u && type != 21u &&
                type != 48u && type != 49u &&
                type != 50u &&
                type != 1u &&
                type != 25u &&
                type != 26u &&
                type != 51u &&
                type != 52u &&
                type != 53u &&
                type != 54u &&
                type != 55u &&
                type != 56u &&
                type != 57u)
                return false;
            // The flag rules are the same as in SetGamepadRGBLed, with USER_LEDS in place of RGB.
            uint flags = (uint)(flagOverride ? (REWASD_SET_LED_FLAG)flag : REWASD_SET_LED_FLAG.REWASD_SET_LED_FLAG_USER_LEDS);
            if (!flagOverride && flag != (uint)REWASD_SET_LED_FLAG.REWASD_SET_LED_FLAG_NONE)
            {
                flags |= flag;
            }
            // The type must also pass SetLed's own filter. Listed types such as 1, 20, 21, 25 and
            // 26 are not in SetLed's numeric list, so they are sent only when IsSony is true for
            // them.
            var res = await SetLed(id, type, 0, 0, 0, flags, userLeds, profileId);
            return res.IsResponseValid;
        }

        /// <summary>
        /// Only types 25 and 26 are accepted. The OPTIONS flag, plus PULSATION when asked for, goes
        /// through the user-LED path with userLeds 0 and override on.
        /// </summary>
        public async Task<bool> SetDualSenseMicLedOptions(ulong id, uint type, bool pulsation = false)
        {
            if (type != 25u && type != 26u)
                return false;
            
            uint flags = (uint)REWASD_SET_LED_FLAG.REWASD_SET_LED_FLAG_OPTIONS;
            
            if (pulsation)
            {
                flags |= (uint)REWASD_SET_LED_FLAG.REWASD_SET_LED_FLAG_PULSATION;
            }
            
            // profileId takes its default of 0 and userLeds is 0, so the request carries only the
            // option flags on the user-LED path.
            return await SetGamepadUserLed(id, type, 0, flag: flags,flagOverride: true);
        }

        public async Task<bool> SetGamepadUserLedDefault(ulong id, uint type, byte userLeds)
        {
            // Sends the DEFAULT flag alone with override on. Unlike SetDualSenseMicLedOptions, it
            // still passes the caller's userLeds value.
            return await SetGamepadUserLed(id, type, userLeds, 0, (uint)REWASD_SET_LED_FLAG.REWASD_SET_LED_FLAG_DEFAULT, true);
        }

        /// <summary>
        /// Only DualSense types are accepted, and at least one trigger must be requested.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_SET_ADAPTIVE_TRIGGERS_RESPONSE>> SetAdaptiveTrigger(ulong id, uint type, bool leftTrigger = false, bool rightTrigger = false, 
            byte[] leftAdaptiveTriggerData = null, byte[] rightAdaptiveTriggerData = null, ushort profileId = 0)
        {
            await WaitForLEDCommunicatorInited();
            var l = new AsyncLock(_ledCommunicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_SET_ADAPTIVE_TRIGGERS_RESPONSE>(default);
                var currentControllerType = ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, type);
                // ConvertPhysicalTypeToEnum gets Unknown as its first argument, and only types
                // whose enum passes IsSonyDualSense go on.
                if (id == 0 || type == ControllerTypeExtensions.ConvertEnumToPhysicalType(ControllerTypeEnum.Unknown) || !currentControllerType.IsSonyDualSense())
                    return rResponse;
                // Asking for neither trigger returns before any request is built, after the lock
                // has been taken.
                if(!leftTrigger && !rightTrigger)
                    return rResponse;

                var request = REWASD_SET_ADAPTIVE_TRIGGERS_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_SET_ADAPTIVE_TRIGGERS_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_ADAPTIVE_TRIGGERS_COMMAND;
                request.Id = id;
                request.Type = type;
                request.ProfileId = profileId;

                // Trigger data is copied only when its length exactly matches the request array;
                // otherwise that side's flag stays clear. If both sides fail the check, the
                // request still goes out with Flags 0.
                if (leftTrigger && leftAdaptiveTriggerData?.Length == request.LeftAdaptiveTriggerData.Length)
                {
                    // Bit 1 marks the left trigger data as present, and bit 2 below marks the
                    // right.
                    request.Flags |= (uint)1; 
                    // The copy writes one byte per element. The equal-length check above keeps
                    // index inside LeftAdaptiveTriggerData, so an array of the wrong length is
                    // skipped entirely, never copied in part.
                    uint index = 0;
                    foreach (var d in leftAdaptiveTriggerData)
                    {
                        request.LeftAdaptiveTriggerData[index] = d;
                        index++;
                    }
                }

                // The right side follows the same rule. A null array gives a null Length, which
                // never equals the request length, so the right flag stays clear.
                if (rightTrigger && rightAdaptiveTriggerData?.Length == request.RightAdaptiveTriggerData.Length)
                {
                    request.Flags |= (uint)2; 
                    uint index = 0;
                    foreach (var d in rightAdaptiveTriggerData)
                    {
                        request.RightAdaptiveTriggerData[index] = d;
                        index++;
                    }
                }
                
                var bytes = XBUtils.ObjectToByteArray(request);
                if (bytes == null)
                    return rResponse;

                // The reply buffer is sized from the LED response struct but parsed as the
                // adaptive-trigger response.
                byte[] response = await LEDSendPipeRequst(bytes, (uint)Marshal.SizeOf<REWASD_SET_LED_RESPONSE>());

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_SET_ADAPTIVE_TRIGGERS_RESPONSE>(response);
                    rResponse.IsResponseValid = true;
                }

                return rResponse;
            }
        }

        /// <summary>
        /// isPoller chooses the pipe and lock the same way as in GetControllerState.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_GET_PROFILE_STATE_RESPONSE>> GetProfileState(ushort serviceProfileId, bool isPoller = false)
        {
            if (isPoller)
            {
                await WaitForPollerCommunicatorInited();
            }
            else
            {
                await WaitForCommunicatorInited();
            }
            var l = isPoller ? new AsyncLock(_pollerCommunicatorSemaphore) : new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_GET_PROFILE_STATE_RESPONSE>(default);
                // The id check runs after the lock, so even id 0 waits for the chosen pipe before
                // it returns.
                if (serviceProfileId == 0)
                    return rResponse;
                var request = REWASD_GET_PROFILE_STATE_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_GET_PROFILE_STATE_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_GET_PROFILE_STATE_COMMAND;
                request.ProfileId = serviceProfileId;
                var bytes = XBUtils.ObjectToByteArray(request);
                if (bytes == null)
                    return rResponse;

                // The reply buffer is the size table's 75792 bytes and is parsed through
                // FillWithBytes.
                byte[] response = isPoller ? await PollerSendPipeRequst(bytes, ServiceStructSizes.REWASD_GET_PROFILE_STATE_RESPONSE_SIZE) : await SendPipeRequst(bytes, ServiceStructSizes.REWASD_GET_PROFILE_STATE_RESPONSE_SIZE);

                if (response != null && response.Length > 0)
                {
                    var temp_response = REWASD_GET_PROFILE_STATE_RESPONSE.CreateBlankInstance();
                    rResponse.ServiceResponse = temp_response.FillWithBytes(response);
                    rResponse.IsResponseValid = true;
                }
                return rResponse;
            }
        }

        /// <summary>
        /// Accepts 1 to 127 entries; null, empty, or 128 and more return an invalid wrapper. An
        /// entry that is enabled but has ProfileId 0 rejects the whole batch.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_SET_PROFILE_STATE_RESPONSE>> SetProfileState(REWASD_SET_PROFILE_INFO[] info, bool setProfileVariables = false)
        {
            await WaitForCommunicatorInited();
            var l = new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_SET_PROFILE_STATE_RESPONSE>(default);
                // For example, 127 entries are sent, while 128 return an invalid wrapper without
                // sending. Null or empty input is refused before the loop.
                if (info == null || info.Length == 0 || info.Length >= 128)
                    return rResponse;
                // IsEnabledFlag is tested on the caller's entries, so an entry with ProfileId 0 is
                // allowed only when it is not enabled.
                if(info.Any(x => x.ProfileId == 0 && x.IsEnabledFlag()))
                    return rResponse;

                var request = REWASD_SET_PROFILE_STATE_REQUEST.CreateBlankInstance();
                // The size is 8 header bytes plus 2664 bytes per entry. For 3 entries that is 8 +
                // 7992 = 8000.
                request.Header.Size = (uint)(sizeof(uint) * 2 + 2664 * info.Length);
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_PROFILE_STATE_COMMAND;
                int i = 0;
                foreach (var profileInfo in info)
                {
                    // Only ProfileId and the flags derived below are copied into the blank entry,
                    // so caller flag bits outside the tested set are not carried over.
                    request.Info[i].ProfileId = profileInfo.ProfileId;
                    if (profileInfo.IsEnabledFlag())
                    {
                        request.Info[i].Flags |= (uint)REWASD_SET_PROFILE_INFO_FLAG.REWASD_SET_PROFILE_INFO_FLAG_ENABLE;
                    }
                    if (profileInfo.IsDebugMacroFlag())
                    {
                        request.Info[i].Flags |= (uint)REWASD_SET_PROFILE_INFO_FLAG.REWASD_SET_PROFILE_INFO_FLAG_DEBUG_MACRO_COMMANDS;
                        // Each STEP flag is copied only together with its parent debug flag. A
                        // STEP bit without the parent is dropped.
                        if (Convert.ToBoolean(profileInfo.Flags & (uint)REWASD_SET_PROFILE_INFO_FLAG.REWASD_SET_PROFILE_INFO_FLAG_DEBUG_MACRO_COMMANDS_STEP))
                        {
                            request.Info[i].Flags |= (uint)REWASD_SET_PROFILE_INFO_FLAG.REWASD_SET_PROFILE_INFO_FLAG_DEBUG_MACRO_COMMANDS_STEP;
                        }
                    }
                    if (profileInfo.IsDebugMaskFlag())
                    {
                        request.Info[i].Flags |= (uint)REWASD_SET_PROFILE_INFO_FLAG.REWASD_SET_PROFILE_INFO_FLAG_DEBUG_MASK_PROCESSING;
                        if (Convert.ToBoolean(profileInfo.Flags & (uint)REWASD_SET_PROFILE_INFO_FLAG.REWASD_SET_PROFILE_INFO_FLAG_DEBUG_MASK_PROCESSING_STEP))
                        {
                            request.Info[i].Flags |= (uint)REWASD_SET_PROFILE_INFO_FLAG.REWASD_SET_PROFILE_INFO_FLAG_DEBUG_MASK_PROCESSING_STEP;
                        }
                    }
                    if (profileInfo.IsConnectionStateFlag())
                    {
                        request.Info[i].Flags |= (uint)REWASD_SET_PROFILE_INFO_FLAG.REWASD_SET_PROFILE_INFO_FLAG_CONNECTION_STATE;
                        // LOST is likewise copied only when the connection-state flag is set.
                        if (Convert.ToBoolean(profileInfo.Flags & (uint)REWASD_SET_PROFILE_INFO_FLAG.REWASD_SET_PROFILE_INFO_FLAG_CONNECTION_STATE_LOST))
                        {
                            request.Info[i].Flags |= (uint)REWASD_SET_PROFILE_INFO_FLAG.REWASD_SET_PROFILE_INFO_FLAG_CONNECTION_STATE_LOST;
                        }
                    }
                    // The outer test only gates the byte copy below. Each inner test sets its own
                    // flag, and the index is copied only together with the first of them.
                    if (profileInfo.IsCopyAmiiboFlag() || profileInfo.IsLoadAmiiboFlag())
                    {
                        if (profileInfo.IsCopyAmiiboFlag())
                        {
                            request.Info[i].Flags |= (uint)REWASD_SET_PROFILE_INFO_FLAG.REWASD_SET_PROFILE_INFO_FLAG_AMIIBO;
                            request.Info[i].AmiiboIndex = profileInfo.AmiiboIndex;
                        }

                        if (profileInfo.IsLoadAmiiboFlag()) 
                        {
                            request.Info[i].Flags |= (uint)REWASD_SET_PROFILE_INFO_FLAG.REWASD_SET_PROFILE_INFO_FLAG_AMIIBO_STORE_IN_DEVICE_ENABLE;
                        }

                        // Amiibo bytes are copied only when they are non-empty and fit the request
                        // array. Larger data is dropped without a trace.
                        if (profileInfo.Amiibo.Length > 0 && profileInfo.Amiibo.Length <= request.Info[i].Amiibo.Length)
                        {
                            Buffer.BlockCopy(profileInfo.Amiibo, 0, request.Info[i].Amiibo, 0, profileInfo.Amiibo.Length);
                        }
                    }
                    // Variables are copied only when requested; otherwise the request keeps its
                    // blank variable arrays.
                    if (setProfileVariables)
                    {
                        // j runs to the source lengths, so a source array must be no longer than
                        // the matching request array. SetProfileActiveState sends variables only
                        // when the lengths match exactly.
                        for (int j = 0; j < profileInfo.ProfileVariablesMask.Length; j++)
                        {
                            request.Info[i].ProfileVariablesMask[j] = profileInfo.ProfileVariablesMask[j];
                        }
                        for (int j = 0; j < profileInfo.ProfileVariables.Length; j++)
                        {
                            request.Info[i].ProfileVariables[j] = profileInfo.ProfileVariables[j];
                        }
                    }
                    i++;
                    if (i >= 128)
                        break;
                }
                var bytesTemp = XBUtils.ObjectToByteArray(request);
                // The serialized struct holds room for every entry, so it is cut down to
                // Header.Size to send only the entries in use.
                var bytes = bytesTemp.Take((int)request.Header.Size).ToArray();

                // The request was cut to Header.Size above, but the reply buffer is the full
                // response struct.
                byte[] response = await SendPipeRequst(bytes, (uint)Marshal.SizeOf<REWASD_SET_PROFILE_STATE_RESPONSE>());

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_SET_PROFILE_STATE_RESPONSE>(response);
                    rResponse.IsResponseValid = true;
                }
                return rResponse;
            }
        }

        /// <summary>
        /// Both arrays must be non-null and of equal length. Returns true only when the reply has
        /// Status 0 and a non-zero Size.
        /// </summary>
        public async Task<bool> SetProfilesActiveState(ushort[] serviceProfileId, bool[] status,
            bool showGuiMessages = false, EnableRemapBundle enableRemapBundle = null, EnableRemapResponse enableRemapResponse = null)
        {
            if (serviceProfileId ==  null || status == null)
            {
                return false;
            }

            if (status.Length != serviceProfileId.Length)
            {
                return false;
            }

            bool result = false;
            var count = serviceProfileId.Length;
            // Two empty arrays pass the checks above and produce an empty list, which
            // SetProfileState refuses, so the result is false.
            var profileInfoList = new REWASD_SET_PROFILE_INFO[count];
            for (int i = 0; i < count; i++)
            {
                profileInfoList[i] = REWASD_SET_PROFILE_INFO.CreateBlankInstance();
                // An id of 0 with status true makes SetProfileState refuse the whole batch, so one
                // such entry fails every profile in the call.
                profileInfoList[i].ProfileId = serviceProfileId[i];

                // status true sets the ENABLE flag. A false entry is sent with no flags, which
                // disables that profile.
                if (status[i] == true)
                {
                    profileInfoList[i].Flags |= (uint)REWASD_SET_PROFILE_INFO_FLAG.REWASD_SET_PROFILE_INFO_FLAG_ENABLE;
                }

                // Only enable requests are logged, even though the message text allows for
                // Disable.
                if (status[i] == true)
                {
                    Tracer.TraceWrite($"XBServiceCommunicator: SetProfilesActiveState request. " +
                                      (status[i] == true ? "Enable" : "Disable") + $" ServiceProfileId 0x{serviceProfileId[i]:X}");
                }
            }

            // setProfileVariables is left at false, so this path never sends profile variables.
            ServiceResponseWrapper<REWASD_SET_PROFILE_STATE_RESPONSE> response =
                await SetProfileState(profileInfoList);

            if (response.IsResponseValid)
            {
                // A valid wrapper with a non-zero status or a zero size gives false, and only the
                // remote-mapping status gets any further handling.
                if (response.ServiceResponse.Header.Status == 0 && response.ServiceResponse.Header.Size > 0)
                {
                    result = true;
                }
                else
                {
                    // The remote-mapping handling mirrors AddProfile's. It shows an optional
                    // message box and, when a bundle is passed, queues a one-button dialog with
                    // DontReCallEnableRemap set.
                    if (response.ServiceResponse.Header.Status == (uint)REWASD_RESPONSE.REWASD_REMOTE_MAPPING_IS_UNAVAILABLE)
                    {
                        if (showGuiMessages)
                        {
                            DTMessageBox.Show(DTLocalization.GetString(11144), MessageBoxButton.OK, MessageBoxImage.Error);
                        }

                        if (enableRemapBundle != null)
                        {
                            if (enableRemapResponse == null)
                                enableRemapResponse = new EnableRemapResponse();

                            var dialogResult = new EnableRemapResponseDialog
                            {
                                Message = DTLocalization.GetString(11144)
                            };
                            dialogResult.AddButton(new EnableRemapResponseButton
                            {
                                Text = DTLocalization.GetString(5004),
                                ButtonAction = EnableRemapButtonAction.NoAction,
                            }, true);
                            enableRemapResponse.AddDialog(dialogResult);
                            enableRemapResponse.DontReCallEnableRemap = true;
                        }
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// A profile id of 0 returns false without sending. Unlike SetProfilesActiveState, the
        /// remote-mapping message is always shown here.
        /// </summary>
        public async Task<bool> SetProfileActiveState(ushort serviceProfileId, bool enabled = true, bool debugMacroCommands = false,
            bool debugMaskProcessing = false, bool setProfileVariables = false, byte[] profileVariablesMask = null, long[] profileVariables = null)
        {
            if (serviceProfileId == 0)
            {
                return false;
            }
            
            // The trace is written before SetProfileState checks the entry, so a request that it
            // refuses is still logged.
            Tracer.TraceWrite($"XBServiceCommunicator: SetProfileActiveState request. " + (enabled ? "Enable" : "Disable") + $" ServiceProfileId 0x{serviceProfileId:X}");
            bool result = false;
            var profileInfo = REWASD_SET_PROFILE_INFO.CreateBlankInstance();
            profileInfo.ProfileId = serviceProfileId;
            if (enabled)
            {
                profileInfo.Flags |= (uint)REWASD_SET_PROFILE_INFO_FLAG.REWASD_SET_PROFILE_INFO_FLAG_ENABLE;
            }

            // Variables are sent only when both arrays are non-null and exactly match the lengths
            // of the info arrays; otherwise setProfileVariables is quietly turned off.
            if (setProfileVariables )
            {
                if (profileVariablesMask == null || profileVariables == null)
                {
                    setProfileVariables = false;
                }

                if (setProfileVariables)
                {
                    // The lengths must match exactly. Shorter or longer arrays turn variable
                    // sending off instead of copying part of them.
                    if (profileVariablesMask.Length == profileInfo.ProfileVariablesMask.Length && profileVariables.Length == profileInfo.ProfileVariables.Length)
                    {
                        for (int i = 0; i < profileVariablesMask.Length; i++)
                        {
                            profileInfo.ProfileVariablesMask[i] = profileVariablesMask[i];
                        }

                        for (int i = 0; i < profileVariables.Length; i++)
                        {
                            profileInfo.ProfileVariables[i] = profileVariables[i];
                        }
                    }
                    else
                    {
                        setProfileVariables = false;
                    }
                }
            }

            var profileInfoList = new[] {profileInfo};
            // At this point setProfileVariables is true only when both arrays passed the checks,
            // and only then does SetProfileState copy them.
            var response = await SetProfileState(profileInfoList, setProfileVariables);
            if (response.IsResponseValid)
            {
                if (response.ServiceResponse.Header.Status == 0 && response.ServiceResponse.Header.Size > 0)
                {
                    result = true;
                }
                else
                {
                    if (response.ServiceResponse.Header.Status == (uint)REWASD_RESPONSE.REWASD_REMOTE_MAPPING_IS_UNAVAILABLE)
                    {
                        DTMessageBox.Show(DTLocalization.GetString(11144), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Each group of optional fields is copied only when its flag is set. Flags themselves are
        /// copied unchanged, so action-only flags such as power-down still reach the service.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_SET_CONTROLLER_OPTIONS_RESPONSE>> SetControllerOptions(REWASD_SET_CONTROLLER_OPTIONS_REQUEST newRequest)
        {
            await WaitForCommunicatorInited();
            var l = new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_SET_CONTROLLER_OPTIONS_RESPONSE>(default);
                if (newRequest.Id == 0 || newRequest.Type == ControllerTypeExtensions.ConvertEnumToPhysicalType(ControllerTypeEnum.Unknown))
                    return rResponse;
                var request = REWASD_SET_CONTROLLER_OPTIONS_REQUEST.CreateBlankInstance();
                // The full struct size is sent even when only Flags matter, so option groups whose
                // flag is clear go out with their blank values.
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_SET_CONTROLLER_OPTIONS_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_CONTROLLER_OPTIONS_COMMAND;
                request.Id = newRequest.Id;
                request.Type = newRequest.Type;
                request.Flags = newRequest.Flags;
                // Convert.ToBoolean on the masked value is true for any non-zero result. Each
                // group is therefore copied when its bit is set, whatever other flags come with
                // it.
                if (Convert.ToBoolean(newRequest.Flags & (uint)REWASD_SET_CONTROLLER_OPTIONS_FLAG.REWASD_SET_CONTROLLER_OPTIONS_FLAG_UPDATE_LOCAL_MASTER_ADDR))
                {
                    request.MasterBthAddr = newRequest.MasterBthAddr;
                }
                if (Convert.ToBoolean(newRequest.Flags & (uint)REWASD_SET_CONTROLLER_OPTIONS_FLAG.REWASD_SET_CONTROLLER_OPTIONS_FLAG_UPDATE_GYRO_CALIBRATION_DELTA))
                {
                    request.GyroXCalibrationDelta = newRequest.GyroXCalibrationDelta;
                    request.GyroYCalibrationDelta = newRequest.GyroYCalibrationDelta;
                    request.GyroZCalibrationDelta = newRequest.GyroZCalibrationDelta;
                }
                if (Convert.ToBoolean(newRequest.Flags & (uint)REWASD_SET_CONTROLLER_OPTIONS_FLAG.REWASD_SET_CONTROLLER_OPTIONS_FLAG_EDIT_NINTENDO_FREQUENCY))
                {
                    request.NintendoSwitchLowerFrequency = newRequest.NintendoSwitchLowerFrequency;
                    request.NintendoSwitchUpperFrequency = newRequest.NintendoSwitchUpperFrequency;
                }
                var bytes = XBUtils.ObjectToByteArray(request);
                if (bytes == null)
                    return rResponse;

                byte[] response = await SendPipeRequst(bytes, (uint)Marshal.SizeOf<REWASD_SET_CONTROLLER_OPTIONS_RESPONSE>());

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_SET_CONTROLLER_OPTIONS_RESPONSE>(response);
                    rResponse.IsResponseValid = true;
                }
                return rResponse;
            }
        }

        /// <summary>
        /// The helpers below build an options request for one flag and go through
        /// SetControllerOptions, so they take the main pipe lock.
        /// </summary>
        public async Task<bool> ControllerDisableBluetoothPowerManagement(ulong id, uint type)
        {
            // Only id 0 and Unknown are refused here, while most helpers below also require the
            // converted type to pass a category check such as IsGamepad.
            if (id == 0 || type == ControllerTypeExtensions.ConvertEnumToPhysicalType(ControllerTypeEnum.Unknown))
                return false;

            var request = REWASD_SET_CONTROLLER_OPTIONS_REQUEST.CreateBlankInstance();
            // The header set here is not what gets sent. SetControllerOptions builds a fresh
            // request and copies only Id, Type, Flags and the flagged option groups.
            request.Header.Size = (uint)Marshal.SizeOf<REWASD_SET_CONTROLLER_OPTIONS_REQUEST>();
            request.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_CONTROLLER_OPTIONS_COMMAND;
            request.Id = id;
            request.Type = type;
            request.Flags |= (uint)REWASD_SET_CONTROLLER_OPTIONS_FLAG.REWASD_SET_CONTROLLER_OPTIONS_FLAG_DISABLE_BLUETOOTH_POWER_MANAGEMENT;

            var response = await SetControllerOptions(request);
            // Returns true for any non-empty reply, whatever its Status. The other helpers below
            // return the same way.
            return response.IsResponseValid;
        }

        public async Task<bool> ControllerPowerDown(ulong id, uint type)
        {
            // The type is converted to the enum and must pass IsGamepad, and a type that fails
            // returns false without any request.
            if (id == 0 || !ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, type).IsGamepad())
                return false;

            var request = REWASD_SET_CONTROLLER_OPTIONS_REQUEST.CreateBlankInstance();
            request.Header.Size = (uint)Marshal.SizeOf<REWASD_SET_CONTROLLER_OPTIONS_REQUEST>();
            request.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_CONTROLLER_OPTIONS_COMMAND;
            request.Id = id;
            request.Type = type;
            request.Flags |= (uint)REWASD_SET_CONTROLLER_OPTIONS_FLAG.REWASD_SET_CONTROLLER_OPTIONS_FLAG_POWER_DOWN_CONTROLLER;

            var response = await SetControllerOptions(request);
            return response.IsResponseValid;
        }

        public async Task<bool> ControllerKeyboardMouseInput(ulong id, uint type)
        {
            // The type is refused only when IsKeyboardStandart and IsMouse are both false, so
            // either category is enough. The enum is converted separately for each test.
            if (id == 0 || (!ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, type).IsKeyboardStandart() && !ControllerTypeExtensions.
                ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, type).IsMouse()))
                return false;

            var request = REWASD_SET_CONTROLLER_OPTIONS_REQUEST.CreateBlankInstance();
            request.Header.Size = (uint)Marshal.SizeOf<REWASD_SET_CONTROLLER_OPTIONS_REQUEST>();
            request.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_CONTROLLER_OPTIONS_COMMAND;
            request.Id = id;
            request.Type = type;
            request.Flags |= (uint)REWASD_SET_CONTROLLER_OPTIONS_FLAG.REWASD_SET_CONTROLLER_OPTIONS_FLAG_REQUEST_KEYBOARD_MOUSE_INPUT;

            var response = await SetControllerOptions(request);
            return response.IsResponseValid;
        }

        public async Task<bool> ControllerChangeMasterAddress(ulong id, uint type, ulong masterBthAddr)
        {
            if (id == 0 || !ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, type).IsGamepad())
                return false;

            var request = REWASD_SET_CONTROLLER_OPTIONS_REQUEST.CreateBlankInstance();
            request.Header.Size = (uint)Marshal.SizeOf<REWASD_SET_CONTROLLER_OPTIONS_REQUEST>();
            request.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_CONTROLLER_OPTIONS_COMMAND;
            request.Id = id;
            request.Type = type;
            // This flag is what makes SetControllerOptions copy MasterBthAddr. Without it the
            // address field would be sent with its blank value.
            request.Flags |= (uint)REWASD_SET_CONTROLLER_OPTIONS_FLAG.REWASD_SET_CONTROLLER_OPTIONS_FLAG_UPDATE_LOCAL_MASTER_ADDR;
            request.MasterBthAddr = masterBthAddr;

            // Logs the low six bytes of the address from most to least significant. For example,
            // 0x001A7DDA7113 prints as 0x00:0x1A:0x7D:0xDA:0x71:0x13.
            Tracer.TraceWrite($"ControllerChangeMasterAddress: Pairing controller Id 0x{id:X} (type 0x{type:X}) to local radio " +
                              "0x" + ((byte)(masterBthAddr >> 40)).ToString("X2") + ":" +
                              "0x" + ((byte)(masterBthAddr >> 32)).ToString("X2") + ":" +
                              "0x" + ((byte)(masterBthAddr >> 24)).ToString("X2") + ":" +
                              "0x" + ((byte)(masterBthAddr >> 16)).ToString("X2") + ":" +
                              "0x" + ((byte)(masterBthAddr >> 8)).ToString("X2") + ":" +
                              "0x" + ((byte)(masterBthAddr >> 0)).ToString("X2"));

            var response = await SetControllerOptions(request);
            return response.IsResponseValid;
        }
        
        public async Task<bool> ControllerStartManualSoftwareGyroReCalibration(ulong id, uint type)
        {
            if (id == 0 || !ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, type).IsGamepad())
                return false;
            
            var request = REWASD_SET_CONTROLLER_OPTIONS_REQUEST.CreateBlankInstance();
            request.Header.Size = (uint)Marshal.SizeOf<REWASD_SET_CONTROLLER_OPTIONS_REQUEST>();
            request.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_CONTROLLER_OPTIONS_COMMAND;
            request.Id = id;
            request.Type = type;
            request.Flags |= (uint)REWASD_SET_CONTROLLER_OPTIONS_FLAG.REWASD_SET_CONTROLLER_OPTIONS_FLAG_UPDATE_GYRO_CALIBRATION_DELTA;
            // Sets the delta-update flag next to the calibrate flag, with deltas left at 0. Since
            // SetControllerOptions copies deltas only under that flag, zero deltas are sent.
            request.Flags |= (uint)REWASD_SET_CONTROLLER_OPTIONS_FLAG.REWASD_SET_CONTROLLER_OPTIONS_FLAG_PERFORM_GYRO_CALIBRATION;

            var response = await SetControllerOptions(request);
            return response.IsResponseValid;
        }

        public async Task<bool> ControllerStartManualHardwareGyroReCalibration(ulong id, uint type)
        {
            // Hardware recalibration is limited to Steam types.
            if (id == 0 || !ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, type).IsSteam())
                return false;

            var request = REWASD_SET_CONTROLLER_OPTIONS_REQUEST.CreateBlankInstance();
            request.Header.Size = (uint)Marshal.SizeOf<REWASD_SET_CONTROLLER_OPTIONS_REQUEST>();
            request.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_CONTROLLER_OPTIONS_COMMAND;
            request.Id = id;
            request.Type = type;
            // As in the software path, the delta-update flag is set next to the calibrate flag
            // with the deltas left at 0, so zero deltas are copied and sent.
            request.Flags |= (uint)REWASD_SET_CONTROLLER_OPTIONS_FLAG.REWASD_SET_CONTROLLER_OPTIONS_FLAG_UPDATE_GYRO_CALIBRATION_DELTA;
            request.Flags |= (uint)REWASD_SET_CONTROLLER_OPTIONS_FLAG.REWASD_SET_CONTROLLER_OPTIONS_FLAG_PERFORM_HARDWARE_GYRO_CALIBRATION;

            var response = await SetControllerOptions(request);
            return response.IsResponseValid;
        }

        public async Task<bool> ControllerUpdateGyroCalibrationMode(ulong id, uint type)
        {
            if (id == 0 || !ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, type).IsGamepad())
                return false;

            var request = REWASD_SET_CONTROLLER_OPTIONS_REQUEST.CreateBlankInstance();
            request.Header.Size = (uint)Marshal.SizeOf<REWASD_SET_CONTROLLER_OPTIONS_REQUEST>();
            request.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_CONTROLLER_OPTIONS_COMMAND;
            request.Id = id;
            request.Type = type;
            // This flag alone sends no deltas. Only the manual branch below adds the delta flag
            // that makes SetControllerOptions copy them.
            request.Flags |= (uint)REWASD_SET_CONTROLLER_OPTIONS_FLAG.REWASD_SET_CONTROLLER_OPTIONS_FLAG_UPDATE_GYRO_CALIBRATION_MODE;

            // When auto calibration is off, stored per-controller deltas are sent. Missing
            // registry values read as 0, and a missing IsAutoCalibration value reads as auto.
            if (!RegistryHelper.GetBool($"Calibration\\{id}", "IsAutoCalibration", true))
            {
                Tracer.TraceWrite($"ControllerUpdateGyroCalibrationMode: set manual calibration mode for ControllerId {id} / 0x{id:X}");

                request.Flags |= (uint)REWASD_SET_CONTROLLER_OPTIONS_FLAG.REWASD_SET_CONTROLLER_OPTIONS_FLAG_UPDATE_GYRO_CALIBRATION_DELTA;
                // The key path embeds the id in decimal, so id 0xFF reads its deltas from
                // Calibration\255.
                long gyroXDelta = RegistryHelper.GetValue($"Calibration\\{id}", "GyroXDelta", 0L);
                long gyroYDelta = RegistryHelper.GetValue($"Calibration\\{id}", "GyroYDelta", 0L);
                long gyroZDelta = RegistryHelper.GetValue($"Calibration\\{id}", "GyroZDelta", 0L);
                Tracer.TraceWrite($"ControllerUpdateGyroCalibrationMode: GyroXDelta {gyroXDelta} / GyroYDelta {gyroYDelta} / GyroZDelta {gyroZDelta}");

                request.GyroXCalibrationDelta = gyroXDelta;
                request.GyroYCalibrationDelta = gyroYDelta;
                request.GyroZCalibrationDelta = gyroZDelta;
            }
            else
            {
                Tracer.TraceWrite($"ControllerUpdateGyroCalibrationMode: set auto calibration mode for ControllerId {id} / 0x{id:X}");
            }

            var response = await SetControllerOptions(request);
            return response.IsResponseValid;
        }

        public async Task<bool> ControllerTiltMode(ulong id, uint type, bool tiltMode2 = false)
        {
            if (id == 0 || !ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, type).IsGamepad())
                return false;

            var request = REWASD_SET_CONTROLLER_OPTIONS_REQUEST.CreateBlankInstance();
            request.Header.Size = (uint)Marshal.SizeOf<REWASD_SET_CONTROLLER_OPTIONS_REQUEST>();
            request.Header.Command = (uint)REWASD_COMMANDS.REWASD_SET_CONTROLLER_OPTIONS_COMMAND;
            request.Id = id;
            request.Type = type;
            request.Flags |= (uint)REWASD_SET_CONTROLLER_OPTIONS_FLAG.REWASD_SET_CONTROLLER_OPTIONS_FLAG_UPDATE_GYRO_TILT_MODE;

            if (tiltMode2)
            {
                // The VALUE flag selects the second tilt mode. Without it the service receives
                // tilt mode 1.
                request.Flags |= (uint)REWASD_SET_CONTROLLER_OPTIONS_FLAG.REWASD_SET_CONTROLLER_OPTIONS_FLAG_UPDATE_GYRO_TILT_MODE_VALUE;
            }

            var response = await SetControllerOptions(request);
            return response.IsResponseValid;
        }

        /// <summary>
        /// Builds pressed buttons from the 64-bit button mask plus the stick and trigger directions
        /// derived in PrepareGamepadStateBitArray, then copies the analog values.
        /// </summary>
        private void FillGamepadState(ref REWASD_CONTROLLER_STATE_Gamepad serviceState, ref GamepadState resultGamepadState, 
            ControllerTypeEnum controllerType, bool isVirtualGamepad = false, bool returnElitePhysSlot = false)
        {
            // PrepareGamepadStateBitArray receives serviceState by value. The trigger zeroing it
            // does is therefore not seen by GetFromCoreState below, which reads the original
            // analog values.
            PrepareGamepadStateBitArray(serviceState, controllerType, out var bitArray, out List<GamepadButton> gamepadButtons);
            // A BitArray of 64 bits copies into exactly 8 bytes, which BitConverter reads back as
            // a single ulong.
            var arr = new byte[8];
            // The mask rebuilt here is Buttons[0], with bits 26 and 27 possibly recomputed by
            // PrepareGamepadStateBitArray for some types.
            bitArray.CopyTo(arr, 0);
            var result = BitConverter.ToUInt64(arr, 0);

            // GetPressedButtons takes the rebuilt mask and the list of stick, trigger and trackpad
            // directions together, plus the two flags passed in by the caller.
            resultGamepadState.PressedButtons = GamepadButtonDescription.GetPressedButtons(result, gamepadButtons, controllerType, isVirtualGamepad, returnElitePhysSlot);

            // GetFromCoreState runs after the pressed list is built, so the trigger override below
            // replaces the analog values it copied.
            resultGamepadState.GetFromCoreState(ref serviceState);

            // For physical Nintendo Switch and Apex 2 pads, a pressed digital trigger is reported
            // as a half-range analog value of 32768.
            if (isVirtualGamepad == false && (controllerType.IsNintendoSwitch() || controllerType == ControllerTypeEnum.FlydigiApex2))
            {
                // The match compares only the Button field, so any description that carries the
                // trigger's button value counts as pressed.
                if (resultGamepadState.PressedButtons.Exists(x =>
                {
                    return x.Button == GamepadButtonDescription.LeftTrigger.Button;
                }))
                {
                    resultGamepadState.LeftTrigger = 32768;
                }

                if (resultGamepadState.PressedButtons.Exists(x =>
                {
                    return x.Button == GamepadButtonDescription.RightTrigger.Button;
                }))
                {
                    resultGamepadState.RightTrigger = 32768;
                }
            }
        }

        /// <summary>
        /// Uses the poller pipe. Non-gamepad types return an empty state.
        /// </summary>
        public async Task<GamepadState> GetControllerPressedButtons(ulong id, uint type, ControllerTypeEnum controllerType, bool returnElitePhysSlot = false)
        {
            GamepadState ret = new GamepadState();
            if (id == 0 || type == ControllerTypeExtensions.ConvertEnumToPhysicalType(ControllerTypeEnum.Unknown))
                return ret;

            // The state is fetched before the IsGamepad check, so a non-gamepad type still costs
            // one poller round-trip before it returns an empty state.
            var response = await GetControllerState(id, type, true);
            if (response == null || !response.IsResponseValid)
                return ret;
            if (!controllerType.IsGamepad())
                return ret;
            FillGamepadState(ref response.ServiceResponse.State.Gamepad, ref ret, controllerType, false, returnElitePhysSlot);
            return ret;
        }

        /// <summary>
        /// Slots are read from buttons reserved for Elite pads. On the Elite, BUTTON_17 means
        /// Slot2. On the Elite 2, BUTTON_19 and BUTTON_20 form two bits: neither is Slot1, 19 alone
        /// is Slot2, 20 alone is Slot3, and both is Slot4.
        /// </summary>
        public async Task<Slot?> GetActivePhysicalSlot(ulong id, uint type, ControllerTypeEnum controllerType)
        {
            if (!controllerType.IsAnyXboxElite())
                return null;
            // Passes true for returnElitePhysSlot, which FillGamepadState forwards to
            // GetPressedButtons. The slot buttons tested below are looked up in the resulting
            // list.
            var activeButtons = await GetControllerPressedButtons(id, type, controllerType, true);

            if (controllerType == ControllerTypeEnum.XboxElite)
            {
                if (activeButtons.PressedButtons.Exists(x => x.Button == GamepadButton.BUTTON_17))
                {
                    return Slot.Slot2;
                }
                else
                {
                    return Slot.Slot1;
                }
            }
            if (controllerType == ControllerTypeEnum.XboxElite2)
            {
                // m and n are the two slot bits. For example, with BUTTON_20 pressed and BUTTON_19
                // not, m is false and n is true, which gives Slot3.
                var m = activeButtons.PressedButtons.Exists(x => x.Button == GamepadButton.BUTTON_19);
                var n = activeButtons.PressedButtons.Exists(x => x.Button == GamepadButton.BUTTON_20);

                if (!m && !n)
                {
                    return Slot.Slot1;
                }
                else if (m && !n)
                {
                    return Slot.Slot2;
                }
                else if (!m && n)
                {
                    return Slot.Slot3;
                }
                else if (m && n)
                {
                    return Slot.Slot4;
                }
            }

            // This is reached when the type passed the first check but matched neither of the two
            // types compared here, so null comes back.
            return null;
        }

        public async Task<GamepadState> GetVirtualGamepadPressedButtons(ushort serviceProfileId)
        {
            var ret = new GamepadState();
            if (serviceProfileId == 0)
                return ret;

            // The profile state is read over the poller pipe, so this does not wait behind
            // main-pipe commands.
            var response = await GetProfileState(serviceProfileId, true);
            if (response == null || !response.IsResponseValid)
                return ret;
            // A disabled profile, or one with no virtual controller (VirtualType 0), returns an
            // empty state.
            if (!response.ServiceResponse.Enabled || response.ServiceResponse.VirtualType == 0)
                return ret;

            // The raw trigger values and bits 26 and 27 are read before FillGamepadState, which
            // receives this state by ref.
            ushort leftTrigger = response.ServiceResponse.VirtualControllerState.Gamepad.LeftTrigger;
            ushort rightTrigger = response.ServiceResponse.VirtualControllerState.Gamepad.RightTrigger;
            bool leftTriggerButton = Convert.ToBoolean(response.ServiceResponse.VirtualControllerState.Gamepad.Buttons[0] & 67108864ul);
            bool rightTriggerButton = Convert.ToBoolean(response.ServiceResponse.VirtualControllerState.Gamepad.Buttons[0] & 134217728ul);
            // The enum comes from VirtualType. Passing isVirtualGamepad true skips the half-range
            // trigger override that FillGamepadState applies to physical pads.
            FillGamepadState(ref response.ServiceResponse.VirtualControllerState.Gamepad, ref ret,
                ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, response.ServiceResponse.VirtualType), true);
            // A set digital trigger bit with an analog value of 0 is shown as a half-pressed
            // trigger, and the trigger is added to the pressed list once.
            if (leftTriggerButton && leftTrigger == 0)
            {
                ret.LeftTrigger = 32768;
                // object.Equals compares whole descriptions, while the type-48 block below matches
                // on the Button field only.
                if (!ret.PressedButtons.Exists(x => object.Equals(x, GamepadButtonDescription.LeftTrigger)))
                {
                    ret.PressedButtons.Add(GamepadButtonDescription.LeftTrigger);
                }
            }

            if (rightTriggerButton && rightTrigger == 0)
            {
                ret.RightTrigger = 32768;
                if (!ret.PressedButtons.Exists(x => object.Equals(x, GamepadButtonDescription.RightTrigger)))
                {
                    ret.PressedButtons.Add(GamepadButtonDescription.RightTrigger);
                }
            }

            // For virtual type 48, any trigger in the pressed list also forces the half-range
            // analog value.
            if (response.ServiceResponse.VirtualType == 48u)
            { 
                if (ret.PressedButtons.Exists(x =>
                {
                    return x.Button == GamepadButtonDescription.LeftTrigger.Button;
                }))
                {
                    ret.LeftTrigger = 32768;
                }

                if (ret.PressedButtons.Exists(x =>
                {
                    return x.Button == GamepadButtonDescription.RightTrigger.Button;
                }))
                {
                    ret.RightTrigger = 32768;
                }
            }

            return ret;
        }

        public async Task<byte[]> GetVirtualControllerReport(ushort serviceProfileId)
        {
            // Returns null, not an empty array, for id 0, a failed request, a disabled profile, or
            // VirtualType 0.
            if (serviceProfileId == 0)
                return null;

            var response = await GetProfileState(serviceProfileId, true);
            if (response == null || !response.IsResponseValid)
                return null;
            if (!response.ServiceResponse.Enabled || response.ServiceResponse.VirtualType == 0)
                return null;

            // The report array is handed back from the response as it is.
            return response.ServiceResponse.VirtualControllerReport;
        }

        /// <summary>
        /// state is passed by value, so zeroing the Apex 2 triggers below affects only this
        /// method's copy. bitArray holds the 64 bits of Buttons[0].
        /// </summary>
        private void PrepareGamepadStateBitArray(REWASD_CONTROLLER_STATE_Gamepad state, ControllerTypeEnum controllerType, out BitArray bitArray, out List<GamepadButton> bamepadButtonsList)
        {
            // Only Buttons[0] is read, and BitConverter.GetBytes returns its 8 bytes in the
            // machine's byte order.
            byte[] byteArray = BitConverter.GetBytes(state.Buttons[0]);

            // BitArray(byte[]) numbers bits from least significant first within each byte. On a
            // little-endian machine, bit i of the array is therefore bit i of the ulong, which
            // lines bits 26 and 27 up with the trigger masks.
            bitArray = new BitArray(byteArray);

            bamepadButtonsList = new List<GamepadButton>();

            // Stick directions count only at or beyond the threshold in either sign. For example,
            // LeftStickY 8000 is Up and -7000 counts as nothing.
            const ushort stickDeadZone = 7849;
            // This threshold also serves the right stick, the third-stick directions and the
            // trackpads, so one change moves all four.
            const ushort rs4StickDeadZone = 8689;

            // The ushort constant and the stick value both widen to int, so -stickDeadZone is
            // -7849 and the two comparisons treat both directions alike.
            if (state.LeftStickY >= stickDeadZone)
            {
                bamepadButtonsList.Add(GamepadButton.BTN_LEFT_THUMBSTICK_UP); //Left Stick Up
            }
            if (state.LeftStickY <= -stickDeadZone)
            {
                bamepadButtonsList.Add(GamepadButton.BTN_LEFT_THUMBSTICK_DOWN); //Left Stick Down
            }

            if (state.LeftStickX <= -stickDeadZone)
            {
                bamepadButtonsList.Add(GamepadButton.BTN_LEFT_THUMBSTICK_LEFT); //Left Stick Left
            }
            if (state.LeftStickX >= stickDeadZone)
            {
                bamepadButtonsList.Add(GamepadButton.BTN_LEFT_THUMBSTICK_RIGHT); //Left Stick Right
            }

            // Steam pads skip the right-stick directions here. Their trackpads are handled at the
            // end of this method.
            if (!controllerType.IsSteam())
            {
                // For example, RightStickX 9000 adds Right, while 8000 would pass the left-stick
                // threshold but not this one.
                if (state.RightStickY >= rs4StickDeadZone)
                {
                    bamepadButtonsList.Add(GamepadButton.BTN_RIGHT_THUMBSTICK_UP); //Right Stick Up
                }
                if (state.RightStickY <= -rs4StickDeadZone)
                {
                    bamepadButtonsList.Add(GamepadButton.BTN_RIGHT_THUMBSTICK_DOWN); //Right Stick Down
                }

                if (state.RightStickX <= -rs4StickDeadZone)
                {
                    bamepadButtonsList.Add(GamepadButton.BTN_RIGHT_THUMBSTICK_LEFT); //Right Stick Left
                }
                if (state.RightStickX >= rs4StickDeadZone)
                {
                    bamepadButtonsList.Add(GamepadButton.BTN_RIGHT_THUMBSTICK_RIGHT); //Right Stick Right
                }
            }

            if (controllerType.IsFlydigiApex2())
            {
                // Apex 2 trigger values are centred to a signed axis with value * 2 - 32767. For
                // example, 0 gives -32767 (Left), 16383 gives -1 (none), and 32767 gives 32767
                // (Right). Right trigger drives Up and Down, left trigger drives Left and Right.
                var leftTrigger = (short) (state.LeftTrigger * 2 - 32767);
                var rightTrigger = (short) (state.RightTrigger * 2 - 32767);

                // Zeroing stops the later trigger-bit checks from treating these axis values as
                // trigger presses.
                state.LeftTrigger = 0;
                state.RightTrigger = 0;

                // For example, RightTrigger 30000 gives 27233, which is at least 8689, so Up is
                // added. RightTrigger 10000 gives -12767, so Down is added instead.
                if (rightTrigger >= rs4StickDeadZone)
                {
                    bamepadButtonsList.Add(GamepadButton.BTN_THUMBSTICK_3_UP);
                }
                if (rightTrigger <= -rs4StickDeadZone)
                {
                    bamepadButtonsList.Add(GamepadButton.BTN_THUMBSTICK_3_DOWN);
                }
                if (leftTrigger <= -rs4StickDeadZone)
                {
                    bamepadButtonsList.Add(GamepadButton.BTN_THUMBSTICK_3_LEFT);
                }
                if (leftTrigger >= rs4StickDeadZone)
                {
                    bamepadButtonsList.Add(GamepadButton.BTN_THUMBSTICK_3_RIGHT);
                }
            }
            else
            {
                // For example, LeftTrigger 12000 adds the trigger direction, while 11000 does not.
                const ushort leftRightTriggerDeadZone = 11562;

                if (state.LeftTrigger >= leftRightTriggerDeadZone)
                {
                    bamepadButtonsList.Add(GamepadButton.BTN_LEFT_TRIGGER);
                }
                if (state.RightTrigger >= leftRightTriggerDeadZone)
                {
                    bamepadButtonsList.Add(GamepadButton.BTN_RIGHT_TRIGGER);
                }
            }

            // On Xbox 360 pads, bits 26 and 27 are recomputed from the analog values with a higher
            // threshold, overwriting whatever the device reported.
            if (controllerType.IsXBOX360())
            {
                const ushort xbox360TriggerDeadZone = 22164;

                // For example, a trigger at 20000 clears bit 26 even when the device set it, and a
                // value of 22164 or more sets it.
                bitArray.Set(26, state.LeftTrigger >= xbox360TriggerDeadZone);
                bitArray.Set(27, state.RightTrigger >= xbox360TriggerDeadZone);
            }

            // For types passing IsFlydigiApex1, the same two bits are recomputed with the general
            // trigger threshold of 11562.
            if (controllerType.IsFlydigiApex1())
            {
                bitArray.Set(26, state.LeftTrigger >= 11562);
                bitArray.Set(27, state.RightTrigger >= 11562);
            }

            // Trackpad coordinates are centred on 32767, with Y flipped. A direction counts only
            // when the radius exceeds the dead zone. For example, X 45000 and Y 32767 give lx
            // 12233 and ly 0; the radius 12233 is over 8689, so Right. A reading of (0, 0) is
            // treated as no touch.
            if (controllerType.IsSteam())
            {
                if (state.LeftFinger.X != 0 || state.LeftFinger.Y != 0)
                {
                    var lx = state.LeftFinger.X - 32767;
                    var ly = 32767 - state.LeftFinger.Y;
                    // The radius test uses distance, while the direction tests use one axis each.
                    // So lx 7000 and ly 7000 give a radius near 9899, above 8689, yet add no
                    // direction.
                    if (Math.Sqrt(Math.Pow(lx, 2) + Math.Pow(ly, 2)) > rs4StickDeadZone)
                    {
                        if (ly >= rs4StickDeadZone)
                        {
                            bamepadButtonsList.Add(GamepadButton.BTN_TRACKPAD_1_UP); //Left Trackpad Up
                        }
                        if (ly <= -rs4StickDeadZone)
                        {
                            bamepadButtonsList.Add(GamepadButton.BTN_TRACKPAD_1_DOWN); //Left Trackpad Down
                        }

                        if (lx <= -rs4StickDeadZone)
                        {
                            bamepadButtonsList.Add(GamepadButton.BTN_TRACKPAD_1_LEFT); //Left Trackpad Left
                        }
                        if (lx >= rs4StickDeadZone)
                        {
                            bamepadButtonsList.Add(GamepadButton.BTN_TRACKPAD_1_RIGHT); //Left Trackpad Right
                        }
                    }
                }

                if (state.RightFinger.X != 0 || state.RightFinger.Y != 0)
                {
                    var rx = state.RightFinger.X - 32767;
                    var ry = 32767 - state.RightFinger.Y;
                    if (Math.Sqrt(Math.Pow(rx, 2) + Math.Pow(ry, 2)) > rs4StickDeadZone)
                    {
                        if (ry >= rs4StickDeadZone)
                        {
                            bamepadButtonsList.Add(GamepadButton.BTN_TRACKPAD_2_UP); //Right Trackpad Up
                        }
                        if (ry <= -rs4StickDeadZone)
                        {
                            bamepadButtonsList.Add(GamepadButton.BTN_TRACKPAD_2_DOWN); //Right Trackpad Down
                        }

                        if (rx <= -rs4StickDeadZone)
                        {
                            bamepadButtonsList.Add(GamepadButton.BTN_TRACKPAD_2_LEFT); //Right Trackpad Left
                        }
                        if (rx >= rs4StickDeadZone)
                        {
                            bamepadButtonsList.Add(GamepadButton.BTN_TRACKPAD_2_RIGHT); //Right Trackpad Right
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Uses the poller pipe. A gamepad counts as pressed if any set bit maps to a real button,
        /// or if any stick, trigger or trackpad direction crossed its threshold.
        /// </summary>
        public async Task<bool> IsControllerPressedButton(ulong id, uint type, ControllerTypeEnum controllerType)
        {
            if (id == 0 || type == ControllerTypeExtensions.ConvertEnumToPhysicalType(ControllerTypeEnum.Unknown))
                return false;
            var responce = await GetControllerState(id, type, true);
            if (responce == null || !responce.IsResponseValid)
                return false;
            if (controllerType.IsGamepad())
            {
                // The Gamepad state is passed by value, so the response itself is not changed by
                // the call.
                PrepareGamepadStateBitArray(responce.ServiceResponse.State.Gamepad, controllerType, out var bitArray, out List<GamepadButton> gamepadButtonsList);
                // Each set bit's index is cast to the button enum and looked up with
                // GetGamepadButton. Bits that map to null or BTN_EMPTY do not count as presses.
                for (int i = 0; i < bitArray.Length; i++)
                {
                    if (bitArray.Get(i))
                    {
                        var buttonDescr = XBUtils.GetGamepadButton((JALRALIA_GAMEPAD_BUTTON)i, controllerType);
                        if (buttonDescr != null)
                            if (buttonDescr.Button != GamepadButton.BTN_EMPTY)
                                return true;
                    }
                }
                if (gamepadButtonsList.Count > 0)
                    return true;
                return false; //All gamepad buttons are unpressed
            }
            else if (controllerType.IsKeyboardStandart() || controllerType.IsMouse())
            {
                if (controllerType.IsMouse())
                {
                    // Checks the five lowest mouse button bits, 0 to 4.
                    for (int i = 0; i <= 4; i++)
                    {
                        // (byte)(1 << i) yields 1, 2, 4, 8 and 16, so bits 5 to 7 of Buttons are
                        // not tested.
                        if (Convert.ToBoolean(responce.ServiceResponse.State.Mouse.Buttons & (byte)(1 << i)))
                            return true;
                    }
                }
                else
                {
                    // Any non-zero key byte counts as a press.
                    if (responce.ServiceResponse.State.Keyboard.Keys.Any(x => x != 0))
                        return true;
                }
                return false; //All keyboard/mouse buttons are unpressed            
            }
            else if (controllerType.IsConsumer())
            {
                // Any non-zero consumer button value counts as a press.
                if (responce.ServiceResponse.State.Consumer.Buttons.Any(x => x != 0))
                    return true;
                return false; //All consumer buttons are unpressed
            }
            // Types in none of the tested categories report no press.
            return false;
        }

        /// <summary>
        /// Falls back to Slot1 for id 0, an invalid reply, a non-zero status, or a reply whose
        /// first Id is 0.
        /// </summary>
        public async Task<Slot> GetProfileSlot(ushort profileId)
        {
            Slot s = Slot.Slot1;
            if (profileId == 0)
                return s;
            // GetProfileState waits on the same flag again, so this extra wait adds no delay once
            // init has ended.
            await WaitForCommunicatorInited();
            // With isPoller false, this read goes over the main pipe, unlike the pressed-button
            // reads.
            var response = await GetProfileState(profileId, false);
            if (response.IsResponseValid && response.ServiceResponse.Header.Status == 0 && response.ServiceResponse.Header.Size > 0 && response.ServiceResponse.Id[0] != 0)
            {
                s = response.ServiceResponse.GetSlot();
            }
            return s;
        }

        public async Task<ServiceResponseWrapper<REWASD_GET_RADIO_INFO_RESPONSE>> GetRadioInfoResponse()
        {
            await WaitForCommunicatorInited();
            var l = new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_GET_RADIO_INFO_RESPONSE>(default);
                var request = REWASD_GET_RADIO_INFO_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_GET_RADIO_INFO_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_GET_RADIO_INFO_COMMAND;
                var bytes = XBUtils.ObjectToByteArray(request);
                if (bytes == null)
                    return rResponse;

                // The reply buffer is the whole response struct, and GetRadioInfoList works out
                // how many entries it holds.
                byte[] response = await SendPipeRequst(bytes, (uint)Marshal.SizeOf<REWASD_GET_RADIO_INFO_RESPONSE>());

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_GET_RADIO_INFO_RESPONSE>(response);
                    rResponse.IsResponseValid = true;
                }

                return rResponse;
            }
        }

        public async Task<List<REWASD_RADIO_INFO >> GetRadioInfoList()
        {
            await WaitForCommunicatorInited();
            var radioInfoList = new List<REWASD_RADIO_INFO>();

            var rResponse = await GetRadioInfoResponse();

            // Status 0 and a non-zero Size must both hold before the payload is measured.
            // Otherwise the list comes back empty.
            if (rResponse.IsResponseValid && rResponse.ServiceResponse.Header.Status == 0 && rResponse.ServiceResponse.Header.Size > 0)
            {
                var itemSize = (uint)Marshal.SizeOf<REWASD_RADIO_INFO>();
                // The entry count is the payload after the response header divided by the entry
                // size. A remainder means the list is malformed, and an empty list is returned.
                var dataSize = rResponse.ServiceResponse.Header.Size - (uint)Marshal.SizeOf<REWASD_RESPONSE_HEADER>();
                if (Convert.ToBoolean(dataSize % itemSize))
                {
                    Tracer.TraceWrite($"XBServiceCommunicator: GetRadioInfoList error: " +
                        $"List of RadioInfo is invalid. DataSize {dataSize} ItemSize {itemSize}");
                }
                else
                {
                    // For example, a 48-byte payload with 16-byte entries leaves remainder 0, so
                    // three entries are copied. A 50-byte payload leaves 2 and gives an empty
                    // list.
                    var numProfiles = dataSize / itemSize;
                    for (int i = 0; i < numProfiles; i++)
                    {
                        radioInfoList.Add(rResponse.ServiceResponse.Info[i]);
                    }
                }
            }

            return radioInfoList;
        }

        public async Task<ServiceResponseWrapper<REWASD_BLUETOOTH_SCAN_RESPONSE>> GetBluetoothDeviceInfoResponse(uint flags)
        {
            await WaitForCommunicatorInited();
            var l = new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_BLUETOOTH_SCAN_RESPONSE>(default);
                var request = REWASD_BLUETOOTH_SCAN_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_BLUETOOTH_SCAN_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_BLUETOOTH_SCAN_COMMAND;
                request.Flags = flags;
                var bytes = XBUtils.ObjectToByteArray(request);
                if (bytes == null)
                    return rResponse;

                byte[] response = await SendPipeRequst(bytes, (uint)Marshal.SizeOf<REWASD_BLUETOOTH_SCAN_RESPONSE>());

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_BLUETOOTH_SCAN_RESPONSE>(response);
                    rResponse.IsResponseValid = true;
                }

                return rResponse;
            }
        }

        public async Task<List<BluetoothDeviceInfo>> GetBluetoothDeviceInfoList(uint flags)
        {
            await WaitForCommunicatorInited();
            var bluetoothDeviceInfoList = new List<BluetoothDeviceInfo>();

            // flags go straight into the scan request, and an invalid or error reply yields an
            // empty list.
            var rResponse = await GetBluetoothDeviceInfoResponse(flags);

            if (rResponse.IsResponseValid && rResponse.ServiceResponse.Header.Status == 0 && rResponse.ServiceResponse.Header.Size > 0)
            {
                var itemSize = (uint)Marshal.SizeOf<REWASD_BLUETOOTH_DEVICE_INFO>();
                // Same size check as GetRadioInfoList. The log text still names RadioInfo.
                var dataSize = rResponse.ServiceResponse.Header.Size - (uint)Marshal.SizeOf<REWASD_RESPONSE_HEADER>();
                if (Convert.ToBoolean(dataSize % itemSize))
                {
                    Tracer.TraceWrite($"XBServiceCommunicator: GetBluetoothDeviceInfoList error: " +
                        $"List of RadioInfo is invalid. DataSize {dataSize} ItemSize {itemSize}");
                }
                else
                {
                    var numProfiles = dataSize / itemSize;
                    for (int i = 0; i < numProfiles; i++)
                    {
                        // Each raw entry is wrapped in a new BluetoothDeviceInfo before it is
                        // added.
                        bluetoothDeviceInfoList.Add( new BluetoothDeviceInfo(rResponse.ServiceResponse.Info[i]));
                    }
                }
            }

            return bluetoothDeviceInfoList;
        }

        /// <summary>
        /// Fetches the whole controller table in one request, and GetControllersList parses and
        /// filters it.
        /// </summary>
        public async Task<ServiceResponseWrapper<REWASD_GET_CONTROLLER_LIST_RESPONSE>> GetControllersResponse()
        {
            await WaitForCommunicatorInited();
            var l = new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_GET_CONTROLLER_LIST_RESPONSE>(default);
                var request = REWASD_GET_CONTROLLER_LIST_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_GET_CONTROLLER_LIST_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_GET_CONTROLLER_LIST_COMMAND;
                var bytes = XBUtils.ObjectToByteArray(request);
                if (bytes == null)
                    return rResponse;

                byte[] response = await SendPipeRequst(bytes, (uint)Marshal.SizeOf<REWASD_GET_CONTROLLER_LIST_RESPONSE>());

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_GET_CONTROLLER_LIST_RESPONSE>(response);
                    rResponse.IsResponseValid = true;
                }

                return rResponse;
            }
        }
        
        /// <summary>
        /// With disableFilters false, hidden virtual, duplicate and companion devices are skipped.
        /// The registry peripheral filter still applies even when disableFilters is true.
        /// </summary>
        public async Task<List<REWASD_CONTROLLER_INFO>> GetControllersList(bool disableFilters = false, bool traceControllers = false)
        {
            await WaitForCommunicatorInited();
            var contollersList = new List<REWASD_CONTROLLER_INFO>();
            contollersList.Clear();

            var responseControllerList = await GetControllersResponse();

            if (responseControllerList.IsResponseValid)
            {
                if (responseControllerList.ServiceResponse.Header.Status == 0 && responseControllerList.ServiceResponse.Header.Size > 0)
                {
                    // Guid.Empty is compared with ContainerId in the two vendor checks below that
                    // skip entries with no container.
                    var empty = Guid.Empty;
                    
                    var itemSize = (uint)Marshal.SizeOf<REWASD_CONTROLLER_INFO>();
                    var dataSize = responseControllerList.ServiceResponse.Header.Size - (uint)Marshal.SizeOf<REWASD_RESPONSE_HEADER>();
                    if (Convert.ToBoolean(dataSize % itemSize))
                    {
                        Tracer.TraceWrite($"XBServiceCommunicator: GetControllersList error: " +
                            $"List of controllers is invalid. DataSize {dataSize} ItemSize {itemSize}");
                    }
                    else
                    {
                        // For example, a payload of three entry sizes visits indexes 0 to 2, and
                        // each index is first checked against the Controller array length.
                        var numControllers = dataSize / itemSize;
                        for (int i = 0; i < numControllers; i++)
                        {
                            // Entries past the fixed Controller array stop the loop, even when the
                            // header claims more.
                            if (i < responseControllerList.ServiceResponse.Controller.Length)
                            {
                                if (!disableFilters)
                                {
                                    // For type 1, an entry is skipped when it shares a ContainerId
                                    // with a device of type 100, 101 or 204, or when it matches
                                    // the listed vendor and product pair.
                                    if (responseControllerList.ServiceResponse.Controller[i].Type == 1u)
                                    {
                                        // Any scans the whole Controller array, including entries
                                        // past numControllers and entries that are filtered out
                                        // themselves.
                                        if (responseControllerList.ServiceResponse.Controller.Any(x =>
                                            (x.Type == 100u || x.Type == 101u || x.Type == 204u)
                                            && x.ContainerId == responseControllerList.ServiceResponse.Controller[i].ContainerId))
                                        {
                                            var containerIdHex = responseControllerList.ServiceResponse.Controller[i].ContainerId.ToString("B");
                                            Tracer.TraceWrite($"XBServiceCommunicator: GetControllersList: " +
                                                $"skip 360 gamepad. Id: {responseControllerList.ServiceResponse.Controller[i].Id} " +
                                                $"(0x{responseControllerList.ServiceResponse.Controller[i].Id:X}) " +
                                                $"ContainerId: {containerIdHex}");
                                            if (traceControllers)
                                            {
                                                XBUtils.TraceControllerInfo(ref responseControllerList.ServiceResponse.Controller[i], " - Controllers", "\"Skipped controller\": Xbox360 gamepad");
                                            }
                                            continue;
                                        }
                                        if (responseControllerList.ServiceResponse.Controller[i].VendorId == (int)HardwareControllerType.Azeron360_1)
                                        {
                                            if (responseControllerList.ServiceResponse.Controller[i].ProductId == (int)ProductIdHardwareControllerType.Azeron360_Kissit ||
                                                responseControllerList.ServiceResponse.Controller[i].ProductId == (int)ProductIdHardwareControllerType.Azeron360_Disson)
                                            {
                                                Tracer.TraceWrite($"XBServiceCommunicator: GetControllersList: " +
                                                $"skip Azeron 360 gamepad. Id: {responseControllerList.ServiceResponse.Controller[i].Id} " +
                                                $"(0x{responseControllerList.ServiceResponse.Controller[i].Id:X}) " +
                                                $"VendorId: {responseControllerList.ServiceResponse.Controller[i].VendorId}" +
                                                 $"ProductId: {responseControllerList.ServiceResponse.Controller[i].ProductId}");
                                                continue;
                                            }
                                        }
                                    }

                                    // Duplicates are detected by Id and Type together, and the
                                    // first one seen is kept.
                                    if (contollersList.Exists(x => x.Id == responseControllerList.ServiceResponse.Controller[i].Id &&
                                                                    x.Type == responseControllerList.ServiceResponse.Controller[i].Type))
                                    {
                                        Tracer.TraceWrite($"XBServiceCommunicator: GetControllersList warning: " +
                                            $"found duplicate Id {responseControllerList.ServiceResponse.Controller[i].Id} " +
                                            $"(0x{responseControllerList.ServiceResponse.Controller[i].Id:X}) " +
                                            $"Type {responseControllerList.ServiceResponse.Controller[i].Type}");
                                        continue;
                                    }
                                    // The remaining vendor and container filters apply only to
                                    // entries whose IsPeripheral is true, and each entry they skip
                                    // is traced.
                                    if (responseControllerList.ServiceResponse.Controller[i].IsPeripheral())
                                    {
                                        if (responseControllerList.ServiceResponse.Controller.Any(x => x.Type == 120u &&
                                                                    responseControllerList.ServiceResponse.Controller[i].ContainerId == x.ContainerId))
                                        {
                                            Tracer.TraceWrite($"GetControllersList: skip Ipega peripheral");
                                            if (traceControllers)
                                            {
                                                XBUtils.TraceControllerInfo(ref responseControllerList.ServiceResponse.Controller[i], " - Controllers", "\"Skipped controller\": Ipega peripheral");
                                            }
                                            continue;
                                        }

                                        if (responseControllerList.ServiceResponse.Controller[i].VendorId == (int)HardwareControllerType.IpegaSwitchToPS4)
                                        {
                                            if (responseControllerList.ServiceResponse.Controller[i].ProductId == (int)ProductIdHardwareControllerType.IpegaSwitchToPS4_2)
                                            {
                                                Tracer.TraceWrite($"GetControllersList: skip Ipega peripheral");
                                                if (traceControllers)
                                                {
                                                    XBUtils.TraceControllerInfo(ref responseControllerList.ServiceResponse.Controller[i], " - Controllers", "\"Skipped controller\": Ipega peripheral");
                                                }
                                                continue;
                                            }
                                        }

                                        if (responseControllerList.ServiceResponse.Controller.Any(x => x.Type == 204u &&
                                                                    responseControllerList.ServiceResponse.Controller[i].ContainerId == x.ContainerId))
                                        {
                                            Tracer.TraceWrite($"GetControllersList: skip Razer Raiju Mobile peripheral");
                                            if (traceControllers)
                                            {
                                                XBUtils.TraceControllerInfo(ref responseControllerList.ServiceResponse.Controller[i], " - Controllers", "\"Skipped controller\": Razer Raiju Mobile peripheral");
                                            }
                                            continue;
                                        }

                                        if (responseControllerList.ServiceResponse.Controller[i].Type == (uint)ControllerClass.MOUSE)
                                        {
                                            if (responseControllerList.ServiceResponse.Controller.Any(x => x.Type == 160u &&
                                                                        responseControllerList.ServiceResponse.Controller[i].ContainerId == x.ContainerId))
                                            {
                                                Tracer.TraceWrite($"GetControllersList: skip Nvidia Shield 2015 mouse");
                                                if (traceControllers)
                                                {
                                                    XBUtils.TraceControllerInfo(ref responseControllerList.ServiceResponse.Controller[i], " - Controllers", "\"Skipped controller\": Nvidia Shield 2015 mouse");
                                                }
                                                continue;
                                            }
                                        }
                                        if (responseControllerList.ServiceResponse.Controller[i].VendorId == (int)HardwareControllerType.Razer && 
                                            responseControllerList.ServiceResponse.Controller[i].ProductId == 0x306 && 
                                            responseControllerList.ServiceResponse.Controller[i].ContainerId.Equals(empty))
                                        {
                                            Tracer.TraceWrite($"GetControllersList: skip Razer peripheral virtual device");
                                            if (traceControllers)
                                            {
                                                XBUtils.TraceControllerInfo(ref responseControllerList.ServiceResponse.Controller[i], " - Controllers", "\"Skipped controller\": Razer peripheral virtual device");
                                            }
                                            continue;
                                        }
                                        if (responseControllerList.ServiceResponse.Controller[i].VendorId == (int)HardwareControllerType.MadCatz && 
                                            responseControllerList.ServiceResponse.Controller[i].ContainerId.Equals(empty))
                                        {
                                            Tracer.TraceWrite($"GetControllersList: skip Saitek peripheral virtual device");
                                            if (traceControllers)
                                            {
                                                XBUtils.TraceControllerInfo(ref responseControllerList.ServiceResponse.Controller[i], " - Controllers", "\"Skipped controller\": Saitek peripheral virtual device");
                                            }
                                            continue;
                                        }
                                        if (responseControllerList.ServiceResponse.Controller[i].VendorId == (int)HardwareControllerType.Microsoft)
                                        {
                                            if (responseControllerList.ServiceResponse.Controller[i].ProductId == (int)ProductIdHardwareControllerType.Microsoft_1 ||
                                                responseControllerList.ServiceResponse.Controller[i].ProductId == (int)ProductIdHardwareControllerType.Microsoft_2 )
                                            {
                                                Tracer.TraceWrite($"GetControllersList: Xbox Accessories virtual keyboard");
                                                if (traceControllers)
                                                {
                                                    XBUtils.TraceControllerInfo(ref responseControllerList.ServiceResponse.Controller[i], " - Controllers", "\"Skipped controller\": Xbox Accessories virtual keyboard");
                                                }
                                                continue;
                                            }
                                        }
                                        if (responseControllerList.ServiceResponse.Controller[i].VendorId == (int)HardwareControllerType.Steam)
                                        {
                                            if (responseControllerList.ServiceResponse.Controller[i].ProductId == (int)ProductIdHardwareControllerType.Steam_1 ||
                                                responseControllerList.ServiceResponse.Controller[i].ProductId == (int)ProductIdHardwareControllerType.Steam_2 ||
                                                responseControllerList.ServiceResponse.Controller[i].ProductId == (int)ProductIdHardwareControllerType.Steam_3 ||
                                                responseControllerList.ServiceResponse.Controller[i].ProductId == (int)ProductIdHardwareControllerType.Steam_4)
                                            {
                                                Tracer.TraceWrite($"GetControllersList: Steam virtual peripheral");
                                                if (traceControllers)
                                                {
                                                    XBUtils.TraceControllerInfo(ref responseControllerList.ServiceResponse.Controller[i], " - Controllers", "\"Skipped controller\": Steam virtual peripheral");
                                                }
                                                continue;
                                            }
                                        }
                                    }
                                }

                                // The registry value is read once for each entry that reaches this
                                // point, inside the loop.
                                var filterPeripheral = false;
                                try
                                {
                                    // A missing or unreadable registry value leaves the peripheral
                                    // filter off.
                                    filterPeripheral = RegistryHelper.GetValue("Config", "SkipPeripheralDevices", 0) == 1;
                                }
                                catch (Exception)
                                {
                                }
                                if (responseControllerList.ServiceResponse.Controller[i].IsPeripheral() && filterPeripheral)
                                {
                                    continue;
                                }

                                // This type is marked as a peripheral gamepad only after the
                                // peripheral filter above, so that filter never removes it on this
                                // pass.
                                if (responseControllerList.ServiceResponse.Controller[i].Type == 268435455u)
                                {
                                    // The flags are set on the response's own array element, and
                                    // that changed element is what gets added below.
                                    responseControllerList.ServiceResponse.Controller[i].Properties |= (uint)ControllerProperty.REWASD_CONTROLLER_PROPERTY_IS_PERIPHERAL;
                                    responseControllerList.ServiceResponse.Controller[i].Properties |= (uint)ControllerProperty.REWASD_CONTROLLER_PROPERTY_IS_GAMEPAD;
                                }

                                switch (responseControllerList.ServiceResponse.Controller[i].Type)
                                {
                                    // These keyboard types are moved to the front. Several of them
                                    // end up in reverse order of arrival.
                                    case (uint)HardwareControllerType.AppleWiredKeyboard:
                                    case (uint)HardwareControllerType.AppleAppleWirelessKeyboard:
                                        // Each such keyboard goes to index 0, so two that arrive
                                        // as A and then B end up ordered B, A at the front.
                                        contollersList.Insert(0, responseControllerList.ServiceResponse.Controller[i]); // add at first place
                                        break;
                                    default:
                                        contollersList.Add(responseControllerList.ServiceResponse.Controller[i]);
                                        break;
                                }
                            }
                            else
                            {
                                Tracer.TraceWrite($"XBServiceCommunicator: GetControllersList error: " +
                                            $"ServiceResponse.Controller.Length {responseControllerList.ServiceResponse.Controller.Length} Index {i} " +
                                            $"NumControllers {numControllers} DataSize {dataSize} ItemSize {itemSize}");
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Any other non-zero status, or a zero size, returns the empty list without a
                    // trace.
                    if (responseControllerList.ServiceResponse.Header.Status == (uint)REWASD_RESPONSE.REWASD_REMOTE_MAPPING_IS_UNAVAILABLE)
                    {
                        DTMessageBox.Show(DTLocalization.GetString(11144), MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            return contollersList;
        }

        /// <summary>
        /// Groups profiles by slots wrapper id into one entry per wrapper. Slot-manager profiles
        /// fill the manager fields, and others fill their own slot index. Exclusive-capture
        /// profiles are left out.
        /// </summary>
        public async Task<List<REWASD_CONTROLLER_PROFILE_EX>> GetProfilesList()
        {
            await WaitForCommunicatorInited();
            var profilesList = new List<REWASD_CONTROLLER_PROFILE_EX>();

            // The index request takes the main lock once, and the list is built from its entries.
            var responseProfileList = await GetProfileInfo();

            if (responseProfileList.IsResponseValid)
            {
                if (responseProfileList.ServiceResponse.Header.Status == 0 && responseProfileList.ServiceResponse.Header.Size > 0)
                {
                    // Each profile info entry is counted as 212 bytes. For example, a 636-byte
                    // payload holds three profiles.
                    var itemSize = (uint)ServiceStructSizes.REWASD_CONTROLLER_PROFILE_INFO_SIZE;
                    // For example, a reply Size of the header plus 424 gives two profiles of 212
                    // bytes, while any remainder skips the whole list.
                    var dataSize = responseProfileList.ServiceResponse.Header.Size - (uint)Marshal.SizeOf<REWASD_RESPONSE_HEADER>();
                    if (Convert.ToBoolean(dataSize % itemSize))
                    {
                        Tracer.TraceWrite($"XBServiceCommunicator: GetProfilesList: " +
                            $"List of profiles is invalid. DataSize {dataSize} ItemSize {itemSize}");
                    }
                    else
                    {
                        var numProfiles = dataSize / itemSize;
                        for (int i = 0; i < numProfiles; i++)
                        {
                            if (i < responseProfileList.ServiceResponse.Info.Length)
                            {
                                // Each profile costs two extra round-trips, GetProfile and
                                // GetProfileState, each taking the main lock separately.
                                var responseProfile = await GetProfile(responseProfileList.ServiceResponse.Info[i].ProfileId);
                                ServiceResponseWrapper<REWASD_GET_PROFILE_STATE_RESPONSE> responseState;
                                // A failed GetProfile, or an exclusive-capture profile, skips the
                                // entry without a trace.
                                if (responseProfile.IsResponseValid && !responseProfile.ServiceResponse.Profile.IsExclusiveCaptureProfile()) //Do not display exclusive profiles
                                {
                                    // isPoller is left at false, so the state read also goes over
                                    // the main pipe.
                                    responseState = await GetProfileState(responseProfileList.ServiceResponse.Info[i].ProfileId);

                                    var slotsWrapperId = responseProfile.ServiceResponse.Profile.GetSlotsWrapperId();
                                    // A later profile with the same wrapper id in the same slot
                                    // overwrites the earlier one.
                                    if (profilesList.All(x => x.SlotsWrapperId != slotsWrapperId))
                                    {//create item
                                        var profileEx = REWASD_CONTROLLER_PROFILE_EX.CreateBlankInstance(slotsWrapperId);

                                        if (responseProfile.ServiceResponse.Profile.IsSlotManagerProfile())
                                        {
                                            profileEx.ControllerPhysicalTypes = responseProfile.ServiceResponse.Profile.Type;
                                            profileEx.SlotManagerSessionId = responseProfile.ServiceResponse.SessionId;
                                            profileEx.SlotManagerProfileId = responseProfile.ServiceResponse.ProfileId;
                                            profileEx.SlotManagerProfile = responseProfile.ServiceResponse.Profile;
                                        }
                                        else
                                        {
                                            var slot = responseProfile.ServiceResponse.Profile.GetSlot();
                                            // (int)slot indexes the per-slot arrays, so each Slot
                                            // value maps directly to a position in Enabled,
                                            // ServiceSessionIds, ServiceProfileIds, Profiles and
                                            // ProfilesState.
                                            profileEx.Enabled[(int)slot] = responseProfile.ServiceResponse.Enabled;
                                            profileEx.ServiceSessionIds[(int)slot] = responseProfile.ServiceResponse.SessionId;
                                            profileEx.ServiceProfileIds[(int)slot] = responseProfile.ServiceResponse.ProfileId;
                                            profileEx.Profiles[(int)slot] = responseProfile.ServiceResponse.Profile;
                                            // A failed state read leaves that slot's state at its
                                            // blank value, while the profile itself is still
                                            // recorded.
                                            if (responseState.IsResponseValid)
                                            {
                                                profileEx.ProfilesState[(int)slot] = responseState.ServiceResponse;
                                            }
                                        }
                                        profilesList.Add(profileEx);
                                    }
                                    else
                                    {//update exists item
                                        // First always finds an item here, because the All test
                                        // above was false for this wrapper id.
                                        var profileEx = profilesList.First(x => x.SlotsWrapperId == slotsWrapperId);
                                        if (responseProfile.ServiceResponse.Profile.IsSlotManagerProfile())
                                        {
                                            profileEx.ControllerPhysicalTypes = responseProfile.ServiceResponse.Profile.Type;
                                            profileEx.SlotManagerSessionId = responseProfile.ServiceResponse.SessionId;
                                            profileEx.SlotManagerProfileId = responseProfile.ServiceResponse.ProfileId;
                                            profileEx.SlotManagerProfile = responseProfile.ServiceResponse.Profile;
                                        }
                                        else
                                        {
                                            var slot = responseProfile.ServiceResponse.Profile.GetSlot();
                                            profileEx.Enabled[(int)slot] = responseProfile.ServiceResponse.Enabled;
                                            profileEx.ServiceSessionIds[(int)slot] = responseProfile.ServiceResponse.SessionId;
                                            profileEx.ServiceProfileIds[(int)slot] = responseProfile.ServiceResponse.ProfileId;
                                            profileEx.Profiles[(int)slot] = responseProfile.ServiceResponse.Profile;
                                            if (responseState.IsResponseValid)
                                            {
                                                profileEx.ProfilesState[(int)slot] = responseState.ServiceResponse;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                Tracer.TraceWrite($"XBServiceCommunicator: GetProfilesList error: " +
                                            $"ServiceResponse.Info.Length {responseProfileList.ServiceResponse.Info.Length} Index {i} " +
                                            $"NumProfiles {numProfiles} DataSize {dataSize} ItemSize {itemSize}");
                                break;
                            }
                        }
                    }
                }
            }                    
            return profilesList;
        }
        
        /// <summary>
        /// Valid only when the reply Size equals the request header size. Any other size is logged
        /// as an error, even with Status 0.
        /// </summary>
        private async Task<ServiceResponseWrapper<REWASD_RESTART_BLUETOOTH_RESPONSE>> RestartBluetooth(ulong localBthAddr = 0)
        {
            await WaitForCommunicatorInited();
            var l = new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceResponseWrapper<REWASD_RESTART_BLUETOOTH_RESPONSE>(default);
                var request = REWASD_RESTART_BLUETOOTH_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_RESTART_BLUETOOTH_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_RESTART_BLUETOOTH_COMMAND;
                request.LocalBthAddr = localBthAddr;
                var bytes = XBUtils.ObjectToByteArray(request);
                if (bytes == null)
                    return rResponse;
                
                byte[] response = await SendPipeRequst(bytes, (uint)Marshal.SizeOf<REWASD_RESTART_BLUETOOTH_RESPONSE>());

                if (response != null && response.Length > 0)
                {                    
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_RESTART_BLUETOOTH_RESPONSE>(response);

                    // The reply's Size is compared with the request header size, and Status is not
                    // tested on this path.
                    if(rResponse.ServiceResponse.Header.Size == Marshal.SizeOf<REWASD_REQUEST_HEADER>())
                        rResponse.IsResponseValid = true;
                    else
                    {
                        Tracer.TraceWrite($"XBServiceCommunicator: RestartBluetooth error {rResponse.ServiceResponse.Header.Status}");
                    }
                }
                return rResponse;
            }
        }

        /// <summary>
        /// Returns true only for Status 0 with a non-zero Size.
        /// </summary>
        public async Task<bool> UnpairController(ulong remoteBthAddr)
        {
            await WaitForCommunicatorInited();
            var l = new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                var request = REWASD_UNPAIR_CONTROLLER_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_UNPAIR_CONTROLLER_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMANDS.REWASD_UNPAIR_CONTROLLER_COMMAND;
                request.RemoteBthAddr = remoteBthAddr;
                var bytes = XBUtils.ObjectToByteArray(request);
                if (bytes == null)
                    return false;

                // Returns a plain bool instead of a wrapper, and the using block releases the lock
                // before the final false.
                byte[] response2 = await SendPipeRequst(bytes, (uint)Marshal.SizeOf<REWASD_UNPAIR_CONTROLLER_RESPONSE>());

                if (response2 != null && response2.Length > 0)
                {
                    REWASD_UNPAIR_CONTROLLER_RESPONSE serviceResponse;
                    serviceResponse = XBUtils.ByteArrayToStructure<REWASD_UNPAIR_CONTROLLER_RESPONSE>(response2);

                    if (serviceResponse.Header.Status == 0 && serviceResponse.Header.Size > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public async Task DeleteExclusiveCaptureProfiles()
        {
            await WaitForCommunicatorInited();
            // GetExclusiveCaptureProfilesList fills only index 0 of each entry, so the filter and
            // the delete below read Profiles[0] and ServiceProfileIds[0].
            var profiles = await GetExclusiveCaptureProfilesList();
            if (profiles.Count > 0)
            {
                // Only capture profiles whose first type is in this list are deleted. Each
                // deletion takes the main lock separately.
                foreach (var profile in profiles.Where(profile
                             => profile.Profiles[0].Type[0] == 140u
                             || profile.Profiles[0].Type[0] == 100u
                             || profile.Profiles[0].Type[0] == 101u
                             || profile.Profiles[0].Type[0] == 80u
                             || profile.Profiles[0].Type[0] == 81u
                             || profile.Profiles[0].Type[0] == 82u
                             || profile.Profiles[0].Type[0] == 83u))
                {
                    Tracer.TraceWrite($"XBServiceCommunicator: DeleteExclusiveCaptureProfiles: " +
                                        $"delete CaptureProfile for Id: {$"0x{profile.Profiles[0].Id[0]:X} / {profile.Profiles[0].Id[0]}"}");
                    // The delete result is not checked, and each delete runs after the previous
                    // one has finished.
                    await DeleteProfile(profile.ServiceProfileIds[0]);
                }
            }
        }

        public async Task<List<REWASD_CONTROLLER_PROFILE_EX>> FindExclusiveCaptureProfile(ulong gamepadId)
        {
            await WaitForCommunicatorInited();
            var profiles = await GetExclusiveCaptureProfilesList();
            // Matches on the first Id of each capture profile, and an empty list comes back when
            // none match.
            return profiles.Where(x => x.Profiles[0].Id[0] == gamepadId).ToList();
        }
        
        public async Task<List<REWASD_CONTROLLER_PROFILE_EX>> GetExclusiveCaptureProfilesList()
        {            
            await WaitForCommunicatorInited();
            var profilesList = new List<REWASD_CONTROLLER_PROFILE_EX>();

            // Reads the same index as GetProfilesList, but keeps only the exclusive-capture
            // profiles that GetProfilesList leaves out.
            var responseProfileList = await GetProfileInfo();

            if (responseProfileList.IsResponseValid)
            {
                if (responseProfileList.ServiceResponse.Header.Status == 0 && responseProfileList.ServiceResponse.Header.Size > 0)
                {
                    var itemSize = (uint)ServiceStructSizes.REWASD_CONTROLLER_PROFILE_INFO_SIZE;
                    var dataSize = responseProfileList.ServiceResponse.Header.Size - (uint)Marshal.SizeOf<REWASD_RESPONSE_HEADER>();
                    if (Convert.ToBoolean(dataSize % itemSize))
                    {
                        Tracer.TraceWrite($"XBServiceCommunicator: GetExclusiveCaptureProfilesList: " +
                                            $"List of profiles is invalid. DataSize {dataSize} ItemSize {itemSize}");
                    }
                    else
                    {
                        var numProfiles = dataSize / itemSize;
                        for (int i = 0; i < numProfiles; i++)
                        {
                            if (i < responseProfileList.ServiceResponse.Info.Length)
                            {
                                // No GetProfileState call is made here, so entries carry no state
                                // and are not grouped into slots.
                                var responseProfile = await GetProfile(responseProfileList.ServiceResponse.Info[i].ProfileId);
                                if (responseProfile.IsResponseValid && responseProfile.ServiceResponse.Profile.IsExclusiveCaptureProfile())
                                {
                                    // Exclusive profiles are not grouped, so every entry uses
                                    // wrapper id 0 and slot index 0.
                                    var profileEx = REWASD_CONTROLLER_PROFILE_EX.CreateBlankInstance(0u);//all items are exclusive so 0 wrapper id
                                    profileEx.Enabled[0] = responseProfile.ServiceResponse.Enabled;
                                    profileEx.ServiceSessionIds[0] = responseProfile.ServiceResponse.SessionId;
                                    profileEx.ServiceProfileIds[0] = responseProfile.ServiceResponse.ProfileId;
                                    profileEx.Profiles[0] = responseProfile.ServiceResponse.Profile;
                                    profilesList.Add(profileEx);
                                }
                            }
                            else
                            {
                                Tracer.TraceWrite($"XBServiceCommunicator: GetExclusiveCaptureProfilesList error: " +
                                    $"ServiceResponse.Info.Length {responseProfileList.ServiceResponse.Info.Length} Index {i} " +
                                    $"NumProfiles {numProfiles} DataSize {dataSize} ItemSize {itemSize}");
                                break;
                            }
                        }
                    }
                }
            }
            return profilesList;
        }

        public async Task DeleteNintendoConsoleHoneypotProfiles()
        {
           await WaitForCommunicatorInited();
           
            var profiles = await GetNintendoConsoleHoneypotProfilesList();
            
            if (profiles.Count > 0)
            {
                foreach (var profile in profiles)
                {
                    // Every returned profile is deleted, with no type filter, unlike
                    // DeleteExclusiveCaptureProfiles.
                    await DeleteProfile(profile.ServiceProfileIds[0]);
                }
            }
        }
        
        public async Task<List<REWASD_CONTROLLER_PROFILE_EX>> GetNintendoConsoleHoneypotProfilesList()
        {            
            await WaitForCommunicatorInited();
            var profilesList = new List<REWASD_CONTROLLER_PROFILE_EX>();

            var responseProfileList = await GetProfileInfo();

            if (responseProfileList.IsResponseValid)
            {
                if (responseProfileList.ServiceResponse.Header.Status == 0 && responseProfileList.ServiceResponse.Header.Size > 0)
                {
                    var itemSize = (uint)ServiceStructSizes.REWASD_CONTROLLER_PROFILE_INFO_SIZE;
                    var dataSize = responseProfileList.ServiceResponse.Header.Size - (uint)Marshal.SizeOf<REWASD_RESPONSE_HEADER>();
                    if (Convert.ToBoolean(dataSize % itemSize))
                    {
                        Tracer.TraceWrite($"XBServiceCommunicator: GetNintendoConsoleHoneypotProfilesList: " +
                                            $"List of profiles is invalid. DataSize {dataSize} ItemSize {itemSize}");
                    }
                    else
                    {
                        var numProfiles = dataSize / itemSize;
                        for (int i = 0; i < numProfiles; i++)
                        {
                            if (i < responseProfileList.ServiceResponse.Info.Length)
                            {
                                var responseProfile = await GetProfile(responseProfileList.ServiceResponse.Info[i].ProfileId);
                                // Membership depends only on IsSpecialProfilePresent, and each
                                // match gets wrapper id 0 and slot index 0, as in the
                                // exclusive-capture list.
                                if (responseProfile.IsResponseValid && responseProfile.ServiceResponse.Profile.IsSpecialProfilePresent())
                                {
                                    var profileEx = REWASD_CONTROLLER_PROFILE_EX.CreateBlankInstance(0u);
                                    profileEx.Enabled[0] = responseProfile.ServiceResponse.Enabled;
                                    profileEx.ServiceSessionIds[0] = responseProfile.ServiceResponse.SessionId;
                                    profileEx.ServiceProfileIds[0] = responseProfile.ServiceResponse.ProfileId;
                                    profileEx.Profiles[0] = responseProfile.ServiceResponse.Profile;
                                    profilesList.Add(profileEx);
                                }
                            }
                            else
                            {
                                Tracer.TraceWrite($"XBServiceCommunicator: GetNintendoConsoleHoneypotProfilesList error: " +
                                    $"ServiceResponse.Info.Length {responseProfileList.ServiceResponse.Info.Length} Index {i} " +
                                    $"NumProfiles {numProfiles} DataSize {dataSize} ItemSize {itemSize}");
                                break;
                            }
                        }
                    }
                }
            }
            return profilesList;
        }

        /// <summary>
        /// The packet is one flag byte followed by the UTF-16 path and a UTF-16 null. For example,
        /// a 4-character path gives 1 + 10 = 11 bytes. No reply data is expected. Failures are only
        /// logged.
        /// </summary>
        public async Task SetFileUsersFullAccess(string filePath)
        {
            try
            {
                // Encoding.Unicode is UTF-16 little-endian, two bytes per character, and that
                // includes the appended terminator.
                var encoding = Encoding.Unicode;
                var data = new List<byte[]>
                {
                    new byte[] { (byte)LicenseFlags.LICENSE_FLAG_ALLOW_ALL_FOR_USERS_FILE },
                    encoding.GetBytes(filePath+'\0')
                };
                // SelectMany joins the flag byte and the string bytes into one array in list
                // order.
                var pack = data.SelectMany(x => x).ToArray();
                var inputBufferSize = (uint)pack.Length;
                // An output size of 0 makes LicenseControl expect only a response header.
                var outputBufferSize = 0u;
                var response = await LicenseControl(pack, inputBufferSize, outputBufferSize);
                // With no output buffer, validity means the reply had Status 0 and a non-zero
                // Size.
                if (!response.IsResponseValid)
                {
                    Tracer.TraceWrite($"SetFileUsersFullAccess failed. FilePath: {filePath}");
                }
            }
            catch (Exception e)
            {
                Tracer.TraceException(e, "SetFileUsersFullAccess");
            }
        }

        /// <summary>
        /// Wraps a payload in a license-control request by copying it into the request's Buffer,
        /// and sends only the header plus the payload.
        /// </summary>
        private async Task<ServiceLicensingResponseWrapper<REWASD_LICENSE_CONTROL_RESPONSE>> LicenseControl(byte[] buffer, uint inputBufferSize,
            uint outputBufferSize)
        {
            await WaitForCommunicatorInited();
            var l = new AsyncLock(_communicatorSemaphore);
            using (await l.LockAsync())
            {
                var rResponse = new ServiceLicensingResponseWrapper<REWASD_LICENSE_CONTROL_RESPONSE>(default);
                uint sendCommand = (uint)REWASD_COMMANDS.REWASD_LICENSE_CONTROL_COMMAND;
                // Both sizes include their header and are capped at 64 KiB. A request over the cap
                // returns an invalid wrapper without sending.
                uint requestSize = (uint)Marshal.SizeOf<REWASD_REQUEST_HEADER>() + inputBufferSize;
                uint responseSize = (uint)Marshal.SizeOf<REWASD_RESPONSE_HEADER>() + outputBufferSize;
                const uint maxBufferRequestSize = 65536u;
                const uint maxBufferResponseSize = 65536u;
                // For example, an 11-byte payload gives a request of the header size plus 11, far
                // below the 65536 cap.
                if (requestSize > maxBufferRequestSize || responseSize > maxBufferResponseSize)
                    return rResponse;
                REWASD_LICENSE_CONTROL_REQUEST request = REWASD_LICENSE_CONTROL_REQUEST.CreateBlankInstance();
                request.Header.Size = requestSize;
                request.Header.Command = sendCommand;
                // BlockCopy copies buffer.Length bytes, not inputBufferSize, and the caller here
                // passes the same value for both.
                Buffer.BlockCopy(buffer, 0, request.Buffer, 0, buffer.Length);
                // Only requestSize bytes are serialized, so unused space in Buffer is not sent.
                var bytes = XBUtils.ObjectToByteArray(request, (int)requestSize);
                if (bytes == null)
                    return rResponse;

                byte[] response = await SendPipeRequst(bytes, responseSize);

                if (response != null && response.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_LICENSE_CONTROL_RESPONSE>(response);
                    // Here, unlike the general wrappers, IsResponseValid also requires Status 0
                    // and a non-zero Size.
                    if (rResponse.ServiceResponse.Header.Status == 0
                        && rResponse.ServiceResponse.Header.Size > 0)
                    {
                        rResponse.IsResponseValid = true;
                    }
                }
                return rResponse;
            }
        }
        
        /// <summary>
        /// Reads the static field at call time, so a ReinitService that runs during a request
        /// affects only later calls.
        /// </summary>
        private async Task<byte[]> SendPipeRequst(byte[] dataToSend, uint responseSize)
        {
            return await SendPipeRequst(_pipeClient, dataToSend, responseSize);
        }
        private async Task<byte[]> PollerSendPipeRequst(byte[] dataToSend, uint responseSize)
        {
            return await SendPipeRequst(_pollerPipeClient, dataToSend, responseSize);
        }
        private async Task<byte[]> LEDSendPipeRequst(byte[] dataToSend, uint responseSize)
        {
            return await SendPipeRequst(_ledPipeClient, dataToSend, responseSize);
        }
        private async Task<byte[]> EngineControllerSendPipeRequst(byte[] dataToSend, uint responseSize)
        {
            return await SendPipeRequst(_engineControllerPipeClient, dataToSend, responseSize); 
        }
        
        /// <summary>
        /// A pipe that is not connected is connected by Transact first. Returns null when that or
        /// the transaction fails; every caller treats that as an invalid reply. The buffer always
        /// has responseSize bytes, whatever the service actually wrote.
        /// </summary>
        private async Task<byte[]> SendPipeRequst(NativeNamedPipeClient pipeClient, byte[] dataToSend, uint responseSize)
        {
            byte[] response = null;
            try 
            { 
                // A null client, as before Init has assigned one, yields null without any
                // exception.
                if (pipeClient != null)
                {        
                    byte[] pipeDataBuffer = new byte[responseSize];
                    await pipeClient.Transact(dataToSend, pipeDataBuffer, (int)responseSize);
                    // LINQ ToArray returns a new array copied from the buffer.
                    response = pipeDataBuffer.ToArray();
                }
            } 
            catch(Exception ex) 
            { 
                // Any exception, one from the transaction itself included, is traced and turned
                // into a null result that callers read as an invalid reply.
                Tracer.TraceException(ex, "SendPipeRequst");
            } 
            return response;
        }
    }
}
