using System.Globalization;
using System.Text;

namespace LANNELIO.Algorithms.Wrapper
{
    /// <summary>
    /// Container of the project file (.tisc): named values, one per key, in the order they were
    /// added. Maps add their keys with a "#suffix". Values are read back in any compatible form, so
    /// a number written as int can be read as string and the other way round.
    /// </summary>
    /// <remarks>
    /// File layout (little endian): the bytes "GUF", a format byte, the entry count (int32), then per
    /// entry the key (length-prefixed UTF-8), a type byte and the value.
    /// </remarks>
    public sealed class GufWrapper : IDisposable
    {
        private static readonly byte[] Magic = Encoding.ASCII.GetBytes("GUF");
        private const byte FormatVersion = 1;

        private enum EntryType : byte
        {
            String = 1,
            Int32 = 2,
            Float = 3,
            Bytes = 4,
            Floats = 5,
        }

        private readonly Dictionary<string, object> entries = new Dictionary<string, object>();
        private readonly List<string> order = new List<string>();

        /// <summary>Reads every entry of the file. False when it is missing or not in this format.</summary>
        public bool OpenFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return false;
            }
            try
            {
                using var reader = new BinaryReader(File.OpenRead(path), Encoding.UTF8);
                if (!reader.ReadBytes(Magic.Length).SequenceEqual(Magic) || reader.ReadByte() != FormatVersion)
                {
                    return false;
                }
                entries.Clear();
                order.Clear();
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    string key = reader.ReadString();
                    Set(key, ReadValue(reader, (EntryType)reader.ReadByte()));
                }
                return true;
            }
            catch (EndOfStreamException)
            {
                return false;
            }
        }

        /// <summary>Writes all entries to the file, replacing it.</summary>
        public bool SaveFile(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            using var writer = new BinaryWriter(File.Create(path), Encoding.UTF8);
            writer.Write(Magic);
            writer.Write(FormatVersion);
            writer.Write(order.Count);
            foreach (var key in order)
            {
                writer.Write(key);
                WriteValue(writer, entries[key]);
            }
            return true;
        }

        public void AddToFile(string key, string value) => Set(key, value ?? string.Empty);
        public void AddToFile(string key, int value) => Set(key, value);
        public void AddToFile(string key, float value) => Set(key, value);
        public void AddToFile(string key, byte[] value) => Set(key, value ?? Array.Empty<byte>());
        public void AddToFile(string key, float[] value) => Set(key, value ?? Array.Empty<float>());

        public bool ReadString(string key, out string value)
        {
            value = null;
            if (!entries.TryGetValue(key, out var entry))
            {
                return false;
            }
            switch (entry)
            {
                case string s: value = s; break;
                case int i: value = i.ToString(CultureInfo.InvariantCulture); break;
                case float f: value = f.ToString("R", CultureInfo.InvariantCulture); break;
                case byte[] b: value = Encoding.UTF8.GetString(b); break;
                default: return false;
            }
            return true;
        }

        public bool ReadInt32(string key, out int value)
        {
            value = 0;
            if (!entries.TryGetValue(key, out var entry))
            {
                return false;
            }
            switch (entry)
            {
                case int i: value = i; return true;
                case float f: value = (int)Math.Round(f); return true;
                case string s: return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
                default: return false;
            }
        }

        public bool ReadFloat(string key, out float value)
        {
            value = 0;
            if (!entries.TryGetValue(key, out var entry))
            {
                return false;
            }
            switch (entry)
            {
                case float f: value = f; return true;
                case int i: value = i; return true;
                case string s: return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                default: return false;
            }
        }

        public bool ReadByteArray(string key, ref byte[] value)
        {
            if (entries.TryGetValue(key, out var entry) && entry is byte[] bytes)
            {
                value = bytes;
                return true;
            }
            return false;
        }

        public bool ReadFloatArray(string key, ref float[] value)
        {
            if (entries.TryGetValue(key, out var entry) && entry is float[] floats)
            {
                value = floats;
                return true;
            }
            return false;
        }

        /// <summary>Reads a float array as x,y,z triples (the map data of old files).</summary>
        public bool ReadCoordinateArray(string key, out Coordinate3d[] value)
        {
            value = null;
            if (entries.TryGetValue(key, out var entry) && entry is float[] floats && floats.Length % 3 == 0)
            {
                value = new Coordinate3d[floats.Length / 3];
                for (int i = 0; i < value.Length; i++)
                {
                    value[i] = new Coordinate3d(floats[3 * i], floats[3 * i + 1], floats[3 * i + 2]);
                }
            }
            return value != null;
        }

        public void Dispose()
        {
            entries.Clear();
            order.Clear();
        }

        private void Set(string key, object value)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("The key must not be empty.", nameof(key));
            }
            if (!entries.ContainsKey(key))
            {
                order.Add(key);
            }
            entries[key] = value;
        }

        private static object ReadValue(BinaryReader reader, EntryType type)
        {
            switch (type)
            {
                case EntryType.String:
                    return reader.ReadString();
                case EntryType.Int32:
                    return reader.ReadInt32();
                case EntryType.Float:
                    return reader.ReadSingle();
                case EntryType.Bytes:
                    return reader.ReadBytes(reader.ReadInt32());
                case EntryType.Floats:
                    var floats = new float[reader.ReadInt32()];
                    for (int i = 0; i < floats.Length; i++)
                        floats[i] = reader.ReadSingle();
                    return floats;
                default:
                    throw new InvalidDataException("Unknown entry type " + (int)type);
            }
        }

        private static void WriteValue(BinaryWriter writer, object value)
        {
            switch (value)
            {
                case string s:
                    writer.Write((byte)EntryType.String);
                    writer.Write(s);
                    break;
                case int i:
                    writer.Write((byte)EntryType.Int32);
                    writer.Write(i);
                    break;
                case float f:
                    writer.Write((byte)EntryType.Float);
                    writer.Write(f);
                    break;
                case byte[] b:
                    writer.Write((byte)EntryType.Bytes);
                    writer.Write(b.Length);
                    writer.Write(b);
                    break;
                case float[] floats:
                    writer.Write((byte)EntryType.Floats);
                    writer.Write(floats.Length);
                    foreach (var f in floats)
                        writer.Write(f);
                    break;
            }
        }
    }

    /// <summary>A point of the old map format: position and height.</summary>
    public struct Coordinate3d
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public Coordinate3d(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}
