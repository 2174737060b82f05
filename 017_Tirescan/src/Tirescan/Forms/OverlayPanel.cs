using System.Windows.Forms;

namespace Tirescan.Forms;

/// <summary>
/// Panel counterpart of <see cref="FlowOverlayPanel"/>: WS_EX_COMPOSITED paints the panel and its
/// children together, double-buffered, so overlapping children do not flicker.
/// </summary>
public class OverlayPanel : Panel
{
	protected override CreateParams CreateParams
	{
		get
		{
			CreateParams cp = base.CreateParams;
			cp.ExStyle |= (int)0x02000000; // Turn on WS_EX_COMPOSITED
			cp.Style &= ~(int)0x02000000; //turn off WS_CLIPCHILDREN
			return cp;
		}
	}
}
