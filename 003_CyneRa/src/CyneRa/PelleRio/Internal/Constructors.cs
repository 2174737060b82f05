using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;
using CyneRa.PelleRio.Internal;
using PelleRio.Net.Internal;

namespace CyneRa.PelleRio.Internal
{
    /// <summary>Flag of a DataChunk: N for a full chunk, E (End) for the last, shorter one.</summary>
    internal enum DataChunkFlag
    {
        N = 'N',
        E = 'E',
        End = E,
    }

    /// <summary>Handler of NetManLocator.ServerChanged.</summary>
    internal delegate void ServerFoundEventHandler(object sender, ServerFoundEventArgs e);

    sealed partial class DataChunk
    {
        /// <summary>An empty End chunk under a SeqId header.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataChunk()
        {
            // The size field holds up to four digits (MaxChunkSize is 4006).
            sizeBytes = new byte[8];
            flagBytes = new byte[AwnLen.BytesPerChar];
            dataBuffer = new byte[0];
            Header = new AwnHeader { Id = AwnHeaderId.SeqId };
            SetCompression(DataChunkFlag.End);
            SetUncompressedSize(0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataChunk(DataChunk source) : this()
        {
            Header = (IAwnHeader)source.Header.Clone();
            source.flagBytes.CopyTo(flagBytes, 0);
            source.sizeBytes.CopyTo(sizeBytes, 0);
            dataBuffer = (byte[])source.dataBuffer.Clone();
        }
    }

    internal sealed partial class AwnLinkRecord
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnLinkRecord()
        {
            actionData = new byte[AwnLen.BytesPerChar];
            priorityData = new byte[AwnLen.BytesPerChar];
            doQualityData = new byte[AwnLen.BytesPerChar];
            diQualityData = new byte[AwnLen.BytesPerChar];
            licenseData = new byte[AwnLen.LengthServiceLicense];
            repeatData = new byte[AwnLen.BytesPerChar];
            repeatSinceData = AwnDateTime.NotUsed.GetData();
            textData = new byte[AwnLen.LengthInfo];
            extraData = new byte[AwnLen.LengthReserved];
            Header = new AwnHeader { Id = AwnHeaderId.LinkId };
            License = string.Empty;
            Priority = 9;
            Repeat = AwnRepeat.Last;
            Name = string.Empty;
            RecordFieldCodec.WriteString(string.Empty, extraData);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnLinkRecord(IAwnObjectCore source) : this()
        {
            Header = (IAwnHeader)source.Header.Clone();
            Action = source.Action;
            DIQuality = source.DIQuality;
            DOQuality = source.DOQuality;
            License = source.License;
            Priority = source.Priority;
            Repeat = source.Repeat;
            RepeatSince = source.RepeatSince;
            Name = source.Name;
        }

        public AwnAction Action
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetAction();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetAction(value);
        }

        /// <summary>Service description (AwnService.Info).</summary>
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetName();
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetName(value);
        }
    }

    sealed partial class NetManLocator
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private NetManLocator(AwnDebug debug)
        {
            this.debug = debug;
            localAddresses = new List<IPAddress>();
            sockets = new List<Socket>();
            receiveBuffer = new byte[1024];
            requestPacket = Encoding.ASCII.GetBytes(RequestName);
            remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
            serverAddress = IPAddress.None;
            serverName = string.Empty;
        }
    }
}
