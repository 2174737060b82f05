using LANNELIO.Devices;

namespace LANNELIO.Hdp
{
    /// <summary>
    /// Creates the HDP devices that BsmListener finds; one instance serves the program.
    /// </summary>
    public class HdpDeviceListener : IListener
    {
        public static HdpDeviceListener Instance { get; } = new HdpDeviceListener();

        public event DeviceEventHandler DeviceChanged;

        private HdpDeviceListener()
        {
            DeviceFactory.DeviceRequested += OnDeviceRequested;
        }

        private void OnDeviceRequested(DeviceRequestEventArgs e)
        {
            if (e.DeviceDescr is EthernetDeviceDescriptor descriptor)
            {
                if (descriptor.Product == Hdp2Device.PRODUCT)
                    e.DeviceInstance = new Hdp2Device(descriptor);
                else if (descriptor.Product == Hdp3Device.PRODUCT)
                    e.DeviceInstance = new Hdp3Device(descriptor);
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
