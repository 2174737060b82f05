/*
 * Immutable event data bundling an IAwnSend, an IAwnOrder and a file name, all three set in the
 * constructor and exposed through read-only getters; nothing links or checks them against one
 * another.
 */
using System;
using System.Runtime.CompilerServices;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.AwnClient
{
    public sealed class AwnClientUpdateEventArgs : EventArgs
    {
        readonly string fileName;
        readonly IAwnOrder order;
        readonly IAwnSend send;

        /// <summary>
        /// Arguments are stored as given, in the parameter order send, order, fileName, and none is
        /// checked for null, nor the file name for emptiness.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnClientUpdateEventArgs(IAwnSend send, IAwnOrder order, string fileName)
        {
            this.send = send;
            this.order = order;
            this.fileName = fileName;
        }

        /// <summary>
        /// Nome File
        /// </summary>
        public string FileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return fileName; }
        }

        /// <summary>
        /// Ordine
        /// </summary>
        public IAwnOrder Order
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return order; }
        }

        /// <summary>
        /// Invio
        /// </summary>
        public IAwnSend Send
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return send; }
        }
    }
}
