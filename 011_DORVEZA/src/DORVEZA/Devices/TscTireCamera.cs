using LANNELIO.Devices;

namespace DORVEZA.Devices
{
    /// <summary>
    /// One of the two tire cameras of a <see cref="TscDevice"/>: the camera (found by its serial
    /// number) as a camera of the station.
    /// </summary>
    public class TscTireCamera : BaseCamera, IDeviceCamera
    {
        private readonly ICamera camera;

        public Device Device { get; }

        public TscTireCamera(TscDevice device, ICamera camera)
        {
            Device = device;
            this.camera = camera;
        }

        public override bool IsConnected => camera.IsConnected;
        public override bool HasContiniousMode => camera.HasContiniousMode;
        public override bool IsGrabbing => camera.IsGrabbing;
        public override bool CanAutoFocus => camera.CanAutoFocus;
        public override string Name => camera.Name;
        public override string ModelName => camera.ModelName;
        public override string Serialnumber => camera.Serialnumber;

        public override event EventHandler<ImageEventArgs> NewFrame
        {
            add => camera.NewFrame += value;
            remove => camera.NewFrame -= value;
        }

        public override event EventHandler CameraConnectionLost
        {
            add => camera.CameraConnectionLost += value;
            remove => camera.CameraConnectionLost -= value;
        }

        public override void Connect() => camera.Connect();
        public override void Disconnect() => camera.Disconnect();
        protected override Image GrabImageInternal() => camera.GrabImage();
        public override void StartAutofocus() => camera.StartAutofocus();
        public override Rectangle GetFocusArea() => camera.GetFocusArea();
        public override void StartContiniousGrabbing() => camera.StartContiniousGrabbing();
        public override void StopContiniousGrabbing() => camera.StopContiniousGrabbing();
    }
}
