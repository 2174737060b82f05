// Members of newer .NET versions that net48 lacks and that no served package provides
// (see BUILD.md): C# 14 extension blocks, so that the callers stay as they are.
namespace System.Windows.Forms
{
    /// <summary>The DPI modes of newer WinForms; net48 takes its DPI awareness from the app manifest.</summary>
    public enum HighDpiMode
    {
        DpiUnaware,
        SystemAware,
        PerMonitor,
        PerMonitorV2,
        DpiUnawareGdiScaled
    }

    public static class NetFrameworkExtensions
    {
        extension(Application)
        {
            /// <summary>net48 has no process-wide DPI mode to set at run time: nothing to do.</summary>
            public static bool SetHighDpiMode(HighDpiMode highDpiMode) => false;

            /// <summary>net48 has no application default font: nothing to do.</summary>
            public static void SetDefaultFont(Drawing.Font font) { }
        }

        extension(float)
        {
            public static bool IsNormal(float f) => !float.IsNaN(f) && !float.IsInfinity(f) && f != 0f && Math.Abs(f) >= float.Epsilon * (1 << 23);
        }
    }
}

namespace System
{
    public static class NetFrameworkStringExtensions
    {
        extension(string value)
        {
            /// <summary>Replaces every occurrence of <paramref name="oldValue"/>, compared as <paramref name="comparisonType"/> says.</summary>
            public string Replace(string oldValue, string? newValue, StringComparison comparisonType)
            {
                if (oldValue is null)
                    throw new ArgumentNullException(nameof(oldValue));
                if (oldValue.Length == 0)
                    throw new ArgumentException("String cannot be of zero length.", nameof(oldValue));

                var result = new Text.StringBuilder();
                int start = 0, index;
                while ((index = value.IndexOf(oldValue, start, comparisonType)) >= 0)
                {
                    result.Append(value, start, index - start).Append(newValue);
                    start = index + oldValue.Length;
                }
                return start == 0 ? value : result.Append(value, start, value.Length - start).ToString();
            }
        }
    }
}

namespace System.Net.Http
{
    public static class NetFrameworkHttpExtensions
    {
        extension(HttpRequestException exception)
        {
            /// <summary>
            /// net48's exception has no status code; EnsureSuccessStatusCode puts it into the message
            /// ("... does not indicate success: 407 (Proxy Authentication Required)."). Null when there is none.
            /// </summary>
            public Net.HttpStatusCode? StatusCode
            {
                get
                {
                    var match = Text.RegularExpressions.Regex.Match(exception.Message ?? string.Empty, @"success: (\d{3})\b");
                    return match.Success ? (Net.HttpStatusCode)int.Parse(match.Groups[1].Value) : null;
                }
            }
        }
    }
}
