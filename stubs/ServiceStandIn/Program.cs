/*
 * Stand-in for the mapping service reWASDService.exe (and the driver behind it), a host that is
 * not part of this project. It serves the service's named pipe (\\.\pipe\reWASDService; on Linux
 * the runtime maps the name to a Unix socket) to any number of clients at once, one request and
 * its reply at a time on each connection, and answers from the state Commands keeps.
 *
 *   dotnet run --project stubs/ServiceStandIn -- [--pipe NAME] [--devices FILE.json]
 *
 * --pipe: the pipe's name, by default the one the product's client uses
 * (NativeNamedPipeClient.PipeName: REWASD_SERVICE_PIPE or reWASDService).
 * --devices: the controllers, radios and Bluetooth devices it holds (see StandInState).
 * Once the pipe is served it writes "serving \\.\pipe\NAME" to standard output; it runs until it
 * is stopped.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using JalraLia.NET.Common.Utils;

namespace ServiceStandIn
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            string pipeName = NativeNamedPipeClient.PipeName;
            var state = new StandInState();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--pipe" && i + 1 < args.Length)
                    pipeName = args[++i];
                else if (args[i] == "--devices" && i + 1 < args.Length)
                    state.LoadDevices(args[++i]);
                else
                {
                    Console.Error.WriteLine("usage: ServiceStandIn [--pipe NAME] [--devices FILE.json]");
                    return 2;
                }
            }

            var commands = new Commands(state);
            NamedPipeServerStream server = NewServer(pipeName);
            Console.WriteLine($"serving \\\\.\\pipe\\{pipeName}");
            while (true)
            {
                await server.WaitForConnectionAsync();
                NamedPipeServerStream connected = server;
                server = NewServer(pipeName);
                _ = Task.Run(() => Serve(connected, commands));
            }
        }

        private static NamedPipeServerStream NewServer(string pipeName)
        {
            return new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances,
                PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        }

        /// <summary>Reads a request (its header, then the rest Commands.RequestLength gives), writes the reply.</summary>
        private static async Task Serve(NamedPipeServerStream pipe, Commands commands)
        {
            using (pipe)
            {
                try
                {
                    var header = new byte[8];
                    while (await ReadAll(pipe, header, 0, header.Length))
                    {
                        int length = Commands.RequestLength(BitConverter.ToUInt32(header, 4), BitConverter.ToUInt32(header, 0));
                        var request = new byte[length];
                        header.CopyTo(request, 0);
                        if (!await ReadAll(pipe, request, header.Length, length - header.Length))
                            break;
                        byte[] reply = commands.Handle(request);
                        await pipe.WriteAsync(reply, 0, reply.Length);
                        await pipe.FlushAsync();
                    }
                }
                catch (IOException)
                {
                    // The client went away.
                }
            }
        }

        private static async Task<bool> ReadAll(Stream stream, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int read = await stream.ReadAsync(buffer, offset, count);
                if (read == 0)
                    return false;
                offset += read;
                count -= read;
            }
            return true;
        }
    }
}
