/*
 * Opens a serial port and checks whether the board on it answers with the expected firmware header
 * and version. Call Open first: it opens and configures the port through SerialPortNative and
 * creates the event used as a retry pause. CheckForRewasdFirmwareVersion then sends a fixed
 * request, reads a 66-byte reply, and passes it to CheckSerialPortResult (header, board type, CRC)
 * and then to CheckVersion. Close and Dispose release the handle.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Management;
using System.Threading;

namespace GIMXEngine
{
    public class SPHandler : IDisposable
    {
        private string _portName;
        /// <summary>
        /// Created in the constructor, so it is never null. No OS handle exists until Open runs.
        /// </summary>
        private SerialPortNative _serialPortNative;
        private bool _disposed;
        /// <summary>
        /// Nothing in this class signals this event, so every WaitOne on it returns after its 500
        /// ms timeout and works only as a pause.
        /// </summary>
        private AutoResetEvent _receiveNow;
        /// <summary>
        /// Serializes firmware checks, so two threads cannot interleave their writes and reads on
        /// the port.
        /// </summary>
        private readonly object _expectedEchoLock = new object();

        public SPHandler(string portName)
        {
            _portName = portName;
            _serialPortNative = new SerialPortNative();
        }

        /// <summary>
        /// Returns true only when the port was opened and configured in this call. A port that is
        /// already open returns false, as does any exception, which is logged.
        /// </summary>
        public bool Open()
        {
            try
            {
                Logger.LogMessage("Try to open port " + _portName);
                _receiveNow = new AutoResetEvent(false);
                // Waits 500 ms before touching the port.
                _receiveNow.WaitOne(500);

                // InitPort sets the baud rate, the 8N1 framing and 300 ms read and write timeouts,
                // then purges both buffers.
                if (_serialPortNative != null && !_serialPortNative.IsOpened)
                {
                    if (!_serialPortNative.Open(_portName))
                    {
                        Logger.LogMessage("Failed to open port " + _portName);
                        return false;
                    }
                    if (_serialPortNative.IsOpened)
                    {
                        Logger.LogMessage("Try to init port " + _portName);
                        if (_serialPortNative.InitPort())
                        {
                            return true;
                        }
                        else
                        {
                            Logger.LogMessage("Failed to init port " + _portName);
                            return false;
                        }
                    }
                    else
                    {
                        Logger.LogMessage("Handle is not valid for port " + _portName);
                        return false;
                    }
                }
                else
                {
                    Logger.LogMessage("Port " + _portName + " is already opened");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Tries up to 10 rounds of writing the request and reading one 66-byte reply. A round that
        /// writes fewer bytes, reads fewer bytes or fails packet validation clears the buffer,
        /// pauses 500 ms and retries. A valid packet ends the loop right away, with true for a
        /// matching version and false for any other. If Open was not called, the null event throws,
        /// and the exception is logged and returns false.
        /// </summary>
        public bool CheckForRewasdFirmwareVersion()
        {
            byte[] GimxGetHeadarResponse = new byte[] { 0xF3, 0x72, 0x65, 0x57, 0x41, 0x53, 0x44, 0xC4 };
            Logger.LogMessage("CheckForRewasdFirmwareVersion: port " + _portName + " ");
            try
            {
                lock (_expectedEchoLock)
                {
                    const int inputDataSize = 66;
                    uint dwBytesWritten = 0;
                    uint dwBytesRead = 0;
                    byte[] inputData = new byte[inputDataSize];
                    // In the worst case, 10 failed rounds take at least 5 s of pauses, plus any
                    // read timeouts.
                    for (int i = 0; i < 10; i++)
                    {
                        var retWrite = _serialPortNative.Write(GimxGetHeadarResponse, (uint)GimxGetHeadarResponse.Length, out dwBytesWritten);
                        // A partial write skips the read entirely and goes straight to the pause.
                        if (retWrite && dwBytesWritten == GimxGetHeadarResponse.Length)
                        {
                            var retRead = _serialPortNative.Read(inputData, inputDataSize, out dwBytesRead);
                            if (retRead && dwBytesRead == inputDataSize)
                            {
                                if (CheckSerialPortResult(inputData))
                                {
                                    if (CheckVersion(inputData, out byte responceMajor, out byte responceMinor))
                                    {
                                        Logger.LogMessage(String.Format("CheckForRewasdFirmwareVersion: Current device has firmware version {0}.{1}", responceMajor, responceMinor));
                                        return true;
                                    }
                                    Logger.LogMessage(String.Format("CheckForRewasdFirmwareVersion: Current device has out of date firmware version {0}.{1}. Need re-flash!", responceMajor, responceMinor));
                                    return false;
                                }
                            }
                            else
                            {
                                Logger.LogMessage(string.Format("CheckForRewasdFirmwareVersion: ReadFile return {0}", dwBytesRead));
                            }
                        }
                        // Zeroing the buffer keeps stale bytes from a short read out of the next
                        // check.
                        Array.Clear(inputData, 0, inputData.Length);
                        _receiveNow.WaitOne(500);
                    }
                    Logger.LogMessage("CheckForRewasdFirmwareVersion: Current device has not Rewasd firmware.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns false for null input or input shorter than 10 bytes. Otherwise the first 7 bytes
        /// must equal the expected header, byte 7 must be 0xC1, and the last byte must equal the
        /// CRC of bytes 0 to 64. Input shorter than 65 bytes makes Array.Copy throw, and the
        /// exception is logged as false.
        /// </summary>
        private bool CheckSerialPortResult(byte[] inputData)
        {
            try
            {
                Logger.LogMessage(inputData == null ? "CheckSerialPortResult: InputData is NULL" : String.Format("CheckSerialPortResult: InputData total {0} bytes", inputData.Length));
                if (inputData != null && inputData.Length >= 10)
                {
                    Logger.LogMessage("CheckSerialPortResult: InputData first bytes: " + string.Format("0x{0:X} 0x{1:X} 0x{2:X} ", inputData[0], inputData[1], inputData[2])
                        + string.Format("0x{0:X} 0x{1:X} 0x{2:X} ", inputData[3], inputData[4], inputData[5])
                        + string.Format("0x{0:X} 0x{1:X} 0x{2:X} 0x{3:X} ...", inputData[6], inputData[7], inputData[8], inputData[9]));
                }
                else
                    return false;

                // Only the first 7 request bytes are compared; the eighth byte of the reply
                // carries the board type checked below.
                byte[] GimxGetHeadarResponse = new byte[] { 0xF3, 0x72, 0x65, 0x57, 0x41, 0x53, 0x44 };
                byte[] forCrcBytes = new byte[65];
                // With the 66-byte reply, this is byte 65, the checksum byte that follows the 65
                // bytes fed to the CRC.
                byte fourPrefixBytes = inputData[inputData.Length - 1];
                Array.Copy(inputData, 0, forCrcBytes, 0, 65);

                for (int i = 0; i < GimxGetHeadarResponse.Length; i++)
                {
                    if (GimxGetHeadarResponse[i] != inputData[i])
                    {
                        Logger.LogMessage("CheckSerialPortResult: Error! Invalid GIMX response bytes");
                        return false;
                    }
                }

                const byte HeaderDataIndexType = 7;
                if (inputData[HeaderDataIndexType] != 0xC1)
                {
                    Logger.LogMessage(string.Format("CheckSerialPortResult: Error! Invalid GIMX board type 0x{0:X}", inputData[HeaderDataIndexType]));
                    return false;
                }

                // The CRC check comes last, so a header or type mismatch is reported before it.
                byte calculatedCrc = CalculatePacketCrc(forCrcBytes);
                if (fourPrefixBytes != calculatedCrc)
                {
                    Logger.LogMessage(string.Format("CheckSerialPortResult: Error! Invalid GIMX response CRC. InputData CRC 0x{0:X} != calculated CRC 0x{1:X}", fourPrefixBytes, calculatedCrc));
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Bytes 8 and 9 of the reply must be exactly 1 and 2. Any other pair, older or newer,
        /// fails, and the read values are still returned through the out parameters for logging.
        /// </summary>
        private bool CheckVersion(byte[] inputData, out byte versionMajor, out byte versionMinor)
        {
            const byte HeaderDataIndexVersionMajor = 8;
            const byte HeaderDataIndexVersionMinor = 9;
            const byte HeaderVersionMajor = 1;
            const byte HeaderVersionMinor = 2;
            versionMajor = inputData[HeaderDataIndexVersionMajor];
            versionMinor = inputData[HeaderDataIndexVersionMinor];
            if (versionMajor == HeaderVersionMajor && versionMinor == HeaderVersionMinor)
            {
                return true;
            }
            else
            {
                Logger.LogMessage(string.Format("CheckVersion: Error! GIMX version mismatch: response version {0}.{1} ", versionMajor, versionMinor)
                    + string.Format("is not equal to Header version {0}.{1}", HeaderVersionMajor, HeaderVersionMinor));
                return false;
            }
        }

        /// <summary>
        /// CRC-8 with initial value 0xFF, polynomial 0x07, MSB first and no final XOR. For example,
        /// the single byte 0x00 gives currByte 0xFF, and eight shift steps yield 0xF3. An empty
        /// array returns 0xFF.
        /// </summary>
        private byte CalculatePacketCrc(byte[] array)
        {
            try
            {
                byte crc = 0xff;
                foreach (byte b in array)
                {
                    byte currByte = (byte)(crc ^ b);
                    for (int j = 0; j < 8; j++)
                    {
                        if ((currByte & 0x80) != 0)
                        {
                            // Shifting a byte in place drops bit 7, so only the low 8 bits remain
                            // before XOR with the polynomial.
                            currByte <<= 1;
                            currByte ^= 7;
                        }
                        else
                            currByte <<= 1;
                    }
                    crc = currByte;
                }
                return crc;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
        }

        public void Close()
        {
            if (_serialPortNative != null)
            {
                _serialPortNative.Close();
            }
        }
        /// <summary>
        /// Repeated calls do nothing after the first, and Close already ignores a handle that is
        /// closed.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;

            Close();

            _disposed = true;
        }
    }
}
