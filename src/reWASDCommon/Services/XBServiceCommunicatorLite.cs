/*
 * Sends fixed-layout binary requests to a background service over a named pipe and turns the
 * replies back into structures or lists. GetInstance creates one shared instance and connects the
 * pipe. Every request method first waits for the connection flag, then takes one process-wide
 * semaphore, so only one request and reply are on the pipe at a time. Each request is a struct
 * whose header carries its own byte size and a command code. It is marshalled to bytes and sent
 * through SendPipeRequst with a reply buffer sized to the expected response struct, and the reply
 * bytes are marshalled back. The list methods call the raw response methods and slice the reply's
 * item array by the size its header reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;
using JalraLia.NET.Base.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.Services
{
    public class XBServiceCommunicatorLite : IDisposable
    {
        /// <summary>
        /// Poll interval in milliseconds that WaitForCommunicatorInited waits between checks of the
        /// connection flag.
        /// </summary>
        public const int REWASD_SERVICE_CHECK_TIME = 50;
        
        /// <summary>
        /// A count of one makes this a mutex shared by all instances; every pipe exchange holds it,
        /// so one request's reply cannot be read by another request.
        /// </summary>
        private static readonly AsyncSemaphore _communicatorSemaphore = new AsyncSemaphore(1);
        /// <summary>
        /// Static, so every instance and the finalizer share one pipe; after Dispose sets it to
        /// null, requests return null until ReinitService opens a new one.
        /// </summary>
        private static NativeNamedPipeClient _pipeClient = null;
        public static XBServiceCommunicatorLite _instance;
        
        private bool _isCommunicatorInited = false;
        /// <summary>
        /// Cap in milliseconds for one pass of the inner wait loop; the loop stops when curWaitTime
        /// reaches 60000, which is below the ushort maximum of 65535, so the counter cannot wrap.
        /// </summary>
        private const ushort INIT_WAIT_TIMEOUT = 60000;

        /// <summary>
        /// Creates and connects the shared instance on the first call only; later calls return the
        /// same object without reconnecting.
        /// </summary>
        public static async Task<XBServiceCommunicatorLite> GetInstance()
        {   
            if (_instance == null)
            {
                _instance = new XBServiceCommunicatorLite();
                await _instance.ReinitService();
            }
            
            return _instance;
        }

        public XBServiceCommunicatorLite()
        {
            Tracer.TraceWrite("Constructor for XBServiceCommunicatorLite");
        }

        /// <summary>
        /// Because the pipe is static, finalizing any instance closes the pipe that all instances
        /// use.
        /// </summary>
        ~XBServiceCommunicatorLite()
        {
            _pipeClient?.Close();
        }

        public void Dispose()
        {
            _pipeClient?.Close();
            _pipeClient = null;
        }

        public async Task ReinitService()
        {
            await Init();
        }

        /// <summary>
        /// The flag is set only after Connect completes, and that releases every method waiting in
        /// WaitForCommunicatorInited.
        /// </summary>
        private async Task Init()
        {
            _pipeClient = new NativeNamedPipeClient();
            await _pipeClient.Connect();
            _isCommunicatorInited = true;
        }

        /// <summary>
        /// Polls every 50 ms. The inner loop gives up after 60 seconds, but the outer loop starts
        /// it again, so the method returns only once the flag is true and then always returns true.
        /// </summary>
        private async Task<bool> WaitForCommunicatorInited()
        {
            while (!_isCommunicatorInited)
            {
                for (ushort curWaitTime = 0; !_isCommunicatorInited && curWaitTime < INIT_WAIT_TIMEOUT;
                     curWaitTime += REWASD_SERVICE_CHECK_TIME)
                {
                    await Task.Delay(REWASD_SERVICE_CHECK_TIME);
                }
            }

            return _isCommunicatorInited;
        }

        public async Task<ServiceResponseWrapper<REWASD_RESTART_BLUETOOTH_RESPONSE>> RestartBluetooth(ulong localBthAddr = 0)
        {
            // The reply is valid only when its header Size equals the marshalled size of
            // REWASD_REQUEST_HEADER. Any other size is traced with the status and leaves
            // IsResponseValid false.
            await WaitForCommunicatorInited();
            using (await new AsyncLock(_communicatorSemaphore).LockAsync())
            {
                var response = new ServiceResponseWrapper<REWASD_RESTART_BLUETOOTH_RESPONSE>();
                var request = REWASD_RESTART_BLUETOOTH_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_RESTART_BLUETOOTH_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMAND.REWASD_COMMAND_RESTART_BLUETOOTH;
                request.LocalBthAddr = localBthAddr;
                
                // This class's own ObjectToByteArray returns null only for a null object, so this
                // early return yields a wrapper that is not valid.
                var dataToSend = ObjectToByteArray(request);
                if (dataToSend == null)
                {
                    return response;
                }
                
                // The reply buffer is sized to the whole response struct; a null or empty reply
                // leaves the wrapper not valid.
                var bytes = await SendPipeRequst(dataToSend, (uint)Marshal.SizeOf<REWASD_RESTART_BLUETOOTH_RESPONSE>());
                if (bytes != null && bytes.Length > 0)
                {
                    response.ServiceResponse = ByteArrayToStructure<REWASD_RESTART_BLUETOOTH_RESPONSE>(bytes);
                    if (response.ServiceResponse.Header.Size == Marshal.SizeOf<REWASD_REQUEST_HEADER>())
                        response.IsResponseValid = true;
                    else
                        Tracer.TraceWrite($"XBServiceCommunicatorLite: {nameof(RestartBluetooth)} error {response.ServiceResponse.Header.Status}");
                }

                return response;
            }
        }

        public async Task<ServiceResponseWrapper<REWASD_GET_RADIO_INFO_RESPONSE>> GetRadioInfoResponse()
        {
            // Marks the reply valid as soon as any bytes come back, without checking the status;
            // GetRadioInfoList makes that check.
            await WaitForCommunicatorInited();
            using (await new AsyncLock(_communicatorSemaphore).LockAsync())
            {
                var response = new ServiceResponseWrapper<REWASD_GET_RADIO_INFO_RESPONSE>();
                var request = REWASD_GET_RADIO_INFO_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_GET_RADIO_INFO_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMAND.REWASD_COMMAND_GET_RADIO_INFO;

                var dataToSend = XBUtils.ObjectToByteArray(request, -1);
                if (dataToSend == null)
                {
                    return response;
                }

                var bytes = await SendPipeRequst(dataToSend, (uint)Marshal.SizeOf<REWASD_GET_RADIO_INFO_RESPONSE>());
                if (bytes != null && bytes.Length > 0)
                {
                    response.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_GET_RADIO_INFO_RESPONSE>(bytes);
                    response.IsResponseValid = true;
                }

                return response;
            }
        }

        public async Task<List<REWASD_RADIO_INFO>> GetRadioInfoList()
        {
            // Returns an empty list when the reply is not valid, its status is non-zero, its size
            // is zero, or its payload is not a whole number of items.
            await WaitForCommunicatorInited();
            var rResponse = new List<REWASD_RADIO_INFO>();
            var response = await GetRadioInfoResponse();
            if (response.IsResponseValid && response.ServiceResponse.Header.Status == 0 && response.ServiceResponse.Header.Size > 0)
            {
                var itemSize = (uint)Marshal.SizeOf<REWASD_RADIO_INFO>();

                // The payload is the reported total size minus the response header. For example,
                // with a 16-byte header and 40-byte items, a reported Size of 96 gives dataSize 80
                // and count 2, while 100 leaves a remainder of 4 and the list is rejected.
                var dataSize = response.ServiceResponse.Header.Size - (uint)Marshal.SizeOf<REWASD_RESPONSE_HEADER>();
                if (Convert.ToBoolean(dataSize % itemSize))
                {
                    Tracer.TraceWrite($"XBServiceCommunicatorLite: {nameof(GetRadioInfoList)} error: " +
                        $"List of RadioInfo is invalid. DataSize {dataSize} ItemSize {itemSize}");
                    return rResponse;
                }

                var count = dataSize / itemSize;
                // Reads only the first count entries of the Info array and ignores the rest of it.
                for (int i = 0; i < count; i++)
                {
                    rResponse.Add(response.ServiceResponse.Info[i]);                            
                }
            }

            return rResponse;
        }

        /// <summary>
        /// Get BluetoothDeviceInfoResponse
        /// </summary>
        /// <param name="flags">devicce type to find REWASD_BLUETOOTH_SCAN_FLAGS</param>
        /// <returns></returns>
        public async Task<ServiceResponseWrapper<REWASD_BLUETOOTH_SCAN_RESPONSE>> GetBluetoothDeviceInfoResponse(uint flags)
        {
            // Same exchange as GetRadioInfoResponse, with flags copied into the request; any
            // non-empty reply is marked valid whatever its status.
            await WaitForCommunicatorInited();
            using (await new AsyncLock(_communicatorSemaphore).LockAsync())
            {
                var response = new ServiceResponseWrapper<REWASD_BLUETOOTH_SCAN_RESPONSE>();
                var request = REWASD_BLUETOOTH_SCAN_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_BLUETOOTH_SCAN_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMAND.REWASD_COMMAND_BLUETOOTH_DEVICE_INFO;
                request.Flags = flags;

                var dataToSend = XBUtils.ObjectToByteArray(request, -1);
                if (dataToSend == null)
                {
                    return response;
                }

                var bytes = await SendPipeRequst(dataToSend, (uint)Marshal.SizeOf<REWASD_BLUETOOTH_SCAN_RESPONSE>());
                if (bytes != null && bytes.Length > 0)
                {
                    response.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_BLUETOOTH_SCAN_RESPONSE>(bytes);
                    response.IsResponseValid = true;
                }
                return response;
            }
        }

        /// <summary>
        /// Get BluetoothDeviceInfoList
        /// </summary>
        /// <param name="flags">devicce type to find REWASD_BLUETOOTH_SCAN_FLAGS</param>
        /// <returns></returns>
        public async Task<List<BluetoothDeviceInfo>> GetBluetoothDeviceInfoList(uint flags)
        {
            // Filters and counts entries the same way as GetRadioInfoList, using the size of
            // REWASD_BLUETOOTH_DEVICE_INFO, and wraps each raw entry in a BluetoothDeviceInfo.
            await WaitForCommunicatorInited();
            var rResponse = new List<BluetoothDeviceInfo>();

            var response = await GetBluetoothDeviceInfoResponse(flags);
            if (response.IsResponseValid && response.ServiceResponse.Header.Status == 0 && response.ServiceResponse.Header.Size > 0)
            {
                var itemSize = (uint)Marshal.SizeOf<REWASD_BLUETOOTH_DEVICE_INFO>();

                var dataSize = response.ServiceResponse.Header.Size - (uint)Marshal.SizeOf<REWASD_RESPONSE_HEADER>();
                if (Convert.ToBoolean(dataSize % itemSize))
                {
                    Tracer.TraceWrite($"XBServiceCommunicator: {nameof(GetBluetoothDeviceInfoList)} error: " +
                        $"List of RadioInfo is invalid. DataSize {dataSize} ItemSize {itemSize}");
                    return rResponse;
                }

                var count = dataSize / itemSize;
                for (int i = 0; i < count; i++)
                {
                    rResponse.Add(new BluetoothDeviceInfo(response.ServiceResponse.Info[i]));
                }
            }

            return rResponse;
        }
        public async Task<bool> UnpairController(ulong remoteBthAddr)
        {
            // Returns true only for a reply with success status and non-zero size. A serialization
            // failure, no reply or any other status gives false, and the wrapper is never
            // returned.
            await WaitForCommunicatorInited();
            using (await new AsyncLock(_communicatorSemaphore).LockAsync())
            {
                var response = new ServiceResponseWrapper<REWASD_UNPAIR_CONTROLLER_RESPONSE>();
                var request = REWASD_UNPAIR_CONTROLLER_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_UNPAIR_CONTROLLER_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMAND.REWASD_COMMAND_UNPAIR_CONTROLLER;
                request.RemoteBthAddr = remoteBthAddr;

                var dataToSend = XBUtils.ObjectToByteArray(request, -1);
                if (dataToSend == null)
                {
                    return false;
                }

                var bytes = await SendPipeRequst(dataToSend, (uint)Marshal.SizeOf<REWASD_UNPAIR_CONTROLLER_RESPONSE>());
                if (bytes != null && bytes.Length > 0)
                {
                    response.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_UNPAIR_CONTROLLER_RESPONSE>(bytes);
                    response.IsResponseValid = true;

                    if (response.ServiceResponse.Header.Status == (uint)REWASD_ERROR_STATUS.REWASD_ERROR_SUCCESS
                        && response.ServiceResponse.Header.Size > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        
        private async Task<byte[]> SendPipeRequst(byte[] dataToSend, UInt32 responseSize)
        {
            // Always goes through the shared static pipe.
            return await SendPipeRequst(_pipeClient, dataToSend, responseSize);
        }

        /// <summary>
        /// Allocates a reply buffer of exactly responseSize bytes. Transact connects a pipe that is
        /// not connected first. Returns null when there is no pipe or Transact throws; the
        /// exception is only traced, so callers treat null as no reply.
        /// </summary>
        private async Task<byte[]> SendPipeRequst(NativeNamedPipeClient pipeClient, byte[] dataToSend, UInt32 responseSize)
        {
            byte[] response = null;
            try
            {
                if (pipeClient != null)
                {
                    var pipeDataBuffer = new byte[responseSize];
                    await pipeClient.Transact(dataToSend, pipeDataBuffer, (int)responseSize);
                    response = pipeDataBuffer.ToArray();
                }
            }
            catch (Exception e)
            {
                Tracer.TraceException(e);
            }
            
            return response;
        }

        public async Task SetFileUsersFullAccess(string filePath)
        {
            // Failures are traced and never thrown to the caller.
            try
            {
                var unicodeEncoding = Encoding.Unicode;

                var arraysToMerge = new List<byte[]>();
                arraysToMerge.Add(new byte[] { (byte)REWASD_LICENSE_CONTROL_SUBCOMMAND.REWASD_LICENSE_CONTROL_SUBCOMMAND_SET_FILE_USERS_WRITE_ACCESS });
                // The payload is one subcommand byte followed by the path in UTF-16 with a null
                // character at the end. For example, a path of four characters gives 1 + 5 × 2 =
                // 11 bytes.
                arraysToMerge.Add(unicodeEncoding.GetBytes(filePath + '\0'));
                var allBytes = arraysToMerge.SelectMany (x => x).ToArray();
                var size = (uint)allBytes.Length;
                
                // An output size of 0 means the reply is expected to hold only the response
                // header.
                var response = await LicenseControl(allBytes, size, 0);
                if(!response.IsResponseValid)
                {
                    Tracer.TraceWrite($"XBServiceCommunicatorLite: SetFileUsersFullAccess failed. FilePath: " + filePath);
                    return;
                }
            }
            catch (Exception e)
            {
                Tracer.TraceException(e);
            }
        }

        private async Task<ServiceLicensingResponseWrapper<REWASD_LICENSE_CONTROL_RESPONSE>> LicenseControl(byte[] buffer, uint inputBufferSize, uint outputBufferSize)
        {
            // Header Size covers the request header plus the input payload, and only that many
            // bytes of the marshalled request are sent. For example, an 11-byte payload sends the
            // header size plus 11. A request or reply larger than 65536 bytes is refused with a
            // wrapper that is not valid.
            await WaitForCommunicatorInited();
            using (await new AsyncLock(_communicatorSemaphore).LockAsync())
            {
                var response = new ServiceLicensingResponseWrapper<REWASD_LICENSE_CONTROL_RESPONSE>();
                var fullRequestSize = (uint)(Marshal.SizeOf<REWASD_REQUEST_HEADER>() + inputBufferSize);
                var fullResponseSize = (uint)(Marshal.SizeOf<REWASD_RESPONSE_HEADER>() + outputBufferSize);
                if (fullRequestSize > 65536u || fullResponseSize > 65536u)
                {
                    return response;
                }


                var request = REWASD_LICENSE_CONTROL_REQUEST.CreateBlankInstance();
                request.Header.Size = fullRequestSize;
                request.Header.Command = (uint)REWASD_COMMAND.REWASD_COMMAND_LICENSE_CONTROL;
                
                // A payload longer than the request's Buffer array makes BlockCopy throw;
                // SetFileUsersFullAccess catches and traces that exception.
                Buffer.BlockCopy(buffer, 0, request.Buffer, 0, buffer.Length);
                
                var dataToSend = XBUtils.ObjectToByteArray(request, (int)fullRequestSize);
                if (dataToSend == null)
                {
                    return response;
                }

                var bytes = await SendPipeRequst(dataToSend, fullResponseSize);
                if (bytes != null && bytes.Length > 0)
                {
                    response.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_LICENSE_CONTROL_RESPONSE>(bytes);
                    // Unlike most of the other response methods, validity here requires both
                    // success status and a non-zero size.
                    if (response.ServiceResponse.Header.Status == (uint)REWASD_ERROR_STATUS.REWASD_ERROR_SUCCESS &&
                        response.ServiceResponse.Header.Size > 0)
                    {
                        response.IsResponseValid = true;
                    }
                }

                return response;
            }
        }
        
        /// <summary>
        /// Marshals obj into unmanaged memory the size of T, then copies byteSize bytes out. A
        /// length of -1 copies the whole struct, and another length copies only that many bytes
        /// from the start. An exception is traced and the array is still returned.
        /// </summary>
        private byte[] ObjectToByteArray<T>(T obj, int length = -1)
        {
            if (obj == null)
            {
                return null;
            }

            var objSize = Marshal.SizeOf<T>();
            var byteSize = length == -1 ? Marshal.SizeOf<T>() : length;
            byte[] byteArray = new byte[byteSize];
            
            var ptr = Marshal.AllocHGlobal(objSize);
            
            try
            {
                Marshal.StructureToPtr(obj, ptr, false);
                Marshal.Copy(ptr, byteArray, 0, byteSize);
                Marshal.FreeHGlobal(ptr);
            }
            catch (Exception e)
            {
                Tracer.TraceException(e);
            }
            
            return byteArray;
        }
        
        /// <summary>
        /// Resizes the bytes to the struct size first, so a shorter reply is padded with zeros and
        /// a longer one is cut off, and PtrToStructure never reads past the array; the array stays
        /// pinned while it is read.
        /// </summary>
        public static T ByteArrayToStructure<T>(byte[] bytes)
        {
            Array.Resize(ref bytes, Marshal.SizeOf<T>());
 
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            if (!handle.IsAllocated)
            {
                throw new Exception($"{nameof(XBServiceCommunicatorLite)}: " +
                                    $"{nameof(ByteArrayToStructure)}. GCHandle.Alloc.IsAllocated false");
            }
            
            var result = Marshal.PtrToStructure<T>(handle.AddrOfPinnedObject());
            handle.Free();
 
            return result;
        }
    }
}
