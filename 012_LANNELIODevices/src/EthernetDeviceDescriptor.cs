using System.Net;
using System.Net.NetworkInformation;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Descriptor for network devices. Equality additionally compares the endpoint and the
    /// interface type, but not InterfaceAddress.
    /// </summary>
    public class EthernetDeviceDescriptor : DeviceDescriptor
    {
        public IPEndPoint Endpoint { get; set; }
        public NetworkInterfaceType InterfaceType { get; set; }

        /// <summary>
        /// Defaults to the any-address, so an unset interface does not leave this null.
        /// </summary>
        public IPAddress InterfaceAddress { get; set; } = IPAddress.Any;

        public EthernetDeviceDescriptor() : base()
        { }

        public EthernetDeviceDescriptor(string product, string serialnumber, IPEndPoint endpoint, NetworkInterfaceType interfaceType = NetworkInterfaceType.Unknown) : base(product, serialnumber)
        {
            Endpoint = endpoint;
            InterfaceType = interfaceType;
        }

        public static bool operator ==(EthernetDeviceDescriptor obj1, EthernetDeviceDescriptor obj2)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (obj1 is null || obj2 is null)
            {
                return false;
            }

            // Return true if the fields match:
            return obj1 == (DeviceDescriptor)obj2
                && CompareEndpoints(obj1.Endpoint, obj2.Endpoint)
                && obj1.InterfaceType == obj2.InterfaceType;
        }

        public static bool CompareEndpoints(IPEndPoint endPoint1, IPEndPoint endPoint2)
        {
            if (endPoint1 == null && endPoint2 == null)
            {
                return true;
            }
            else if (endPoint1 == null || endPoint2 == null)
            {
                return false;
            }
            else
            {
                // Addresses are compared by their text form, together with family and port; two
                // null endpoints count as equal.
                return endPoint1.Address.ToString() == endPoint2.Address.ToString() && endPoint1.AddressFamily == endPoint2.AddressFamily && endPoint1.Port == endPoint2.Port;

            }
        }

        public static bool operator !=(EthernetDeviceDescriptor obj1, EthernetDeviceDescriptor obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            return this == obj as EthernetDeviceDescriptor;
        }

        public override int GetHashCode()
        {
            // The hash comes from the base, which is derived from Product and Serialnumber, so
            // equal descriptors get equal hashes.
            return base.GetHashCode();
        }
    }
}
