using System.Net;
using System.Net.Sockets;
using System.Text;
using LANNELIO.Connection;
using LANNELIO.TCPConnection;

namespace LANNELIO.Tests;

/// <summary>
/// The TCP and UDP servers of the mobile interface, talked to as the app does.
/// </summary>
public class ConnectionTests
{
    private static int FreePort(bool udp = false)
    {
        if (udp)
        {
            using var probe = new UdpClient(0);
            return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public void ServerAnswersEachPacketOnTheSameConnection()
    {
        int port = FreePort();
        var server = new TcpConnection();
        server.PacketReveived += (s, e) =>
            TcpConnection.Send(e.Client, e.Packet.Type, EPacketStatus.REQUEST_ANSWER_OK, Encoding.UTF8.GetBytes("got " + Encoding.UTF8.GetString(e.Packet.Data)));
        server.startTCPListening(port);
        try
        {
            using var client = new TcpClient("127.0.0.1", port);
            var stream = client.GetStream();
            foreach (var (type, text) in new[] { (100u, "{\"project\":1}"), (300u, "order 7") })
            {
                var request = new StreamPacket(type, EPacketStatus.REQUEST, Encoding.UTF8.GetBytes(text)).ToBytes();
                stream.Write(request, 0, request.Length);
                var answer = StreamPacket.Read(stream);
                Assert.Equal(type, answer.Type);
                Assert.Equal(EPacketStatus.REQUEST_ANSWER_OK, answer.Status);
                Assert.Equal("got " + text, Encoding.UTF8.GetString(answer.Data));
            }
        }
        finally
        {
            server.stopTCPListening();
            server.DisconnectAll();
        }
    }

    [Fact]
    public void ClientLeavingWithinAPacketIsReportedAndStoppedServerRefusesClients()
    {
        int port = FreePort();
        var server = new TcpConnection();
        var error = new TaskCompletionSource<Exception>();
        server.ErrorOccured += (s, e) => error.TrySetResult(e.GetException());
        server.startTCPListening(port);

        using (var client = new TcpClient("127.0.0.1", port))
            client.GetStream().Write(new byte[] { 100, 0, 0, 0, 0, 0, 50, 0, 0, 0, 1, 2 }, 0, 12);
        Assert.True(error.Task.Wait(5000));
        Assert.IsType<EndOfStreamException>(error.Task.Result);

        server.stopTCPListening();
        Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
    }

    [Fact]
    public void UdpServerAnswersOnlyItsDiscoveryId()
    {
        int receivePort = FreePort(true);
        using var app = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        int sendPort = ((IPEndPoint)app.Client.LocalEndPoint).Port;
        var server = new UdpServer(sendID: 22, receiveID: 11, receivePort, sendPort) { AcknowledgeData = Encoding.UTF8.GetBytes("TCPPort:4850;") };
        server.StartReceiving();
        try
        {
            app.Client.ReceiveTimeout = 5000;
            var target = new IPEndPoint(IPAddress.Loopback, receivePort);
            app.Send(BitConverter.GetBytes(99), 4, target);
            app.Send(BitConverter.GetBytes(11), 4, target);

            var from = new IPEndPoint(IPAddress.Any, 0);
            var answer = app.Receive(ref from);
            Assert.Equal(22, BitConverter.ToInt32(answer, 0));
            Assert.Equal("TCPPort:4850;", Encoding.UTF8.GetString(answer, 4, answer.Length - 4));
            app.Client.ReceiveTimeout = 300;
            Assert.Throws<SocketException>(() => app.Receive(ref from));
        }
        finally
        {
            server.StopReceiving();
        }
    }
}
