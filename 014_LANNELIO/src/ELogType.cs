namespace LANNELIO;

/// <summary>
/// Severity of a log message, ordered Debug &lt; Info &lt; Warning &lt; Error &lt; Fatal
/// (<see cref="Logger.LogTypeFilter"/> drops messages below the filter).
/// Callers spell the members several ways; the other spellings are aliases of the same value.
/// </summary>
public enum ELogType
{
    Debug,
    Info,
    Warning,
    Error,
    Fatal,

    DEBUG = Debug, debug = Debug, Verbose = Debug,
    INFO = Info, info = Info, eInfo = Info, APP = Info, Protocol = Info,
    WARNING = Warning, WARN = Warning, Warn = Warning, Wrn = Warning, eWarning = Warning,
    ERROR = Error, error = Error, eError = Error, ERR = Error,
    FATAL = Fatal, fatal = Fatal, Critical = Fatal,
}

/// <summary>
/// Handler of <see cref="Logger.NewLogMessage"/>.
/// </summary>
public delegate void LogFunc(LogEventArgs e);

/// <summary>
/// Handler of <see cref="ProgressInfo.ProgressChanged"/>.
/// </summary>
public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);
