using System.IO;
using System.Runtime.CompilerServices;

using CyneRa.PelleRio.Exceptions;
using CyneRa.PelleRio.Interfaces;
using System.Diagnostics;
using System.Globalization;

namespace CyneRa.PelleRio {
    #region AwnException
    /// <summary>
    /// it's a class of message that can be sent or received by a client or a server
    /// </summary>
    public sealed partial class AwnMessage : AwnObject, IAwnMessage {
        #region Fields
        /// <summary>
        /// Fixed buffers hold the wire form of each field; Save and Load copy them as they are, 4 +
        /// 1 + 4 = 9 bytes after any header.
        /// </summary>
        readonly byte[] number =new byte [4];
        readonly byte[] textLen=new byte[4];
        readonly byte[] severity = new byte[1];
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
                return textLen.StringDeserialize();
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                value.StringSerialize(textLen);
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

            // The order here is number, then severity, then the text buffer; LoadFromStream reads
            // in the same order, so changing one without the other breaks round trips.
            stream.Write(number, 0, number.Length);
            stream.Write(severity, 0, severity.Length);
            stream.Write(textLen, 0, textLen.Length);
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

            // The text travels only as the bytes of textLen, so only what StringSerialize left in
            // that buffer is written and read.
            return AwnHeader.ReadFully(stream, textLen);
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
