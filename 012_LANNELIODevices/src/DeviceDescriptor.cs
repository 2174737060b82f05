using System;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Identifies a device by product and serial number only; the versions do not take part in
    /// equality.
    /// </summary>
    public class DeviceDescriptor
    {
        public string Product { get; set; }
        public string Serialnumber { get; set; }

        public Version FwVersion { get; set; } = new Version("0.0.0.0");
        public Version HwVersion { get; set; } = new Version("0.0.0.0");

        public DeviceDescriptor() : base()
        { }

        public DeviceDescriptor(string product, string serialnumber) : this()
        {
            Product = product;
            Serialnumber = serialnumber;
        }

        public static bool operator ==(DeviceDescriptor obj1, DeviceDescriptor obj2)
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
            return obj1.Product == obj2.Product && obj1.Serialnumber == obj2.Serialnumber;
        }

        public static bool operator !=(DeviceDescriptor obj1, DeviceDescriptor obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            return this == obj as DeviceDescriptor;
        }

        public override int GetHashCode()
        {
            // This is derived from Product and Serialnumber, so equal descriptors get
            // equal hashes.
            unchecked
            {
                return ((Product?.GetHashCode() ?? 0) * 397) ^ (Serialnumber?.GetHashCode() ?? 0);
            }
        }
    }
}
