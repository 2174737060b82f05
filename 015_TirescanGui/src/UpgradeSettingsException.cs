/*
 * An exception that records two optional versions, the settings version being upgraded from and
 * the current one, alongside the usual message and inner exception. Every constructor stores both
 * versions exactly as given, and either may be null.
 */
using System.Runtime.Serialization;

namespace Tirescan.Gui;

public class UpgradeSettingsException : Exception
{
    public Version? OldVersion { get; set; }

    public Version? CurrentVersion { get; set; }

    public UpgradeSettingsException(Version? oldVersion, Version? currentVersion) : base()
    {
        OldVersion = oldVersion;
        CurrentVersion = currentVersion;
    }

    public UpgradeSettingsException(string message, Version? oldVersion, Version? currentVersion)
        : base(message)
    {
        OldVersion = oldVersion;
        CurrentVersion = currentVersion;
    }

    public UpgradeSettingsException(string message, Exception innerException, Version? oldVersion, Version? currentVersion)
        : base(message, innerException)
    {
        OldVersion = oldVersion;
        CurrentVersion = currentVersion;
    }

    /// <summary>
    /// Besides the serialization data, this takes both versions as extra arguments and assigns them
    /// directly.
    /// </summary>
    protected UpgradeSettingsException(SerializationInfo info, StreamingContext context, Version? oldVersion, Version? currentVersion, Exception? innerException = null)
        : base(info, context)
    {
        OldVersion = oldVersion;
        CurrentVersion = currentVersion;
    }
}
