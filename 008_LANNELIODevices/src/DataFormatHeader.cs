/*
 * Parses the 20-byte header that precedes a data format payload: a 32-bit width, a 32-bit height
 * (both read with BitConverter in the machine's byte order) and a 12-byte ASCII format string. The
 * constructor stores the string first and then derives the X, Y and Z formats from it with
 * FindFormatFor, so a format letter the switch does not know raises FormatException while the
 * header is being built.
 */
using BYTE = System.Byte;
using WORD = System.UInt16;
using DWORD = System.UInt32;

using System;
using System.Text;
using System.Text.RegularExpressions;

namespace LANNELIO.Devices
{
    public class DataFormatHeader
    {
        public static readonly int WIDTH_SIZE = 4;
        public static readonly int HEIGHT_SIZE = 4;
        public static readonly int FORMAT_STRING_SIZE = 12;
        /// <summary>
        /// 4 + 4 + 12 = 20 bytes. The three sizes are declared first, so they are already set when
        /// this sum is initialised.
        /// </summary>
        public static readonly int HEADER_SIZE = WIDTH_SIZE + HEIGHT_SIZE + FORMAT_STRING_SIZE;

        public int Width { get; set; }
        public int Height { get; set; }

        private string DataFormatString { get; set; }

        public EDataFormat XFormat { get; protected set; }
        public EDataFormat YFormat { get; protected set; }
        public EDataFormat ZFormat { get; protected set; }

        /// <summary>
        /// The value for defective points.
        /// </summary>
        public float Invalid { get; set; } = float.NaN;
        
        public DataFormatHeader() { }

        public DataFormatHeader(int width, int height, string dataFormatString) : this()
        {
            Width = width;
            Height = height;
            DataFormatString = dataFormatString;

            // This must follow the assignment of DataFormatString, because FindFormatFor returns
            // None for a null or empty string.
            XFormat = FindFormatFor("X");
            YFormat = FindFormatFor("Y");
            ZFormat = FindFormatFor("Z");
        }

        public static DataFormatHeader Deserialize(byte[] data, int offset)
        {
            int width = BitConverter.ToInt32(data, offset);
            offset += WIDTH_SIZE;

            int height = BitConverter.ToInt32(data, offset);
            offset += HEIGHT_SIZE;

            // All 12 bytes are decoded, including any padding after the last entry. The regex
            // simply skips such padding.
            string dataFormatString = Encoding.ASCII.GetString(data, offset, FORMAT_STRING_SIZE);

            return new DataFormatHeader(width,height,dataFormatString);
        }

        /// <summary>
        /// Finds the format identifier for the given axis (potentially) in the DataFormatString
        /// </summary>
        /// <param name="axis"></param>
        /// <returns></returns>
        protected EDataFormat FindFormatFor(string axis)
        {
            if (string.IsNullOrEmpty(DataFormatString)) return EDataFormat.None;

            // For example, "X=a;Y=f;Z=l;" gives Absolute, Rastered and Linewise. Only the first
            // match is used. The match ignores case, but the switch does not, so "x=A;" throws.
            var regex = new Regex($"{axis}=(.);", RegexOptions.IgnoreCase);
            var match = regex.Match(DataFormatString);

            if (match.Success)
            {
                // Index 2 is the format character. This works because every axis name passed in is
                // a single character.
                var format = match.Value.Substring(2, 1);
                switch (format)
                {
                    case "a": return EDataFormat.Absolute;
                    case "f": return EDataFormat.Rastered;
                    case "l": return EDataFormat.Linewise;
                    default: throw new FormatException("Invalid format identifier");
                }
            }
            // An axis missing from the string yields None.
            return EDataFormat.None;
        }
    }
}
