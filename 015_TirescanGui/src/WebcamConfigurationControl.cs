namespace Tirescan.Gui
{
    /// <summary>
    /// Name and resolution of the webcam used instead of a device camera.
    /// </summary>
    public class WebcamConfigurationControl : UserControl
    {
        private readonly TextBox txtName = new TextBox { Dock = DockStyle.Top };
        private readonly NumericUpDown numWidth = new NumericUpDown { Dock = DockStyle.Top, Maximum = 10000 };
        private readonly NumericUpDown numHeight = new NumericUpDown { Dock = DockStyle.Top, Maximum = 10000 };

        public WebcamConfigurationControl()
        {
            Padding = new Padding(10);
            Controls.Add(numHeight);
            Controls.Add(numWidth);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Resolution (width x height)" });
            Controls.Add(txtName);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Webcam" });
        }

        public string WebCamName
        {
            get => txtName.Text;
            set => txtName.Text = value;
        }

        public Size Resolution
        {
            get => new Size((int)numWidth.Value, (int)numHeight.Value);
            set
            {
                numWidth.Value = Math.Min(numWidth.Maximum, Math.Max(0, value.Width));
                numHeight.Value = Math.Min(numHeight.Maximum, Math.Max(0, value.Height));
            }
        }
    }
}
