using System;
using System.Runtime.CompilerServices;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.AwnCollection
{
    /// <summary>
    /// Represents flexible collection, which can contains any
    /// implementation of IAwnSend interface. This collection
    /// doesn't allow duplicates according to ==.
    /// </summary>
	public sealed class AwnSendCollection : AwnBaseCollection
    {
        /// <summary>
        /// Adds item to collection or replaces already existing one.
        /// </summary>
        /// <param name="q">Item to be added or replaced</param>
        /// <returns>Index of the replaced element, 
        /// or a negative value when provided item has been added.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Add(IAwnSend q)
        {
            // Duplicates are detected with Equals by a linear scan, so each Add costs time in
            // proportion to Count.
            int index = Find(q);

            if (index >= 0)
            {
                // The existing item is handed to InternalRemove before its slot is overwritten,
                // and the position is kept.
                ReleaseFile(base[index]);
                base[index] = q;
            }
            else
                base.Add(q);

            // A result of -1 means the item was appended at the end.
            return index;
        }
        /// <summary>
        /// Finds element equel to provided one.
        /// </summary>
        /// <param name="q">Element to find</param>
        /// <returns>Index of element or -1 when not found.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int Find(IAwnSend q)
        {
            for (int index = 0; index < Count; index++)
            {
                // A null stored item would throw here.
                if (base[index].Equals(q))
                    return index;
            }

            return -1;
        }
    }
}
