using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace LANNELIO.Devices.Lighting
{
    /// <summary>
    /// Keeps the lighting profiles of a tire camera lighting device as XML in the device's
    /// settings (user setting "TireCameraLightingProfiles") and creates its lighting system.
    /// </summary>
    public class TireCameraLightingDeviceHelper
    {
        private const string PROFILES_SETTING = "TireCameraLightingProfiles";

        private readonly ITireCameraLightingDevice device;
        private readonly ApplicationSettingsBase settings;

        public TireCameraLightingDeviceHelper(ITireCameraLightingDevice device, ApplicationSettingsBase settings)
        {
            this.device = device;
            this.settings = settings;
        }

        /// <summary>
        /// Returns the stored profiles, or the device's default profiles while none are stored.
        /// </summary>
        public LightingProfile[] LoadLightingProfiles()
        {
            string xml = settings[PROFILES_SETTING] as string;
            if (string.IsNullOrWhiteSpace(xml))
            {
                return device.GetDefaultTireCameraLightingProfiles();
            }
            using var reader = new StringReader(xml);
            return (LightingProfile[])new XmlSerializer(typeof(LightingProfile[])).Deserialize(reader);
        }

        /// <summary>
        /// Stores the profiles and hands them to the device's lighting system.
        /// </summary>
        public void SetLightingProfiles(IEnumerable<LightingProfile> lightingProfiles)
        {
            var profiles = lightingProfiles?.ToArray() ?? new LightingProfile[0];
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(LightingProfile[])).Serialize(writer, profiles);
                settings[PROFILES_SETTING] = writer.ToString();
            }
            settings.Save();
            (device.TireCameraLightingSystem as BaseTireCameraLighting)?.SetLightProfiles(profiles);
        }

        /// <summary>
        /// Loads the profile when the device has its lighting enabled; false otherwise or on failure.
        /// </summary>
        public static bool TryLoadLightProfile(ITireCameraLightingDevice device, string profile)
        {
            return device.IsTireCameraLightingEnabled && device.TireCameraLightingSystem is ILighting lighting && lighting.TryLoadLightProfile(profile);
        }

        /// <summary>
        /// Creates the left/right lighting of the device with the device's profiles.
        /// </summary>
        public static ILighting CreateDuoLightingByDevice(ITireCameraLightingDevice device)
        {
            var lighting = new DuoLighting();
            lighting.SetLightProfiles(device.GetTireCameraLightingProfiles());
            return lighting;
        }
    }
}
