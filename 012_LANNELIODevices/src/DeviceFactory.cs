/*
 * Creates a Device for a descriptor by passing one shared request to each DeviceRequested
 * subscriber in turn. The first handler that sets DeviceInstance wins, and later handlers are not
 * called. Returns null when no handler supplies a device.
 */
namespace LANNELIO.Devices
{
    public class DeviceFactory
    {
        public static event DeviceRequestEventHandler DeviceRequested;

        public static Device Create(DeviceDescriptor descriptor)
        {
            DeviceRequestEventArgs e = new DeviceRequestEventArgs(descriptor);

            if (DeviceRequested != null)
            {
                foreach (DeviceRequestEventHandler handler in DeviceRequested.GetInvocationList())
                {
                    handler(e);
                    if (e.DeviceInstance != null)
                    {
                        return e.DeviceInstance;
                    }
                }
            }

            return null;
        }
    }
}
