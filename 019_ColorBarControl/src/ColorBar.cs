using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace ColorBarControl
{
	/// <summary>
	/// the colorbar, which is used as a background for the tracktickmark
	/// </summary>
	public class ColorBar : System.Windows.Forms.Control, INotifyPropertyChanged
	{
		private Dictionary<float, Color> colors;
		private Orientation _orientation;
		private System.ComponentModel.IContainer components;

		[Description("Gibt die UI Größe des Farbbalkens an.")]
		[Category("Darstellung")]
		private Rectangle BarRectangle => new Rectangle(Padding.Left, Padding.Top, ClientRectangle.Width - Padding.Horizontal, ClientRectangle.Height - Padding.Vertical);

		/// <summary>
		/// Gets or sets the orientation of the control.
		/// </summary>
		/// <value>
		/// A valid value of the enumeration.
		/// </value>
		public Orientation Orientation
		{
			get => _orientation;
			set
			{
				_orientation = value;
				OnPropertyChanged("Orientation");
				// Rebuilding the blend also invalidates, so a new orientation is redrawn.
				UpdateColors();
			}
		}

		/// <summary>
		/// is triggered when a property is changed
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// is triggered when the colors are changed
		/// </summary>
		public event EventHandler BarColorsChanged;
		private ColorBlend colorBlend = new ColorBlend();
		/// <summary>
		/// Color.Green is not full intensity, so this explicit 0,255,0 gives pure green in the
		/// gradients.
		/// </summary>
		private Color colorGreen = System.Drawing.Color.FromArgb(0, 255, 0);

		/// <summary>
		/// initializes thbe colorbar
		/// </summary>
		public ColorBar()
		{
			InitializeComponent();
			DoubleBuffered = true;
			ResizeRedraw = true;
			// SW_WS is the default, so colors and colorBlend are set before the first paint.
			SetColors(EGradients.SW_WS);
		}

		protected void UpdateColors()
		{
			// Positions come from the dictionary keys; GDI+ interpolation expects them in 0..1,
			// starting at 0 and ending at 1, with the same count as the colors, so custom
			// dictionaries must follow that.
			colorBlend.Positions = colors.Keys.ToArray();
			colorBlend.Colors = colors.Values.ToArray();
			Invalidate();
		}

		public void SetColors(EGradients gradient)
		{
			switch (gradient)
			{
				case EGradients.SW_WS:
					SetColors(new[]
					{
						System.Drawing.Color.Black,
						System.Drawing.Color.White
					});
					break;
				case EGradients.WS_SW:
					SetColors(new[]
					{
						System.Drawing.Color.White,
						System.Drawing.Color.Black
					});
					break;
				case EGradients.RGB:
					SetColors(new[]
					{
						System.Drawing.Color.Red,
						colorGreen,
						System.Drawing.Color.Blue
					});
					break;
				case EGradients.BGR:
					SetColors(new[]
					{
						System.Drawing.Color.Blue,
						colorGreen,
						System.Drawing.Color.Red
					});
					break;
				case EGradients.RYGCB:
					SetColors(new[]
					{
						System.Drawing.Color.Red,
						System.Drawing.Color.Yellow,
						colorGreen,
						System.Drawing.Color.Cyan,
						System.Drawing.Color.Blue
					});
					break;
				case EGradients.BCGYR:
					SetColors(new[]
					{
						System.Drawing.Color.Blue,
						System.Drawing.Color.Cyan,
						colorGreen,
						System.Drawing.Color.Yellow,
						System.Drawing.Color.Red
					});
					break;
			}
		}

		/// <summary>
		/// sets the colors of the colorbar from a list of colors
		/// </summary>
		public void SetColors(Color[] colors)
		{
			var dict = new Dictionary<float, Color>();
			for (int i = 0; i < colors.Length; i++)
			{
				// Spreads the stops evenly from 0 to 1; three colors give positions 0, 0.5 and 1.
				// A single color divides 0 by 0 and gives NaN, and an empty array adds nothing.
				dict.Add((i / (colors.Length - 1f)), colors[i]);
			}
			SetColors(dict);
		}

		/// <summary>
		/// sets the colors of the colorbar from a Dictionary of positions and colors
		/// </summary>
		/// <param name="colors"></param>
		public void SetColors(Dictionary<float, Color> colors)
		{
			// The dictionary is kept by reference, so later changes by the caller only show after
			// the next UpdateColors call.
			this.colors = colors;
			UpdateColors();
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
			// Padding can leave no area to fill, and a zero-sized rectangle makes
			// LinearGradientBrush throw.
			if (BarRectangle.Width <= 0 || BarRectangle.Height <= 0)
			{
				return;
			}

			// Both start colors are BackColor and only serve the constructor; InterpolationColors
			// below replaces them with the blend.
			LinearGradientBrush gradientBrush = new LinearGradientBrush(BarRectangle, BackColor, BackColor,
				Orientation == Orientation.Vertical ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal);
			gradientBrush.InterpolationColors = colorBlend;
			if (RightToLeft == RightToLeft.Yes)
			{
				// Rotating by 180 degrees turns the gradient direction around, so the first stop
				// is drawn at the far end.
				gradientBrush.RotateTransform(180);
			}

			pe.Graphics.FillRectangle(gradientBrush, BarRectangle);
		}

		private void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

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
			this.SuspendLayout();
			this.Size = new Size(50, 200);
			this.ResumeLayout(false);
		}
	}
}
