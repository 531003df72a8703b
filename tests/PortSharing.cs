using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace PritaNor.Blaise.Tests
{
    /// <summary>
    /// One localhost port for a net.tcp and an http service, as a server's port sharing gives it
    /// (Mono's listeners cannot share a port): each connection goes on to the net.tcp or the http
    /// port behind it by its first byte (a net.tcp preamble starts with 0, an http request with a
    /// letter).
    /// </summary>
    internal sealed class PortSharing : IDisposable
    {
        readonly TcpListener _listener;
        public readonly int NetTcpPort = TestPorts.Free(), HttpPort = TestPorts.Free();

        public PortSharing(int port)
        {
            _listener = new TcpListener(IPAddress.Any, port); // as the net.tcp host it stands for: clients name this machine
            _listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var client = await _listener.AcceptTcpClientAsync();
                    var relay = Relay(client);
                }
            });
        }

        async Task Relay(TcpClient client)
        {
            using (client)
            using (var server = new TcpClient())
            {
                var first = new byte[1];
                var stream = client.GetStream();
                if (await stream.ReadAsync(first, 0, 1) < 1) return;
                await server.ConnectAsync(IPAddress.Loopback, first[0] == 0 ? NetTcpPort : HttpPort);
                await server.GetStream().WriteAsync(first, 0, 1);
                await Task.WhenAny(stream.CopyToAsync(server.GetStream()), server.GetStream().CopyToAsync(stream));
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
