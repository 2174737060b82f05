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
