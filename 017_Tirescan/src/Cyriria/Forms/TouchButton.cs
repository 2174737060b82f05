/*
 * Turns pointer-down and pointer-up window messages into left-button mouse events at the current
 * cursor position, and passes every other message to the base button.
 */
namespace Tirescan.Forms
{
	public class TouchButton : Button
	{
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case 0x246: //WM_POINTERDOWN:
					OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, PointToClient(Cursor.Position).X, PointToClient(Cursor.Position).Y, 0));
					break;

				case 0x247: //WM_POINTERUP: 
					OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, PointToClient(Cursor.Position).X, PointToClient(Cursor.Position).Y, 0));
					break;

				default:
					base.WndProc(ref m);
					break;
			}
		}
	}
}
