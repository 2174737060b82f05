// TEMPORARY until 014 NetFrameworkExtensions.cs serves these (NEEDS.md [needed-by 001]); delete then.
using System.Net;
using System.Text.RegularExpressions;

namespace Tirescan.Ocr
{
    internal static class TempNetFrameworkShim
    {
        extension(string text)
        {
            public string Replace(string oldValue, string newValue, StringComparison comparisonType)
                => Regex.Replace(text, Regex.Escape(oldValue), (newValue ?? "").Replace("$", "$$"), comparisonType.ToString().EndsWith("IgnoreCase") ? RegexOptions.IgnoreCase : RegexOptions.None);
        }

        extension(HttpRequestException exception)
        {
            public HttpStatusCode? StatusCode => null;
        }
    }
}
