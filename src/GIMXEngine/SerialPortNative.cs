using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;

namespace GIMXEngine
{
    /// <summary>
    /// Thin wrapper over a Win32 handle for a COM port, opened for synchronous (non-overlapped)
    /// I/O, so Read and Write block until data arrives or the timeout expires.
    /// </summary>
    public class SerialPortNative : IDisposable
    {
        private string _portName = null;
        private string _portNameFull = null;
        private SafeFileHandle _handleSafe = null;
        private IntPtr _handle;
        private NativeMethods.DCB _dcb;
        private NativeMethods.COMMTIMEOUTS _timeouts;
        private bool _disposed;

        public const byte ONESTOPBIT = 0;
        public const byte NOPARITY = 0;
        //The PURGE_TXABORT value terminates all outstanding overlapped write operations and returns immediately, even if the write operations have not been completed.
        public const uint PURGE_TXABORT = 0x0001;
        //The PURGE_RXABORT value terminates all outstanding overlapped read operations and returns immediately, even if the read operations have not been completed.
        public const uint PURGE_RXABORT = 0x0002;
        //The PURGE_TXCLEAR value clears the output buffer (if the device driver has one).
        public const uint PURGE_TXCLEAR = 0x0004;
        //The PURGE_RXCLEAR value clears the input buffer (if the device driver has one)
        public const uint PURGE_RXCLEAR = 0x0008;
        //Disables the DTR line when the device is opened and leaves it disabled.
        public const byte DTR_CONTROL_DISABLE = 0;
        //Disables the RTS line when device is opened and leaves it disabled.
        public const byte RTS_CONTROL_DISABLE = 0;

        public bool IsOpened { get { return IsHandleValid(); } }

        public bool IsHandleValid()
        {
            if (_handleSafe == null)
                return false;
            return !_handleSafe.IsInvalid;
        }

        public bool Open(string serialPortName)
        {
            _portName = serialPortName.ToUpper();
            // The \\.\ device prefix lets CreateFile open port names beyond COM9, such as COM10.
            _portNameFull = @"\\.\" + serialPortName.ToUpper();
            // Share mode 0 gives exclusive access, so opening fails while another process holds
            // the port. Flags 0 means no overlapped I/O, which matches the null OVERLAPPED
            // pointers passed to ReadFile and WriteFile.
            _handleSafe = NativeMethods.CreateFile(_portNameFull, (uint)(NativeMethods.FileDesiredAccess.GENERIC_READ | NativeMethods.FileDesiredAccess.GENERIC_WRITE), 0, IntPtr.Zero, NativeMethods.OPEN_EXISTING, 0, IntPtr.Zero);

            if (_handleSafe.IsInvalid)
                return false;

            // The raw handle stays valid only while _handleSafe is open; Close resets it to the
            // invalid value.
            _handle = _handleSafe.DangerousGetHandle();

            return true;
        }

