/*
 * Writes timestamped lines through System.Diagnostics.Trace. Each line is tagged with an owner id,
 * the managed thread id and a thread label, and is written only when the instance is enabled or
 * the caller forces it. Defining TRACE here keeps the Trace calls in this file compiled in. One
 * static lock is shared by all instances, so switching the flag and writing lines are serialized
 * across every owner and thread. Switching the flag on or off also writes a start or end marker
 * line.
 */
#define TRACE

using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;

namespace CyneRa.PelleRio
{
    /// <summary>
    /// A simple debug wrapper.
    /// </summary>
    public sealed class AwnDebug
    {
        /// <summary>
        /// A syncronization object.
        /// </summary>
        private static object s_syncRoot = new object();

        /// <summary>
        /// Included in every line this instance writes.
        /// </summary>
        private readonly int _ownerId;

        /// <summary>
        /// May be null; it is used only to label threads that have no name.
        /// </summary>
        private readonly AwnService _service;

        /// <summary>
        /// The property reads this under the lock, while WriteLine reads it directly as a quick
        /// check.
        /// </summary>
        private bool _enabled;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal AwnDebug(bool enabled, int ownerId, AwnService service)
        {
            _enabled = enabled;
            _ownerId = ownerId;
            _service = service;
        }

        /// <summary>
        /// True, if debug messages are enabled.
        /// </summary>
        public bool Enabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                lock (s_syncRoot)
                {
                    return _enabled;
                }
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                lock (s_syncRoot)
                {
                    // Setting the current value returns early, so no duplicate marker line is
                    // written.
                    if (_enabled == value)
                    {
                        return;
                    }
                    _enabled = value;
                    if (value)
                    {
                        DateTime started = DateTime.Now;
                        System.Diagnostics.Trace.WriteLine(StringTable.Get(184) + started.ToString(StringTable.Get(188), CultureInfo.InvariantCulture) + "), Debug started\r\n");
                    }
                    else
                    {
                        DateTime ended = DateTime.Now;
                        System.Diagnostics.Trace.WriteLine(StringTable.Get(184) + ended.ToString(StringTable.Get(188), CultureInfo.InvariantCulture) + "), Debug ended\r\n");
                    }
                }
            }
        }

        /// <summary>
        /// Writes a simple informational line (with CR+LF).
        /// </summary>
        /// <param name="text">Text</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteLine(string text)
        {
            WriteLine(text, false);
        }

        /// <summary>
        /// Writes a debug line (with CR+LF).
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="force">Force write, even if disabled</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteLine(string text, bool force)
        {
            // Every line is built from StringTable entries, so nothing is written until the table
            // reports ready, even when force is true.
            if (!StringTable.IsReady(28))
            {
                return;
            }
            // Force lets a caller write one line while debugging is disabled.
            if (!_enabled && !force)
            {
                return;
            }
            lock (s_syncRoot)
            {
                DateTime now = DateTime.Now;
                string threadName = Thread.CurrentThread.Name;
                if (string.IsNullOrEmpty(threadName))
                {
                    // An unnamed thread is labelled with the service's DId and DLoc, or with a
                    // fixed table entry when no service was given.
                    threadName = (_service == null) ? StringTable.Get(200) : StringTable.Get(204) + _service.DId + StringTable.Get(208) + _service.DLoc;
                }
                try
                {
                    string line = now.ToString(StringTable.Get(212), CultureInfo.InvariantCulture);
                    line = line + StringTable.Get(216) + _ownerId.ToString(CultureInfo.InvariantCulture) + StringTable.Get(220);
                    line = string.Concat(line, Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture), StringTable.Get(36), threadName, StringTable.Get(224));
                    // The text goes after the prefix of time, owner id, thread id and label, each
                    // joined by table separators.
                    System.Diagnostics.Trace.WriteLine(line + text);
                    // Flushing after each line sends output to the listeners at once rather than
                    // leaving it buffered.
                    System.Diagnostics.Trace.Flush();
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }
    }
}
