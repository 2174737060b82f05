namespace Tirescan.Ocr
{
    /// <summary>
    /// Marks the exceptions that carry an error of the OCR server, so that they pass the client's
    /// error mapping unchanged.
    /// </summary>
    public interface IOcrServerException
    {
        int ErrorCode { get; set; }
    }
}
