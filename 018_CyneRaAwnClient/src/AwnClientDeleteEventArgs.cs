/*
 * Immutable event data pairing an IAwnSend with a flag telling whether the item was selected; both
 * values are fixed by the constructor and exposed through read-only getters.
 */
using System;
using System.Runtime.CompilerServices;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.AwnClient
{
    public sealed class AwnClientDeleteEventArgs : EventArgs
    {
        readonly bool selected;
        readonly IAwnSend send;

        /// <summary>
        /// No null check is made, so Send returns whatever reference was passed, null included.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnClientDeleteEventArgs(IAwnSend send, bool selected)
        {
            this.send = send;
            this.selected = selected;
        }

        /// <summary>
        /// Se l'ordinme è selezionato
        /// </summary>
        public bool Selected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return selected; }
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
