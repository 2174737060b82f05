/*
 * Immutable event data carrying one integer count of messages, fixed at construction.
 */
using System;
using System.Runtime.CompilerServices;

namespace CyneRa.AwnClient
{
    public sealed class AwnClientQueryEventArgs : EventArgs
    {
        readonly int count;

        /// <summary>
        /// Any int is accepted, zero and negative values included; no range check is made.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnClientQueryEventArgs(int count)
        {
            this.count = count;
        }

        /// <summary>
        /// Numero di messaggi
        /// </summary>
        public int Count
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return count; }
        }
    }
}