        /// <summary>
        /// Setup Port parameters. Read timeout of 300 ms.
        /// </summary>
        /// <returns></returns>
        public bool InitPort()
        {
            // Both structures are recreated on every call. The DCB is then filled by GetCommState
            // so that fields not set here keep the driver's current values.
            _dcb = new NativeMethods.DCB();
            _timeouts = new NativeMethods.COMMTIMEOUTS();

            if (!IsHandleValid())
                return false;

            // GetCommState requires DCBlength to be set to the struct size first.
            _dcb.DCBlength = Marshal.SizeOf(_dcb);
            if (!NativeMethods.GetCommState(_handle, ref _dcb))
            {
                Logger.LogMessage("GetCommState failed.");
                return false;
            }
            // Fixed at 500000 baud, 8 data bits, no parity and one stop bit. The device on the
            // other end must use the same framing.
            _dcb.BaudRate = 500000;
            _dcb.ByteSize = 8;
            _dcb.StopBits = ONESTOPBIT;
            _dcb.Parity = NOPARITY;

            // Binary mode with every hardware and software flow control turned off, and DTR and
            // RTS held low. fAbortOnError is 0, so a line error does not stall later reads and
            // writes.
            _dcb.fBinary = 1;
            _dcb.fParity = 0;
            _dcb.fOutxCtsFlow = 0;
            _dcb.fOutxDsrFlow = 0;
            _dcb.fDtrControl = DTR_CONTROL_DISABLE;
            _dcb.fDsrSensitivity = 0;
            _dcb.fOutX = 0;
            _dcb.fInX = 0;
            _dcb.fNull = 0;
            _dcb.fRtsControl = RTS_CONTROL_DISABLE;
            _dcb.fAbortOnError = 0;

            if (!NativeMethods.SetCommState(_handle, ref _dcb))
            {
                Logger.LogMessage("SetCommState failed");
                return false;
            }

            if (!NativeMethods.GetCommTimeouts(_handle, ref _timeouts))
            {
                Logger.LogMessage("GetCommTimeouts failed");
                return false;
            }
            // With the interval timeout and both multipliers at 0, a read or write returns after
            // at most 300 ms whatever its length. A read can therefore return fewer bytes than
            // requested, and the caller must check the count.
            _timeouts.ReadTotalTimeoutConstant = 300;
            _timeouts.WriteTotalTimeoutConstant = 300;

            _timeouts.ReadIntervalTimeout = 0;
            _timeouts.ReadTotalTimeoutMultiplier = 0;
            _timeouts.WriteTotalTimeoutMultiplier = 0;

            if (!NativeMethods.SetCommTimeouts(_handle, ref _timeouts))
            {
                Logger.LogMessage("SetCommTimeouts failed");
                return false;
            }

            // Discards stale bytes and pending I/O so the first probe reply is not mixed with old
            // data. A failure here is only logged and does not fail initialisation.
            if (!NativeMethods.PurgeComm(_handle, PURGE_TXCLEAR | PURGE_RXCLEAR | PURGE_TXABORT | PURGE_RXABORT))
            {
                Logger.LogMessage("PurgeComm failed");
            }
            return true;
        }

        /// <summary>
        /// Returns true even on a timeout with a short count; only a ReadFile error returns false.
        /// The buffer must hold at least numberOfBytesToRead bytes.
        /// </summary>
        public bool Read(byte[] buffer, uint numberOfBytesToRead, out uint numberOfBytesTransferred)
        {
            if (!NativeMethods.ReadFile(_handle, buffer, numberOfBytesToRead, out numberOfBytesTransferred, IntPtr.Zero))
            {
                Logger.LogMessage("ReadFile failed");
                return false;
            }
            return true;
        }

