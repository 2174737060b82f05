/*
 * Holds one AWN message header as fixed-width byte buffers for an id, a version, DId, DLoc and a
 * time. The properties decode and encode these buffers through RecordFieldCodec, and
 * LoadFromStream and SaveToStream move them to and from a stream in the same field order. Each
 * property setter writes its buffer first and then raises PropertyChanged. Ordering and equality
 * look only at DId, and ToString builds a one-line text form from the id, DId and DLoc.
 */
#pragma warning disable

/*
 * AWN-Protocol.
 *
 * Send 1 message over 1 line from one application to another on the same or on different hosts.
 */

namespace CyneRa.PelleRio
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.CompilerServices;

    using PelleRio.Interfaces;
    using PelleRio.Exceptions;

    public sealed partial class AwnHeader : IComparable, ICloneable, IAwnHeader, INotifyPropertyChanged
    {
        public string DId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CyneRa.PelleRio.Internal.RecordFieldCodec.ReadString(_dId);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The setter passes the existing buffer to the codec instead of replacing it, so
                // the buffer's length fixes how wide DId is on the stream.
                CyneRa.PelleRio.Internal.RecordFieldCodec.WriteString(value, _dId);
                OnPropertyChanged(
                    HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(240));
            }
        }

        public string DLoc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CyneRa.PelleRio.Internal.RecordFieldCodec.ReadString(_dLoc);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                CyneRa.PelleRio.Internal.RecordFieldCodec.WriteString(value, _dLoc);
                OnPropertyChanged(
                    HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(244));
            }
        }

        public AwnHeaderId Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // No check is made on read, so an id loaded from a stream can hold any char, not
                // only the five that the setter accepts.
                return (AwnHeaderId)CyneRa.PelleRio.Internal.RecordFieldCodec.ReadChar(_id);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Only the five known ids pass; any other value throws before the buffer is
                // written or an event is raised, so the stored id is left as it was.
                switch (value)
                {
                    case AwnHeaderId.SeqId:
                    case AwnHeaderId.MessageId:
                    case AwnHeaderId.LinkId:
                    case AwnHeaderId.ReadyId:
                    case AwnHeaderId.SendId:
                        break;
                    default:
                        throw new AwnIllegalHeaderException((char) value);
                }

                CyneRa.PelleRio.Internal.RecordFieldCodec.WriteChar((char) value, _id);
                OnPropertyChanged(
                    HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(248));
            }
        }

        public AwnDateTime Time
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A new AwnDateTime is built from the raw time bytes on each read.
                return new AwnDateTime(_time);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Unlike the other fields, the time buffer is replaced by the value's data, so its
                // length can change, and LoadFromStream reads into whatever array is current.
                _time = value.GetData();
                OnPropertyChanged(
                    HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(252));
            }
        }

        public string Version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return CyneRa.PelleRio.Internal.RecordFieldCodec.ReadString(_version);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                CyneRa.PelleRio.Internal.RecordFieldCodec.WriteString(value, _version);
                OnPropertyChanged(
                    HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(152));
            }
        }

        /**
         * Der Rahmenanfang ist 2 Bytes mit dem Wert 255 gefolgt vom Wert 254.Das Rahmenende ist gerade umgekehrt.
         */

        private const string DefaultVersion = "02.00";

        /// <summary>
        /// The readonly buffers are filled in place by the codec setters and by LoadFromStream, so
        /// each length is fixed for the life of the object.
        /// </summary>
        private readonly byte[] _dId;

        private readonly byte[] _dLoc;

        private readonly byte[] _id;

        private readonly byte[] _version;

        private byte[] _time;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object e)
        {
            // Equality follows CompareTo, so two headers with different DLoc, version, id or time
            // still count as equal when their DId values compare as 0.
            return e is AwnHeader && CompareTo(e) == 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // The hash uses only DId, like Equals, so DLoc does not split equal headers.
            return (DId ?? String.Empty).GetHashCode();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool LoadFromStream(Stream stream)
        {
            // A null stream reports failure without touching any field.
            if (stream == null) return false;

            // Each field is read until it is full, and a stream that ends before a field is
            // complete counts as failure. Fields read before the failure stay overwritten.
            if (!ReadFully(stream, _id)) return false;

            // The first bytes read may be a frame marker rather than an id. Either marker order is
            // accepted, and after one marker the id is read again from the bytes that follow. Only
            // one marker is skipped.
            bool isFrameStart = _id[0] == 255 && _id[1] == 254;
            bool isFrameEnd = _id[0] == 254 && _id[1] == 255;
            if (isFrameStart || isFrameEnd)
            {
                if (!ReadFully(stream, _id)) return false;
            }

            // The read order here must match the write order in SaveToStream, or a saved header
            // will not load back into the same fields.
            if (!ReadFully(stream, _version)) return false;
            if (!ReadFully(stream, _dId)) return false;
            if (!ReadFully(stream, _dLoc)) return false;
            if (!ReadFully(stream, _time)) return false;

            return true;
        }

        /// <summary>
        /// Fills the whole buffer, so the buffer's length is the field width on the stream.
        /// </summary>
        internal static bool ReadFully(Stream stream, byte[] buffer) => ReadFully(stream, buffer, buffer.Length);

        internal static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            int offset = 0;
            while (offset < count)
            {
                // Stream.Read may return fewer bytes than asked for, so the loop keeps reading
                // into the rest of the buffer. For example, with count 5 and a first read of 3,
                // the next call asks for 2 at offset 3.
                int n = stream.Read(buffer, offset, count - offset);
                // A result of 0 means the stream ended before the field was full, and that is
                // reported as failure. A count of 0 returns true without reading.
                if (n <= 0) return false;
                offset += n;
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveToStream(Stream stream)
        {
            // Writes the fields back to back with no frame marker and no separators, in the order
            // LoadFromStream expects.
            stream.Write(_id, 0, _id.Length);
            stream.Write(_version, 0, _version.Length);
            stream.Write(_dId, 0, _dId.Length);
            stream.Write(_dLoc, 0, _dLoc.Length);
            stream.Write(_time, 0, _time.Length);
        }

        /**
         * toString - puts the header together to send over one line
         */

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // The id buffer is decoded once, and that value is used for both the switch and the
            // fallback text.
            AwnHeaderId id = Id;
            string idText;

            switch (id)
            {
                case AwnHeaderId.SeqId:
                    idText = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(272);
                    break;
                case AwnHeaderId.MessageId:
                    idText = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(260);
                    break;
                case AwnHeaderId.LinkId:
                    idText = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(256);
                    break;
                case AwnHeaderId.ReadyId:
                    idText = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(264);
                    break;
                case AwnHeaderId.SendId:
                    idText = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(268);
                    break;
                default:
                    // An id outside the five known values is shown by appending its raw char to a
                    // fixed label instead of throwing.
                    idText = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(276) + (char) id;
                    break;
            }

            // DId and DLoc are inserted as the getters decode them from their buffers.
            return HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(280) + idText
                 + HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(132) + DId
                 + HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(284) + DLoc
                 + HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(136);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Clone()
        {
            // The copy is made by a constructor that takes the source header.
            return new AwnHeader(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int CompareTo(object e)
        {
            AwnHeader other = e as AwnHeader;
            // Any argument that is not an AwnHeader, null included, throws instead of being
            // ordered.
            if (ReferenceEquals(other, null))
                throw new ArgumentException(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(296));

            string x = DId;
            string t = other.DId;

            // Whether to drop the prefix depends only on this header's DId suffix, but when it
            // applies, both DIds lose their first five characters. For example, two 8-character
            // DIds are then ordered by their last 3 characters.
            if (x.EndsWith(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(288))
                || x.EndsWith(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(292)))
            {
                // Values of five characters or fewer are kept whole, so Substring never goes past
                // the end.
                if (x.Length > 5) x = x.Substring(5);
                if (t.Length > 5) t = t.Substring(5);
            }

            // Ordinal comparison orders by char code, with no culture or case rules.
            return String.Compare(x, t, StringComparison.Ordinal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(AwnHeader e, AwnHeader r)
        {
            // When both sides are non-null the result comes from Equals. Otherwise it is true only
            // when both sides are null.
            if (!ReferenceEquals(e, null) && !ReferenceEquals(r, null)) return e.Equals(r);
            return ReferenceEquals(e, r);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator >(AwnHeader e, AwnHeader r)
        {
            // Unlike == and !=, there is no null handling here, and both sides go straight to
            // CompareTo.
            return e.CompareTo(r) > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(AwnHeader e, AwnHeader r)
        {
            // This mirrors operator == so that exactly one of == and != is true for any pair.
            if (!ReferenceEquals(e, null) && !ReferenceEquals(r, null)) return !e.Equals(r);

            return !ReferenceEquals(e, r);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator <(AwnHeader e, AwnHeader r)
        {
            return e.CompareTo(r) < 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPropertyChanged(string e)
        {
            // The null-conditional call skips raising the event when there are no subscribers.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(e));
        }
    }
}
#pragma warning restore
