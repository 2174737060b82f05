/*
 * Event data that hands a DataView to handlers; the view can be replaced after construction.
 */
using System;
using System.Data;

namespace Tirescan.Gui
{
    public class DataViewEventArgs : EventArgs
    {
        public DataView DataView { get; set; }

        public DataViewEventArgs(DataView dataView)
        {
            DataView = dataView;
        }
    }
}
