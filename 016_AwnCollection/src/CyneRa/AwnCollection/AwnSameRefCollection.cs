using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.AwnCollection
{
    /// <summary>
    /// This collection provides a sorted list of instances of IAwnSend interface with same reference.
    /// Items are sorted by a key which must be assigned. It can be a date or a 
    /// number. Only dates and numbers could be used to sort items. This 
    /// collection is best used in ReceiveOnly mode.
    /// </summary>
	public sealed class AwnSameRefCollection : AwnBaseCollection
    {
        private AwnComparer m_comparer;
        private bool m_refSupportedExtened;
        private AwnCollectionSortKey m_sortKey;
        private bool m_useDateAsKey;
        private AwnReferenceId m_refId;

        /// <summary>
        /// Gets the referencer used in current collection.
        /// This collection supports only one reference.
        /// </summary>
        public AwnReferenceId RefId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_refId; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { m_refId = value; }
        }
        /// <summary>
        /// Gets or sets sort key. Read sort key documentation form more information about
        /// how items should be sorted.
        /// </summary>
        public AwnCollectionSortKey SortKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_sortKey; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Assigning the current key again only flips the direction of the existing
                // comparer; a new key always starts with a fresh comparer.
                if (m_sortKey == value)
                    m_comparer.SortUp = !m_comparer.SortUp;
                else
                {
                    m_comparer = new AwnComparer(value);
                    m_sortKey = value;
                }
                // The list is re-sorted on every assignment, so Find keeps searching data that is
                // ordered by the comparer now in use.
                InternalSort(m_comparer);

                OnPropertyChanged(new PropertyChangedEventArgs("SortKey"));
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this collection should
        /// use date as sorting key, no mather what value comes from 'SortKey'.
        /// </summary>
        public bool UseDateAsKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_useDateAsKey; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_useDateAsKey = value;
                // A collection holding EventIdTimeName references is always sorted by order, so
                // the date flag is forced back to false for it.
                if (RefId == AwnReferenceId.EventIdTimeName)
                    m_useDateAsKey = false;
                // Rebuilds the comparer only when the resulting key differs, which leaves the sort
                // direction unchanged otherwise.
                RefreshRefKey();
                InternalSort(m_comparer);
                OnPropertyChanged(new PropertyChangedEventArgs("UseDateAsKey"));
            }
        }

        /// <summary>
        /// Inserts an item or replaces it if already exists. Item's reference must be the same as in collection.
        /// </summary>
        /// <param name="q">
        /// The IAwnSend item to add to list.
        /// </param>
        /// <exception cref="ArgumentNullException">q is null</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(IAwnSend q)
        {
            base.Add(q);
        }
        /// <summary>
        /// Finds specified item.
        /// </summary>
        /// <param name="q">IAwnSend to find</param>
        /// <returns>A zero-based index of sought element or value less than 0 otherwise.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int Find(IAwnSend q)
        {
            return BinarySearch(q, m_comparer);
        }
        /// <summary>
        /// Sorts collection by specified key. If same key
        /// is specified it reverts current order.
        /// </summary>
        /// <param name="q">Sort key</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Sort(AwnCollectionSortKey q)
        {
            SortKey = q;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ClearComplete()
        {
            base.ClearComplete();

            // Resetting to NoRef lets the next inserted item choose the reference type again.
            RefId = AwnReferenceId.NoRef;
            m_refSupportedExtened = false;

            OnPropertyChanged(new PropertyChangedEventArgs("Clear"));
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void InsertItem(int index, IAwnSend item)
        {
            if (item == null)
                throw new ArgumentNullException("item", "Null reference is not allowed.");

            // The first item fixes the reference type and the sort key for the whole collection
            // until it is cleared.
            if (RefId == AwnReferenceId.NoRef)
            {
                // If the first item has no reference, Reference.Id throws before anything is
                // stored.
                RefId = item.Reference.Id;
                m_refSupportedExtened = RefId == AwnReferenceId.EventIdTimeName;
                if (m_refSupportedExtened)
                    m_useDateAsKey = false;

                RefreshRefKey();

                OnPropertyChanged(new PropertyChangedEventArgs("Insert"));
            }
            else if (RefId != item.Reference.Id)
                throw new ArgumentException("Another collection type, reference expected");

            // Find runs a binary search, so it depends on the list already being sorted by
            // m_comparer; a negative result is the complement of the insertion point.
            int oldIndex = Find(item);
            if (oldIndex >= 0)
            {
                // An item equal by the comparer is replaced in place, and the old item is passed
                // to InternalRemove before its slot is overwritten.
                ReleaseFile(base[oldIndex]);
                base[oldIndex] = item;
            }
            else
                base.InsertItem(~oldIndex, item);
        }

        /// <summary>
        /// Checks are used settings matches to current collection internal settings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshRefKey()
        {
            AwnCollectionSortKey requestSortKey;
            // EventIdTimeName takes precedence over the date flag, then the date flag chooses
            // ByReferenceAndDate over ByReference.
            if (m_refSupportedExtened)
                requestSortKey = AwnCollectionSortKey.ByOrder;
            else if (m_useDateAsKey)
                requestSortKey = AwnCollectionSortKey.ByReferenceAndDate;
            else
                requestSortKey = AwnCollectionSortKey.ByReference;

            if (m_sortKey != requestSortKey)
            {
                m_sortKey = requestSortKey;
                m_comparer = new AwnComparer(requestSortKey);
            }
            else if (m_comparer == null)
                m_comparer = new AwnComparer(requestSortKey);
        }
    }
}
