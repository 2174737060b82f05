namespace LANNELIO.Devices
{
    /// <summary>
    /// Creates the STP devices that BsmListener finds.
    /// </summary>
    public class StpListener : IListener
    {
        public event DeviceEventHandler DeviceChanged;

        public StpListener()
        {
            DeviceFactory.DeviceRequested += OnDeviceRequested;
        }

        ~StpListener()
        {
            DeviceFactory.DeviceRequested -= OnDeviceRequested;
        }

        private void OnDeviceRequested(DeviceRequestEventArgs e)
        {
            if (e.DeviceDescr is EthernetDeviceDescriptor descriptor)
            {
                if (descriptor.Product == Stp1Device.PRODUCT)
                    e.DeviceInstance = new Stp1Device(descriptor);
                else if (descriptor.Product == Stp2Device.PRODUCT)
                    e.DeviceInstance = new Stp2Device(descriptor);
            }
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
