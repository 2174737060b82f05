using System.Runtime.CompilerServices;

namespace CyneRa.PelleRio
{
    // The names under which the record classes read and write their fixed-width fields. Each
    // one hands on to BufferConverter, the field codec of this part (UTF-16 text, 2 bytes a char).

    /// <summary>Field codec of AwnOrder.</summary>
    internal sealed class AwnBuffer
    {
        internal static string ReadString(byte[] field) => BufferConverter.ParseString(field);
        internal static void WriteString(string value, byte[] field) => BufferConverter.ConstructString(value, field);
        internal static char ReadChar(byte[] field) => BufferConverter.ParseChar(field);
        internal static void WriteChar(char value, byte[] field) => BufferConverter.ConstructChar(value, field);
        internal static double ReadDouble(byte[] field) => BufferConverter.ParseDouble(field);
        internal static void WriteDouble(double value, byte[] field) => BufferConverter.ConstructDouble(value, field);
        internal static bool ReadBoolean(byte[] field) => BufferConverter.ParseBoolean(field);
        internal static void WriteBoolean(bool value, byte[] field) => BufferConverter.ConstructBoolean(value, field);
        internal static void Clear(byte[] field) => BufferConverter.EraseString(field);
    }

    /// <summary>Field codec of AwnVehicle.</summary>
    internal sealed class AwnFieldCodec
    {
        internal static readonly AwnFieldCodec Instance = new AwnFieldCodec();
        internal string GetFieldDataAscii(byte[] field) => BufferConverter.ParseString(field);
        internal void SetFieldDataAscii(string value, byte[] field) => BufferConverter.ConstructString(value, field);
        internal bool GetFieldDataBoolean(byte[] field) => BufferConverter.ParseBoolean(field);
        internal void SetFieldDataBoolean(bool value, byte[] field) => BufferConverter.ConstructBoolean(value, field);
        internal char GetFieldDataChar(byte[] field) => BufferConverter.ParseChar(field);
        internal void SetFieldDataChar(char value, byte[] field) => BufferConverter.ConstructChar(value, field);
        internal int GetFieldDataNum(byte[] field) => BufferConverter.ParseInt32(field);
        internal void SetFieldDataNum(int value, byte[] field) => BufferConverter.ConstructInt32(value, field);
        internal void ClearFieldData(byte[] field) => BufferConverter.EraseString(field);
    }

    /// <summary>Field codec of AwnReference.</summary>
    internal static class FieldCodec
    {
        internal static string GetString(byte[] field) => BufferConverter.ParseString(field);
        internal static void SetString(string value, byte[] field) => BufferConverter.ConstructString(value, field);
        internal static char GetChar(byte[] field) => BufferConverter.ParseChar(field);
        internal static void SetChar(char value, byte[] field) => BufferConverter.ConstructChar(value, field);
    }

    /// <summary>Field codec of AwnSend.</summary>
    internal static class Memory
    {
        internal static char ToChar(byte[] field) => BufferConverter.ParseChar(field);
        internal static int ToInt32(byte[] field) => BufferConverter.ParseInt32(field);
        internal static int ToInt32(byte[] field, bool signed) => BufferConverter.ParseInt32(field, signed);
        internal static string ToString(byte[] field) => BufferConverter.ParseString(field);
        internal static void Copy(char value, byte[] field) => BufferConverter.ConstructChar(value, field);
        internal static void Copy(int value, byte[] field) => BufferConverter.ConstructInt32(value, field);
        internal static void Copy(string value, byte[] field) => BufferConverter.ConstructString(value, field);
    }

    /// <summary>Field codec of AwnMessage. Its severity field is a single byte.</summary>
    internal static class AwnFieldSerializer
    {
        internal static int Int32Deserialize(this byte[] field) => BufferConverter.ParseInt32(field);
        internal static void Int32Serialize(this int value, byte[] field) => BufferConverter.ConstructInt32(value, field);
        internal static string StringDeserialize(this byte[] field) => BufferConverter.ParseString(field);
        internal static void StringSerialize(this string value, byte[] field) => BufferConverter.ConstructString(value, field);
        internal static char ByteDeserialize(this byte[] field) => (char)field[0];
        internal static void ByteSerialize(this char value, byte[] field) => field[0] = (byte)value;
    }
}

namespace CyneRa.PelleRio.Internal
{
    using CyneRa.PelleRio;

    /// <summary>Field codec of AwnHeader, AwnReady, DataChunk and the login record.</summary>
    internal static class RecordFieldCodec
    {
        internal static string ReadString(byte[] field) => BufferConverter.ParseString(field);
        internal static void WriteString(string value, byte[] field) => BufferConverter.ConstructString(value, field);
        internal static char ReadChar(byte[] field) => BufferConverter.ParseChar(field);
        internal static void WriteChar(char value, byte[] field) => BufferConverter.ConstructChar(value, field);
        internal static int ReadInt32(byte[] field) => BufferConverter.ParseInt32(field);
        internal static void WriteInt32(int value, byte[] field) => BufferConverter.ConstructInt32(value, field);
    }
}
