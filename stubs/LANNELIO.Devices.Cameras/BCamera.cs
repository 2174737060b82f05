// Stand-in for LANNELIO.Devices.Cameras.BCamera, the driver of a Baumer industrial camera found by
// its serial number (Baumer GAPI on Windows). No such camera is attached here: Connect fails as it
// does when the camera with this serial number does not answer. A camera can be "plugged in" for a
// simulated station by listing its serial number in the environment variable
// BCAMERA_STANDIN_SERIALS (separated by ';' or ','): it then connects and each grab delivers a
// generated photo of a tire seen from above (dark tire with a light rim on a light background, its
// centre 60 px right of and 20 px below the image centre).
using System;
using System.Drawing;
using System.Linq;

namespace LANNELIO.Devices.Cameras
{
    public class BCamera : BaseCamera
    {
        public const string STANDIN_SERIALS_VARIABLE = "BCAMERA_STANDIN_SERIALS";

        private readonly string serialNumber;
        private bool isConnected;

        public BCamera(string serialNumber)
        {
            this.serialNumber = serialNumber;
        }

        public override bool IsConnected => isConnected;
        public override bool HasContiniousMode => false;
        public override bool IsGrabbing => false;
        public override bool CanAutoFocus => false;
        public override string Name => "Baumer camera " + serialNumber;
        public override string ModelName => "";
        public override string Serialnumber => serialNumber;

        public override event EventHandler<ImageEventArgs> NewFrame;
        public override event EventHandler CameraConnectionLost;

        public override void Connect()
        {
            var attached = (Environment.GetEnvironmentVariable(STANDIN_SERIALS_VARIABLE) ?? "").Split(';', ',').Select(s => s.Trim());
            if (string.IsNullOrEmpty(serialNumber) || !attached.Contains(serialNumber))
                throw new InvalidOperationException($"Camera {serialNumber} was not found.");
            isConnected = true;
        }

        public override void Disconnect() => isConnected = false;

        protected override Image GrabImageInternal()
        {
            if (!isConnected)
                throw new InvalidOperationException($"Camera {serialNumber} is not connected.");
            var image = new Bitmap(800, 600);
            using (var g = Graphics.FromImage(image))
            using (var tire = new SolidBrush(Color.FromArgb(30, 30, 30)))
            using (var rim = new SolidBrush(Color.FromArgb(170, 170, 175)))
            {
                g.Clear(Color.FromArgb(215, 215, 210));
                var center = new Point(image.Width / 2 + 60, image.Height / 2 + 20);
                g.FillEllipse(tire, center.X - 200, center.Y - 200, 400, 400);
                g.FillEllipse(rim, center.X - 110, center.Y - 110, 220, 220);
            }
            return image;
        }

        public override void StartAutofocus() => throw new NotSupportedException();
        public override Rectangle GetFocusArea() => Rectangle.Empty;
        public override void StartContiniousGrabbing() => throw new NotSupportedException();
        public override void StopContiniousGrabbing() { }
    }
}
