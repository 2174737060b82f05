using System;
using DWORD = System.UInt32;

namespace LANNELIO.Devices
{
    /// <summary>
    /// A measurement payload: a 20-byte data format header followed by raw point data.
    /// </summary>
    public class DataFormatPacket
    {
        /// <summary>
        /// The Data Format Header containing information about the type of  this packet
        /// </summary>
        public DataFormatHeader Header { get; protected set; }

        /// <summary>
        /// The raw data of this payload packet
        /// </summary>
        public byte[] Data { get; protected set; }

        public float Invalid
        {
            get { return Header.Invalid; }
        }

        public DataFormatPacket(DataFormatHeader header, byte[] data)
        {
            // A header is required because Invalid and the axis formats are read from it.
            Header = header ?? throw new ArgumentNullException(nameof(header));
            // A null payload becomes an empty array, so Data is never null.
            Data = data ?? new byte[0];
        }

        /// <summary>
        /// Deserializes a byte array to the according DataFormatPacket
        /// <paramref name="offset"/> describes the start of the messag byte index. So if
        /// <paramref name="data"/> contains leading length or footer data this this
        /// index has to be adjusted to <c>data.Lenth - footerLength</c>
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static DataFormatPacket Deserialize(byte[] data, int offset)
        {
            // Throws if fewer than HEADER_SIZE bytes remain after offset, because BitConverter and
            // GetString check bounds.
            var header = DataFormatHeader.Deserialize(data, offset);
            offset += DataFormatHeader.HEADER_SIZE;

            // The payload runs to the end of the array; with offset at 10 and a 50-byte array, 30
            // bytes are copied after the 20-byte header.
            var payload = new byte[data.Length - offset];
            Array.Copy(data, offset, payload, 0, payload.Length);

            return new DataFormatPacket(header,payload);
        }
    }
}
