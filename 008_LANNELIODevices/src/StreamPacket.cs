/*
 * Pairs a PacketHeader with its payload bytes. The read-only properties forward to the header, so
 * they need a header to have been set through a constructor or Deserialize. Serialize writes
 * version, type, status, payload length and then the payload, in the order
 * PacketHeader.Deserialize expects for version 2. Deserialize parses the header first and then
 * copies as much of the announced payload as the buffer actually holds.
 */
using System;

namespace LANNELIO.Devices
{
    public class StreamPacket
    {
        private PacketHeader header;

        /// <summary>
        /// Gets the protocol version of this packet
        /// </summary>
        public ushort ProtocolVersion => header.ProtocolVersion;

        public PacketType Type => header.Type;

        public EPacketStatus Status => header.Status;

        public uint DataSize => header.DataSize;

        public byte[] Data { get; set; } = new byte[0];
        
        public StreamPacket()
        {
        }

        public StreamPacket(PacketHeader header, byte[] data = null) : this()
        {
            // Build packet
            if (data != null && header != null)
            {
                // The header length is taken from the payload so that the two agree. If data is
                // null, the header keeps its own DataSize and Data stays empty.
                header.DataSize = (uint) data.Length;

                Data = data;
            }

            this.header = header;
        }
        
        public StreamPacket(PacketType type, EPacketStatus status, byte[] data = null) : this(new PacketHeader(type, status), data)
        {
            
        }
        
        /// <summary>
        /// The length field is written from Data.Length, not header.DataSize. A payload replaced
        /// through the Data setter is therefore still framed correctly. All numbers use
        /// BitConverter's machine byte order.
        /// </summary>
        public byte[] Serialize()
        {
            // For example, a 5-byte payload gives a 12 + 5 = 17-byte array.
            byte[] arr_out = new byte[PacketHeader.HEADER_SIZE + Data.Length];

            // Copy version
            Array.Copy(BitConverter.GetBytes(header.ProtocolVersion), 0,
                        arr_out, 0, PacketHeader.VERSION_SIZE);

            // Copy type
            Array.Copy(BitConverter.GetBytes((uint)header.Type), 0,
                        arr_out, PacketHeader.VERSION_SIZE, PacketHeader.TYPE_SIZE);

            // Copy status
            Array.Copy(BitConverter.GetBytes((ushort)header.Status), 0,
                        arr_out, PacketHeader.VERSION_SIZE+PacketHeader.TYPE_SIZE, PacketHeader.STATUS_SIZE);

            // Copy length
            Array.Copy(BitConverter.GetBytes(Data.Length), 0,
                        arr_out, PacketHeader.VERSION_SIZE + PacketHeader.TYPE_SIZE + PacketHeader.STATUS_SIZE, PacketHeader.LENGTH_SIZE);

            // Copy payload
            Array.Copy(Data, 0,
                        arr_out, PacketHeader.HEADER_SIZE, Data.Length);

            return arr_out;      
        }

        /// <summary>
        /// Creates a new packet by deserializing from array
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static StreamPacket Deserialize(byte[] data, int offset)
        {
            var header = PacketHeader.Deserialize(data, offset);
            offset += PacketHeader.HEADER_SIZE;

            // construct packet
            var packet = new StreamPacket();
            packet.header = header;
            // The copy is clamped to the bytes that are present. For example, DataSize 100 with
            // only 40 bytes after the header gives 40 bytes, while DataSize still reports 100. Max
            // keeps the length from going negative, and long arithmetic keeps the uint and int
            // values from mixing.
            packet.Data = new byte[Math.Max(0L, Math.Min(header.DataSize, (long) data.Length - offset))];

            // Copy bytes
            Array.Copy(data, offset, packet.Data, 0, packet.Data.Length);

            return packet;

        }
        /// <summary>
        /// PacketType.ToString uses reflection to return the name of the first constant whose value
        /// matches the code. An alias code may therefore print under either of its names.
        /// </summary>
        public override string ToString() => $"StreamPacket ({Type.ToString()})";
    }
}
