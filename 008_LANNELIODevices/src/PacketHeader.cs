/*
 * Describes the packet header and rebuilds it from bytes. The fixed fields are version (2 bytes),
 * type (4), status (2) and length (4), 12 bytes in all. Deserialize reads the version first and
 * uses it only to pick a layout. Version 1 uses a 2-byte type, and version 2 uses the 4-byte
 * layout that StreamPacket.Serialize writes. ProtocolVersion itself always returns 2.
 */
using System;
using BYTE = System.Byte;
using WORD = System.UInt16;
using DWORD = System.UInt32;

namespace LANNELIO.Devices
{
    public class PacketHeader
    {
        /// <summary>
        /// Gets the protocol version of this packet
        /// </summary>
        public WORD ProtocolVersion { get; } = 2;
        public static readonly int VERSION_SIZE = 2;

        public PacketType Type { get; set; } = PacketType.UNKNOWN;
        public static readonly int TYPE_SIZE = 4;

        public EPacketStatus Status { get; set; }
        public static readonly int STATUS_SIZE = 2;

        public DWORD DataSize { get; set; }
        /// <summary>
        /// The total header size is 2 + 4 + 2 + 4 = 12 bytes.
        /// </summary>
        public static readonly int LENGTH_SIZE = 4;

        /// <summary>
        /// The total packet header size
        /// </summary>
        public static readonly int HEADER_SIZE = VERSION_SIZE + TYPE_SIZE + STATUS_SIZE + LENGTH_SIZE;

        public PacketHeader(){}

        /// <summary>
        /// DataSize stays 0 here. StreamPacket sets it from the payload length.
        /// </summary>
        public PacketHeader(PacketType type, EPacketStatus status = EPacketStatus.OK) : this()
        {
            Type   = type;
            Status = status;
        }

        /// <summary>
        /// Creates a new packet header by deserializing from array
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static PacketHeader Deserialize(byte[] data, int offset)
        {
            // data has to be goot
            if (data == null)
                throw new Exception("Cannot deserialize header data. Data size too small.");
            
            // offset has to be valid
            if (data.Length - offset < HEADER_SIZE)
                throw new Exception("Cannot deserialize header data. Data size too small.");

            var header = new PacketHeader();

            // The earlier length check guarantees 12 bytes from offset. That covers version 2 and
            // also the 10-byte version 1 layout.
            var newVersion = BitConverter.ToUInt16(data, offset);
            offset += VERSION_SIZE;

            switch (newVersion)
            {
                // With offset 0, the version 1 fields sit at bytes 2–3 (type), 4–5 (status) and
                // 6–9 (length). The 16-bit type is widened to 32 bits before it is converted to
                // PacketType.
                case 1:
                    // Type
                    header.Type = BitConverter.ToUInt16(data, offset);
                    offset += 2;

                    // Status
                    var status = (EPacketStatus)BitConverter.ToUInt16(data, offset);
                    // A status value that EPacketStatus does not define throws
                    // InvalidCastException instead of being stored.
                    header.Status = Enum.IsDefined(typeof(EPacketStatus), status) ? status : throw new InvalidCastException("Invalid format");
                    offset += 2;

                    // Length
                    header.DataSize = BitConverter.ToUInt32(data, offset);
                    break;
                
                // With offset 0, the version 2 fields sit at bytes 2–5 (type), 6–7 (status) and
                // 8–11 (length).
                case 2:
                    // Type
                    header.Type = BitConverter.ToUInt32(data, offset);
                    offset += 4;

                    // Status
                    var status2 = (EPacketStatus)BitConverter.ToUInt16(data, offset);
                    header.Status = Enum.IsDefined(typeof(EPacketStatus), status2) ? status2 : throw new InvalidCastException("Invalid format");
                    offset += 2;

                    // Length
                    header.DataSize = BitConverter.ToUInt32(data, offset);
                    break;
            }

            // For a version other than 1 or 2, the header keeps its defaults: Type UNKNOWN,
            // default Status and DataSize 0.
            return header;
        }
    }
}
