/*
 * Draws a temporary highlight on a control by attaching a Paint handler, scrolling the control
 * into view through every auto-scrolling ancestor, and removing the handler when a one-shot timer
 * ticks. Each active timer is kept in the dictionary with its control until its own tick removes
 * it.
 */
using LANNELIO;

using Timer = System.Windows.Forms.Timer;

namespace Tirescan.Forms
{
    public static class ControlHighlighter
    {
        private static Dictionary<Timer, Control> controlsToHightlight = new();
        public const int DEFAULT_INTERVAL_TIME = 2500; 
        public static void Highlight(Control control, int interval = DEFAULT_INTERVAL_TIME)
        {
            Highlight(control, DefaultHighlightAction, interval);
        }

        public static void Highlight(Control control, PaintEventHandler paintHighlightAction, int interval = DEFAULT_INTERVAL_TIME)
        {
            ArgumentNullException.ThrowIfNull(control);
            ArgumentNullException.ThrowIfNull(paintHighlightAction);

            // Each call adds its own handler and timer, so highlighting a control twice draws
            // twice until both timers tick.
            control.Paint += paintHighlightAction;
            control.Invalidate(false);
            Timer tim = new() { Interval = interval };
            // The first tick undoes the highlight, repaints, and disposes the timer, so it never
            // fires again; errors during this cleanup are swallowed.
            tim.Tick += (s, e) => 
            {
                try
                {
                    control.Paint -= paintHighlightAction;
                    control.Invalidate(false);
                    controlsToHightlight.Remove(tim);
                    tim.Dispose();
                }
                catch { }
            };
            ScrollControlIntoViewDeep(control);
            controlsToHightlight[tim] = control; // must set in before the timer starts
            tim.Start();
        }

        private static void DefaultHighlightAction(object sender, PaintEventArgs e)
        {
            var size = (sender as Control)?.Size ?? Size.Empty;

            using (Pen p = new Pen(Color.Red, 2))
            {
                // A 2-pixel pen is centred on its path, so starting at 1 keeps the stroke inside
                // the control; a 100x30 control gives the rectangle (1,1,98,28).
                var rect = new RectangleF(p.Width - 1, p.Width - 1, size.Width - p.Width, size.Height - p.Width);
                // A zero or missing size gives a negative width and nothing is drawn.
                if (rect.Width > 0 && rect.Height > 0)
                    e.Graphics.DrawRectangle(p, rect.X, rect.Y, rect.Width, rect.Height);
            }
        }

        public static void ScrollControlIntoViewDeep(Control target)
        {
            Control c = target;
            try
            {
                // Each auto-scrolling ancestor scrolls only its direct child on the path, so
                // nested scroll panels reveal the target one level at a time up to the root.
                while (c.Parent != null)
                {
                    Control p = c.Parent;
                    if (p is ScrollableControl scroller && scroller.AutoScroll)
                    {
                        scroller.ScrollControlIntoView(c);
                    }
                    c = p;
                }
            }
            catch (Exception ex)
            {
                ex.Log("Failed to scroll target control into view.", ELogType.Error);
            }
        }
    }
}
