/*
 * Client end of the mapping service's named pipe (\\.\pipe\reWASDService). Connect waits up to
 * CONNECT_TIMEOUT for the service's pipe to accept the connection; when no service does, the
 * failure is traced and the client stays unconnected. Transact connects a client that is not
 * connected first (the same wait) and throws when that fails, then writes one request and reads
 * its reply into the caller's buffer. Where the pipe carries messages (Windows) the reply is the
 * next message, otherwise the reply header is read first and then the rest of the Size it states,
 * at most responseSize bytes in all (or until the service closes the pipe).
 */
using System;
using System.IO.Pipes;
using System.Threading.Tasks;

namespace JalraLia.NET.Common.Utils
{
    public class NativeNamedPipeClient
    {
        /// <summary>
        /// The pipe's name (JalraLiaReWASDService.REWASD_PIPE_NAME without its \\.\pipe\ prefix),
        /// or the name the environment variable REWASD_SERVICE_PIPE gives; runs and tests that
        /// serve the pipe under another name on this machine set it.
        /// </summary>
        public static string PipeName { get; set; } =
            Environment.GetEnvironmentVariable("REWASD_SERVICE_PIPE") is { Length: > 0 } pipeName ? pipeName : "reWASDService";

        private const int CONNECT_TIMEOUT = 5000;

        private const int RESPONSE_HEADER_SIZE = 8;

        private NamedPipeClientStream _pipe;
        private bool _isMessageMode;

        public async Task Connect()
        {
            Close();
            var pipe = new NamedPipeClientStream(".", PipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
            try
            {
                await pipe.ConnectAsync(CONNECT_TIMEOUT).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                pipe.Dispose();
                Tracer.TraceException(e, nameof(Connect));
                return;
            }
            _isMessageMode = false;
            if (OperatingSystem.IsWindows())
            {
                try
                {
                    pipe.ReadMode = PipeTransmissionMode.Message;
                    _isMessageMode = true;
                }
                catch (Exception e)
                {
                    // A byte-mode server pipe: replies are read by size.
                    Tracer.TraceException(e, nameof(Connect));
                }
            }
            _pipe = pipe;
        }

        public bool IsConnected()
        {
            return _pipe != null && _pipe.IsConnected;
        }

        public async Task Transact(byte[] request, byte[] response, int responseSize)
        {
            if (!IsConnected())
                await Connect().ConfigureAwait(false);
            NamedPipeClientStream pipe = _pipe ?? throw new InvalidOperationException("The pipe is not connected.");
            await pipe.WriteAsync(request, 0, request.Length).ConfigureAwait(false);
            await pipe.FlushAsync().ConfigureAwait(false);

            int received = 0;
            while (received < responseSize)
            {
                if (!_isMessageMode && received >= RESPONSE_HEADER_SIZE)
                {
                    // The header's Size is the whole reply.
                    responseSize = Math.Min(responseSize, Math.Max(RESPONSE_HEADER_SIZE, (int)BitConverter.ToUInt32(response, 0)));
                    if (received >= responseSize)
                        break;
                }
                int read = await pipe.ReadAsync(response, received, responseSize - received).ConfigureAwait(false);
                if (read == 0)
                    break;
                received += read;
                if (_isMessageMode && pipe.IsMessageComplete)
                    break;
            }
        }

        public void Close()
        {
            _pipe?.Dispose();
            _pipe = null;
        }
    }
}
