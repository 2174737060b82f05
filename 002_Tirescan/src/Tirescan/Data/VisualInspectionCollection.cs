/*
 * Keeps visual inspections in a list with at most one entry per identifier, where identifiers are
 * compared ignoring case under the current culture. Every access holds a private lock, and the
 * Core helpers run only inside it. Add replaces an existing entry that has the same identifier.
 * Enumeration works on a copy taken under the lock, so the list can change while a caller
 * iterates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tirescan.Data
{
    public class VisualInspectionCollection : ICollection<VisualInspection>
    {
        public int Count
        {
            get
            {
                lock (this.sync)
                {
                    return this.list.Count;
                }
            }
        }

        public bool IsReadOnly => false;

        public void Add(VisualInspection item)
        {
            // Null items and items without an identifier are dropped without notice, so Count does
            // not grow for them.
            if (item == null || String.IsNullOrEmpty(item.InternID))
                return;

            lock (this.sync)
            {
                // Any entry with the same identifier, ignoring case, is removed first. Adding
                // "Crack" after "crack" therefore leaves only the new item, at the end of the
                // list.
                RemoveCore(item.InternID);
                this.list.Add(item);
            }
        }

        public void Clear()
        {
            lock (this.sync)
            {
                this.list.Clear();
            }
        }

        /// <summary>
        /// Matches the identifier only, never the display text, using the given comparison, which
        /// ignores case by default.
        /// </summary>
        public VisualInspection? Get(string name, StringComparison comparison = StringComparison.CurrentCultureIgnoreCase)
        {
            lock (this.sync)
            {
                return GetCore(name, comparison);
            }
        }

        public bool Exists(string name, StringComparison comparison = StringComparison.CurrentCultureIgnoreCase) => (Get(name, comparison) is not null);

        public bool Contains(VisualInspection item)
        {
            lock (this.sync)
            {
                // Contains and Remove(item) compare references, because VisualInspection does not
                // override Equals(object).
                return this.list.Contains(item);
            }
        }

        public void CopyTo(VisualInspection[] array, int arrayIndex)
        {
            lock (this.sync)
            {
                this.list.CopyTo(array, arrayIndex);
            }
        }

        public IEnumerator<VisualInspection> GetEnumerator()
        {
            lock (this.sync)
            {
                // Returns an enumerator over a snapshot, so adding or removing items while
                // iterating does not throw.
                return this.list.ToList().GetEnumerator();
            }
        }

        public bool Remove(string name)
        {
            lock (this.sync)
            {
                return RemoveCore(name);
            }
        }

        public bool Remove(VisualInspection item)
        {
            lock (this.sync)
            {
                return this.list.Remove(item);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            lock (this.sync)
            {
                return this.list.ToList().GetEnumerator();
            }
        }

        private VisualInspection? GetCore(string name, StringComparison comparison)
        {
            for (int i = 0; i < this.list.Count; ++i)
            {
                var vi = this.list[i];

                // An identifier can be set to null after Add, so entries without one are skipped
                // here.
                if (vi?.InternID is not null)
                    if (vi.InternID.Equals(name, comparison))
                        return vi;
            }

            return null;
        }

        private bool RemoveCore(string name)
        {
            // Removal always ignores case under the current culture, whatever comparison Get was
            // called with, and removes only the first match.
            VisualInspection? vi = GetCore(name, StringComparison.CurrentCultureIgnoreCase);
            if (vi is null)
                return false;

            return this.list.Remove(vi);
        }

        private readonly List<VisualInspection> list = new List<VisualInspection>();
        private readonly object sync = new object();
    }
}
