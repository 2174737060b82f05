/*
 * Immutable event data carrying a single IAwnMessage, set once in the constructor and returned
 * unchanged by the Message getter.
 */
using System;
using System.Runtime.CompilerServices;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.AwnClient
{
    public sealed class AwnClientMessageEventArgs : EventArgs
    {
        readonly IAwnMessage message;

        /// <summary>
        /// The message is stored as given with no null check, so Message is null if null was
        /// passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AwnClientMessageEventArgs(IAwnMessage message)
        {
            this.message = message;
        }

        /// <summary>
        /// Messaggio
        /// </summary>
        public IAwnMessage Message
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return message; }
        }
    }
}
