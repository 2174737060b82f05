using System;
using System.Windows.Forms;

namespace Tirescan.Forms
{
    /// <summary>
    /// Catches the mouse wheel messages of the whole application from <see cref="AddFilter"/> until
    /// it is disposed and raises <see cref="MouseScroll"/> for each; the messages are still
    /// dispatched as usual.
    /// </summary>
    public class MouseMessageFilter : IMessageFilter, IDisposable
    {
        private const int WM_MOUSEWHEEL = 0x020A;

        public event MouseMessageEventHandler? MouseScroll;

        public void AddFilter()
        {
            Application.AddMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_MOUSEWHEEL)
            {
                MouseScroll?.Invoke(this, new MouseMessageEventArgs(m));
            }
            return false;
        }

        public void Dispose()
        {
            Application.RemoveMessageFilter(this);
        }
    }
}
