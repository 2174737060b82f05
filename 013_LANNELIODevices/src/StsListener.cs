namespace LANNELIO.Devices
{
    using LANNELIO;
    using System.Runtime.CompilerServices;

    public class StsListener : IListener
    {
        private const string deviceClass = "STS";
        /// <summary>
        /// A placeholder is needed to start the factory
        /// </summary>
        private StsDevice[] devicesPlaceholder = new StsDevice[0];

        public event DeviceEventHandler DeviceChanged;

        public StsListener()
        {
            DeviceFactory.DeviceRequested += OnDeviceRequested;
        }

        /// <summary>
        /// Get's informed when someone want's to create a STS device
        /// </summary>
        /// <param name="e"></param>
        private void OnDeviceRequested(DeviceRequestEventArgs e)
        {
            EthernetDeviceDescriptor eddescr = e.DeviceDescr as EthernetDeviceDescriptor;

            // Requests are answered only for network descriptors whose product is "STS"; others
            // are left unset for other listeners.
            if (eddescr != null &&
                e.DeviceDescr.Product == deviceClass)
            {
                e.DeviceInstance = new StsDevice(eddescr);
            }
        }

        /// <summary>
        /// The finalizer detaches the handler, but the static event keeps this listener alive, so
        /// it runs only after the handler is removed elsewhere.
        /// </summary>
        ~StsListener()
        {
            DeviceFactory.DeviceRequested -= OnDeviceRequested;
        }

        /// <summary>
        /// Returns a list of found STS Measurement Devices
        /// </summary>
        /// <returns></returns>
        public Device[] GetDevices() => devicesPlaceholder;

        public void Start()
        {
        }

        public void Stop()
        {
        }
    }
}
