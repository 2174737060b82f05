/*
 * Carries one log entry, made of a message, an optional exception and a severity, to subscribers
 * of Logger.NewLogMessage.
 */
using System;

namespace LANNELIO
{
    public class LogEventArgs : EventArgs
    {
        //
        // Properties
        //

        public string Message { get; }

        public Exception Error { get; }

        public ELogType LogType { get; }

        //
        // Constructor
        //

        public LogEventArgs(Exception error, string message, ELogType logType)
        {
            Message = message;
            Error = error;
            LogType = logType;
        }

        /// <summary>
        /// The message-only and exception-only constructors leave the other value null, so handlers
        /// must allow either one to be missing.
        /// </summary>
        public LogEventArgs(string message, ELogType logType)
            : this(null, message, logType)
        { }

        public LogEventArgs(Exception error, ELogType logType)
            : this(error, null, logType)
        { }
    }
}
