/*
 * A warning-level exception type with no state of its own; each of its four constructors passes
 * its arguments unchanged to WarningException, including the protected serialization constructor.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Tirescan.Gui;

public class DiskSpaceException : WarningException
{
    public DiskSpaceException()
        : base()
    {
    }

    public DiskSpaceException(string message)
        : base(message)
    {
    }

    public DiskSpaceException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    protected DiskSpaceException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
