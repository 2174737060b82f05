/*
 * Event data for Status changes, carrying the new current message, or null when built with the
 * parameterless constructor.
 */
using System;

namespace Tirescan.Core
{
    public class StatusChangedEventArgs : EventArgs
    {
        public string Message { get; set; }

        public StatusChangedEventArgs()
        {
        }

        public StatusChangedEventArgs(string message)
        {
            Message = message;
        }
    }
}
