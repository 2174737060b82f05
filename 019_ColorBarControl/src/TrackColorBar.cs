/*
 * Combines a tick-mark track with a vertical colour gradient bar into one control that shows a
 * selectable value range over a colour scale. The tick mark holds all values and limits. The
 * properties here read and write it directly, and its events are re-raised to consumers. Whenever
 * either slider moves, the colour bar's top and bottom padding is reset so the gradient is drawn
 * only between the two slider arrows. Gradient and right-to-left settings are passed down to the
 * child controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ColorBarControl
{
	public class TrackColorBar : System.Windows.Forms.UserControl, INotifyPropertyChanged
	{
		private System.ComponentModel.IContainer components;
		private ColorBar colorBar;
		private Panel panelBase;
		private TrackTickMark trackTickMark;
		#region Eigenschaften

		/// <summary>
		/// triggered when the range of values changes
		/// </summary>
		public event EventHandler RangeChanged;

		/// <summary>
		/// triggered when the minimum of values changes
		/// </summary>
		public event ValueChangedEventHandler TrackMinimumChanged;

		/// <summary>
		/// triggered when the maximum of values changes
		/// </summary>
		public event ValueChangedEventHandler TrackMaximumChanged;

		/// <summary>
		/// triggered when the range of the selected values changes
		/// </summary>
		public event EventHandler ValueRangeChanged;

		/// <summary>
		/// triggered when the first value changes
		/// </summary>
		public event ValueChangedEventHandler ValueMinChanged;

		/// <summary>
		/// triggered when the second value changes
		/// </summary>
		public event ValueChangedEventHandler ValueMaxChanged;
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Roh Wert
		/// </summary>
		[Description("Stellt den Wert des kleineren Sliders dar.")]
		[DefaultValue(0)]
		public double TrackValueMin
		{
			get
			{
				return trackTickMark.ValueMin;
			}
			set
			{
				// Writes to the tick mark before raising ValueMinChanged and PropertyChanged; the
				// event carries the value as given rather than reading it back.
				trackTickMark.ValueMin = value;
				ValueMinChanged?.Invoke(this, new ValueChangedEventArgs(value));
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Roh Wert
		/// </summary>
		[Description("Stellt den Wert des größeren Sliders dar.")]
		[DefaultValue(100)]
		public double TrackValueMax
		{
			get
			{
				return trackTickMark.ValueMax;
			}
			set
			{
				trackTickMark.ValueMax = value;
				ValueMaxChanged?.Invoke(this, new ValueChangedEventArgs(value));
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Roh Wert
		/// </summary>
		[Description("Stellt den kleinsten Wert der Skala dar.")]
		[DefaultValue(0)]
		public double TrackMinimum
		{
			// No event is raised here; TrackMinimumChanged fires only through the tick mark's
			// forwarded MinimumChanged event.
			get { return trackTickMark.Minimum; }
			set { trackTickMark.Minimum = value; }
		}

		/// <summary>
		/// Roh Wert
		/// </summary>
		[Description("Stellt den größten Wert der Skala dar.")]
		[DefaultValue(100)]
		public double TrackMaximum
		{
			get { return trackTickMark.Maximum; }
			set { trackTickMark.Maximum = value; }
		}

		/// <summary>
		/// entspricht dem Wert trackTickMark.SliderTextSuffix
		/// </summary>
		public string SliderTextSuffix
		{
			get => trackTickMark.SliderTextSuffix;
			set => trackTickMark.SliderTextSuffix = value;
		}
		#endregion
		#region Konstruktor
		public TrackColorBar()
		{
			InitializeComponent();
			SetStyle(ControlStyles.UserPaint, true);
			DoubleBuffered = true;

			// Forwarded events keep the tick mark as sender, not this control.
			trackTickMark.RangeChanged += (sender, e) => { RangeChanged?.Invoke(sender, e); };
			trackTickMark.MinimumChanged += (sender, e) => { TrackMinimumChanged?.Invoke(sender, e); };
			trackTickMark.MaximumChanged += (sender, e) => { TrackMaximumChanged?.Invoke(sender, e); };
			trackTickMark.ValueRangeChanged += (sender, e) => { ValueRangeChanged?.Invoke(sender, e); };
			// Value changes coming from the tick mark, such as slider drags, go through the
			// TrackValueMin and TrackValueMax setters, so ValueMinChanged, ValueMaxChanged and
			// PropertyChanged are raised here too.
			trackTickMark.ValueMinChanged += (sender, e) => { TrackValueMin = e.Value; };
			trackTickMark.ValueMaxChanged += (sender, e) => { TrackValueMax = e.Value; };
			trackTickMark.SliderMinPosChanged += TrackTickMark_SliderPosChanged;
			trackTickMark.SliderMaxPosChanged += TrackTickMark_SliderPosChanged;
		}
		public void SetColors(EGradients gradient)
		{
			colorBar.SetColors(gradient);
		}
		public void SetColors(Color[] colors)
		{
			colorBar.SetColors(colors);

		}
		public void SetColors(Dictionary<float, Color> colors)
		{
			colorBar.SetColors(colors);
		}

		/// <summary>
		/// Both slider events share this handler, which recomputes the whole vertical padding from
		/// both arrows on each call.
		/// </summary>
		private void TrackTickMark_SliderPosChanged(object sender, SliderPosChangedEventArgs e)
		{
			// Arrow Y positions are rounded to whole pixels because Padding takes ints.
			int topY = (int)Math.Round(trackTickMark.SliderMin.ArrowLocation.Y);
			int bottomY = (int)Math.Round(trackTickMark.SliderMax.ArrowLocation.Y);
			// With Height 920 and arrows at 120 and 800, the top padding is 120 and the bottom
			// padding is 920 - 800 = 120, so the gradient spans y 120 to 800. When the min arrow
			// lies below the max arrow the values are swapped, so the smaller Y always becomes the
			// top padding.
			if (topY < bottomY)
			{
				colorBar.Padding = new Padding(colorBar.Padding.Left, topY, colorBar.Padding.Right, Height - bottomY);
			}
			else
			{
				colorBar.Padding = new Padding(colorBar.Padding.Left, bottomY, colorBar.Padding.Right, Height - topY);
			}
		}
		/// <summary>
		/// Hooked to RightToLeftChanged in InitializeComponent; ColorBar answers RightToLeft.Yes by
		/// rotating its gradient 180 degrees.
		/// </summary>
		private void OnRightToLeftChanged(object sender, EventArgs e)
		{
			trackTickMark.RightToLeft = RightToLeft;
			colorBar.RightToLeft = RightToLeft;
		}
		protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected override void Dispose(bool disposing)
		{
			// The slider handlers are detached before the components are disposed.
			trackTickMark.SliderMinPosChanged -= TrackTickMark_SliderPosChanged;
			trackTickMark.SliderMaxPosChanged -= TrackTickMark_SliderPosChanged;
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// colorBar is added last, so it sits at the back of the z-order and is docked first. It
		/// takes a 15-pixel strip on the right, and trackTickMark fills the rest. Both start with
		/// 20-pixel top and bottom padding, so the bar lines up with the track before any slider
		/// moves.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelBase = new System.Windows.Forms.Panel();
			this.trackTickMark = new TrackTickMark();
			this.colorBar = new ColorBar();
			this.panelBase.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelBase
			// 
			this.panelBase.Controls.Add(this.trackTickMark);
			this.panelBase.Controls.Add(this.colorBar);
			this.panelBase.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBase.Location = new System.Drawing.Point(0, 0);
			this.panelBase.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.panelBase.Name = "panelBase";
			this.panelBase.Size = new System.Drawing.Size(114, 920);
			this.panelBase.TabIndex = 3;
			// 
			// trackTickMark
			// 
			this.trackTickMark.Alignment = EAlignment.Right;
			this.trackTickMark.DecimalPlaces = 2;
			this.trackTickMark.Dock = System.Windows.Forms.DockStyle.Fill;
			this.trackTickMark.Location = new System.Drawing.Point(0, 0);
			this.trackTickMark.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.trackTickMark.Maximum = 100D;
			this.trackTickMark.Minimum = 0D;
			this.trackTickMark.MinimumSize = new System.Drawing.Size(68, 75);
			this.trackTickMark.Name = "trackTickMark";
			this.trackTickMark.Padding = new System.Windows.Forms.Padding(0, 20, 0, 20);
			this.trackTickMark.Size = new System.Drawing.Size(99, 920);
			this.trackTickMark.TabIndex = 2;
			this.trackTickMark.ValueMax = 100D;
			this.trackTickMark.ValueMin = 0D;
			// 
			// colorBar
			// 
			this.colorBar.BackColor = System.Drawing.Color.Gainsboro;
			this.colorBar.Dock = System.Windows.Forms.DockStyle.Right;
			this.colorBar.Location = new System.Drawing.Point(99, 0);
			this.colorBar.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.colorBar.Name = "colorBar";
			this.colorBar.Orientation = Orientation.Vertical;
			this.colorBar.Padding = new System.Windows.Forms.Padding(0, 20, 0, 20);
			this.colorBar.Size = new System.Drawing.Size(15, 920);
			this.colorBar.TabIndex = 0;
			this.colorBar.Text = "colorBar1";
			// 
			// ColorBarCtl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelBase);
			this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.Name = "ColorBarCtl";
			this.Size = new System.Drawing.Size(114, 920);
			this.RightToLeftChanged += OnRightToLeftChanged;
			this.panelBase.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
	#endregion
}
