using System.IO.Pipes;
using System.Threading.Tasks;
using JalraLia.NET.Common.Utils;
using Xunit;

namespace Tests.Framework
{
    public class NativeNamedPipeClientTests
    {
        [Fact]
        public async Task SendsARequestToTheServicePipeAndReadsItsReply()
        {
            // Stands in for the mapping service: answers one request with its bytes reversed.
            using var server = new NamedPipeServerStream("reWASDService", PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            Task service = Task.Run(async () =>
            {
                await server.WaitForConnectionAsync();
                var request = new byte[4];
                int read = 0;
                while (read < request.Length)
                    read += await server.ReadAsync(request, read, request.Length - read);
                System.Array.Reverse(request);
                await server.WriteAsync(request, 0, request.Length);
                await server.FlushAsync();
            });

            var client = new NativeNamedPipeClient();
            await client.Connect().WaitAsync(System.TimeSpan.FromSeconds(10));
            Assert.True(client.IsConnected());

            var reply = new byte[4];
            await client.Transact(new byte[] { 1, 2, 3, 4 }, reply, reply.Length).WaitAsync(System.TimeSpan.FromSeconds(10));
            await service;

            Assert.Equal(new byte[] { 4, 3, 2, 1 }, reply);
            client.Close();
            Assert.False(client.IsConnected());
        }
    }
}
