/*
 * A warning-level exception type with no state of its own; every constructor forwards its
 * arguments unchanged to WarningException, including the help URL and help topic variants.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Tirescan.Gui;

public class FileSizeNotMatchException : WarningException
{
    public FileSizeNotMatchException()
        : base()
    {
    }

    public FileSizeNotMatchException(string message)
        : base(message)
    {
    }

    public FileSizeNotMatchException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// WarningException keeps these as its HelpUrl and HelpTopic properties.
    /// </summary>
    public FileSizeNotMatchException(string message, string helpUrl)
        : base(message, helpUrl)
    {
    }

    public FileSizeNotMatchException(string message, string helpUrl, string helpTopic)
        : base(message, helpUrl, helpTopic)
    {
    }

    protected FileSizeNotMatchException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
