using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Tirescan.Forms
{
    /// <summary>
    /// Gives a borderless form the desktop window manager's drop shadow. Where there is no DWM
    /// (Mono on X11) the window manager draws its own decoration and nothing is done.
    /// </summary>
    public static class FormDropShadow
    {
        private const int DWMWA_NCRENDERING_POLICY = 2;
        private const int DWMNCRP_ENABLED = 2;

        [StructLayout(LayoutKind.Sequential)]
        private struct MARGINS
        {
            public int Left, Right, Top, Bottom;
        }

        [DllImport("dwmapi.dll")]
        private static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

        [DllImport("dwmapi.dll")]
        private static extern int DwmExtendFrameIntoClientArea(IntPtr hWnd, ref MARGINS pMarInset);

        /// <summary>
        /// Applies the shadow to the form's window, which is created here if it does not exist yet.
        /// </summary>
        public static void ApplyShadows(Form form)
        {
            IntPtr hwnd = form.Handle;
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;

            try
            {
                int policy = DWMNCRP_ENABLED;
                DwmSetWindowAttribute(hwnd, DWMWA_NCRENDERING_POLICY, ref policy, sizeof(int));
                var margins = new MARGINS { Left = 1, Right = 1, Top = 1, Bottom = 1 };
                DwmExtendFrameIntoClientArea(hwnd, ref margins);
            }
            catch (DllNotFoundException)
            {
                // No desktop window manager: the window keeps the system's look.
            }
        }
    }
}
