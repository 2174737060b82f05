/*
 * Describes a measuring device by a type string and a name string, is serializable to XML under a
 * MeasurementDevice root, and compares by value on both strings with a hash code built from the
 * same two strings.
 */
using System;
using System.Xml.Serialization;
using LANNELIO;

namespace Tirescan.Data
{
    [Serializable]
    [XmlRoot("MeasurementDevice")]
    public class MeasurementDevice
    {
        [XmlElement("DeviceType")]
        public string DeviceType { get; set; }

        [XmlElement("DeviceName")]
        public string DeviceName { get; set; }


        /// <summary>
        /// Only both strings being null counts as empty; empty strings are not.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return (DeviceType == null && DeviceName == null);
            }
        }


        /// <summary>
        /// Returns a new instance on each access.
        /// </summary>
        public static MeasurementDevice Empty
        {
            get
            {
                return new MeasurementDevice();
            }
        }


        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances.
        /// </summary>
        public MeasurementDevice()
        {
        }

        public MeasurementDevice(string deviceType, string deviceName)
        {
            DeviceType = deviceType;
            DeviceName = deviceName;
        }


        public override bool Equals(object obj)
        {
            // object.Equals is reference equality here, so the same instance returns true
            // immediately.
            if (base.Equals(obj))
                return true;

            MeasurementDevice other = obj as MeasurementDevice;

            if (other != null)
            {
                // Ordinal, case-sensitive string comparison. Any other type, or null, falls
                // through to false.
                return 
                    other.DeviceType == DeviceType &&
                    other.DeviceName == DeviceName;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // The hash comes from the two fields, so it follows the field-based
            // Equals.
            unchecked
            {
                // For example, two null strings give 17 × 31 = 527, then 527 × 31 = 16337.
                int hash = 17;
                hash = hash * 31 + (DeviceType != null ? DeviceType.GetHashCode() : 0);
                hash = hash * 31 + (DeviceName != null ? DeviceName.GetHashCode() : 0);
                return hash;
            }
        }
    }
}
