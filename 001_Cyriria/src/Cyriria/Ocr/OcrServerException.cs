using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Tirescan.Ocr;

/// <summary>
/// This warning exception is thrown whenever a warning appeared on the ocr server.
/// The error code is a wrapper around the warning codes of the ocr server.
/// </summary>
public class OcrServerWarningException : WarningException, IOcrServerException
{
    /// <summary>
    /// Stays -1 unless the code that throws this sets it; no constructor here assigns it.
    /// </summary>
    public int ErrorCode { get; set; } = -1;

    public OcrServerWarningException()
    {
    }

    public OcrServerWarningException(string message)
        : base(message)
    {
    }

    public OcrServerWarningException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// Needed so the exception can be rebuilt by serialization; ErrorCode is not written to the
    /// SerializationInfo, so it is -1 afterwards.
    /// </summary>
    protected OcrServerWarningException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}

/// <summary>
/// This exception is thrown whenever an error appeared on the ocr server.
/// The error code is a wrapper around the error codes of the ocr server.
/// </summary>
public class OcrServerException : Exception, IOcrServerException
{
    /// <summary>
    /// Stays -1 unless the thrower sets it, so -1 means no server code was attached.
    /// </summary>
    public int ErrorCode { get; set; } = -1;

    public OcrServerException()
    {
    }

    public OcrServerException(string message)
        : base(message)
    {
    }

    public OcrServerException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    /// <summary>
    /// ErrorCode is not written to the SerializationInfo, so a rebuilt exception reports -1.
    /// </summary>
    protected OcrServerException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}

/// <summary>
/// This exception is thrown whenever an error appeared because the ocr sever token is disabled.
/// The error code is a wrapper around the error codes of the ocr server.
/// </summary>
public class OcrTokenDisabledException : OcrServerException
{
    /// <summary>
    /// Derives from OcrServerException, so handlers that catch OcrServerException also catch a
    /// disabled token.
    /// </summary>
    public OcrTokenDisabledException()
    {
    }

    public OcrTokenDisabledException(string message)
        : base(message)
    {
    }

    public OcrTokenDisabledException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    protected OcrTokenDisabledException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
