/*
 * Passed to DeviceRequested handlers. DeviceFactory.Create returns the first DeviceInstance a
 * handler sets to a non-null value.
 */
using System;

namespace LANNELIO.Devices
{
    public class DeviceRequestEventArgs : EventArgs
    {
        public DeviceDescriptor DeviceDescr { get; private set; }

        public Device DeviceInstance { get; set; }

        public DeviceRequestEventArgs(DeviceDescriptor deviceDescr)
        {
            this.DeviceDescr = deviceDescr;
        }
    }
}
