using Tirescan.Forms;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Asks for the step widths (mm, across and along the tire) with which the envelope of a
    /// tire is calculated again.
    /// </summary>
    public class EnvelopeForm : DefaultDialogButtonForm
    {
        private readonly NumericUpDown numAxial = new NumericUpDown { Dock = DockStyle.Top, DecimalPlaces = 1, Minimum = 0.1m, Maximum = 100, Increment = 0.5m };
        private readonly NumericUpDown numRadial = new NumericUpDown { Dock = DockStyle.Top, DecimalPlaces = 1, Minimum = 0.1m, Maximum = 100, Increment = 0.5m };

        public EnvelopeForm()
        {
            Text = Strings.Envelope;
            ClientSize = new Size(360, 170);
            var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10) };
            panel.Controls.Add(numRadial);
            panel.Controls.Add(new Label { Dock = DockStyle.Top, Text = "↕ (mm)" });
            panel.Controls.Add(numAxial);
            panel.Controls.Add(new Label { Dock = DockStyle.Top, Text = "↔ (mm)" });
            Controls.Add(panel);
            panel.BringToFront();
        }

        /// <summary>Step width across the tire in mm.</summary>
        public double ValueAxial
        {
            get => (double)numAxial.Value;
            set => numAxial.Value = Math.Min(numAxial.Maximum, Math.Max(numAxial.Minimum, (decimal)value));
        }

        /// <summary>Step width along the tire in mm.</summary>
        public double ValueRadial
        {
            get => (double)numRadial.Value;
            set => numRadial.Value = Math.Min(numRadial.Maximum, Math.Max(numRadial.Minimum, (decimal)value));
        }
    }
}
