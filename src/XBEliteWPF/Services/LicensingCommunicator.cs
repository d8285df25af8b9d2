/*
 * Sends licensing and version requests to a Windows service over a native named pipe, and checks
 * first that the service is present and running. ReinitService runs Init, which can check and
 * start the services, connects a new static pipe client and sets the ready flag, then raises
 * LicensingCommunicatorInited. LicenseControl and GetVersion wait for that flag. Then, holding a
 * shared one-slot semaphore, they build a header-prefixed request, send it through SendPipeRequst
 * and unpack the reply. Pipe failures come back as a wrapper whose validity flag stays false, not
 * as exceptions.
 */
using BelsaZo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading.Tasks;
using JalraLia.NET.Common.Utils;
using reWASDCommon;
using reWASDCommon.Infrastructure;
using reWASDCommon.Services;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Services.Interfaces;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.XBUtilModel;
using JalraLia.NET.Common.View.SecondaryWindows.DTMessageBox;

namespace XBEliteWPF.Services
{
    public class LicensingCommunicator : ILicensingCommunicator, IAdminOperationsDeciderContainer
    {
        #region Fields & Properties

        /// <summary>
        /// Set by Init after Connect returns; it belongs to each instance, while the pipe client it
        /// guards is static.
        /// </summary>
        private bool _isCommunicatorInited;
        private const ushort INIT_WAIT_TIMEOUT = 60000;

        public AdminOperationsDecider AdminOperationsDecider { get; set; }

        /// <summary>
        /// Single-slot semaphore shared by all instances, so each request and its reply are
        /// exchanged without another call's exchange in between.
        /// </summary>
        static readonly AsyncSemaphore _communicatorSemaphore = new AsyncSemaphore(1);
        private static NativeNamedPipeClient _pipeClient = null;
        private static readonly List<string> ServicesNameList = new List<string>
        {
            "reWASDService"
        };
        /// <summary>
        /// Queries the service control manager again on each access, so every check in
        /// CheckServicesAreStarted sees current statuses.
        /// </summary>
        private static List<ServiceController> ServicesList => ServiceController.GetServices().Where(s => ServicesNameList.Contains(s.ServiceName)).ToList();

        #endregion

        #region Events

        public delegate void LicensingCommunicatorInitedDelegate();

        public event LicensingCommunicatorInitedDelegate LicensingCommunicatorInited;

        protected void FireLicensingCommunicatorInited()
        {
            LicensingCommunicatorInited?.Invoke();
        }

        #endregion

        #region Constructors, Initialiazers, Finalizers

        public LicensingCommunicator(IAdminOperations ao)
        {
            Tracer.TraceWrite("Constructor for LicenseCommunicator");
            // The cast throws InvalidCastException unless ao is an AdminOperationsDecider.
            AdminOperationsDecider = (AdminOperationsDecider)ao;
        }

        ~LicensingCommunicator()
        {
            // The client is static, so finalizing any instance closes the connection used by every
            // instance.
            _pipeClient?.Close();
        }

        #endregion

        #region Methods

        #region Methods: Init

        public async Task ReinitService(bool checkServices = true)
        {
            await Init(checkServices);
            // Fires only after Init completes; an exception from Init skips the event.
            FireLicensingCommunicatorInited();
        }

        /// <summary>
        /// Services are checked before connecting, and the flag is set only after Connect returns,
        /// so waiting callers reach an unconnected client only when no service accepted it.
        /// </summary>
        private async Task Init(bool checkServices)
        {
            if (checkServices)
                await CheckServicesAreStarted();
            _pipeClient = new NativeNamedPipeClient();
            await _pipeClient.Connect();
            _isCommunicatorInited = true;
        }

        private async Task<bool> WaitForCommunicatorInited()
        {
            // The inner loop counts to 60000 in 50 ms steps, and the outer loop then restarts it.
            // The method therefore returns only once the flag is set, and it always returns true.
            while (!_isCommunicatorInited)
            {
                for (ushort curWaitTime = 0; !_isCommunicatorInited && curWaitTime < INIT_WAIT_TIMEOUT; curWaitTime += 50)
                    await Task.Delay(50);
            }
            return true;
        }

        #endregion

        #region Methods: SendRequest

