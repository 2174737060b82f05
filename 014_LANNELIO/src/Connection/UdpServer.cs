using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace LANNELIO.TCPConnection;

/// <summary>
/// Answers the discovery broadcasts of the mobile app: a datagram on the receive port that starts with the
/// receive ID (Int32, little endian) is answered to the sender's address on the send port with the send ID
/// followed by <see cref="AcknowledgeData"/>. Other datagrams are ignored.
/// </summary>
public class UdpServer
{
    private readonly int sendID;
    private readonly int receiveID;
    private readonly int receivePort;
    private readonly int sendPort;
    private UdpClient udpClient;

    public byte[] AcknowledgeData { get; set; } = Array.Empty<byte>();

    public UdpServer(int sendID, int receiveID, int receivePort, int sendPort)
    {
        this.sendID = sendID;
        this.receiveID = receiveID;
        this.receivePort = receivePort;
        this.sendPort = sendPort;
    }

    public void StartReceiving()
    {
        StopReceiving();
        udpClient = new UdpClient(receivePort) { EnableBroadcast = true };
        new Thread(Receive) { IsBackground = true, Name = "UdpServer " + receivePort }.Start(udpClient);
    }

    public void StopReceiving()
    {
        udpClient?.Close();
        udpClient = null;
    }

    private void Receive(object state)
    {
        var client = (UdpClient)state;
        while (true)
        {
            try
            {
                var remote = new IPEndPoint(IPAddress.Any, 0);
                var datagram = client.Receive(ref remote);
                if (datagram.Length < 4 || BitConverter.ToInt32(datagram, 0) != receiveID)
                    continue;

                var answer = new byte[4 + AcknowledgeData.Length];
                BitConverter.GetBytes(sendID).CopyTo(answer, 0);
                AcknowledgeData.CopyTo(answer, 4);
                client.Send(answer, answer.Length, new IPEndPoint(remote.Address, sendPort));
            }
            catch (SocketException) when (client.Client is not null)
            {
                // e.g. the sender's port is closed (ICMP); keep serving
            }
            catch (Exception)
            {
                return; // closed by StopReceiving
            }
        }
    }
}
