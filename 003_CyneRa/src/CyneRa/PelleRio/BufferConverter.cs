namespace CyneRa.PelleRio
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Text;

    /// <summary>
    /// Stateless helpers that move values in and out of fixed-width protocol fields. All text is
    /// UTF-16 little-endian, so each char takes two bytes and a field of N bytes holds N/2 chars.
    /// Every Construct method writes from offset 0. Every Parse method reads the whole buffer, so
    /// the caller must pass a buffer sized exactly to the field.
    /// </summary>
    internal struct BufferConverter
    {
        // This constant is used in parsing and constructing a boolean to and from a byte[]
        private const char FalseChar = 'F';
        // This constant is used in parsing and constructing a boolean to and from a byte[]
        private const char TrueChar = 'T';

        /// <summary>
        /// parses the boolean contained in buffer
        /// </summary>
        /// <param name="buffer">The buffer containing the boolean</param>
        /// <returns>The boolean contained in buffer</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ParseBoolean(byte[] buffer)
        {
            // Only the first char is tested. 'T' gives true and every other char, including 'F', a
            // space or a zero char, gives false. An empty buffer decodes to no chars, so the
            // indexer throws IndexOutOfRangeException.
            return Encoding.Unicode.GetChars(buffer)[0] == TrueChar;
        }

        /// <summary>
        /// constructs the bytes of a boolean into buffer
        /// </summary>
        /// <param name="data">the boolean that has to be constructed</param>
        /// <param name="buffer">the place where the constructed bytes have to go</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ConstructBoolean(bool data, byte[] buffer)
        {
            char[] parse = { data ? TrueChar : FalseChar };
            // Writes exactly two bytes at offset 0 and leaves the rest of the buffer as it was. A
            // buffer shorter than two bytes makes CopyTo throw.
            Encoding.Unicode.GetBytes(parse).CopyTo(buffer, 0);
        }

        /// <summary>
        /// Parses the character contained in buffer
        /// </summary>
        /// <param name="buffer">The buffer containing the character</param>
        /// <returns>The character contained in buffer</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static char ParseChar(byte[] buffer)
        {
            // Returns only the first char of the field and ignores the rest. An empty buffer
            // throws IndexOutOfRangeException.
            return Encoding.Unicode.GetChars(buffer)[0];
        }

        /// <summary>
        /// constructs the bytes of a character into buffer
        /// </summary>
        /// <param name="data">the character that has to be constructed</param>
        /// <param name="buffer">the place where the constructed bytes have to go</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ConstructChar(char data, byte[] buffer)
        {
            char[] parse = { data };
            // A single char always encodes to two bytes, and any bytes after them are not touched.
            Encoding.Unicode.GetBytes(parse).CopyTo(buffer, 0);
        }

        /// <summary>
        /// Erases the string contained in buffer by filling it with spaces
        /// </summary>
        /// <param name="buffer">The buffer containing the string</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EraseString(byte[] buffer)
        {
            // Writes Length/2 spaces. For an odd length the last byte is not overwritten; for
            // example, a 9-byte buffer gets 4 spaces (8 bytes) and keeps its ninth byte.
            string parse = new string(' ', buffer.Length / 2);
            Encoding.Unicode.GetBytes(parse).CopyTo(buffer, 0);
        }

        /// <summary>
        /// parses the double contained in buffer
        /// </summary>
        /// <param name="buffer">The buffer containing the double</param>
        /// <returns>The double contained in buffer</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double ParseDouble(byte[] buffer)
        {
            // ParseString trims only the end. Any characters ConstructDouble inserted in front
            // stay in the text handed to double.Parse.
            string parse = ParseString(buffer);
            try
            {
                // The invariant culture keeps '.' as the decimal separator whatever the machine
                // locale. This matches the format ConstructDouble writes.
                return double.Parse(parse, CultureInfo.InvariantCulture);
            }
            catch (FormatException ex)
            {
                Trace.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(300) + ex.Message);
                Trace.Write(ex.StackTrace);
                // Text that cannot be parsed reads as 0, which looks the same as a stored zero.
                // Only FormatException is caught, so an OverflowException from double.Parse still
                // reaches the caller.
                return 0;
            }
        }

        /// <summary>
        /// constructs the bytes of a double into buffer
        /// </summary>
        /// <param name="data">the double that has to be constructed</param>
        /// <param name="buffer">the place where the constructed bytes have to go</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ConstructDouble(double data, byte[] buffer)
        {
            // When this check returns true the method returns early and the buffer keeps its
            // previous contents.
            if (HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(40))
            {
                return;
            }

            // Invariant formatting, e.g. 1.5 becomes "1.5" on every locale.
            StringBuilder parse = new StringBuilder(data.ToString(CultureInfo.InvariantCulture));

            // An integer part wider than the field is written in exponent form so that the
            // length routine below shortens the mantissa and keeps the magnitude.
            string plainText = parse.ToString();
            int pointIndex = plainText.IndexOf('.');
            if (plainText.IndexOf('E') == -1 && (pointIndex == -1 ? plainText.Length : pointIndex) > 8)
            {
                parse = new StringBuilder(data.ToString("0.#######E+0", CultureInfo.InvariantCulture));
            }

            // Short text is prefixed, one insert at a time, until it is at least 8 chars long. The
            // loop only ends if the inserted string is non-empty.
            while (parse.Length < 8)
            {
                parse.Insert(0, HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(36));
            }

            // *************************************
            // Routine to reduce length of double
            while (parse.Length > 8)
            {
                string allText = parse.ToString();
                if (allText.LastIndexOf('E') == -1)
                {
                    parse.Remove(parse.Length - 1, 1);
                }
                else
                {
                    parse.Remove(allText.LastIndexOf('E') - 1, 1);
                }
            }
            // endRoutine
            // *************************************

            ConstructString(parse.ToString(), buffer);
        }

        /// <summary>
        /// Parses the Int32 contained in buffer
        /// </summary>
        /// <param name="buffer">The buffer containing the Int32</param>
        /// <returns>The Int32 contained in buffer</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ParseInt32(byte[] buffer)
        {
            // In unsigned mode a blank field reads as 0 rather than -4.
            return ParseInt32(buffer, false);
        }

        /// <summary>
        /// Parses the Int32 contained in buffer
        /// </summary>
        /// <param name="buffer">The buffer containing the Int32</param>
        /// <returns>The Int32 contained in buffer</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ParseInt32(byte[] buffer, bool signed)
        {
            // Trim on both sides removes padding at either end before the sentinel and number
            // checks.
            string parse = ParseString(buffer).Trim();

            // "" means 0, or -4 if it's signed
            if (parse.Length == 0)
            {
                // A blank field is 0 when unsigned and the sentinel -4 when signed.
                return signed ? -4 : 0;
            }

            // The special marker means -5
            if (string.Compare(parse, HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(304), StringComparison.Ordinal) == 0)
            {
                // The ordinal match pairs with ConstructInt32, which writes this same marker for
                // -5.
                return -5;
            }

            // Anything else is parseable as long as it's a positive
            // number.
            int result = int.Parse(parse, CultureInfo.InvariantCulture);
            if (result < 0)
            {
                // Apart from the sentinels -4 and -5, a negative value is never returned.
                throw new CyneRa.PelleRio.Exceptions.AwnIllegalNumberException(result);
            }

            return result;
        }

        /// <summary>
        /// constructs the bytes of an Int32 into buffer
        /// </summary>
        /// <param name="data">the Int32 that has to be constructed</param>
        /// <param name="buffer">the place where the constructed bytes have to go</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ConstructInt32(int data, byte[] buffer)
        {
            // The sentinels -5 and -4 are tested first because they are negative and would
            // otherwise fail the range check.
            if (data == -5)
            {
                ConstructString(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(304), buffer);
            }
            else if (data == -4)
            {
                ConstructString(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(308), buffer);
            }
            else if (data < 0 || data > AwnLen.MaxNumber)
            {
                throw new CyneRa.PelleRio.Exceptions.AwnIllegalNumberException(data);
            }
            else
            {
                // The number is formatted with the fetched format string and then fitted to the
                // field by ConstructString.
                ConstructString(data.ToString(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(312), CultureInfo.InvariantCulture), buffer);
            }
        }

        /// <summary>
        /// Parses the string contained in buffer
        /// </summary>
        /// <param name="buffer">The buffer containing the string</param>
        /// <returns>The string contained in buffer, without trailing white space</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ParseString(byte[] buffer)
        {
            // TrimEnd with an empty array strips trailing white space only. Zero chars (U+0000)
            // are not white space and stay in the result.
            return ParseRawString(buffer).TrimEnd(new char[0]);
        }

        /// <summary>
        /// Decodes the string contained in buffer
        /// </summary>
        /// <param name="buffer">The buffer containing the string</param>
        /// <returns>The string contained in buffer</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ParseRawString(byte[] buffer)
        {
            try
            {
                return Encoding.Unicode.GetString(buffer, 0, buffer.Length);
            }
            catch (NotSupportedException ex)
            {
                Trace.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(316) + ex.Message);
                Trace.Write(ex.StackTrace);
                // This fallback returns the array's type name, not its decoded content.
                return buffer.ToString();
            }
        }

        /// <summary>
        /// constructs the bytes of a string into an buffer
        /// </summary>
        /// <param name="data">the string that has to be constructed</param>
        /// <param name="buffer">the place where the constructed bytes have to go</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ConstructString(string data, byte[] buffer)
        {
            // When this check returns true the buffer is left unchanged.
            if (HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.IDMDBGHABEGNJENGMBFJGOOJFBPHEEFPHEKL(44)) { return; }

            System.Text.Encoding encodingUnicode = null;
            int numberOfBytesNeeded = default(int);
            try
            {
                encodingUnicode = Encoding.Unicode;

                // Pad a short string with spaces
                if (data.Length * 2 < buffer.Length)
                {
                    data += new string(' ', buffer.Length / 2 - data.Length);
                }

                // Encoding.Unicode needs two bytes per char, so this equals data.Length * 2.
                numberOfBytesNeeded = encodingUnicode.GetByteCount(data);

                // Downsize data to fit in buffer
                while (numberOfBytesNeeded > buffer.Length)
                {
                    data = data.Remove(data.Length - 1, 1);
                    numberOfBytesNeeded = encodingUnicode.GetByteCount(data);
                }

                // Fill data up to the size of buffer
                while (numberOfBytesNeeded < buffer.Length)
                {
                    data += HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(36);
                    numberOfBytesNeeded = encodingUnicode.GetByteCount(data);
                }

                // Copies exactly buffer.Length bytes, so every byte of the field is overwritten.
                Array.Copy(encodingUnicode.GetBytes(data), buffer, buffer.Length);
            }
            catch (NotSupportedException ex)
            {
                Trace.WriteLine(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(320) + ex.Message);
                Trace.Write(ex.StackTrace);

                // On an encoding failure every byte of the field is set to 32, so no earlier
                // contents survive.
                for (int i = 0; i < buffer.Length; i++)
                {
                    buffer[i] = 32;
                }
            }
        }

        internal static bool ReturnsFalse()
        {
            return false;
        }

        internal static bool ReturnsTrue()
        {
            return true;
        }
    }
}