        public async Task<ServiceLicensingResponseWrapper<REWASD_LICENSE_CONTROL_RESPONSE>> LicenseControl(byte[] buffer,
            uint inputBufferSize, uint outputBufferSize)
        {
            // The wait happens before the semaphore is taken, so callers blocked here do not hold
            // the lock.
            await WaitForCommunicatorInited();
            var rResponse =
                new ServiceLicensingResponseWrapper<REWASD_LICENSE_CONTROL_RESPONSE>(new REWASD_LICENSE_CONTROL_RESPONSE(), false);

            using (await new AsyncLock(_communicatorSemaphore).LockAsync())
            {
                // Both totals include the marshalled header. If either is above 65536 bytes, the
                // invalid wrapper is returned without sending, so an inputBufferSize of 65536
                // always fails.
                var requestSize = (uint)(Marshal.SizeOf(typeof(REWASD_REQUEST_HEADER)) + inputBufferSize);
                var responseSize = (uint)(Marshal.SizeOf(typeof(REWASD_RESPONSE_HEADER)) + outputBufferSize);

                if (requestSize > 65536u || responseSize > 65536u)
                {
                    return rResponse;
                }

                var request = REWASD_LICENSE_CONTROL_REQUEST.CreateBlankInstance();
                request.Header.Size = requestSize;
                request.Header.Command = 14u;
                // buffer must fit in request.Buffer; otherwise BlockCopy throws ArgumentException,
                // which is not caught here.
                Buffer.BlockCopy(buffer, 0, request.Buffer, 0, buffer.Length);

                var requestBuffer = request.ObjectToByteArray((int)requestSize);
                var resultsBuffer = await SendPipeRequst(requestBuffer, responseSize);
                // True both for a null reply (pipe not connected or send failed) and for an empty
                // one.
                if (resultsBuffer is not { Length: not 0 })
                {
                    return rResponse;
                }

                try
                {
                    rResponse.ServiceResponse = resultsBuffer.ByteArrayToStructure<REWASD_LICENSE_CONTROL_RESPONSE>();
                }
                catch (Exception)
                {
                    return rResponse;
                }

                // Valid only when the service reports status 0 and a non-zero size; otherwise the
                // parsed response is returned with the flag false.
                if (rResponse.ServiceResponse.Header.Status == 0u
                    && rResponse.ServiceResponse.Header.Size > 0)
                {
                    rResponse.IsResponseValid = true;
                }
            }

            return rResponse;
        }

        public async Task<ServiceResponseWrapper<REWASD_GET_VERSION_RESPONSE>> GetVersion()
        {
            await WaitForCommunicatorInited();
            var rResponse =
                new ServiceResponseWrapper<REWASD_GET_VERSION_RESPONSE>(new REWASD_GET_VERSION_RESPONSE(), false);

            using (await new AsyncLock(_communicatorSemaphore).LockAsync())
            {
                REWASD_GET_VERSION_REQUEST request = REWASD_GET_VERSION_REQUEST.CreateBlankInstance();
                // The header size is the whole request struct, unlike LicenseControl, which adds a
                // variable payload.
                request.Header.Size = (uint)Marshal.SizeOf(typeof(REWASD_GET_VERSION_REQUEST));
                request.Header.Command = 0;
                var requestBuffer = request.ObjectToByteArray();
                var responseSize = (uint)Marshal.SizeOf(typeof(REWASD_GET_VERSION_RESPONSE));
                var resultsBuffer = await SendPipeRequst(requestBuffer, responseSize);
                if (resultsBuffer is not { Length: not 0 })
                {
                    return rResponse;
                }
                // There is no header status check here: any non-empty reply is marked valid, and a
                // parse exception propagates to the caller.
                rResponse.ServiceResponse = resultsBuffer.ByteArrayToStructure<REWASD_GET_VERSION_RESPONSE>();
                rResponse.IsResponseValid = true;
            }

            return rResponse;
        }

        private async Task<byte[]> SendPipeRequst(byte[] dataToSend, uint responseSize)
        {
            byte[] response = null;
            try
            {
                // Returns null without sending when the pipe is not connected.
                if (_pipeClient.IsConnected())
                {
                    var pipeDataBuffer = new byte[responseSize];
                    await _pipeClient.Transact(dataToSend, pipeDataBuffer, (int)responseSize);
                    // The whole preallocated buffer of responseSize bytes is returned as a copy,
                    // however much of it the reply filled.
                    response = pipeDataBuffer.ToArray();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are traced and turned into a null result, which callers treat as
                // failure.
                Tracer.TraceException(ex, "SendPipeRequst");
            }
           
            return response;
        }

        #endregion
        private bool CheckServicesAreFound()
        {
            // If there are fewer matching services than expected names, the process ends after the
            // message box; with a single name, this means the service is absent.
            if(ServicesList.Count < ServicesNameList.Count)
            {
                DTMessageBox.Show("reWASD services are not found. Please reinstall application");
                Environment.Exit(0);
                return false;
            }
            return true;
        }

        private Task<bool> CheckServicesAreStarted()
        {
            // When no matching service is installed, it tries to install one before the status
            // checks.
            if (!ServicesList.Any())
                this.TryInstallService(false,true);
            // Stopped or paused services cause the agent and engine to be shut down before the
            // services are started.
            if (ServicesList.Any(s => (s.Status == ServiceControllerStatus.Stopped)
                                      || (s.Status == ServiceControllerStatus.Paused)))
            {
                TrayAgentCommunicator.ShutdownAgentAndEngine();
                this.StartServices();
            }
            // Any status other than Running, including a pending start, shows a message and exits
            // the process. The returned Task is already completed, since nothing here awaits.
            if (ServicesList.Any(s => s.Status != ServiceControllerStatus.Running))
            {
                DTMessageBox.Show("Failed to start Services");
                Environment.Exit(0);
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }
        #endregion
    }
}
