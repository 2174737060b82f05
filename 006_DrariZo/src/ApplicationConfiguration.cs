/*
 * Sets process-wide WinForms startup options: visual styles, GDI rather than GDI+ text rendering
 * by default, and system-aware DPI scaling.
 */
namespace DrariZo
{
    using System.Windows.Forms;

    /// <summary>
    /// Application configuration.
    /// </summary>
    internal static class ApplicationConfiguration
    {
        /// <summary>
        /// Initialize application.
        /// </summary>
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, or WinForms throws InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.SetHighDpiMode(HighDpiMode.SystemAware);
        }
    }
}
