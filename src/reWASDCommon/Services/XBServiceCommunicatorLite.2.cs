/*
 * Talks to a background service over a named pipe by sending fixed-layout request structs and
 * reading back fixed-size response structs. The commands cover Bluetooth restart, radio and
 * Bluetooth device listing, controller unpairing, and a licensing command used to change a file's
 * access. GetInstance creates one instance, connects the pipe through ReinitService and Init, and
 * returns the same object afterwards. Each request method waits until Init has finished, then
 * holds the static one-slot semaphore while it builds the header, serializes the struct, calls
 * SendPipeRequst and converts the reply bytes back into a struct. The pipe client and the
 * semaphore are static and shared by all instances, while the init flag belongs to each instance.
 * A missing, empty or rejected reply comes back as an invalid wrapper, an empty list or false
 * rather than as an exception.
 */
using BusControlCommon;
using BusControlCommon.Infrastructure;
using JalraLia.NET.Common.Utils;
using BelsaZo;
using reWASDCommon.Infrastructure;
using reWASDCommon.Properties;
using reWASDCommon.Tools;
using reWASDCommon.Utils;
using reWASDCommon.Utils.UtilsNative;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Utils.XBUtilModel;

namespace reWASDCommon.Services
{
    public class XBServiceCommunicatorLite : IDisposable
    {
        #region Singleton
        /// <summary>
        /// Poll interval in milliseconds used while waiting for Init to finish.
        /// </summary>
        public const int REWASD_SERVICE_CHECK_TIME = 50;
        public static XBServiceCommunicatorLite _instance;
        /// <summary>
        /// Only the first call creates and connects the instance. _instance is assigned before the
        /// connect, so if Connect throws, that first call throws but later calls return the same
        /// unconnected instance.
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
            Tracer.TraceWrite($"Constructor for {nameof(XBServiceCommunicatorLite)}");
        }
        /// <summary>
        /// Dispose and the finalizer both close the static pipe client that every instance shares.
        /// Dispose also clears the field, after which SendPipeRequst throws inside its try and
        /// every request gets no reply.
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
        #endregion

        public async Task ReinitService()
        {
            await Init();
        }
        // have to use that to wait until communicator is currently busy with other request
        private static readonly AsyncSemaphore _communicatorSemaphore = new AsyncSemaphore(1);
        /// <summary>
        /// Static, so every instance sends through the same client; each Init replaces it with a
        /// new connection.
        /// </summary>
        private static NativeNamedPipeClient _pipeClient = null;
        private async Task Init()
        {
            try
            {
                _pipeClient = new NativeNamedPipeClient();
                await _pipeClient.Connect();
            }
            finally
            {
                // Set once Init has finished, whether or not Connect threw. If the pipe is not
                // connected, requests then return no reply instead of waiting.
                _isCommunicatorInited = true;
            }
        }
        /// <summary>
        /// Per instance and only set by Init, so an instance made with the constructor alone keeps
        /// its requests waiting in WaitForCommunicatorInited.
        /// </summary>
        private bool _isCommunicatorInited = false;
        private const ushort INIT_WAIT_TIMEOUT = 60000;
        /// <summary>
        /// The inner loop counts up to 60000 ms in 50 ms steps, which is 1200 delays, and stops
        /// early once the flag is set. If the flag is still false, the outer loop starts the count
        /// again, so the wait has no limit and the method only ever returns true. The ushort
        /// counter stays in range because its largest value is 60000, below 65535.
        /// </summary>
        private async Task<bool> WaitForCommunicatorInited()
        {
            while (!_isCommunicatorInited)
            {
                for (ushort curWaitTime = 0; !_isCommunicatorInited && (curWaitTime < INIT_WAIT_TIMEOUT); curWaitTime += REWASD_SERVICE_CHECK_TIME)
                {
                    await Task.Delay(REWASD_SERVICE_CHECK_TIME);
                }
            }
            return true;
        }

