/*
 * An exception that carries a caption in Title beside its message. The constructors that take a
 * title set it, and the parameterless one leaves it null.
 */
using System.Runtime.Serialization;

namespace Tirescan.Gui;

public class TitleException : Exception
{
    #region Properties (1) 

    public string Title { get; set; }

    #endregion Properties 

    public TitleException()
        : base()
    {
    }

    public TitleException(string title, string message)
        : base(message)
    {
        Title = title;
    }

    public TitleException(string title, string message, Exception innerException)
        : base(message, innerException)
    {
        Title = title;
    }

    /// <summary>
    /// Takes the title as an extra argument rather than reading it from the serialization data.
    /// </summary>
    protected TitleException(string title, SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
        Title = title;
    }
}
