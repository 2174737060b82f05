/*
 * License server error body; lowercase names match its JSON keys under default case-sensitive
 * parsing.
 */
using System.Text.Json.Serialization;

namespace LANNELIO.Database;

public class ErrorResponse
{
    public string? type { get; set; }

    public string? title { get; set; }

    public int status { get; set; }

    public string? detail { get; set; }

    public string? traceId { get; set; }
}
