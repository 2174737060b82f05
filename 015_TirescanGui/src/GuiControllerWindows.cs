using System.Windows.Forms.Integration;
using System.Windows.Interop;
using Window = System.Windows.Window;

namespace Tirescan.Gui
{
    /// <summary>
    /// The members of <see cref="GuiController"/> that take or return WPF windows. They are kept out
    /// of the class itself so that reflecting over it (data binding) works where WPF is missing (Mono).
    /// </summary>
    public static class GuiControllerWindows
    {
        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="window">The WPF window.</param>
        /// <param name="parent">The parent.</param>
        public static bool? ShowDialog(this GuiController gui, Window window, Form parent = null)
        {
            ArgumentNullException.ThrowIfNull(window, nameof(window));

            gui.OpenWindows.Add(window);
            window.Closed += (s, e) =>
            {
                gui.OpenWindows.Remove(window);
            };

            if (parent == null)
                parent = gui.MainForm;

            if (parent != null)
            {
                new WindowInteropHelper(window).Owner = parent.Handle;
            }

            return window.ShowDialog();
        }

        /// <summary>
        /// Shows the window.
        /// </summary>
        /// <param name="window">The WPF window.</param>
        /// <param name="parent">The parent.</param>
        public static void ShowWindow(this GuiController gui, Window window, Window parent = null)
        {
            if (window == null) return;

            gui.OpenWindows.Add(window);
            window.Closed += (_, _) => { gui.OpenWindows.Remove(window); };

            ElementHost.EnableModelessKeyboardInterop(window);

            if (parent != null)
            {
                window.Owner = parent;
            }
            else if (gui.MainForm != null)
            {
                new WindowInteropHelper(window).Owner = gui.MainForm.Handle;
            }

            window.Show();
        }

        public static T[] GetOpenedWindows<T>(this GuiController gui) where T : System.Windows.Window
            => gui.OpenWindows.OfType<T>().ToArray();

        public static Window[] GetAllOpenWindows(this GuiController gui)
        {
            // Current is null when no WPF Application exists. In that case only the windows
            // tracked here are returned.
            var others = System.Windows.Application.Current?.Windows.OfType<Window>().ToList();
            if (others == null)
                others = new List<Window>();

            foreach (Window obj in gui.OpenWindows)
            {
                if (!others.Contains(obj))
                    others.Add(obj);
            }
            return others.ToArray();
        }
    }
}
