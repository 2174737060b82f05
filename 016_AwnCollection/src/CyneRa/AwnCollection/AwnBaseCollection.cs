namespace CyneRa.AwnCollection
{
    using CyneRa.PelleRio;
    using CyneRa.PelleRio.Interfaces;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.CompilerServices;

    #region Abonate collection

    /// <summary>
    /// This class aim to do basic function.
    /// </summary>
    [DebuggerDisplay("Count = {Count}")]
    public abstract class AwnBaseCollection : ObservableCollection<IAwnSend>, IDisposable
    {
        #region variable declaration
        /// <summary>
        /// Hold information if collection will be cleared up file.
        /// </summary>
        private bool cleareUpFile;

        /// <summary>
        /// Hold information if collection has to be cleared when Disposed.
        /// </summary>
        private bool onDisposedClrear;

        /// <summary>
        /// Hold information if collection has been changed since last save.
        /// </summary>
        private bool isChange;

        /// <summary>
        /// Hold information about current time in collection.
        /// </summary>
        private DateTime mostCurrent;

        /// <summary>
        /// Hold information about current element in collection.
        /// </summary>
        private IAwnSend mostCurrentSend;
        #endregion variable declaration

        #region Manage dispose stuff

        /// <summary>
        /// Gets or sets a value indicating whether [delete file on remove].
        /// </summary>
        /// <value><c>true</c> if [delete file on remove]; otherwise, <c>false</c>.</value>
        public bool DeleteFileOnRemove
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.cleareUpFile;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.cleareUpFile = value;

                ////One ourselfs
                OnPropertyChanged(new PropertyChangedEventArgs(AuxFunc.GetPropertyName(0)));
            }
        }
        #endregion Manage dispose stuff

        #region Operation support
        /// <summary>
        /// Gets a value indicating whether this instance is changed.
        /// </summary>
        /// <value><c>true</c> if this instance is changed; otherwise, <c>false</c>.</value>
        public bool IsChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.isChange;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.isChange = value;
            }
        }

        /// <summary>
        /// Gets the most current.
        /// </summary>
        /// <value>The most current.</value>
        public DateTime MostCurrent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.mostCurrent;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.mostCurrent = value;
            }
        }

        /// <summary>
        /// Gets the most current send.
        /// </summary>
        /// <value>The most current send.</value>
        public IAwnSend MostCurrentSend
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.mostCurrentSend;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.mostCurrentSend = value;
            }
        }

        #endregion Operation support

        /// <summary>
        /// Gets the sync root.
        /// </summary>
        /// <value>The sync root.</value>
        public object SyncRoot
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The explicit interface cast is needed because the base class exposes SyncRoot
                // only through ICollection.
                return ((System.Collections.ICollection)this).SyncRoot;
            }
        }

        #region Ipmplement interface 

        /// <summary>
        /// Releases the unmanaged resources and optionally releases the managed resources.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion Ipmplement interface 

        /// <summary>
        /// Finds the specified search.
        /// </summary>
        /// <param name="search">The search.</param>
        /// <returns>Found item.</returns>
        public abstract int Find(IAwnSend search);

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>Name of file.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetFileName(int index)
        {
            ////Check if it is Request/Response type
            IAwnFile temp = this[index].Data as IAwnFile;

            ////Check if is it possible to convert and call base converter.
            if (temp != null)
            {
                return temp.FileName;
            }

            // Items whose data is not an IAwnFile have no file, and the empty string is returned
            // instead of null.
            return string.Empty;
        }

        /// <summary>
        /// Loads from stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void LoadFromStream(Stream stream)
        {
            IAwnSend temp;

            ////Clear whole current collection
            this.Clear();

            ////Will operate only if still something in stream
            while (stream.Position < stream.Length)
            {
                ////Create new class
                temp = AwnFactory.CreateAwnSend(null);

                ////Load information to class
                temp.LoadFromStream(stream, true);

                ////Add data to collection base
                this.Add(temp);
            }
        }

        /// <summary>
        /// Processes the specified input.
        /// </summary>
        /// <param name="input">The input.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Process(IAwnSend input)
        {
            int offset;
            AwnOperation action;

            ////Check if item exist
            offset = this.Find(input);

            action = input.Operation;

            // The default branch sits above Delete and takes every operation other than Add and
            // Delete, so any such operation adds the item when absent and replaces it in place
            // when present.
            switch (action)
            {
                ////Add element
                case AwnOperation.Add:
                    ////Add item if does not exist
                    if (offset < 0)
                    {
                        this.Add(input);
                    }

                    break;

                ////Update item
                default:

                    ////Add item if does not exist
                    if (offset < 0)
                    {
                        this.Add(input);
                    }
                    else
                    {
                        this[offset] = input;
                    }

                    break;

                ////Remove item
                case AwnOperation.Delete:

                    ////Remove item if we have
                    if (offset >= 0)
                    {
                        this.RemoveAt(offset);
                    }

                    break;
            }
        }

        /// <summary>
        /// Writes the does to stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void SaveToStream(Stream stream)
        {
            foreach (var current in this)
            {
                current.SaveToStream(stream, true);
            }

            ////as only we are refreshing, no need to have this on
            this.IsChanged = false;

            //// Raise signal it was saved.
            this.OnPropertyChanged(new PropertyChangedEventArgs(AuxFunc.GetPropertyName(4)));
        }

        /// <summary>
        /// Searches the sorted collection for an element using the specified comparer and returns the zero-based index of the element.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>Index of item.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected int BinarySearch(IAwnSend item, AwnComparer comparer)
        {
            int lower = 0;
            int index;
            int upper = this.Count - 1;
            int compareResult;

            while (lower <= upper)
            {
                // This form of the midpoint keeps lower + upper from overflowing on very large
                // counts.
                index = lower + ((upper - lower) / 2);

                compareResult = comparer.Compare(this[index], item);

                if (compareResult > 0)
                {
                    upper = index - 1;
                }
                else if (compareResult < 0)
                {
                    lower = index + 1;
                }
                else
                {
                    return index;
                }
            }

            // Not found gives the bitwise complement of the insertion point, which is always
            // negative. With lower = 3 this returns -4, and ~(-4) gives back 3. This is only
            // meaningful when the list is already sorted by the same comparer.
            return ~lower;
        }

        /// <summary>
        /// Clears the complete.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void ClearComplete()
        {
            ////itmes in this collection are other references that we do not need to dispose as it is always other code how to handle them
            this.mostCurrent = new DateTime(0);

            ////currend item in collation if is set
            this.mostCurrentSend = null;

            ////Jusjt in case user did not save it
            this.IsChanged = true;
        }

        /// <summary>
        /// Clears the items.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ClearItems()
        {
            ////execute clear up of file ?
            if (this.cleareUpFile)
            {
                foreach (IAwnSend current in this)
                {
                    this.ReleaseFile(current);
                }
            }

            base.ClearItems();

            // Clearing leaves the list marked as changed, even when it was already empty.
            this.ClearComplete();
        }

        /// <summary>
        /// Inserts the item.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void InsertItem(int index, IAwnSend item)
        {
            // The comparison is strict, so an item with the same time as the current newest does
            // not replace it. A null item skips the check and is still inserted.
            if (item != null && (DateTime)item.Header.Time > this.MostCurrent)
            {
                this.MostCurrent = (DateTime)item.Header.Time;
                this.MostCurrentSend = item;

                ////Send it
                this.OnPropertyChanged(new PropertyChangedEventArgs(AuxFunc.GetPropertyName(8)));
                this.OnPropertyChanged(new PropertyChangedEventArgs(AuxFunc.GetPropertyName(12)));
            }

            ////Raise signal it was changed !!
            this.IsChanged = true;

            // The newest-item tracking and its notifications run before the item is actually in
            // the list, so handlers see the old count.
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Internals the sort.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void InternalSort(AwnComparer comparer)
        {
            int pos = 0;
            int ix;
            int jx;

            // This is a selection sort. Each pass finds the smallest remaining item and moves it
            // to pos, so it makes O(n²) comparisons, and equal items may change their relative
            // order.
            while (pos < this.Count - 1)
            {
                ix = pos;
                for (jx = (pos + 1); jx < this.Count; jx++)
                {
                    if (comparer.Compare(this[jx], this[ix]) < 0)
                    {
                        ix = jx;
                    }
                }

                if (ix != pos)
                {
                    // Move goes through the observable collection, so each swap raises a Move
                    // notification rather than a single reset.
                    this.Move(ix, pos);
                }

                pos++;
            }
        }

        /// <summary>
        /// Removes the item.
        /// </summary>
        /// <param name="index">The index.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void RemoveItem(int index)
        {
            // When this flag is off the removal is skipped silently: the item stays, and IsChanged
            // is not touched.
            if (!AuxFunc.GetFlag(0))
            {
                return;
            }

            IAwnSend removeItem = this[index];

            ////execute clear up of file if requested
            this.ReleaseFile(removeItem);

            // The item is taken out before the rescan, so the loop below sees only the items that
            // remain.
            base.RemoveItem(index);

            ////check if we have to update
            if (removeItem.Equals(this.MostCurrentSend))
            {
                // The value is reset to tick 0 so that any real timestamp beats it during the
                // rescan.
                this.MostCurrent = new DateTime(0);

                if (this.Count != 0)
                {
                    foreach (var current in this)
                    {
                        // The comparison is strict, so among equal timestamps the first one in
                        // list order wins. The notifications fire each time a newer item is found,
                        // which can be several times in one scan.
                        if ((DateTime)current.Header.Time > this.MostCurrent)
                        {
                            this.MostCurrent = (DateTime)current.Header.Time;

                            ////Set it up to know what to send
                            this.MostCurrentSend = current;
                            this.OnPropertyChanged(new PropertyChangedEventArgs(AuxFunc.GetPropertyName(8)));
                            this.OnPropertyChanged(new PropertyChangedEventArgs(AuxFunc.GetPropertyName(12)));
                        }
                    }
                }
            }

            ////Raise signal it was changed !!
            this.IsChanged = true;
        }

        /// <summary>
        /// Sets the item.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void SetItem(int index, IAwnSend item)
        {
            base.SetItem(index, item);

            ////update time
            if (item != null && (DateTime)item.Header.Time > this.MostCurrent)
            {
                this.MostCurrent = (DateTime)item.Header.Time;

                ////Set it up to know what to send
                this.MostCurrentSend = item;
                this.OnPropertyChanged(new PropertyChangedEventArgs(AuxFunc.GetPropertyName(8)));
                this.OnPropertyChanged(new PropertyChangedEventArgs(AuxFunc.GetPropertyName(12)));
            }

            ////Make us as dirty
            this.IsChanged = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void MarkChanged()
        {
            this.IsChanged = true;

            ////tell that header change 
            this.OnPropertyChanged(new PropertyChangedEventArgs(AuxFunc.GetPropertyName(4)));
        }

        /// <summary>
        /// Make sure when item is released from collection file is also released.
        /// </summary>
        /// <param name="item">The item.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ReleaseFile(IAwnSend item)
        {
            IAwnFile temp;

            ////Check if we have to deteme file
            if (this.cleareUpFile)
            {
                ////Check for request response file 
                temp = item.Data as IAwnFile;

                ////no file ?
                if (temp == null)
                {
                    return;
                }

                ////try to remove it from disk            
                try
                {
                    ////Get name
                    string s = temp.FileName;

                    ////check and remove streaming if it was not cleared up
                    if (System.IO.File.Exists(s))
                    {
                        System.IO.File.Delete(s);
                    }
                }
                catch (Exception err)
                {
                    Trace.WriteLine(err.Message);
                }
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Dispose(bool disposing)
        {
            ////To avoid excsessed calls
            if (this.onDisposedClrear)
            {
                return;
            }

            if (disposing)
            {
                // Clear goes through ClearItems, so disposing removes files on disk when
                // DeleteFileOnRemove is set.
                this.Clear();
            }

            this.onDisposedClrear = true;
        }
    }

    #endregion Abonate collection
}
