/*
 * Client end of the mapping service's named pipe (\\.\pipe\reWASDService). Connect waits until
 * the service's pipe accepts the connection; Transact writes one request and reads its reply into
 * the caller's buffer. Where the pipe carries messages (Windows) the reply is the next message,
 * otherwise it is read until responseSize bytes have come or the service closes the pipe.
 */
using System;
using System.IO.Pipes;
using System.Threading.Tasks;

namespace JalraLia.NET.Common.Utils
{
    public class NativeNamedPipeClient
    {
        private const string PIPE_NAME = "reWASDService";

        private NamedPipeClientStream _pipe;
        private bool _isMessageMode;

        public async Task Connect()
        {
            Close();
            var pipe = new NamedPipeClientStream(".", PIPE_NAME, PipeDirection.InOut, PipeOptions.Asynchronous);
            await pipe.ConnectAsync().ConfigureAwait(false);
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
            NamedPipeClientStream pipe = _pipe ?? throw new InvalidOperationException("The pipe is not connected.");
            await pipe.WriteAsync(request, 0, request.Length).ConfigureAwait(false);
            await pipe.FlushAsync().ConfigureAwait(false);

            int received = 0;
            while (received < responseSize)
            {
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
