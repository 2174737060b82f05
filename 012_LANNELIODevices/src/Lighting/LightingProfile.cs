/*
 * XML-serialisable lighting profile data: an abstract base that carries only the ProfileKey, a
 * single-channel variant with one Brightness, and a two-channel variant with left and right
 * values. The XmlInclude attributes let XmlSerializer write and read either variant through the
 * base type, so a stored profile comes back as its concrete class.
 */
using System;
using System.Xml.Serialization;

namespace LANNELIO.Devices.Lighting
{
    [Serializable]
    [XmlType(TypeName = "LightingProfile")]
    [XmlInclude(typeof(SingleLightingProfile))]
    [XmlInclude(typeof(DuoLightingProfile))]
    public abstract class LightingProfile
    {
        [XmlElement(ElementName = "ProfileKey")]
        public string ProfileKey { get; set; } = string.Empty;
    }

    [Serializable]
    [XmlType(TypeName = "SingleLightingProfile")]
    public class SingleLightingProfile : LightingProfile
    {
        [XmlElement(ElementName = "Brightness")]
        public float Brightness { get; set; }

        /// <summary>
        /// XmlSerializer needs the parameterless constructor. The other constructors chain through
        /// it to set the key and then the brightness.
        /// </summary>
        public SingleLightingProfile() { }
        public SingleLightingProfile(string profileKey)
            : this()
        {
            this.ProfileKey = profileKey;
        }
        public SingleLightingProfile(string profileKey, float brightness) : this(profileKey)
        {
            this.Brightness = brightness;
        }

        public override string ToString()
        {
            // base.ToString() here is object's default, the full type name. A profile keyed "Day"
            // therefore prints as "LANNELIO.Devices.Lighting.SingleLightingProfile - Day".
            return $"{base.ToString()} - {ProfileKey.ToString()}";
        }
    }

    [Serializable]
    [XmlType(TypeName = "DuoLightingProfile")]
    public class DuoLightingProfile : LightingProfile
    {
        [XmlElement(ElementName = "LeftBrightness")]
        public float LeftBrightness { get; set; }

        [XmlElement(ElementName = "RightBrightness")]
        public float RightBrightness { get; set; }

        public DuoLightingProfile() { }
        public DuoLightingProfile(string profileKey)
            : this()
        {
            this.ProfileKey = profileKey;
        }
        public DuoLightingProfile(string profileKey, float leftBrightness, float rightBrightness) : this(profileKey)
        {
            // Left and right brightness are stored as given, with no range check.
            this.LeftBrightness = leftBrightness;
            this.RightBrightness = rightBrightness;
        }

        public override string ToString()
        {
            return $"{base.ToString()} - {ProfileKey.ToString()}";
        }

    }

}
