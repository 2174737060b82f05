// Stand-in for LANNELIO.Devices.Cameras.Webcam, the driver of a USB webcam chosen by its name
// (DirectShow on Windows). No camera device is attached here: Connect fails as it does when the
// named webcam is not plugged in, so the program reports "no camera" and goes on.
using System;
using System.Drawing;

namespace LANNELIO.Devices.Cameras
{
    public class Webcam : BaseCamera, IDisposable
    {
        private readonly string name;

        public Webcam(string name)
        {
            this.name = name;
        }

        public Size FrameSize { get; private set; }

        public override bool IsConnected => false;
        public override bool HasContiniousMode => false;
        public override bool IsGrabbing => false;
        public override bool CanAutoFocus => false;
        public override string Name => name;
        public override string ModelName => name;
        public override string Serialnumber => "";

        public override event EventHandler<ImageEventArgs> NewFrame;
        public override event EventHandler CameraConnectionLost;

        public void SetFrameSize(Size frameSize) => FrameSize = frameSize;

        public override void Connect() => throw new InvalidOperationException($"Webcam \"{name}\" was not found.");
        public override void Disconnect() { }
        protected override Image GrabImageInternal() => throw new InvalidOperationException($"Webcam \"{name}\" is not connected.");
        public override void StartAutofocus() => throw new NotSupportedException();
        public override Rectangle GetFocusArea() => Rectangle.Empty;
        public override void StartContiniousGrabbing() => throw new NotSupportedException();
        public override void StopContiniousGrabbing() { }
        public void Dispose() => Disconnect();
    }
}
