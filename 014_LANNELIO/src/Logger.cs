/*
 * Filters log entries and hands the remaining ones to subscribers of NewLogMessage. All overloads
 * end in the three-argument Log.
 */
using System;

namespace LANNELIO
{
    public static class Logger
    {
        //
        // Class
        //

        public static event LogFunc NewLogMessage;

        //
        // Properties
        //

        public static bool DisableWriteDebug { get; set; }

        public static ELogType LogTypeFilter { get; set; }

        //
        // Methods
        //

        public static void Log(string message, ELogType logType = ELogType.Info)
            => Log(null, message, logType);

        public static void Log(Exception ex, ELogType logType = ELogType.Error)
            => Log(ex, null, logType);

        public static void Log(Exception ex, string message, ELogType logType = ELogType.Error)
        {
            // Entries with no exception and a blank message are dropped.
            if (ex is null && string.IsNullOrWhiteSpace(message))
                return;

            // Filtering compares enum values, so only types ordered at or above LogTypeFilter get
            // through.
            if (logType < LogTypeFilter)
                return;

            // Handlers run synchronously on the caller's thread. With no subscribers, the entry is
            // discarded.
            NewLogMessage?.Invoke(new LogEventArgs(ex, message, logType));
        }
    }
}
