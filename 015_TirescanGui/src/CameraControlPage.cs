using LANNELIO.Devices;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Shows the image of a device camera (service settings): grab a picture, autofocus.
    /// </summary>
    public class CameraControlPage : DefaultDialogForm
    {
        private readonly PictureBox pictureBox = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
        private readonly Button btnGrab = new Button { Dock = DockStyle.Left, AutoSize = true, Text = Strings.ShowPhoto };
        private readonly Button btnFocus = new Button { Dock = DockStyle.Left, AutoSize = true, Text = Strings.FocusCamera };
        private ICamera camera;

        public CameraControlPage()
        {
            ClientSize = new Size(800, 600);
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            buttons.Controls.Add(btnFocus);
            buttons.Controls.Add(btnGrab);
            Controls.Add(pictureBox);
            Controls.Add(buttons);
            btnGrab.Click += (s, e) => Run(() => pictureBox.Image = camera.GrabImage());
            btnFocus.Click += (s, e) => Run(camera.StartAutofocus);
        }

        public ICamera GetCamera() => camera;

        public void SetCamera(ICamera camera)
        {
            this.camera = camera;
            btnFocus.Enabled = camera?.CanAutoFocus ?? false;
            btnGrab.Enabled = camera != null;
        }

        private void Run(Action action)
        {
            try
            {
                if (!camera.IsConnected)
                    camera.Connect();
                action();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }
    }
}
