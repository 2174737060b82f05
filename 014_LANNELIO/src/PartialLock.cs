/*
 * Hands out one shared single-slot semaphore per resource object, kept in a static dictionary
 * keyed by that resource. Callers get a LockReference from GetOrCreateLock, use its Wait and
 * Release methods to enter and leave the lock, and dispose it when done. Disposing a reference
 * removes it from the semaphore's reference list. Once no references remain, the semaphore is
 * dropped from the dictionary and disposed, so a later request for the same resource creates a
 * fresh one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace LANNELIO
{
    public class PartialLock : SemaphoreSlim
    {
        //
        // Class
        //
        
        private static readonly ConcurrentDictionary<object, PartialLock> allLockList = new ConcurrentDictionary<object, PartialLock>();

        /// <summary>
        /// Taken around every dictionary lookup and every change to a reference list, so adding or
        /// removing a reference and dropping the dictionary entry happen as one step.
        /// </summary>
        private static object allLockListLock = new object();

        //
        // Properties
        //

        public object LockResource { get; }

        public bool HasReferences => referenceList.Count > 0;

        private List<LockReference> referenceList { get; } = new List<LockReference>();

        public bool IsDisposed { get; private set; } = false;

        //
        // Constructor
        //

        protected PartialLock(object lockResource, int initialCount)
            : base(initialCount)
        {
            LockResource = lockResource;
        }

        protected PartialLock(object lockResource, int initialCount, int maxCount)
            : base(initialCount, maxCount)
        {
            LockResource = lockResource;
        }

        ~PartialLock()
            => Dispose(true);

        //
        // Methods
        //

        public static LockReference GetOrCreateLock(object lockResource)
        {
            lock (allLockListLock)
            {
                // Initial and maximum count are both 1, so only one holder at a time. An extra
                // Release throws instead of letting a second holder in.
                var partialLock = allLockList.GetOrAdd(lockResource, _ => new PartialLock(lockResource, 1, 1));
                var lockRef = new LockReference(partialLock);
                partialLock.AddReference(lockRef);
                return lockRef;
            }
        }

        private void AddReference(LockReference reference)
        {
            if (reference is null || referenceList.Contains(reference))
                return;

            referenceList.Add(reference);
        }

        private bool RemoveReference(LockReference reference)
        {
            lock (allLockListLock)
            {
                // Monitor locks are reentrant, so the nested lock in UpdateAllList does not
                // deadlock.
                if (reference != null && referenceList.Remove(reference))
                {
                    UpdateAllList();
                    return true;
                }
            }

            return false;
        }

        private bool UpdateAllList()
        {
            lock (allLockListLock)
            {
                if (!HasReferences)
                {
                    // Removing through ICollection matches both the key and the value. The entry
                    // is removed only if it still maps to this instance, not to a newer lock for
                    // the same resource.
                    if (((ICollection<KeyValuePair<object, PartialLock>>)allLockList).Remove(new KeyValuePair<object, PartialLock>(LockResource, this)))
                        return true;
                }
            }

            return false;
        }

        //
        // IDispose

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                GC.SuppressFinalize(this);
                IsDisposed = true;

                // Has an effect only when no references remain. Otherwise the dictionary keeps the
                // entry.
                UpdateAllList();

                base.Dispose(disposing);
            }
        }

        //
        // Internal class

        public class LockReference : IDisposable
        {
            //
            // Properties
            //

            public PartialLock PartialLock { get; }

            public bool IsDisposed { get; private set; } = false;

            /// <summary>
            /// Set from the result of the last Wait call, so a timed-out or failed wait leaves it
            /// false.
            /// </summary>
            private bool isHeld = false;

            //
            // Constructor
            //

            public LockReference(PartialLock semaphore)
            {
                if (semaphore is null)
                    throw new ArgumentNullException("semaphore");

                PartialLock = semaphore;
            }

            ~LockReference()
                => Dispose();

            //
            // Methods
            //

            public void Wait()
                => isHeld = PartialLock.Wait(Timeout.Infinite);

            public void Wait(CancellationToken cancellation)
                => isHeld = PartialLock.Wait(Timeout.Infinite, cancellation);

            /// <summary>
            /// Returns false when the timeout passes without the lock being acquired.
            /// </summary>
            public bool Wait(int milliseconds)
                => isHeld = PartialLock.Wait(milliseconds);
            
            public bool Wait(int milliseconds, CancellationToken cancellation)
                => isHeld = PartialLock.Wait(milliseconds, cancellation);

            public void Release()
            {
                PartialLock.Release();
                isHeld = false;
            }

            //
            // IDispose

            public void Dispose()
            {
                if (!IsDisposed)
                {
                    GC.SuppressFinalize(this);
                    IsDisposed = true;

                    if (!PartialLock.IsDisposed)
                    {
                        // Done before the HasReferences check so that the check counts only the
                        // other references.
                        PartialLock.RemoveReference(this);

                        if (!PartialLock.HasReferences)
                        {
                            PartialLock.Dispose();
                        }
                        else if (isHeld)
                        {
                            // Other references still share this semaphore. For example, if A holds
                            // the lock and B is waiting, disposing A releases the slot so B can
                            // enter.
                            PartialLock.Release();
                        }
                    }
                }
            }
        }
    }
}
