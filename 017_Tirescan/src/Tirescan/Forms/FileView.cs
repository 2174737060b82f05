/*
 * A clickable tile that shows an icon and a file or folder name, and opens that path with the
 * shell. Setting Filename loads the icon: the associated icon for a file, or the shell icon from
 * SHGetFileInfo for a folder, whose native handle is then destroyed. It then resizes the height to
 * fit the name when AutoHeight is on, and repaints. A click or the Enter key runs OpenFile, which
 * raises the cancellable FileOpening and starts the process on a worker thread. It raises
 * FileOpened only if waiting for the process to become idle did not throw. Hover and focus are
 * kept as flags in ctlState and tint the background.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using LANNELIO;

namespace Tirescan.Forms;

public class FileView : Control
{
	/// <summary>
	/// Sequential Unicode layout so SHGetFileInfo can fill it by reference; the two strings are
	/// fixed-size inline character buffers.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct SHFILEINFO
	{
		public IntPtr hIcon;
		public IntPtr iIcon;
		public uint dwAttributes;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string szDisplayName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
		public string szTypeName;
	};

	private Image icon;
	private ControlState ctlState = ControlState.Default;
	/// <summary>
	/// Top of the name text, below the 32-pixel icon drawn at y = 4 (4 + 32 = 36, leaving a 2-pixel
	/// gap).
	/// </summary>
	private const int TEXT_BEGIN_Y = 38;

	private string _filename;

	public const uint SHGFI_ICON = 0x000000100;     // get icon
	public const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
	public const uint SHGFI_SMALLICON = 0x000000001;     // get small icon

	[DllImport("User32.dll")]
	[return: MarshalAs(UnmanagedType.Bool)]
	private extern static bool DestroyIcon(IntPtr hIcon);

	[DllImport("Shell32.dll", CharSet = CharSet.Unicode)]
	private extern static int SHGetFileInfo(string pszPath,
		uint dwFileAttributes,
		ref SHFILEINFO psfi,
		uint cbFileInfo,
		uint uFlags);

	public string Filename
	{
		get => _filename;
		set
		{
			_filename = value;
			Image img = null;
			if (System.IO.File.Exists(value))
			{
				try
				{
					// A failure here leaves img null, so the tile shows no icon.
					img = Icon.ExtractAssociatedIcon(value)?.ToBitmap();
				}
				catch { }
			}
			else if (System.IO.Directory.Exists(value))
			{
				SHFILEINFO shinfo = new();
				try
				{
					// cbFileInfo is the marshalled size of the struct, and SHGFI_ICON asks for
					// hIcon to be filled.
					SHGetFileInfo(value, 0, ref shinfo, (uint)Marshal.SizeOf(shinfo), SHGFI_ICON);
					// The bitmap is made before the finally block destroys the native icon handle.
					img = Icon.FromHandle(shinfo.hIcon)?.ToBitmap();
				}
				catch { }
				finally
				{
					// hIcon stays zero when the call gave no icon, so only a returned handle is
					// destroyed.
					if (shinfo.hIcon != IntPtr.Zero)
					{
						DestroyIcon(shinfo.hIcon);
					}
				}
			}
			// A path that is neither an existing file nor an existing folder clears the icon.
			icon = img;
			if(AutoHeight)
			{
				AutoHeightControl();
			}
			Invalidate();
		}
	}

	private bool _showFileExtensions = true;
	[DefaultValue(true)]
	public bool ShowFileExtensions
	{
		get => _showFileExtensions;
		set
		{
			_showFileExtensions = value;
			if (AutoHeight)
			{
				AutoHeightControl();
			}
			Invalidate();
		}
	}

	private bool _autoHeight = true;
	[DefaultValue(true)]
	public bool AutoHeight
	{
		get => _autoHeight;
		set
		{
			_autoHeight = value;
			if (value)
			{
				AutoHeightControl();
			}
		}
	}

	/// <summary>
	/// Assignments through this property and Font are ignored; the control's own code sizes itself
	/// through base.Size and Height.
	/// </summary>
	public new Size Size
	{
		get => base.Size;
		set { }
	}

	public new Font Font
	{
		get => base.Font;
		set { }
	}

	public event CancelEventHandler FileOpening;
	public event EventHandler FileOpened;

	public FileView()
	{
		InitializeComponent();
		base.Size = new Size(120, 50);
	}

	private void InitializeComponent()
	{
		SuspendLayout();
		Cursor = Cursors.Hand;
		DoubleBuffered = true;
		ResumeLayout(false);
	}

	public async Task OpenFile()
	{
		if (string.IsNullOrWhiteSpace(Filename))
		{
			return;
		}
		try
		{
			CancelEventArgs args = new();
			FileOpening?.Invoke(this, args);
			if (args.Cancel)
			{
				return;
			}

			bool sucessfull = false;
			Cursor = Cursors.WaitCursor;
			await Task.Run(() =>
			{
				// With UseShellExecute the path opens in its associated program; a null process or
				// one that has already exited leaves sucessfull false.
				Process process = Process.Start(new ProcessStartInfo(Filename) { UseShellExecute = true });
				if (process != null)
				{
					if (!process.HasExited)
					{
						try
						{
							// Waits at most 10 000 ms; the flag is written on the worker thread
							// and read after the await.
							process.WaitForInputIdle((int)TimeSpan.FromSeconds(10).TotalMilliseconds);
							sucessfull = true;
						}
						catch (Exception ex)
						{
							Logger.Log(ex, "Failed to open file \"" + Filename + "\" with FileView.", ELogType.Debug);
						}
					}
				}
			});
			if (sucessfull)
			{
				FileOpened?.Invoke(this, EventArgs.Empty);
			}
		}
		catch (Exception e)
		{
			// Errors from the FileOpening handlers or from starting the process end here; the
			// finally block still restores the hand cursor, also after a cancel.
			FormMessageHandler.HandleError(e);
		}
		finally
		{
			Cursor = Cursors.Hand;
		}
	}

	protected async override void OnClick(EventArgs e)
	{
		base.OnClick(e);
		// Taking focus sets the Active flag, so the tile stays highlighted while its file is
		// opened.
		Select();
		await OpenFile();
	}

	protected async override void OnKeyPress(KeyPressEventArgs e)
	{
		base.OnKeyPress(e);
		if (e.KeyChar == '\r')
		{
			await OpenFile();
		}
	}

	protected override void OnMouseHover(EventArgs e)
	{
		base.OnMouseHover(e);
		ctlState |= ControlState.Hover;
		Invalidate();
	}

	protected override void OnMouseLeave(EventArgs e)
	{
		base.OnMouseLeave(e);
		ctlState &= ~ControlState.Hover;
		Invalidate();
	}

	protected override void OnGotFocus(EventArgs e)
	{
		base.OnGotFocus(e);
		ctlState |= ControlState.Active;
		Invalidate();
	}

	protected override void OnLostFocus(EventArgs e)
	{
		base.OnLostFocus(e);
		ctlState &= ~ControlState.Active;
		Invalidate();
	}

	protected override void OnPaintBackground(PaintEventArgs pevent)
	{
		base.OnPaintBackground(pevent);
		// The Active fill is painted first, and the Hover fill is drawn over it when both flags
		// are set.
		if ((ctlState & ControlState.Active) > 0)
		{
			using SolidBrush b = new(ControlPaint.Dark(BackColor, -0.4f));
			pevent.Graphics.FillRectangle(b, ClientRectangle);
		}
		if ((ctlState & ControlState.Hover) > 0)
		{
			using SolidBrush b = new(ControlPaint.Dark(BackColor, -0.3f));
			pevent.Graphics.FillRectangle(b, ClientRectangle);
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		base.OnPaint(e);
		e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
		string t;
		if (icon != null)
		{
			using Image c = new Bitmap(icon, 32, 32);
			e.Graphics.DrawImage(c, (Width / 2f) - (c.Width / 2f), 4);
		}
		t = Filename;
		if (!string.IsNullOrEmpty(t))
		{
			using SolidBrush b = new(ForeColor);
			e.Graphics.DrawString(ShowFileExtensions ? System.IO.Path.GetFileName(t) : System.IO.Path.GetFileNameWithoutExtension(t), Font, b, new RectangleF(0, TEXT_BEGIN_Y, Width, Height - TEXT_BEGIN_Y), new StringFormat() { Alignment = StringAlignment.Center });
		}
		if (DesignMode)
		{
			using Pen p = new(Color.Gray)
			{
				DashStyle = DashStyle.Dash
			};
			// Dashed outline appears only in the designer, so an empty tile can still be seen
			// there.
			e.Graphics.DrawRectangle(p, new Rectangle(0, 0, ClientRectangle.Width - 1, DisplayRectangle.Height - 1));
		}
	}

	/// <summary>
	/// Measures the same name OnPaint draws, wrapped to the control width. With no filename the
	/// height is 3, so Bottom = 38 + 3 = 41.
	/// </summary>
	public Rectangle GetTextArea()
	{
		Size size = Size.Empty;
		if (!string.IsNullOrEmpty(Filename))
		{
			size = TextRenderer.MeasureText(ShowFileExtensions ? System.IO.Path.GetFileName(Filename) : System.IO.Path.GetFileNameWithoutExtension(Filename), Font, new Size(Width, Height - TEXT_BEGIN_Y), TextFormatFlags.WordBreak | TextFormatFlags.HorizontalCenter);
		}
		return new Rectangle(0, TEXT_BEGIN_Y, Width, size.Height + 3);
	}

	/// <summary>
	/// Example: a name 15 pixels tall gives Height = 38 + 15 + 3 = 56.
	/// </summary>
	private void AutoHeightControl()
	{
		Rectangle r = GetTextArea();
		if (Height != r.Bottom)
		{
			Height = r.Bottom;
		}
	}

	[Flags]
	private enum ControlState
	{
		Default = 0,
		Hover = 1 << 0,
		Active = 1 << 1,
	}
}