        public async Task<ServiceResponseWrapper<REWASD_RESTART_BLUETOOTH_RESPONSE>> RestartBluetooth(ulong localBthAddr = 0)
        {
            // first wait for communicator to inited
            await WaitForCommunicatorInited();
            // wait for completing previous request
            using (await new AsyncLock(_communicatorSemaphore).LockAsync())
            {
                ServiceResponseWrapper<REWASD_RESTART_BLUETOOTH_RESPONSE> rResponse = new ServiceResponseWrapper<REWASD_RESTART_BLUETOOTH_RESPONSE>(new REWASD_RESTART_BLUETOOTH_RESPONSE(), false);

                REWASD_RESTART_BLUETOOTH_REQUEST request = REWASD_RESTART_BLUETOOTH_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_RESTART_BLUETOOTH_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMAND.CONTROLLER_RESTART_BT;
                request.LocalBthAddr = localBthAddr;

                // Uses this class's own serializer, which returns null only for a null object; the
                // other requests go through XBUtils.
                byte[] requestData = ObjectToByteArray(request);

                // request header validation
                if (requestData == null) return rResponse;

                byte[] responseData = await SendPipeRequst(requestData, (uint)Marshal.SizeOf<REWASD_RESTART_BLUETOOTH_RESPONSE>());

                // response data validation
                if (responseData != null && responseData.Length > 0)
                {
                    rResponse.ServiceResponse = ByteArrayToStructure<REWASD_RESTART_BLUETOOTH_RESPONSE>(responseData);

                    // response data validation
                    if (rResponse.ServiceResponse.Header.Size == Marshal.SizeOf<REWASD_REQUEST_HEADER>())
                        rResponse.IsResponseValid = true;
                    else
                        Tracer.TraceWrite($@"{nameof(XBServiceCommunicatorLite)}: RestartBluetooth error {rResponse.ServiceResponse.Header.Status}");
                }

                return rResponse;
            }

        }
        public async Task<ServiceResponseWrapper<REWASD_GET_RADIO_INFO_RESPONSE>> GetRadioInfoResponse()
        {
            // first wait for communicator to inited
            await WaitForCommunicatorInited();
            // wait for completing previous request
            using (await new AsyncLock(_communicatorSemaphore).LockAsync())
            {
                ServiceResponseWrapper<REWASD_GET_RADIO_INFO_RESPONSE> rResponse = new ServiceResponseWrapper<REWASD_GET_RADIO_INFO_RESPONSE>(new REWASD_GET_RADIO_INFO_RESPONSE(), false);

                REWASD_GET_RADIO_INFO_REQUEST request = REWASD_GET_RADIO_INFO_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_GET_RADIO_INFO_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMAND.CONTROLLER_GET_RADIO_INFO;

                byte[] requestData = XBUtils.ObjectToByteArray(request);

                // request header validation
                if (requestData == null) return rResponse;

                byte[] responseData = await SendPipeRequst(requestData, (uint)Marshal.SizeOf<REWASD_GET_RADIO_INFO_RESPONSE>());

                // response data validation
                if (responseData != null && responseData.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_GET_RADIO_INFO_RESPONSE>(responseData);

                    // Any non-empty reply is marked valid here; the status and size checks are
                    // left to GetRadioInfoList.
                    rResponse.IsResponseValid = true;
                }

                return rResponse;
            }
        }
        public async Task<List<REWASD_RADIO_INFO>> GetRadioInfoList()
        {
            // first wait for communicator to inited
            await WaitForCommunicatorInited();
            var radioInfoList = new List<REWASD_RADIO_INFO>();

            // The semaphore is not taken in this method; GetRadioInfoResponse acquires it itself
            // for the pipe exchange.
            var getRadioInfoResult = await GetRadioInfoResponse();

            if (getRadioInfoResult.IsResponseValid && (getRadioInfoResult.ServiceResponse.Header.Status == REWASD_COMMAND_SEND_RESULT.SUCCESS) && (getRadioInfoResult.ServiceResponse.Header.Size > 0))
            {
                uint itemSize = (uint)Marshal.SizeOf<REWASD_RADIO_INFO>();
                // Payload length is the reported size minus the response header. For example, with
                // an 8-byte header and 16-byte items, a reported size of 40 leaves 32 bytes, which
                // is two items. A size of 44 leaves 36, which is not a whole number of items.
                uint dataSize = getRadioInfoResult.ServiceResponse.Header.Size - (uint)Marshal.SizeOf<REWASD_RESPONSE_HEADER>();

                // A remainder means a partial item, so nothing is added and the list comes back
                // empty.
                if (Convert.ToBoolean(dataSize % itemSize))
                {
                    Tracer.TraceWrite($"{nameof(XBServiceCommunicatorLite)}: " +
                        $@"GetRadioInfoList error: List of RadioInfo is invalid. DataSize {dataSize} ItemSize {itemSize}");
                }
                else
                {
                    uint itemLength = dataSize / itemSize;

                    // Copies the first itemLength entries of the fixed Info array carried in the
                    // reply struct.
                    for (int i = 0; i < itemLength; i++)
                        radioInfoList.Add(getRadioInfoResult.ServiceResponse.Info[i]);
                }
            }
            return radioInfoList;

        }
        public async Task<ServiceResponseWrapper<REWASD_BLUETOOTH_SCAN_RESPONSE>> GetBluetoothDeviceInfoResponse(uint flags)
        {
            // first wait for communicator to inited
            await WaitForCommunicatorInited();
            // wait for completing previous request
            using (await new AsyncLock(_communicatorSemaphore).LockAsync())
            {
                ServiceResponseWrapper<REWASD_BLUETOOTH_SCAN_RESPONSE> rResponse = new ServiceResponseWrapper<REWASD_BLUETOOTH_SCAN_RESPONSE>(new REWASD_BLUETOOTH_SCAN_RESPONSE(), false);

                REWASD_BLUETOOTH_SCAN_REQUEST request = REWASD_BLUETOOTH_SCAN_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_BLUETOOTH_SCAN_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMAND.BLUETOOTH_SCAN;
                request.Flags = flags;


                byte[] requestData = XBUtils.ObjectToByteArray(request);

                // request header validation
                if (requestData == null) return rResponse;

                byte[] responseData = await SendPipeRequst(requestData, (uint)Marshal.SizeOf<REWASD_BLUETOOTH_SCAN_RESPONSE>());

                // response data validation
                if (responseData != null && responseData.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_BLUETOOTH_SCAN_RESPONSE>(responseData);

                    rResponse.IsResponseValid = true;
                }

                return rResponse;
            }
        }
        public async Task<List<BluetoothDeviceInfo>> GetBluetoothDeviceInfoList(uint flags)
        {
            // first wait for communicator to inited
            await WaitForCommunicatorInited();
            var bluetoothDeviceInfoList = new List<BluetoothDeviceInfo>();
            ServiceResponseWrapper<REWASD_BLUETOOTH_SCAN_RESPONSE> scanResult = await GetBluetoothDeviceInfoResponse(flags);

            // Same size arithmetic as GetRadioInfoList, with REWASD_BLUETOOTH_DEVICE_INFO as the
            // item size; each native entry is wrapped in a BluetoothDeviceInfo.
            if (scanResult.IsResponseValid && (scanResult.ServiceResponse.Header.Status == REWASD_COMMAND_SEND_RESULT.SUCCESS) && (scanResult.ServiceResponse.Header.Size > 0))
            {
                uint itemSize = (uint)Marshal.SizeOf<REWASD_BLUETOOTH_DEVICE_INFO>();
                uint dataSize = scanResult.ServiceResponse.Header.Size - (uint)Marshal.SizeOf<REWASD_RESPONSE_HEADER>();

                if (Convert.ToBoolean(dataSize % itemSize))
                {
                    Tracer.TraceWrite("XBServiceCommunicator: " +
                        $@"GetBluetoothDeviceInfoList error: List of RadioInfo is invalid. DataSize {dataSize} ItemSize {itemSize}");
                }
                else
                {
                    uint devicesCount = dataSize / itemSize;

                    for (int i = 0; i < devicesCount; i++)
                        bluetoothDeviceInfoList.Add(new BluetoothDeviceInfo(scanResult.ServiceResponse.Info[i]));
                }
            }
            return bluetoothDeviceInfoList;
        }
        public async Task<bool> UnpairController(ulong remoteBthAddr)
        {
            // first wait for communicator to inited
            await WaitForCommunicatorInited();
            // wait for completing previous request
            using (await new AsyncLock(_communicatorSemaphore).LockAsync())
            {
                ServiceResponseWrapper<REWASD_UNPAIR_CONTROLLER_RESPONSE> rResponse = new ServiceResponseWrapper<REWASD_UNPAIR_CONTROLLER_RESPONSE>(new REWASD_UNPAIR_CONTROLLER_RESPONSE(), false);

                REWASD_UNPAIR_CONTROLLER_REQUEST request = REWASD_UNPAIR_CONTROLLER_REQUEST.CreateBlankInstance();
                request.Header.Size = (uint)Marshal.SizeOf<REWASD_UNPAIR_CONTROLLER_REQUEST>();
                request.Header.Command = (uint)REWASD_COMMAND.CONTROLLER_UNPAIR;
                request.RemoteBthAddr = remoteBthAddr;

                byte[] requestData = XBUtils.ObjectToByteArray(request);

                // request header validation
                if (requestData == null) return false;

                byte[] responseData = await SendPipeRequst(requestData, (uint)Marshal.SizeOf<REWASD_UNPAIR_CONTROLLER_RESPONSE>());

                // response data validation
                if (responseData != null && responseData.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_UNPAIR_CONTROLLER_RESPONSE>(responseData);

                    rResponse.IsResponseValid = true;

                    // True needs a non-empty reply whose header reports SUCCESS and a non-zero
                    // size. A missing reply, a failed serialization or any other status gives
                    // false.
                    if ((rResponse.ServiceResponse.Header.Status == REWASD_COMMAND_SEND_RESULT.SUCCESS) &&
                        (rResponse.ServiceResponse.Header.Size > 0))
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Sends over the shared static pipe client.
        /// </summary>
        private async Task<byte[]> SendPipeRequst(byte[] dataToSend, uint responseSize)
        {
            return await SendPipeRequst(_pipeClient, dataToSend, responseSize);
        }

        /// <summary>
        /// Returns a copy of a responseSize-byte buffer filled by Transact, or null when the pipe
        /// is not connected or the exchange throws. Callers treat null and empty alike as no reply.
        /// </summary>
        private async Task<byte[]> SendPipeRequst(NativeNamedPipeClient pipeClient, byte[] dataToSend, uint responseSize)
        {
            byte[] response = null;
            try
            {
                if (pipeClient.IsConnected())
                {
                    byte[] pipeDataBuffer = new byte[responseSize];

                    await pipeClient.Transact(dataToSend, pipeDataBuffer, (int)responseSize);

                    response = pipeDataBuffer.ToArray();
                }
            }
            catch (Exception exc)
            {
                Tracer.TraceException(exc, $"{nameof(SendPipeRequst)}");
            }

            return response;
        }
        public async Task SetFileUsersFullAccess(string filePath)
        {
            try
            {
                Encoding encodingUnicode = Encoding.Unicode;
                // Payload is a single byte 10 followed by the path in UTF-16 with a terminating
                // null character; a 4-character path gives 1 + 5 × 2 = 11 bytes.
                var reqData = new List<byte[]>
                {
                    new byte[] { 10 },
                    encodingUnicode.GetBytes(filePath + "\0")
                }.SelectMany(x => x).ToArray();

                uint bufferSize = (uint)reqData.Length;
                // An output size of 0 means the expected reply is just the response header.
                var resData = await LicenseControl(reqData, bufferSize, 0);
                // A failure is only traced and not reported to the caller. Exceptions, such as a
                // payload too long for the request buffer, are caught below.
                if (!resData.IsResponseValid)
                    Tracer.TraceWrite($@"{nameof(XBServiceCommunicatorLite)}: SetFileUsersFullAccess failed. FilePath: {filePath}");
            }
            catch (Exception exc)
            {
                Tracer.TraceException(exc, $"{nameof(SetFileUsersFullAccess)}");
            }

        }

        private async Task<ServiceLicensingResponseWrapper<REWASD_LICENSE_CONTROL_RESPONSE>> LicenseControl(byte[] buffer, uint inputBufferSize, uint outputBufferSize)
        {
            // first wait for communicator to inited
            await WaitForCommunicatorInited();
            // wait for completing previous request
            using (await new AsyncLock(_communicatorSemaphore).LockAsync())
            {
                ServiceLicensingResponseWrapper<REWASD_LICENSE_CONTROL_RESPONSE> rResponse = new ServiceLicensingResponseWrapper<REWASD_LICENSE_CONTROL_RESPONSE>(new REWASD_LICENSE_CONTROL_RESPONSE(), false);

                // Both sizes are header plus payload; either one above 65536 bytes returns the
                // invalid wrapper without contacting the service.
                uint actualRequestSize = (uint)Marshal.SizeOf<REWASD_REQUEST_HEADER>() + inputBufferSize;
                uint actualResponseSize = (uint)Marshal.SizeOf<REWASD_RESPONSE_HEADER>() + outputBufferSize;

                if ((actualRequestSize > 65536u) || (actualResponseSize > 65536u))
                    return rResponse;

                // allocate the maximum posible size request and fill neccecery data
                REWASD_LICENSE_CONTROL_REQUEST request = REWASD_LICENSE_CONTROL_REQUEST.CreateBlankInstance();
                request.Header.Size = actualRequestSize;
                request.Header.Command = (uint)REWASD_COMMAND.LICENSE_CONTROL;
                // The blank request carries a fixed Buffer, and the payload is copied to its
                // start. A payload longer than that buffer makes BlockCopy throw out of this
                // method.
                Buffer.BlockCopy(buffer, 0, request.Buffer, 0, buffer.Length);

                // actualRequestSize is passed as the length, matching Header.Size, so the
                // serialized request is sized to header plus payload rather than the whole
                // fixed-size struct.
                byte[] requestData = XBUtils.ObjectToByteArray(request, (int)actualRequestSize);

                // request data validation
                if (requestData == null) return rResponse;

                byte[] responseData = await SendPipeRequst(requestData, actualResponseSize);

                // response data validation
                if (responseData != null && responseData.Length > 0)
                {
                    rResponse.ServiceResponse = XBUtils.ByteArrayToStructure<REWASD_LICENSE_CONTROL_RESPONSE>(responseData);

                    // response header validation
                    if ((rResponse.ServiceResponse.Header.Status == REWASD_COMMAND_SEND_RESULT.SUCCESS) &&
                        (rResponse.ServiceResponse.Header.Size > 0))
                    {
                        rResponse.IsResponseValid = true;
                    }
                }

                return rResponse;
            }
        }
        /// <summary>
        /// Marshals obj into an unmanaged block the size of its type, then copies the first length
        /// bytes, or all of them when length is -1, into the returned array. It returns null only
        /// for a null object. If marshalling throws, the exception is traced and the zero-filled
        /// array is still returned.
        /// </summary>
        private byte[] ObjectToByteArray<T>(T obj, int length = -1)
        {
            if (obj == null)
                return null;

            var sizeBiggerStruct = Marshal.SizeOf(obj.GetType());
            var size = length == -1 ? Marshal.SizeOf(obj.GetType()) : length;

            var data = new byte[size];
            var p = Marshal.AllocHGlobal(sizeBiggerStruct);
            try
            {
                Marshal.StructureToPtr(obj, p, false);
                Marshal.Copy(p, data, 0, size);
                Marshal.FreeHGlobal(p);
            }
            catch (Exception exc)
            {
                Tracer.TraceException(exc, $"{nameof(ObjectToByteArray)}");
            }

            return data;
        }
        /// <summary>
        /// Array.Resize pads a short reply with zeros or cuts a long one to exactly the struct
        /// size, so PtrToStructure never reads past the array. For example, a 10-byte reply for a
        /// 16-byte struct gets 6 zero bytes. When the length differs, the resize makes a new array
        /// and leaves the caller's array unchanged. Pinning keeps the address fixed while the
        /// struct is read.
        /// </summary>
        public static T ByteArrayToStructure<T>(byte[] bytes)
        {
            Array.Resize(ref bytes, Marshal.SizeOf<T>());

            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);

            if (!handle.IsAllocated) throw new Exception($"{nameof(XBServiceCommunicatorLite)}: ByteArrayToStructure. GCHandle.Alloc.IsAllocated false");

            var retVal = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();

            return retVal;
        }
    }
}
