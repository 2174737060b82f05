/*
 * A form whose whole client area is one docked HistogramView. Its Histogram property passes
 * straight through to that view, so assigning a histogram redraws the chart.
 */
using LANNELIO;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace Tirescan.Forms
{
    public class HistogramPage : Form
    {
        private IContainer components;
        private HistogramView histogramView1;

        public HistogramPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chains to the parameterless constructor first, because histogramView1 only exists after
        /// InitializeComponent has run.
        /// </summary>
        public HistogramPage(LANNELIO.Histogram<float> histogram) : this()
        {
            Histogram = histogram;
        }

        public LANNELIO.Histogram<float> Histogram
        {
            get { return histogramView1.Histogram; }
            set { histogramView1.Histogram = value; }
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
            histogramView1 = new HistogramView();
            SuspendLayout();
            // 
            // histogramView1
            // 
            histogramView1.Dock = DockStyle.Fill;
            histogramView1.Location = new Point(0, 0);
            histogramView1.Name = "histogramView1";
            histogramView1.Size = new Size(800, 450);
            histogramView1.TabIndex = 0;
            histogramView1.Text = "histogramView1";
            // 
            // HistogramPage
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Controls.Add(histogramView1);
            Name = "HistogramPage";
            Text = "HistogramPage";
            ResumeLayout(false);
        }
    }
}
