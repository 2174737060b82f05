using System.IO;
using System.Runtime.CompilerServices;

using CyneRa.PelleRio.Exceptions;
using CyneRa.PelleRio.Interfaces;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace CyneRa.PelleRio {
    #region AwnException
    /// <summary>
    /// it's a class of message that can be sent or received by a client or a server
    /// </summary>
    public sealed partial class AwnMessage : AwnObject, IAwnMessage {
        #region Fields
        /// <summary>
        /// Fixed buffers hold the wire form of each field; Save and Load copy them as they are, 4 +
        /// 1 + 4 = 9 bytes after any header, then the text, two bytes a char, as many chars as
        /// textLen states.
        /// </summary>
        readonly byte[] number =new byte [4];
        readonly byte[] textLen=new byte[4];
        readonly byte[] severity = new byte[1];
        byte[] text = new byte[0];

        /// <summary>
        /// textLen holds two digits, so a longer text is cut to this many chars.
        /// </summary>
        const int MaxTextLength = 99;
        #endregion

        #region Properties
        /// <summary>
        /// An application number that you can use to identify a message,
        /// it can be an error code or a number defined by you
        /// </summary>
        public int Number {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                try {
                    return number.Int32Deserialize();
                }
                catch (AwnIllegalNumberException ex) {
                    Trace.WriteLine(nameof(AwnMessage)+ "." + nameof(Number)+" "+ex.Message);
                    // A number that fails to deserialize is logged and reported as 0 rather than
                    // thrown to callers such as ToString.
                    return 0;
                }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                value.Int32Serialize(number);
                OnPropertyChanged(nameof(Number));
            }
        }

        /// <summary>
        /// A text that you can use to describe a message
        /// </summary>
        public string Text {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return Encoding.Unicode.GetString(text);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                string kept = value.Length > MaxTextLength ? value.Substring(0, MaxTextLength) : value;
                text = Encoding.Unicode.GetBytes(kept);
                kept.Length.Int32Serialize(textLen);
                OnPropertyChanged(nameof(Text));
            }
        }

        /// <summary>
        /// The level of a message
        /// </summary>
        public AwnMessageSeverity Severity {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
               return (AwnMessageSeverity) severity.ByteDeserialize();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                ((char) (int) value).ByteSerialize(severity);
                OnPropertyChanged(nameof(Severity));
            }
        }
        #endregion

        #region AwnObject
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() {
            return $"Severity = {Severity.ToString()}, Number = {Number.ToString(CultureInfo.InvariantCulture)}, Text ={Text}";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void SaveToStream(Stream stream, bool header) {
            if (header)
                Header.SaveToStream(stream);

            // The order here is number, then severity, then the text length and the text;
            // LoadFromStream reads in the same order, so changing one without the other breaks
            // round trips.
            stream.Write(number, 0, number.Length);
            stream.Write(severity, 0, severity.Length);
            stream.Write(textLen, 0, textLen.Length);
            stream.Write(text, 0, text.Length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override bool LoadFromStream(Stream stream, bool header) {
            // With header true the header must load first; a failed header read stops before any
            // field is touched.
            if (header && !Header.LoadFromStream(stream))
                return false;

            // A stream that ends early returns false, but fields read before it keep their new
            // bytes, so the message can be left partly loaded.
            if (!AwnHeader.ReadFully(stream, number))
                return false;

            if (!AwnHeader.ReadFully(stream, severity))
                return false;

            if (!AwnHeader.ReadFully(stream, textLen))
                return false;

            // The text follows its length, two bytes a char.
            text = new byte[textLen.Int32Deserialize() * 2];
            return AwnHeader.ReadFully(stream, text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override object Clone() {
            // Cloning goes through the IAwnMessage constructor, so the copy is built from this
            // message's interface members.
            return new AwnMessage((IAwnMessage) this);
        }
        #endregion
    }
    #endregion
}
