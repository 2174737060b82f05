// Stand-in for AWinLib.Controls.WinForms.Toggle (AWinLib is not served by a registry): a check box
// drawn as an on/off switch whose track takes the colour of its state.
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace AWinLib.Controls.WinForms
{
    public class Toggle : CheckBox
    {
        public Toggle()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        [DefaultValue(typeof(Color), "DodgerBlue")]
        public Color CheckedBackColor { get; set; } = Color.DodgerBlue;

        [DefaultValue(typeof(Color), "White")]
        public Color UncheckedBackColor { get; set; } = Color.White;

        /// <summary>Track colour of the indeterminate state.</summary>
        [DefaultValue(typeof(Color), "DarkGray")]
        public Color IntermediateBackColor { get; set; } = Color.DarkGray;

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(Parent?.BackColor ?? BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            int h = Math.Min(ClientSize.Height - 2, 24), w = h * 2;
            var track = new Rectangle(1, (ClientSize.Height - h) / 2, w, h);
            var color = CheckState switch { CheckState.Checked => CheckedBackColor, CheckState.Indeterminate => IntermediateBackColor, _ => UncheckedBackColor };
            using (var path = new GraphicsPath())
            {
                path.AddArc(track.X, track.Y, h, h, 90, 180);
                path.AddArc(track.Right - h, track.Y, h, h, 270, 180);
                path.CloseFigure();
                using var brush = new SolidBrush(Enabled ? color : SystemColors.Control);
                g.FillPath(brush, path);
                g.DrawPath(Pens.Gray, path);
            }
            int thumbX = CheckState == CheckState.Checked ? track.Right - h + 2 : CheckState == CheckState.Indeterminate ? track.X + (w - h) / 2 + 2 : track.X + 2;
            g.FillEllipse(Brushes.White, thumbX, track.Y + 2, h - 4, h - 4);
            g.DrawEllipse(Pens.Gray, thumbX, track.Y + 2, h - 4, h - 4);
            var textRect = new Rectangle(track.Right + 4, 0, Math.Max(0, ClientSize.Width - track.Right - 4), ClientSize.Height);
            TextRenderer.DrawText(g, Text, Font, textRect, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }
    }
}
