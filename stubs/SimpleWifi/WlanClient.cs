// Stand-in for the SimpleWifi library, the wrapper of the Windows native Wi-Fi (WLAN) service.
// There is no WLAN service here: the client lists no adapters, so the program sees no Wi-Fi.
// Only the members that LANNELIO.Devices.WifiManager calls.
using SimpleWifi.Win32;

namespace SimpleWifi
{
    public class WlanClient
    {
        public WlanInterface[] Interfaces { get; } = new WlanInterface[0];
    }
}

namespace SimpleWifi.Win32
{
    using System;
    using SimpleWifi.Win32.Interop;

    /// <summary>
    /// One Wi-Fi adapter. The stand-in client lists none, so no instance is ever made.
    /// </summary>
    public class WlanInterface
    {
        public Guid InterfaceGuid { get; }
        public string InterfaceName { get; } = "";
        public string InterfaceDescription { get; } = "";
        public WlanInterfaceState InterfaceState { get; } = WlanInterfaceState.NotReady;
        public WlanConnectionAttributes CurrentConnection => throw NoService();

        protected WlanInterface() { }

        public void Scan() => throw NoService();
        public WlanAvailableNetwork[] GetAvailableNetworkList(int flags) => throw NoService();
        public void SetProfile(WlanProfileFlags flags, string profileXml, bool overwrite) => throw NoService();
        public void Connect(WlanConnectionMode mode, Dot11BssType bssType, string profile) => throw NoService();
        public void Disconnect() => throw NoService();

        private static Exception NoService() => new InvalidOperationException("No WLAN service on this machine.");
    }
}

namespace SimpleWifi.Win32.Interop
{
    public enum WlanInterfaceState { NotReady, Connected, Disconnected }
    public enum Dot11CipherAlgorithm { None, WEP40, TKIP, CCMP }
    public enum WlanProfileFlags { AllUser }
    public enum WlanConnectionMode { Profile }
    public enum Dot11BssType { Any }

    public struct Dot11Ssid
    {
        public uint SSIDLength;
        public byte[] SSID;
    }

    public struct WlanAvailableNetwork
    {
        public Dot11Ssid dot11Ssid;
        public Dot11CipherAlgorithm dot11DefaultCipherAlgorithm;
    }

    public struct WlanAssociationAttributes
    {
        public Dot11Ssid dot11Ssid;
    }

    public struct WlanSecurityAttributes
    {
        public Dot11CipherAlgorithm dot11CipherAlgorithm;
    }

    public struct WlanConnectionAttributes
    {
        public WlanAssociationAttributes wlanAssociationAttributes;
        public WlanSecurityAttributes wlanSecurityAttributes;
    }
}
