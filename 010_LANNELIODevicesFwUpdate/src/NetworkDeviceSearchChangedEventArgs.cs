using System;

namespace LANNELIO.Devices.FwUpdate
{
    public delegate void NetworkDeviceSearchChangeEventHandler(object sender, NetworkDeviceSearchChangedEventArgs e);

    /// <summary>
    /// Tells whether BsmFwController started (true) or ended (false) a search for a device on the
    /// network.
    /// </summary>
    public class NetworkDeviceSearchChangedEventArgs : EventArgs
    {
        public bool IsSearching { get; }

        public NetworkDeviceSearchChangedEventArgs(bool isSearching)
        {
            IsSearching = isSearching;
        }
    }
}
