/*
 * A tool strip whose checked buttons are painted in one solid color. The constructor creates a
 * CustomColorTable and passes it to a professional renderer. CheckedBackgroundColor reads and
 * writes that table's color, which both gradient ends of a checked button return.
 * CustomToolStripControlHost lets a tool strip host a control, using an empty Control when none is
 * given.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Tirescan.Forms
{
    public partial class CustomToolStrip : ToolStrip
    {
        public CustomToolStrip()
        {
            this.InitializeComponent();
            this.colorTable = new CustomColorTable();
            this.Renderer = new ToolStripProfessionalRenderer(this.colorTable);
        }

        private CustomColorTable colorTable;

        public Color CheckedBackgroundColor
        {
            get { return this.colorTable.ButtonCheckedColor; }
            set { this.colorTable.ButtonCheckedColor = value; }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }
    }

    public class CustomColorTable : ProfessionalColorTable
    {
        public override Color ButtonCheckedGradientBegin
        {
            get
            {
                return this.ButtonCheckedColor;
            }
        }

        public override Color ButtonCheckedGradientEnd
        {
            get
            {
                return this.ButtonCheckedColor;
            }
        }

        /// <summary>
        /// Default is a blue at alpha 128 of 255, so it is half transparent.
        /// </summary>
        public Color ButtonCheckedColor { get; set; } = Color.FromArgb(128, 0, 120, 215);
    }

    public class CustomToolStripControlHost : ToolStripControlHost
    {
        public CustomToolStripControlHost() : base(new Control())
        {
        }

        public CustomToolStripControlHost(Control c) : base(c)
        {
        }
    }
}
