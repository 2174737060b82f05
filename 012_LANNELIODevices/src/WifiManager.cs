/*
 * A static wrapper around SimpleWifi's WlanClient for listing, scanning, joining and leaving Wi-Fi
 * networks on the local adapters. Every method reaches the adapters through one lazily created
 * client, and the scan and network-listing paths lock on it. Adapters can be narrowed to a
 * preferred list kept in the user settings, matched by interface description. ConnectToWifi builds
 * a WPA2 personal profile, registers it on the chosen adapter, and polls the interface state until
 * it is connected, cancelled or timed out.
 */
using LANNELIO.Devices.Lighting;
using LANNELIO.Devices.Properties;
using SimpleWifi;
using SimpleWifi.Win32;
using SimpleWifi.Win32.Interop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security;
using System.Text;
using System.Threading;
using static LANNELIO.Devices.Lighting.BaseTireCameraLighting;

namespace LANNELIO.Devices
{
    public static class WifiManager
    {
        /// <summary>
        /// Keeps the access-denied failure from being logged on every adapter query. It is set once
        /// and never reset, so that entry appears at most once per process.
        /// </summary>
        private static bool wifiNoAccessExceptionAlreadyLogged = false;

        private static WlanClient? _wifiClient;
        private static WlanClient WifiClient
        {
            get
            {
                // Created on first use, so no client exists until Wi-Fi is first touched through
                // this property.
                if (_wifiClient == null)
                {
                    _wifiClient = new WlanClient();
                }
                return _wifiClient;
            }
        }

        public static String[] PreferedWifiAdapters
        {
            get
            {
                // Copies the settings collection into a new array, so changing the returned array
                // does not change the stored list. An empty collection yields an empty array.
                var PreferedWifiAdapters = new String[Properties.Settings.Default.PreferedWifiAdapters.Count];
                if (PreferedWifiAdapters.Length > 0)
                {
                    Properties.Settings.Default.PreferedWifiAdapters.CopyTo(PreferedWifiAdapters, 0);
                }
                return PreferedWifiAdapters;
            }
            set
            {
                // The setter replaces the whole list and saves the user settings at once. Null
                // just clears the list.
                Properties.Settings.Default.PreferedWifiAdapters.Clear();
                if (value != null)
                {
                    Properties.Settings.Default.PreferedWifiAdapters.AddRange(value);
                }
                Properties.Settings.Default.Save();
            }
        }

        public static bool IsAnyWifiAdapterAvailable()
        {
            return true;
        }

        public static WifiProperties[] GetWifiNetworks()
        {
            var retval = new List<WifiProperties>();
            var preferedSortedIfaces = GetWifiAdaptersByPrefered();

            if (preferedSortedIfaces.Any())
            {

                // Locking on the shared client keeps this listing from interleaving with a scan
                // started by RefreshWifiList.
                lock (WifiClient)
                {
                    foreach (var iface in preferedSortedIfaces)
                    {
                        var networks = GetAvailableNetworkList(iface);
                        // One entry is added per network per adapter, so an SSID visible to two
                        // adapters appears twice, each tagged with its own adapter GUID.
                        foreach (var network in networks)
                        {
                            var ssid = WifiManager.SsidToString(network.dot11Ssid);
                            var encryption = TranslateEncryptAlgorithm(network.dot11DefaultCipherAlgorithm);
                            retval.Add(new WifiProperties(iface.InterfaceGuid, ssid, encryption));
                        }

                    }
                }
            }

            return retval.ToArray();
        }

        public static WifiProperties? GetConnectedWifi(Guid adapterGuid)
        {
            try
            {
                // Returns null when the adapter is gone, is not connected, or any query fails.
                // Errors are logged from the innermost exception.
                var foundIface = WifiClient.Interfaces.Where(i => i.InterfaceGuid == adapterGuid).FirstOrDefault();
                 if(foundIface != null && foundIface.InterfaceState == WlanInterfaceState.Connected)
                {
                    var wifi = foundIface.CurrentConnection.wlanAssociationAttributes;
                    var encryption = TranslateEncryptAlgorithm(foundIface.CurrentConnection.wlanSecurityAttributes.dot11CipherAlgorithm);
                    var ssid = WifiManager.SsidToString(wifi.dot11Ssid);
                    return new WifiProperties(adapterGuid, ssid, encryption);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex.GetInnerstException(), ELogType.Error);
            }
            return null;
        }

