namespace Tirescan.Gui
{
    /// <summary>
    /// Device page for a device type that has no page of its own: it shows no device.
    /// </summary>
    public class DevicePageUnknown : BasicDevicePage
    {
        public DevicePageUnknown()
        {
            Enabled = false;
        }
    }
}
