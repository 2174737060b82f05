/*
 * CanScroll is true only when AutoScroll is on and the display rectangle is wider or taller than
 * the client area.
 */
namespace Tirescan.Forms
{
    public static class ScrollableControlExtensions
    {
        public static bool CanScroll(this ScrollableControl control)
        {
            ArgumentNullException.ThrowIfNull(control);
            if (!control.AutoScroll)
                return false;

            return control.ClientSize.Width < control.DisplayRectangle.Width ||
                   control.ClientSize.Height < control.DisplayRectangle.Height;
        }
    }
}
