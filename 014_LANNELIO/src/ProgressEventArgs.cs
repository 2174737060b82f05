/*
 * Passes the ProgressInfo that raised ProgressChanged, so handlers read its current state.
 */
using System;

namespace LANNELIO
{
    public class ProgressEventArgs : EventArgs
    {
        //
        // Properties
        //

        public ProgressInfo Info { get; }

        //
        // Constructor
        //

        public ProgressEventArgs(ProgressInfo info)
        {
            Info = info;
        }
    }
}