        public bool Write(byte[] buffer, uint numberOfBytesToWrite, out uint lpNumberOfBytesWritten)
        {
            if (!NativeMethods.WriteFile(_handle, buffer, numberOfBytesToWrite, out lpNumberOfBytesWritten, IntPtr.Zero))
            {
                Logger.LogMessage("WriteFile failed");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Safe to call more than once. After closing, IsOpened reports false and Open can be
        /// called again.
        /// </summary>
        public void Close()
        {
            if (!IsHandleValid())
                return;

            _handleSafe.Close();
            _handleSafe = null;
            _handle = NativeMethods.INVALID_HANDLE;
        }

        /// <summary>
        /// No finalizer is declared; the SafeFileHandle releases the OS handle if Dispose is never
        /// called.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;

            Close();

            _disposed = true;
        }

        internal static class NativeMethods
        {
            private const string Kernel32 = "kernel32.dll";

            public static readonly IntPtr INVALID_HANDLE = new IntPtr(-1);

            public const uint OPEN_EXISTING = 3;

            /// <summary>
            /// The CloseHandle function closes an open object handle.
            /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms724211.aspx
            /// </summary>
            /// <returns>
            /// If the function succeeds, the return value is nonzero.
            /// If the function fails, the return value is zero. To get extended error information, call GetLastError.
            /// </returns>
            [DllImport(Kernel32, EntryPoint = "CloseHandle", SetLastError = true)]
            public static extern bool CloseHandle(IntPtr handle);

            /// <summary>
            /// The ReadFile function reads data from a file, starting at the position indicated by the file pointer.
            /// After the read operation has been completed, the file pointer is adjusted by the number of bytes actually read, unless the file handle is created with the overlapped attribute.
            /// If the file handle is created for overlapped input and output (I/O), the application must adjust the position of the file pointer after the read is finished.
            /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa365467.aspx
            /// </summary>
            /// <param name="handle"></param>
            /// <param name="lpBuffer">
            /// A pointer to the buffer that receives the data read from a file or device.
            /// </param>
            /// <param name="nNumberOfBytesToRead">
            /// The maximum number of bytes to be read.
            /// </param>
            /// <param name="lpNumberOfBytesRead">
            /// A pointer to the variable that receives the number of bytes read when using a synchronous hFile parameter.
            /// ReadFile sets this value to zero before doing any work or error checking.
            /// Note that this parameter should be set to NULL when using the OVERLAPPED structure.
            /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms741394.aspx
            /// </param>
            /// <param name="lpOverlapped">
            /// A pointer to an OVERLAPPED structure is required if the hFile parameter was opened with FILE_FLAG_OVERLAPPED,
            /// otherwise it can be NULL.
            /// If hFile is opened with FILE_FLAG_OVERLAPPED and lpOverlapped is NULL, the function can incorrectly report that
            /// the read operation is complete.
            /// </param>
            /// <returns></returns>
            [DllImport(Kernel32, EntryPoint = "ReadFile", SetLastError = true)]
            public static extern bool ReadFile(IntPtr handle, byte[] lpBuffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, IntPtr lpOverlapped);

            /// <summary>
            /// The WriteFile function writes data to a file and is designed for both synchronous and asynchronous operation. 
            /// The function starts writing data to the file at the position indicated by the file pointer. 
            /// After the write operation has been completed, the file pointer is adjusted by the number of bytes actually written, 
            /// except when the file is opened with FILE_FLAG_OVERLAPPED. 
            /// If the file handle was created for overlapped input and output (I/O), the application must adjust the position of the file pointer after the write is finished.
            /// </summary>
            /// <param name="handle"></param>
            /// <param name="lpBuffer"></param>
            /// <param name="nNumberOfBytesToWrite"></param>
            /// <param name="lpNumberOfBytesWritten"></param>
            /// <param name="lpOverlapped"></param>
            /// <returns></returns>
            [DllImport(Kernel32, EntryPoint = "WriteFile", SetLastError = true)]
            public static extern bool WriteFile(IntPtr handle, byte[] lpBuffer, uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten, IntPtr lpOverlapped);

            /// <summary>
            /// The CreateFile function creates or opens a file, or I/O device.
            /// </summary>
            /// <param name="lpFileName">Serial Port Name (for example "COM7")</param>
            /// <param name="dwDesiredAccess"></param>
            /// <param name="dwShareMode"></param>
            /// <param name="SecurityAttributes"></param>
            /// <param name="dwCreationDisposition"></param>
            /// <param name="dwFlagsAndAttributes"></param>
            /// <param name="hTemplateFile"></param>
            /// <returns>If the function succeeds, the return value is an open handle to the specified file, device, named pipe, or mail slot.</returns>
            [DllImport(Kernel32, EntryPoint = "CreateFile", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
            public static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr SecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

            [DllImport(Kernel32, EntryPoint = "BuildCommDCB", SetLastError = true)]
            public static extern bool BuildCommDCB(string lpDef, ref DCB lpDCB);

            [DllImport(Kernel32, EntryPoint = "GetCommState", SetLastError = true)]
            public static extern bool GetCommState(IntPtr handle, ref DCB dcb);

            [DllImport(Kernel32, EntryPoint = "SetCommState", SetLastError = true)]
            public static extern bool SetCommState(IntPtr handle, [In] ref DCB dcb);

            [DllImport(Kernel32, EntryPoint = "PurgeComm", SetLastError = true)]
            public static extern bool PurgeComm(IntPtr handle, uint flags);

            [DllImport(Kernel32, EntryPoint = "GetCommTimeouts", SetLastError = true)]
            public static extern bool GetCommTimeouts(IntPtr handle, ref COMMTIMEOUTS timeouts);

            [DllImport(Kernel32, EntryPoint = "SetCommTimeouts", SetLastError = true)]
            public static extern bool SetCommTimeouts(IntPtr handle, [In] ref COMMTIMEOUTS timeouts);

            /// <summary>
            /// https://msdn.microsoft.com/en-us/library/aa363214(v=vs.85).aspx
            /// </summary>
            public struct DCB
            {
                public int DCBlength;
                public int BaudRate;
                public uint Flags;
                public ushort wReserved;
                public ushort XonLim;
                public ushort XoffLim;
                public byte ByteSize;
                public byte Parity;
                public byte StopBits;
                public byte XonChar;
                public byte XoffChar;
                public byte ErrorChar;
                public byte EofChar;
                public byte EvtChar;
                public ushort wReserved1;

                /// <summary>
                /// Each property reads or writes one bit field of Flags, laid out as in the Win32
                /// DCB bitfield. For example, fRtsControl occupies bits 12 and 13, so setting it to
                /// 1 ORs 0x1000 into Flags.
                /// </summary>
                public uint fBinary {
                    get { return Flags & 1; }
                    set { Flags = (Flags & ~1U) | value; }
                }
                public uint fParity {
                    get { return (Flags >> 1) & 1; }
                    set { Flags = (Flags & ~(1U << 1)) | (value << 1); }
                }
                public uint fOutxCtsFlow {
                    get { return (Flags >> 2) & 1; }
                    set { Flags = (Flags & ~(1U << 2)) | (value << 2); }
                }
                public uint fOutxDsrFlow {
                    get { return (Flags >> 3) & 1; }
                    set { Flags = (Flags & ~(1U << 3)) | (value << 3); }
                }
                /// <summary>
                /// A two-bit field: the value is masked with 3 on read but is not masked on write,
                /// so values above 3 spill into neighbouring bits.
                /// </summary>
                public uint fDtrControl {
                    get { return (Flags >> 4) & 3; }
                    set { Flags = (Flags & ~(3U << 4)) | (value << 4); }
                }
                public uint fDsrSensitivity {
                    get { return (Flags >> 6) & 1; }
                    set { Flags = (Flags & ~(1U << 6)) | (value << 6); }
                }
                public uint fTXContinueOnXoff {
                    get { return (Flags >> 7) & 1; }
                    set { Flags = (Flags & ~(1U << 7)) | (value << 7); }
                }
                public uint fOutX {
                    get { return (Flags >> 8) & 1; }
                    set { Flags = (Flags & ~(1U << 8)) | (value << 8); }
                }
                public uint fInX {
                    get { return (Flags >> 9) & 1; }
                    set { Flags = (Flags & ~(1U << 9)) | (value << 9); }
                }
                public uint fErrorChar {
                    get { return (Flags >> 10) & 1; }
                    set { Flags = (Flags & ~(1U << 10)) | (value << 10); }
                }
                public uint fNull {
                    get { return (Flags >> 11) & 1; }
                    set { Flags = (Flags & ~(1U << 11)) | (value << 11); }
                }
                public uint fRtsControl {
                    get { return (Flags >> 12) & 3; }
                    set { Flags = (Flags & ~(3U << 12)) | (value << 12); }
                }
                public uint fAbortOnError {
                    get { return (Flags >> 14) & 1; }
                    set { Flags = (Flags & ~(1U << 14)) | (value << 14); }
                }
            }

            /// <summary>
            /// https://msdn.microsoft.com/en-us/library/aa363190(v=vs.85).aspx
            /// </summary>
            public struct COMMTIMEOUTS
            {
                public int ReadIntervalTimeout;
                public int ReadTotalTimeoutMultiplier;
                public int ReadTotalTimeoutConstant;
                public int WriteTotalTimeoutMultiplier;
                public int WriteTotalTimeoutConstant;
            }

            /// <summary>
            /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa363858(v=vs.85).aspx
            /// </summary>
            [Flags]
            public enum FileDesiredAccess : uint
            {
                GENERIC_READ = 0x80000000,
                GENERIC_WRITE = 0x40000000,
                GENERIC_EXECUTE = 0x20000000,
                GENERIC_ALL = 0x10000000,
            }
        }
    }
}
