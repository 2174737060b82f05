using System;
using System.IO;
using System.Net.Sockets;

namespace LANNELIO.Connection;

/// <summary>
/// Status of a packet of the mobile interface protocol. An answer to a request says whether the app
/// shows a message for it (OK) or not (NO_GUI, used for error answers).
/// </summary>
public enum EPacketStatus : ushort
{
    REQUEST = 0,
    REQUEST_ANSWER_OK = 1,
    REQUEST_ANSWER_NO_GUI = 2,
}

/// <summary>
/// One packet on a <see cref="TcpConnection"/>: a 10 byte header (type UInt32, status UInt16, data length UInt32,
/// little endian) followed by the data.
/// </summary>
public class StreamPacket
{
    public const int HEADER_SIZE = 10;

    public uint Type { get; }
    public EPacketStatus Status { get; }
    public byte[] Data { get; }

    public StreamPacket(uint type, EPacketStatus status, byte[] data)
    {
        Type = type;
        Status = status;
        Data = data ?? Array.Empty<byte>();
    }

    public byte[] ToBytes()
    {
        var bytes = new byte[HEADER_SIZE + Data.Length];
        BitConverter.GetBytes(Type).CopyTo(bytes, 0);
        BitConverter.GetBytes((ushort)Status).CopyTo(bytes, 4);
        BitConverter.GetBytes((uint)Data.Length).CopyTo(bytes, 6);
        Data.CopyTo(bytes, HEADER_SIZE);
        return bytes;
    }

    /// <summary>
    /// Reads the next packet from the stream; null when the other side closed the connection.
    /// </summary>
    public static StreamPacket Read(Stream stream)
    {
        var header = ReadExactly(stream, HEADER_SIZE);
        if (header is null)
            return null;

        var data = ReadExactly(stream, (int)BitConverter.ToUInt32(header, 6));
        if (data is null)
            throw new EndOfStreamException("Connection closed within a packet.");

        return new StreamPacket(BitConverter.ToUInt32(header, 0), (EPacketStatus)BitConverter.ToUInt16(header, 4), data);
    }

    private static byte[] ReadExactly(Stream stream, int count)
    {
        var buffer = new byte[count];
        int read = 0;
        while (read < count)
        {
            int n = stream.Read(buffer, read, count - read);
            if (n == 0)
                return null;
            read += n;
        }
        return buffer;
    }
}

public class ClientEventArgs : EventArgs
{
    public TcpClient Client { get; }

    public ClientEventArgs(TcpClient client)
    {
        Client = client;
    }
}

public class PacketEventArgs : ClientEventArgs
{
    public StreamPacket Packet { get; }

    public PacketEventArgs(TcpClient client, StreamPacket packet) : base(client)
    {
        Packet = packet;
    }
}

public delegate void PacketEventHandler(object sender, PacketEventArgs args);

public delegate void ErrorEventHandler(object sender, ErrorEventArgs args);
