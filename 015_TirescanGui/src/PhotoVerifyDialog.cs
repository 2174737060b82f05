namespace Tirescan.Gui
{
    /// <summary>
    /// Shows a photo with a message and lets the user keep or discard it (OK / Cancel).
    /// </summary>
    public class PhotoVerifyDialog : DefaultDialogButtonForm
    {
        private readonly PictureBox pictureBox = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
        private readonly Label lblInfo = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 40, Padding = new Padding(8) };

        public PhotoVerifyDialog()
        {
            ClientSize = new Size(800, 600);
            Controls.Add(pictureBox);
            Controls.Add(lblInfo);
            pictureBox.BringToFront();
        }

        public Image Photo
        {
            get => pictureBox.Image;
            set => pictureBox.Image = value;
        }

        public string InfoMessage
        {
            get => lblInfo.Text;
            set => lblInfo.Text = value;
        }
    }
}
