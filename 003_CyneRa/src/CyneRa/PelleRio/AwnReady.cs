namespace CyneRa.PelleRio
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using CyneRa.PelleRio.Interfaces;

    public sealed partial class AwnReady : AwnObject, CyneRa.PelleRio.Interfaces.IAwnReady
    {
        /// <summary>
        /// Raw bytes of the Repeat field as the codec stores a char; LoadFromStream and
        /// SaveToStream move these bytes as they are, with no conversion.
        /// </summary>
        private readonly byte[] repeatData;
        private readonly byte[] repeatSinceData;
        public AwnRepeat Repeat
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The decoded char is cast straight to AwnRepeat, so any stored value becomes an
                // enum value.
                return (AwnRepeat) CyneRa.PelleRio.Internal.RecordFieldCodec.ReadChar(this.repeatData);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                CyneRa.PelleRio.Internal.RecordFieldCodec.WriteChar((char) value, this.repeatData);
            }
        }

        public DateTime RepeatSince
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return new AwnDateTime(this.repeatSinceData).Time;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Array.CopyTo fills the existing buffer and throws if the encoded date is longer
                // than it.
                new AwnDateTime(value).GetData().CopyTo(this.repeatSinceData, 0);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object Clone()
        {
            return new AwnReady(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool LoadFromStream(Stream stream, bool withHeader)
        {
            // The header is consumed first only when asked, so the field reads start at the right
            // offset.
            if (withHeader && !base.Header.LoadFromStream(stream))
            {
                return false;
            }
            // A short read returns false, and the buffers may then hold partly new data.
            if (stream.Read(this.repeatData, 0, this.repeatData.Length) != this.repeatData.Length)
            {
                return false;
            }
            // Fields are read in the order SaveToStream writes them.
            return stream.Read(this.repeatSinceData, 0, this.repeatSinceData.Length) == this.repeatSinceData.Length;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SaveToStream(Stream stream, bool withHeader)
        {
            if (withHeader)
            {
                base.Header.SaveToStream(stream);
            }
            // The Repeat bytes go first and the date bytes second, matching LoadFromStream.
            stream.Write(this.repeatData, 0, this.repeatData.Length);
            stream.Write(this.repeatSinceData, 0, this.repeatSinceData.Length);
        }
    }
}
