using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace LANNELIO.Connection;

/// <summary>
/// TCP server of the mobile interface: accepts clients on a port and raises <see cref="PacketReveived"/>
/// for every <see cref="StreamPacket"/> a client sends (on that client's reader thread, so handlers answer
/// with <see cref="Send"/> before the next packet is read).
/// </summary>
public class TcpConnection
{
    private TcpListener listener;
    private readonly List<TcpClient> clients = new();

    public event PacketEventHandler PacketReveived;
    public event ErrorEventHandler ErrorOccured;

    public void startTCPListening(int port)
    {
        stopTCPListening();
        listener = new TcpListener(IPAddress.Any, port);
        listener.Start();
        new Thread(AcceptClients) { IsBackground = true, Name = "TcpConnection " + port }.Start(listener);
    }

    public void stopTCPListening()
    {
        listener?.Stop();
        listener = null;
    }

    public void DisconnectAll()
    {
        lock (clients)
        {
            foreach (var client in clients)
                client.Close();
            clients.Clear();
        }
    }

    public static void Send(TcpClient client, uint packetType, EPacketStatus status, byte[] data)
    {
        var bytes = new StreamPacket(packetType, status, data).ToBytes();
        var stream = client.GetStream();
        lock (client)
            stream.Write(bytes, 0, bytes.Length);
    }

    private void AcceptClients(object state)
    {
        var tcpListener = (TcpListener)state;
        while (true)
        {
            TcpClient client;
            try
            {
                client = tcpListener.AcceptTcpClient();
            }
            catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
                return; // stopped
            }
            lock (clients)
                clients.Add(client);
            new Thread(ReadPackets) { IsBackground = true, Name = "TcpConnection client" }.Start(client);
        }
    }

    private void ReadPackets(object state)
    {
        var client = (TcpClient)state;
        try
        {
            var stream = client.GetStream();
            StreamPacket packet;
            while ((packet = StreamPacket.Read(stream)) != null)
                PacketReveived?.Invoke(this, new PacketEventArgs(client, packet));
        }
        catch (Exception ex)
        {
            // A client closed by DisconnectAll ends here too; that is no error.
            bool closed;
            lock (clients)
                closed = !clients.Contains(client);
            if (!closed)
                ErrorOccured?.Invoke(this, new ErrorEventArgs(ex));
        }
        finally
        {
            lock (clients)
                clients.Remove(client);
            client.Close();
        }
    }
}
