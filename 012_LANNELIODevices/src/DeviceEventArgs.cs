/*
 * Carries the Device an event refers to, as DeviceListener raises for added and removed devices.
 */
using System;

namespace LANNELIO.Devices
{
    public class DeviceEventArgs : EventArgs
    {
        public Device Device { get; protected set; }

        public DeviceEventArgs(Device device):base()
        {
            this.Device = device;
        }
    }
}
