// Stand-in for LANNELIO.Devices.Cameras.BCamera, the driver of a Baumer industrial camera found by
// its serial number (Baumer GAPI on Windows). No such camera is attached here: Connect fails as it
// does when the camera with this serial number does not answer.
using System;
using System.Drawing;

namespace LANNELIO.Devices.Cameras
{
    public class BCamera : BaseCamera
    {
        private readonly string serialNumber;

        public BCamera(string serialNumber)
        {
            this.serialNumber = serialNumber;
        }

        public override bool IsConnected => false;
        public override bool HasContiniousMode => false;
        public override bool IsGrabbing => false;
        public override bool CanAutoFocus => false;
        public override string Name => "Baumer camera " + serialNumber;
        public override string ModelName => "";
        public override string Serialnumber => serialNumber;

        public override event EventHandler<ImageEventArgs> NewFrame;
        public override event EventHandler CameraConnectionLost;

        public override void Connect() => throw new InvalidOperationException($"Camera {serialNumber} was not found.");
        public override void Disconnect() { }
        protected override Image GrabImageInternal() => throw new InvalidOperationException($"Camera {serialNumber} is not connected.");
        public override void StartAutofocus() => throw new NotSupportedException();
        public override Rectangle GetFocusArea() => Rectangle.Empty;
        public override void StartContiniousGrabbing() => throw new NotSupportedException();
        public override void StopContiniousGrabbing() { }
    }
}
