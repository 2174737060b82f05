/*
 * Keeps a link record's fields as fixed-length byte buffers and exposes them as typed values by
 * converting through RecordFieldCodec on every get and set. LoadFromStream and SaveToStream copy
 * those buffers to and from a stream in one fixed order, optionally preceded by the header.
 * ToString builds a summary from the header text and a label chosen by the action. AwnMemory wraps
 * a MemoryStream, raises a property-change notification when it is replaced, and closes it on
 * disposal.
 */
using System;
using System.Runtime.CompilerServices;
using System.IO;
using CyneRa.PelleRio;
using System.ComponentModel;
using CyneRa.PelleRio.Internal;

namespace CyneRa.PelleRio.Internal
{
    internal sealed partial class AwnLinkRecord : AwnObject, IAwnObjectCore
    {
        /// <summary>
        /// The array references are fixed, but their contents are rewritten in place by the setters
        /// and by LoadFromStream; each length fixes how many bytes that field takes in the stream.
        /// </summary>
        readonly byte[] actionData;
        /// <summary>
        /// No accessor reads these bytes; they are only carried through load and save so the record
        /// keeps its full length.
        /// </summary>
        readonly byte[] extraData;
        private readonly byte[] diQualityData;
        readonly byte[] doQualityData;
        readonly byte[] priorityData;
        readonly byte[] licenseData;
        readonly byte[] repeatData;
        readonly byte[] textData;
        /// <summary>
        /// Not readonly because the RepeatSince setter swaps in a new array instead of writing into
        /// this one.
        /// </summary>
        byte[] repeatSinceData;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnAction GetAction() => (AwnAction)RecordFieldCodec.ReadChar(actionData);
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetAction(AwnAction value) => RecordFieldCodec.WriteChar((char)value, this.actionData);
        public AwnDIQuality DIQuality
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (AwnDIQuality)RecordFieldCodec.ReadChar(diQualityData);
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => RecordFieldCodec.WriteChar((char)value, diQualityData);
        }
        public AwnDOQuality DOQuality
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (AwnDOQuality)RecordFieldCodec.ReadChar(doQualityData);
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => RecordFieldCodec.WriteChar((char)value, doQualityData);
        }
        public string License
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => RecordFieldCodec.ReadString(licenseData);
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => RecordFieldCodec.WriteString(value, licenseData);
        }
        public int Priority
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => RecordFieldCodec.ReadChar(priorityData) - 48;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => RecordFieldCodec.WriteChar((char)(48 + value), priorityData);
        }
        public AwnRepeat Repeat
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (AwnRepeat)RecordFieldCodec.ReadChar(repeatData);
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => RecordFieldCodec.WriteChar((char)value, repeatData);
        }
        public DateTime RepeatSince
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => new AwnDateTime(repeatSinceData).Time;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => repeatSinceData = new AwnDateTime(value).GetData();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetName() => RecordFieldCodec.ReadString(textData);
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetName(string value) => RecordFieldCodec.WriteString(value, textData);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object Clone()
        {
            // The copy is built by the constructor that takes an IAwnObjectCore, passing this
            // record as the source.
            return new AwnLinkRecord((IAwnObjectCore)this);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool LoadFromStream(System.IO.Stream stream, bool includeHeader)
        {
            // With includeHeader set, a header that fails to load stops the read before any field
            // buffer is touched.
            if (includeHeader && !this.Header.LoadFromStream(stream))
                return false;
            if (stream.Read(actionData, 0, actionData.Length) != this.actionData.Length)
                return false;
            if (stream.Read(priorityData, 0, priorityData.Length) != this.priorityData.Length)
                return false;
            if (stream.Read(doQualityData, 0, doQualityData.Length) != this.doQualityData.Length)
                return false;
            if (stream.Read(diQualityData, 0, diQualityData.Length) != this.diQualityData.Length)
                return false;
            if (stream.Read(licenseData, 0, licenseData.Length) != this.licenseData.Length)
                return false;
            if (stream.Read(repeatData, 0, repeatData.Length) != this.repeatData.Length)
                return false;
            if (stream.Read(repeatSinceData, 0, repeatSinceData.Length) != this.repeatSinceData.Length)
                return false;
            if (stream.Read(textData, 0, textData.Length) != this.textData.Length)
                return false;
            // The trailing extra bytes are read last, so they close every record.
            if (stream.Read(extraData, 0, extraData.Length) != this.extraData.Length)
                return false;
            return true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SaveToStream(System.IO.Stream stream, bool includeHeader)
        {
            if (includeHeader)
                this.Header.SaveToStream(stream);
            stream.Write(actionData, 0, actionData.Length);
            stream.Write(priorityData, 0, priorityData.Length);
            stream.Write(doQualityData, 0, doQualityData.Length);
            stream.Write(diQualityData, 0, diQualityData.Length);
            stream.Write(licenseData, 0, licenseData.Length);
            stream.Write(repeatData, 0, repeatData.Length);
            stream.Write(repeatSinceData, 0, repeatSinceData.Length);
            stream.Write(textData, 0, textData.Length);
            stream.Write(extraData, 0, extraData.Length);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            string text;
            // Any action value not listed falls to the default label rather than throwing.
            switch (this.GetAction())
            {
            case AwnAction.Announce:
                // Each label comes from a call that takes a fixed number.
                text = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(324); break;
            case AwnAction.Login:
                text = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(328); break;
            case AwnAction.Logoff:
                text = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(332); break;
            case AwnAction.Query:
                text = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(336); break;
            case AwnAction.Query2:
                text = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(340); break;
            default:
                text = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(344); break;
            }
            object header = this.Header;
            // A null header gives null here, which concatenates as empty, so the result then
            // starts with the separator.
            string str = header == null ? null : header.ToString();
            return str + HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(348) + text;
        }
    }
}

namespace CyneRa.PelleRio
{
    public sealed partial class AwnMemory : AwnData, Interfaces.IAwnMemory, Interfaces.IAwnData, ICloneable, INotifyPropertyChanged
    {
        System.IO.MemoryStream memoryData;
        public System.IO.MemoryStream MemoryData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.memoryData;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The new stream is stored without comparing it to the old one, so every
                // assignment raises the notification.
                memoryData = value;
                OnPropertyChanged(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(352));
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Clone()
        {
            // The copy is built by the constructor that takes an IAwnMemory, passing this instance
            // as the source.
            return new AwnMemory((Interfaces.IAwnMemory)this);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // The finally block lets the base class dispose even if closing the stream throws.
            try
            {
                // The stream is closed only on an explicit Dispose, not when disposing is false.
                if (disposing)
                    this.memoryData.Close();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
