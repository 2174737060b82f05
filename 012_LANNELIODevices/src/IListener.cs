namespace LANNELIO.Devices
{
    /// <summary>
    /// Finds devices of one kind; DeviceListener merges the devices of all its listeners.
    /// </summary>
    public interface IListener
    {
        event DeviceEventHandler DeviceChanged;

        Device[] GetDevices();

        void Start();

        void Stop();
    }
}
