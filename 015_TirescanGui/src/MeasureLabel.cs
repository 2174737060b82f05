using Tirescan.Data;

namespace Tirescan.Gui
{
    /// <summary>
    /// Label over the 3-D analysis that shows a measurement the user placed (name and result in
    /// mm); the user can drag it and delete the measurement with its close button.
    /// </summary>
    public class MeasureLabel : UserControl
    {
        private readonly Label lblText = new Label { Dock = DockStyle.Fill, AutoSize = false, TextAlign = ContentAlignment.MiddleCenter, ForeColor = Color.White };
        private readonly Button btnDelete = new Button { Dock = DockStyle.Right, Width = 22, Text = "×", FlatStyle = FlatStyle.Flat, ForeColor = Color.White };
        private Point dragStart;

        /// <summary>Raised when the user deletes the measurement.</summary>
        public event EventHandler Delete;

        public MeasureLabel(IUserMeasure measurePoint)
        {
            MeasurePoint = measurePoint;
            Size = new Size(110, 26);
            BackColor = Color.FromArgb(64, 64, 64);
            btnDelete.FlatAppearance.BorderSize = 0;
            Controls.Add(lblText);
            Controls.Add(btnDelete);
            btnDelete.Click += (s, e) => Delete?.Invoke(this, EventArgs.Empty);
            lblText.MouseDown += (s, e) => { dragStart = e.Location; OnMouseDown(e); };
            lblText.MouseMove += (s, e) =>
            {
                if (e.Button == MouseButtons.Left)
                    Location = new Point(Left + e.X - dragStart.X, Top + e.Y - dragStart.Y);
            };
            UpdateResult();
        }

        public IUserMeasure MeasurePoint { get; }

        /// <summary>Shows the current result of the measurement.</summary>
        public void UpdateResult()
        {
            var result = MeasurePoint.GetResult();
            string value = result != null && result.IsValid ? result.GetRoundedValue(1).ToString("0.0") + " mm" : "-";
            lblText.Text = string.IsNullOrEmpty(MeasurePoint.Name) ? value : MeasurePoint.Name + ": " + value;
        }
    }

    /// <summary>Height of one point of the scan.</summary>
    public class MeasureLabelPoint : MeasureLabel
    {
        public MeasureLabelPoint(MeasurePoint measurePoint) : base(measurePoint) { }
    }

    /// <summary>Depth between two points.</summary>
    public class MeasureLabelDepth : MeasureLabel
    {
        public MeasureLabelDepth(MeasurePointDepth measurePoint) : base(measurePoint) { }
    }

    /// <summary>Depth under a stamp of the configured diameter.</summary>
    public class MeasureLabelStampDepth : MeasureLabel
    {
        public MeasureLabelStampDepth(MeasureStampDepth measurePoint) : base(measurePoint) { }

        public new MeasureStampDepth MeasurePoint => (MeasureStampDepth)base.MeasurePoint;
    }

    /// <summary>Distance between two points.</summary>
    public class MeasureLabelPt2Pt : MeasureLabel
    {
        public MeasureLabelPt2Pt(MeasurePointPt2Pt measurePoint) : base(measurePoint) { }
    }

    public static class MeasureLabelFactory
    {
        /// <summary>The label for a measurement, or null for a kind that has no label.</summary>
        public static MeasureLabel CreateLabel(IUserMeasure measure) => measure switch
        {
            MeasureStampDepth stamp => new MeasureLabelStampDepth(stamp),
            MeasurePointPt2Pt pt2Pt => new MeasureLabelPt2Pt(pt2Pt),
            MeasurePointDepth depth => new MeasureLabelDepth(depth),
            MeasurePoint point => new MeasureLabelPoint(point),
            _ => null,
        };
    }

    public static class MeasureLabelLayouter
    {
        /// <summary>
        /// The location for a label that should be at <paramref name="desired"/>: moved into
        /// <paramref name="bounds"/> and, if it would cover <paramref name="avoid"/>, below it.
        /// </summary>
        public static Point LocateNear(Control label, Rectangle bounds, Point desired, Rectangle avoid = default)
        {
            var area = new Rectangle(desired, label.Size);
            if (!avoid.IsEmpty && area.IntersectsWith(avoid))
                area.Y = avoid.Bottom + 5;
            area.X = Math.Max(bounds.Left, Math.Min(area.X, bounds.Right - area.Width));
            area.Y = Math.Max(bounds.Top, Math.Min(area.Y, bounds.Bottom - area.Height));
            return area.Location;
        }
    }
}