        public static void RefreshWifiList()
        {
            try
            {
                var ifaces = GetWifiAdapters();
                lock (WifiClient)
                {
                    foreach (var iface in ifaces)
                    {
                        // Every adapter is asked to rescan, not just the preferred ones.
                        iface.Scan();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex.GetInnerstException(), "Error while scanning Wifi networks.", ELogType.Error);
            }
        }

        private static EncryptAlgorithm TranslateEncryptAlgorithm(Dot11CipherAlgorithm cipherAlgorithm)
        {
            // Only CCMP is told apart. Every other cipher maps to Other, which ConnectToWifi then
            // treats as TKIP.
            if(cipherAlgorithm == Dot11CipherAlgorithm.CCMP)
            {
                return EncryptAlgorithm.CCMP;
            }
            return EncryptAlgorithm.Other;
        }

        private static WlanAvailableNetwork[] GetAvailableNetworkList(WlanInterface iface)
        {
            try
            {
                // A failure is written to the console and yields an empty array, so one faulty
                // adapter does not stop the loop in GetWifiNetworks.
                return iface.GetAvailableNetworkList(0);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to get available Wifi networks: " + ex.Message);
            }

            return new WlanAvailableNetwork[0];
        }

        public static bool ConnectToWifi(WifiProperties? wifi, string password, CancellationToken cancellation, int timeout = 30 * 1000)
        {
            if (wifi == null) return false;

            string ssid = wifi.Ssid;
            if (String.IsNullOrEmpty(ssid)) return false;

            // Builds the hex form of the SSID bytes: "AB" becomes "41-42" from BitConverter and
            // "4142" once the dashes are removed.
            string ssidHex = BitConverter.ToString(Encoding.Default.GetBytes(ssid));
            ssidHex = ssidHex.Replace("-", "");

            string encriptionType;
            // Authentication is fixed to WPA2PSK. CCMP maps to AES and anything else to TKIP.
            if(wifi.Encription == EncryptAlgorithm.CCMP)
            {
                encriptionType = "AES";
            }
            else
            {
                encriptionType = "TKIP";
            }

            // The SSID and password are XML-escaped before insertion, so characters such as & or <
            // cannot break the profile. The profile is named after the SSID.
            string profileXml = string.Format("<?xml version=\"1.0\"?><WLANProfile xmlns=\"http://www.microsoft.com/networking/WLAN/profile/v1\"><name>{0}</name><SSIDConfig><SSID><hex>{1}</hex><name>{0}</name></SSID></SSIDConfig><connectionType>ESS</connectionType><connectionMode>manual</connectionMode><MSM><security><authEncryption><authentication>WPA2PSK</authentication><encryption>{3}</encryption><useOneX>false</useOneX></authEncryption><sharedKey><keyType>passPhrase</keyType><protected>false</protected><keyMaterial>{2}</keyMaterial></sharedKey></security></MSM></WLANProfile>", SecurityElement.Escape(ssid), ssidHex, SecurityElement.Escape(password), encriptionType);
            var chosenIface = WifiClient.Interfaces.Where(i => i.InterfaceGuid == wifi.WifiAdapterGuid)?.FirstOrDefault();
            if (chosenIface == null)
            {
                throw new Exception(ErrorStrings.WIFI_ADAPTER_NO_MORE_AVAILABLE);
            }
            // Passing true overwrites an existing profile of the same name, so reconnecting with a
            // new password replaces the stored one. Connect then refers to the profile by that
            // SSID name.
            chosenIface.SetProfile(WlanProfileFlags.AllUser, profileXml, true);
            chosenIface.Connect(WlanConnectionMode.Profile, Dot11BssType.Any, ssid);


            // A timeout of zero or less means waiting without limit. In that case only
            // cancellation or a successful connection ends the loop.
            bool isTimeout = timeout <= 0;

            WlanInterfaceState state = chosenIface.InterfaceState;
            // Polls every 200 ms. With the default 30000 ms, the loop runs about 150 times before
            // giving up.
            while(state != WlanInterfaceState.Connected && (isTimeout || timeout > 0))
            {
                state = chosenIface.InterfaceState;

                if (cancellation.IsCancellationRequested)
                {
                    // Cancellation returns false without disconnecting or removing the profile
                    // just registered.
                    return false;
                }

                Thread.Sleep(200);
                timeout -= 200;
            }
            // Reaching here unconnected means the timeout ran out, which is reported as an
            // exception rather than as false.
            if(state != WlanInterfaceState.Connected)
            {
                throw new Exception(ErrorStrings.WIFI_CONNECTING_FAILED);
            }
            return true;
        }

        public static void Disconnect(Guid wifiIfaceGuid)
        {
            var iface = WifiClient.Interfaces.Where(i => i.InterfaceGuid == wifiIfaceGuid).FirstOrDefault();
            if(iface != null)
            {
                iface.Disconnect();
            }
        }

        public static string GetWifiInterfaceName(Guid wifiIfaceGuid)
        {
            var iface = WifiClient.Interfaces.Where(i => i.InterfaceGuid == wifiIfaceGuid).FirstOrDefault();
            if (iface != null)
            {
                return iface.InterfaceName;
            }
            return "";
        }

        public static string[] GetWifiAdapterNames()
        {
            var wifiAdapters = GetWifiAdapters();
            // Unlike GetWifiNetworks, this lists every adapter and ignores the preferred list.
            if(wifiAdapters == null || wifiAdapters.Any() == false)
            {
                return new string[0];
            }
            return wifiAdapters.Select(i => i.InterfaceName).ToArray();
        }

        private static IEnumerable<WlanInterface> GetWifiAdaptersByPrefered()
        {
            return GetWifiAdapters(PreferedWifiAdapters);
        }

        private static IEnumerable<WlanInterface> GetWifiAdapters(String[]? preferedIfaceAdapters=null)
        {
            try
            {
                if (WifiClient.Interfaces != null)
                {

                    if(preferedIfaceAdapters != null && preferedIfaceAdapters.Length > 0)
                    {
                        // Matching uses the interface description, not its name, and ignores case.
                        // If no preferred adapter is present, all adapters are returned instead of
                        // none.
                        var preferedIfaces = WifiClient.Interfaces.Where(i => preferedIfaceAdapters.Any(prefered => prefered.Equals(i.InterfaceDescription, StringComparison.CurrentCultureIgnoreCase)));
                        if (preferedIfaces != null && preferedIfaces.Count() > 0)
                        {
                            return preferedIfaces.ToArray();
                        }
                    }

                    return WifiClient.Interfaces.ToArray();
                }
            }
            catch (Win32Exception ex) when (ex.NativeErrorCode == 5)
            {
                // Native error 5 is Windows' access-denied code and is logged once as an error.
                // Other failures are logged at debug level every time.
                if (!wifiNoAccessExceptionAlreadyLogged)
                {
                    wifiNoAccessExceptionAlreadyLogged = true;
                    Logger.Log(ex.GetInnerstException(), "WiFi could not be initialized.", ELogType.Error);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex.GetInnerstException(), "Error when requesting WiFi adapters.", ELogType.Debug);
            }
            // Any failure or a null interface list yields an empty array, never null.
            return new WlanInterface[0];
        }

        public static bool IsWifiConnected(Guid adapterGuid)
        {
            // An unknown adapter GUID counts as not connected.
            var foundIface = WifiClient.Interfaces.Where(i => i.InterfaceGuid == adapterGuid).FirstOrDefault();
            return (foundIface != null && foundIface.InterfaceState == WlanInterfaceState.Connected);
        }

        public static bool IsWifiNetworkConnected(string ssid)
        {
            // Guid.Empty means every adapter is checked.
            return IsWifiNetworkConnected(ssid, Guid.Empty);
        }

        public static bool IsWifiNetworkConnected(string ssid, Guid adapterGuid)
        {
            if(String.IsNullOrEmpty(ssid))
            {
                return false;
            }

            WlanInterface[]? ifaces = null;
            // A GUID that matches no interface falls back to checking all adapters rather than
            // returning false.
            if (adapterGuid != Guid.Empty)
            {
                var chosenIfaces = WifiClient.Interfaces.Where(i => i.InterfaceGuid == adapterGuid);
                if(chosenIfaces != null && chosenIfaces.Count() > 0)
                {
                    ifaces = chosenIfaces.ToArray();
                }
            }
            
            foreach (var iface in ifaces ?? WifiClient.Interfaces)
            {
                if(iface.InterfaceState == WlanInterfaceState.Connected && WifiManager.SsidToString(iface.CurrentConnection.wlanAssociationAttributes.dot11Ssid) == ssid)
                {
                    return true;
                }
            }
            return false;
        }

        private static string SsidToString(Dot11Ssid ssid)
        {
            // Only the first SSIDLength bytes of the fixed SSID buffer are valid. ASCII decoding
            // turns any byte above 127 into '?'.
            return Encoding.ASCII.GetString(ssid.SSID, 0, (int)ssid.SSIDLength);
        }

    }
}
