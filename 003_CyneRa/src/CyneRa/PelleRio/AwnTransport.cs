using System.Runtime.CompilerServices;
using System.Threading;

namespace CyneRa.PelleRio
{
    /// <summary>Locks and the receiver through which the service takes received sends.</summary>
    internal static class AwnTransport
    {
        internal delegate void ReceiveHandler(object sender, AwnSend send);

        /// <summary>A lock around the service state or its socket.</summary>
        internal sealed class SyncLock
        {
            private readonly AwnDebug debug;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal SyncLock(AwnDebug debug)
            {
                this.debug = debug;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsHeld() => Monitor.IsEntered(this);

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Release(bool log)
            {
                Monitor.Exit(this);
                if (log)
                    debug.WriteLine("SyncLock released");
            }
        }

        internal sealed class Receiver
        {
            internal event ReceiveHandler Received;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void OnReceived(AwnSend send) => Received?.Invoke(this, send);
        }

        internal static class Factory
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static Receiver CreateReceiver(AwnDebug debug) => new Receiver();
        }
    }

    /// <summary>Field of AwnService that nothing in the delivery reads or sets.</summary>
    internal sealed class AwnParser
    {
    }

    /// <summary>Field of AwnService that nothing in the delivery reads or sets.</summary>
    internal sealed class AwnProtocol
    {
    }
}
