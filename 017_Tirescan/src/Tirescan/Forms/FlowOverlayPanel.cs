/*
 * A FlowLayoutPanel whose window is created with composited painting and without clipping the
 * areas of its children, so overlapping children are painted together in one pass.
 */
using LANNELIO;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Tirescan.Forms;

public class FlowOverlayPanel : FlowLayoutPanel
{
	private System.ComponentModel.IContainer components;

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

	public FlowOverlayPanel()
	{
		InitializeComponent();
	}
	#region Component Designer generated code

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
	}

	#endregion
}
