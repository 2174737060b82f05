namespace LANNELIO.Devices
{
    /// <summary>
    /// Creates the TSS devices that BsmListener finds.
    /// </summary>
    public class TssListener : IListener
    {
        public event DeviceEventHandler DeviceChanged;

        public TssListener()
        {
            DeviceFactory.DeviceRequested += OnDeviceRequested;
        }

        ~TssListener()
        {
            DeviceFactory.DeviceRequested -= OnDeviceRequested;
        }

        private void OnDeviceRequested(DeviceRequestEventArgs e)
        {
            if (e.DeviceDescr is EthernetDeviceDescriptor descriptor && descriptor.Product == TssDevice.PRODUCT)
                e.DeviceInstance = new TssDevice(descriptor);
        }

        /// <summary>
        /// The devices are listed by BsmListener.
        /// </summary>
        public Device[] GetDevices() => new Device[0];

        public void Start()
        {
        }

        public void Stop()
        {
        }
    }
}
