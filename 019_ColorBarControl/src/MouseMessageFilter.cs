/*
 * Raises MouseMove with the cursor's screen position, and a null sender, for each mouse-move
 * message, then returns false so the message still reaches its target.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ColorBarControl
{
	internal class MouseMessageFilter : IMessageFilter
	{
		private const int WM_MOUSEMOVE = 0x0200;

		public event MouseEventHandler MouseMove;

		public bool PreFilterMessage(ref Message m)
		{
			if (m.Msg == WM_MOUSEMOVE)
			{
				Point pt = Control.MousePosition;
				MouseMove?.Invoke(null, new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 0));
			}

			return false;
		}
	}
}
