/*
 * Turns awn service traffic into updates of the order client's send collections and displays. The
 * event handlers unwrap the sending service's message and pass it to ProcessMessage.
 * DispatchAwnSend routes a received send by its reference id. One id goes to the archive sends.
 * Another goes through AwnSendReceived, which updates the order and base sends under their own
 * locks and, while a query runs, refreshes the display or reports responses. Extension-display
 * membership is decided by matching the order's DId against the downloads in jlMan. The TRACE
 * symbol keeps this file's Trace.WriteLine calls compiled in.
 */
#define TRACE

namespace CyneRa.AwnClient
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Globalization;
    using CyneRa.PelleRio;
    using CyneRa.PelleRio.Interfaces;
    using CyneRa.AwnCollection;
    using CyneRa.AwnClient.Interface;

    public sealed partial class AwnOrderClient : Component, ISupportInitialize
    {
        /// <summary>
        /// On awn update successed event
        /// </summary>
        /// <param name="e">Source of this event</param>
        /// <param name="u">EventArgs</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnUpdateSuccessed(object e, EventArgs u)
        {
            // Any exception from CellWasModified is written to the trace and not passed back to
            // whoever raised the event.
            try
            {
                CellWasModified();
            }
            catch (Exception y)
            {
                Trace.WriteLine(ResourceStrings.Values.GetString(316) + y);
            }
        }

        /// <summary>
        /// On awn datagram event
        /// </summary>
        /// <param name="e">Source of this event</param>
        /// <param name="u">EventArgs</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnUpdateDataReceived(object e, EventArgs u)
        {
            try
            {
                // Only an AwnService sender is handled; any other sender, or a service whose
                // Message is null, is ignored without a trace entry.
                var sv = e as AwnService;
                if (sv != null)
                {
                    IAwnMessage mg = sv.Message;
                    if (mg != null)
                    {
                        ProcessMessage(mg);
                    }
                }
            }
            catch (Exception y)
            {
                Trace.WriteLine(ResourceStrings.Values.GetString(320) + y);
            }
        }

        /// <summary>
        /// Is extension display datagram ?
        /// </summary>
        /// <param name="e">Datagram</param>
        /// <returns>True if extension display</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsExtensionDisplayDatagram(IAwnSend e)
        {
            // Stays false when the datagram's data is not an AwnOrder. Otherwise it becomes true
            // at the first download whose service header DId equals the order's DId; with
            // downloads holding DIds 3 and 7 and an order DId of 7, the loop stops at the second.
            bool q = false;
            var eo = e.Data as AwnOrder;
            if (eo == null) {
                return q;
            }
            var df = eo.OrderDId;
            foreach (JlMan.Download x in jlMan.Downloads) {
                if (x.Service.Header.DId == df) {
                    q = true;
                    break;
                }
            }
            return q;
        }

        /// <summary>
        /// Create datagram with file data
        /// </summary>
        /// <param name="e">Reference</param>
        /// <param name="u">Position</param>
        /// <param name="v">Result</param>
        /// <param name="w">Data</param>
        /// <returns>Datagram</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IAwnSend SendToAwn(IAwnReference e, int u, string v, string w)
        {
            // The file data is built from w, and the send is always an Insert carrying the
            // caller's position, result and reference.
            var io = AwnFactory.CreateAwnFile(w);
            var ip = AwnFactory.CreateAwnSend(null);
            ip.Pos = u;
            ip.Result = v;
            ip.Operation = AwnOperation.Insert;
            ip.Data = io;
            ip.Reference = e;
            return ip;
        }

        /// <summary>
        /// Datagram from server
        /// </summary>
        /// <param name="e">Datagram</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AwnSendReceived(IAwnSend e)
        {
            // This is computed before any lock is taken, so jlMan.Downloads is read without
            // holding orderSends.SyncRoot.
            bool @in = IsExtensionDisplayDatagram(e);
            bool b = false;

            lock (orderSends.SyncRoot)
            {
                int df = orderSends.Find(e);

                // A send that orderSends already holds (Find gives -1 when absent) and that is not
                // for the extension display is dropped. b records the drop so the extension
                // display is still refreshed at the end.
                if (df > -1 && !@in)
                {
                    b = true;
                    orderSends.RemoveAt(df);
                }
                if (@in)
                {
                    if (e.Operation == AwnOperation.Delete)
                    {
                        // The second argument is true only when both the position and the
                        // reference's order number match the current selection.
                        UpdateExtensionOrder(e, e.Pos == selectedPos &&
                            e.Reference.Order == selectedOrderNumber);
                    }
                    orderSends.Process(e);
                }
            }

            // Every datagram reaches baseSends, whether or not it is an extension-display one.
            // That lock is taken only after the orderSends lock is released, so this method never
            // holds both locks at once.
            lock (baseSends.SyncRoot)
            {
                baseSends.Process(e);
            }

            if (queryRunning)
            {
                // Delete only refreshes. Edit and Insert/Update raise responseCount for
                // extension-display datagrams only. Edit then refreshes, while Insert/Update
                // report the new count instead. Other operations change nothing here.
                switch (e.Operation)
                {
                    case AwnOperation.Delete:
                        RefreshDisplay();
                        break;

                    case AwnOperation.Edit:
                        if (@in)
                        {
                            responseCount++;
                        }
                        RefreshDisplay();
                        break;

                    case AwnOperation.Insert:
                    case AwnOperation.Update:
                        if (@in)
                        {
                            responseCount++;
                        }
                        ReportResponse(responseCount);
                        break;
                }
            }

            // Both flags are already computed, so the non-short-circuit | gives the same result as
            // ||.
            if (@in | b)
            {
                RefreshExtensionDisplay();
            }
        }

        /// <summary>
        /// Dispatch datagram by reference
        /// </summary>
        /// <param name="e">Datagram</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DispatchAwnSend(IAwnSend e)
        {
            // Reference ids other than these two are ignored.
            switch (e.Reference.Id)
            {
                case AwnReferenceId.OrderSelect1:
                    AddExternalSend(e);
                    break;

                case AwnReferenceId.OrderSelect3:
                    AwnSendReceived(e);
                    break;
            }
        }

        /// <summary>
        /// Add datagram to external orders
        /// </summary>
        /// <param name="e">Datagram</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddExternalSend(IAwnSend e)
        {
            lock (archiveSends.SyncRoot)
            {
                archiveSends.Process(e);
            }
        }

        /// <summary>
        /// Response timer callback
        /// </summary>
        /// <param name="e">State</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnResponseTimer(object e)
        {
            // Nothing happens unless a query is running. A query that was not aborted has its
            // responseCount set to -1 before the refresh, while an aborted query keeps its count.
            if (queryRunning)
            {
                if (!queryAborted)
                {
                    responseCount = -1;
                }
                RefreshDisplay();
            }
        }

        /// <summary>
        /// Save display to stream
        /// </summary>
        /// <param name="e">Stream</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SaveDisplayTo(Stream e)
        {
            // Disposing the StreamWriter also closes e, so the caller cannot write to that stream
            // afterwards.
            using (var u = new StreamWriter(e))
            {
                u.WriteLine(OBGKMLAEJJOEBPKNKECINKDDAEJEIDPKEBHE ? ResourceStrings.Values.GetString(56) : ResourceStrings.Values.GetString(324));
                // These defaults are used only when displayAdapter is not an IGridAdapter. The
                // output is the count and then one width per line, in invariant culture: the
                // defaults give 6, then 5, 75, 25, 50, 150 and 200.
                int[] v = new int[] { 5, 75, 25, 50, 150, 200 };
                IGridAdapter ab = displayAdapter as IGridAdapter;
                int[] w = ab != null ? ab.ColumnWidths : v;
                // When the adapter reports null widths, only the header line is written.
                if (w != null)
                {
                    u.WriteLine(w.Length.ToString(CultureInfo.InvariantCulture));
                    for (int x = 0; x < w.Length; x++)
                    {
                        u.WriteLine(w[x].ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        /// <summary>
        /// Save local orders
        /// </summary>
        /// <param name="e">Stream</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SaveLocalOrdersTo(Stream e)
        {
            object u;

            // u only receives the sync root used for the lock and is not read anywhere else.
            lock (u = baseSends.SyncRoot)
            {
                baseSends.SaveToStream(e);
            }
        }

        /// <summary>
        /// Add global package and its expanded package
        /// </summary>
        /// <param name="e">Reference of awn source</param>
        /// <param name="u">Column</param>
        /// <param name="v">Package name</param>
        /// <param name="w">Value</param>
        /// <param name="x">Value for the package</param>
        /// <param name="y">Value for the expanded package</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddGlobalPackage(IAwnReference e, int u, string v, string w, string x, string y)
        {
            // If no download has id v, neither the package nor its expanded package is added.
            JlMan.Download z = jlMan.GetDownloadByDId(v);
            if (z == null)
            {
                return;
            }
            AtAddPackage(e, u, z, w, x);

            // The expanded package is the download found under v's postable location, or else a
            // clone of z. It is added at the same column and reference but with value y instead of
            // x.
            string aa = jlMan.GetPostableOLoc(v);
            JlMan.Download ab = jlMan.GetDownloadByDId(aa)
                ?? jlMan.CloneDownload(z);
            if (ab != null)
            {
                AtAddPackage(e, u, ab, w, y);
            }
        }
    }
}
