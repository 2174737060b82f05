/*
 * Groups send objects into per-order item collections and keeps those groups in ascending order so
 * lookups can use a binary search. Every add, lookup, process and remove first passes the send
 * through CheckSend, then finds its group with Find or FindSend. New groups are placed with Add,
 * and a group is dropped once it is empty and HasVehicle is false. The overridden mutators and the
 * public methods set a shared dirty flag, which SaveToStream resets after writing every group in
 * order to a stream; LoadFromStream rebuilds the collection from records read back one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using CyneRa.PelleRio;
using CyneRa.PelleRio.Interfaces;

namespace CyneRa.AwnCollection
{
    /// <summary>
    /// Groups must stay sorted: Add, Find and the private BinarySearch assume it, so inserting
    /// through the base Insert at an arbitrary index would break later lookups.
    /// </summary>
    public class AwnOrdersCollection : ObservableCollection<AwnOrderItemsCollection>
    {
        /// <summary>
        /// Dirty flag for this collection itself; it is raised by every overridden mutator and
        /// lowered only by SaveToStream.
        /// </summary>
        private bool _changed;

        /// <summary>
        /// True if this collection or any group reports a change; once a group does, the result is
        /// cached in _changed until the next save.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                if (_changed)
                    return true;

                foreach (var item in this)
                {
                    if (item.IsChanged)
                    {
                        _changed = true;
                        break;
                    }
                }

                return _changed;
            }
        }

        /// <summary>
        /// Exposes the ICollection sync object so callers can lock on the same object the base
        /// collection reports.
        /// </summary>
        public object SyncRoot => ((ICollection) this).SyncRoot;

        /// <summary>
        /// Returns the index where the item now sits. If its Order sorts strictly after the last
        /// group's (ordinal), it is appended without a search; otherwise it goes in by binary
        /// search. An existing match is replaced in place, not duplicated.
        /// </summary>
        public int Add(AwnOrderItemsCollection item)
        {
            int index;

            if (Count == 0 ||
                string.Compare(this[Count - 1].Order, item.Order, StringComparison.Ordinal) < 0)
            {
                base.Add(item);
                index = Count - 1;
            }
            else
            {
                index = BinarySearch(item);
                if (index < 0)
                {
                    // Decodes the insertion point, e.g. groups "A","C" and new "B": the search
                    // ends with lo 1, returns ~1, and the item is inserted at 1.
                    index = ~index;
                    Insert(index, item);
                    _changed = true;
                    return index;
                }

                this[index] = item;
            }

            _changed = true;
            return index;
        }

        /// <summary>
        /// Puts the send into the group for its Order, creating and sorting in a new group when
        /// none exists.
        /// </summary>
        public void AddSend(IAwnSend awnObject)
        {
            int send;
            AwnOrderItemsCollection newItem;

            CheckSend(awnObject);
            var pos = FindSend(awnObject, out send);
            _changed = true;
            if (pos < 0)
            {
                newItem = new AwnOrderItemsCollection {awnObject};
                Add(newItem);
                return;
            }

            this[pos].Add(awnObject);
        }

        /// <summary>
        /// Builds a probe group from the key only to compare against; a negative result is the
        /// complement of the insertion index.
        /// </summary>
        public int Find(string key)
        {
            var newItem = new AwnOrderItemsCollection(key);

            return BinarySearch(newItem);
        }

        /// <summary>
        /// Returns the group index and sets send to the index inside that group, or -1 for both
        /// when no group exists.
        /// </summary>
        public int FindSend(IAwnSend awnObject, out int send)
        {
            int result;

            CheckSend(awnObject);
            result = Find(awnObject.Reference.Order);
            if (result >= 0)
            {
                send = this[result].Find(awnObject);
            }
            else
            {
                send = -1;
            }

            return result;
        }

        /// <summary>
        /// Reuses pos: first the group index, then the index of the send within that group; returns
        /// null with pos -1 when no group matches.
        /// </summary>
        public AwnOrderItemsCollection FindSendItem(IAwnSend awnObject, out int pos)
        {
            AwnOrderItemsCollection result;

            CheckSend(awnObject);
            pos = Find(awnObject.Reference.Order);
            if (pos >= 0)
            {
                result = this[pos];
                pos = result.Find(awnObject);
            }
            else
            {
                pos = -1;
                result = null;
            }

            return result;
        }

        public void LoadFromFile(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                LoadFromStream(stream);
            }
        }

        public void LoadFromIsoStore(System.IO.IsolatedStorage.IsolatedStorageFile isoStore, string fileName)
        {
            using (Stream stream = new System.IO.IsolatedStorage.IsolatedStorageFileStream(fileName,
                System.IO.FileMode.Open, isoStore))
            {
                LoadFromStream(stream);
            }
        }

        /// <summary>
        /// Clears first, so a failed load leaves only the records read so far.
        /// </summary>
        public void LoadFromStream(Stream stream)
        {
            this.Clear();

            while (stream.Position < stream.Length)
            {
                var dpd = AwnFactory.CreateAwnSend((IAwnSend) null);

                try
                {
                    // A record that throws while loading ends the whole read quietly; everything
                    // after it in the stream is skipped.
                    dpd.LoadFromStream(stream, true);
                }
                catch (Exception)
                {
                    return;
                }

                AddSend(dpd);
            }
        }

        /// <summary>
        /// Lets a group apply the send; an existing group that ends with no items and no vehicle is
        /// removed.
        /// </summary>
        public void ProcessSend(IAwnSend awnObject)
        {
            int send;
            AwnOrderItemsCollection newItem;

            CheckSend(awnObject);
            var pos = FindSend(awnObject, out send);
            _changed = true;
            if (pos < 0)
            {
                // A fresh group is kept only if processing left it with items.
                newItem = new AwnOrderItemsCollection();
            }
            else
            {
                this[pos].Process(awnObject);
                if (this[pos].Count == 0 && !this[pos].HasVehicle)
                    RemoveAt(pos);
                return;
            }

            newItem.Process(awnObject);
            if (newItem.Count > 0)
                Add(newItem);
        }

        /// <summary>
        /// Removes only when both the group and the send inside it are found; otherwise nothing
        /// changes.
        /// </summary>
        public void RemoveSend(IAwnSend awnObject)
        {
            int pos;
            int send;

            CheckSend(awnObject);
            pos = FindSend(awnObject, out send);
            if (pos > -1)
            {
                if (send > -1)
                {
                    this[pos].RemoveAt(send);

                    if (this[pos].Count == 0 && !this[pos].HasVehicle)
                        RemoveAt(pos);
                }
            }
        }

        public void SaveToFile(string fileName)
        {
            // Overwrites any existing file and uses a 524288-byte buffer with no sharing while
            // writing.
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None, 524288))
            {
                SaveToStream(stream);
            }
        }

        public void SaveToIsoStore(System.IO.IsolatedStorage.IsolatedStorageFile isoStore, string fileName)
        {
            using (Stream stream = new System.IO.IsolatedStorage.IsolatedStorageFileStream(fileName,
                System.IO.FileMode.Create, isoStore))
            {
                SaveToStream(stream);
            }
        }

        public void SaveToStream(Stream stream)
        {
            using (var it = GetEnumerator())
            {
                while (it.MoveNext())
                {
                    it.Current.SaveToStream(stream);
                }
            }

            // Lowers only this collection's own flag; what the groups report is left to their own
            // SaveToStream.
            _changed = false;
        }

        protected override void ClearItems()
        {
            _changed = true;
            base.ClearItems();
        }

        protected override void InsertItem(int index, AwnOrderItemsCollection item)
        {
            base.InsertItem(index, item);
            _changed = true;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _changed = true;
        }

        protected override void SetItem(int index, AwnOrderItemsCollection item)
        {
            base.SetItem(index, item);
            _changed = true;
        }

        /// <summary>
        /// Classic binary search over the sorted groups using each group's CompareTo; on a miss it
        /// returns ~lo, always negative, so callers can tell a miss from index 0.
        /// </summary>
        private int BinarySearch(AwnOrderItemsCollection key)
        {
            int lo;
            int hi;
            int mid;
            int result;

            lo = 0;
            hi = Count - 1;

            while (lo <= hi)
            {
                // key is in a[lo..hi] or not present.
                mid = lo + (hi - lo) / 2;
                result = this[mid].CompareTo(key);
                if (result < 0)
                    lo = mid + 1;
                else if (result > 0)
                    hi = mid - 1;
                else
                    return mid;
            }

            return ~lo;
        }

        /// <summary>
        /// Accepts only vehicle or order data whose Reference.Id is one of the two vehicle ids;
        /// order data with any other id is rejected as well.
        /// </summary>
        private static void CheckSend(IAwnSend awnObject)
        {
            if (awnObject == null)
            {
                throw new ArgumentNullException("awnObject", "awnObject can't be null.");
            }

            if (awnObject.Data is AwnVehicle || awnObject.Data is AwnOrder)
            {
                if (!(awnObject.Reference.Id == AwnReferenceId.Awn2Vehicle ||
                      awnObject.Reference.Id == AwnReferenceId.Awn3Vehicle))
                    throw new ArgumentException("Invalid Vehicle, internal Id of Send was invalid.", "awnObject");
            }
            else
            {
                throw new ArgumentException("AwnSend must be Order or Vehicle!", "awnObject");
            }
        }
    }
}
