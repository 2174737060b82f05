/*
 * Describes a wireless device by adding the adapter and network it is reached through to the
 * Ethernet descriptor, and extends equality to that network.
 */
using System;

namespace LANNELIO.Devices
{
    public class WifiDeviceDescriptor : EthernetDeviceDescriptor
    {
        public WifiProperties? WifiProperties { get; set; }

        public WifiDeviceDescriptor() : base()
        {

        }

        public WifiDeviceDescriptor(string product, string serialnumber, WifiProperties wifiProperties) : this()
        {
            Product = product;
            Serialnumber = serialnumber;
            this.WifiProperties = wifiProperties;

            InterfaceType = System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211;
        }

        /// <summary>
        /// The casts make the compiler pick EthernetDeviceDescriptor's operators, so the base
        /// fields are compared first without recursing into this operator. Only when they agree are
        /// the Wifi properties checked. Two null WifiProperties count as equal; otherwise both the
        /// Ssid and the adapter GUID must match.
        /// </summary>
        public static bool operator ==(WifiDeviceDescriptor obj1, WifiDeviceDescriptor obj2)
        {
            var a = ((EthernetDeviceDescriptor)obj1);
            var b = ((EthernetDeviceDescriptor)obj2);

            if(a != b) return false;
            if (obj1 is null || obj2 is null) return ReferenceEquals(obj1, obj2);

            if (obj1.WifiProperties != null && obj2.WifiProperties == null) return false;
            if (obj1.WifiProperties == null && obj2.WifiProperties != null) return false;
            if (obj1.WifiProperties == null && obj2.WifiProperties == null) return true;

            if (obj1.WifiProperties!.Ssid == obj2.WifiProperties!.Ssid && obj1.WifiProperties.WifiAdapterGuid.Equals(obj2.WifiProperties.WifiAdapterGuid))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool operator !=(WifiDeviceDescriptor obj1, WifiDeviceDescriptor obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object? obj)
        {
            // Any object that is not a WifiDeviceDescriptor becomes null here and is then compared
            // as null.
            return this == (obj as WifiDeviceDescriptor);
        }

        public override int GetHashCode()
        {
            // WifiProperties are left out of the hash, so descriptors that differ only in their
            // network share a hash code.
            return base.GetHashCode();
        }
    }
}
