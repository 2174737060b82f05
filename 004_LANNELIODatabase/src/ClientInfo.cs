using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LANNELIO.Database
{
    /// <summary>
    /// Class containing needed client informations to call the license server webservice
    /// </summary>
    public class ClientInfo
    {
        /// <summary>
        /// The unique identifier of the client software which is the key for all
        /// other functions.
        /// </summary>
        /// <value>
        /// An integer of the software ID.
        /// </value>
        public int SoftwareId { get; set; }
        /// <summary>
        /// Human readable software name. Only for logging information.
        /// </summary>
        public string? SoftwareName { get; set; }
        /// <summary>
        /// Gets or sets the current version of the software.
        /// </summary>
        public Version CurrentSwVersion { get; set; }
        /// <summary>
        /// The client machine identifier as an UId. Use GetIdentifier() class for
        /// creating the identifier.
        /// </summary>
        [JsonPropertyName("hardwareId")]
        public string ClientId { get; set; }
        /// <summary>
        /// The license key of the connecting client. Also called "USN" (Unique Software Number).
        /// Needed to show available update versions for the client depending on their contract.
        /// </summary>
        public string? LicenseKey { get; set; }
        /// <summary>
        /// Contains infos about the connecting device, which the software is configured to.
        /// </summary>
        public DeviceInfo Device { get; set; }
        /// <summary>
        /// The language code of the connecting client is using for the user interface.
        /// Has a effect on release notes to find the correct translation.
        /// </summary>
        public string? LanguageCode { get; set; }

        /// <summary>
        /// Creats a Json content string out of the object.
        /// </summary>
        /// <returns></returns>
        public string CreateJsonContent() => JsonSerializer.Serialize(this, new JsonSerializerOptions()
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            WriteIndented = false
        });

        /// <summary>
        /// Creates a standard language code based on the given
        /// <paramref name="cultureInfo"/>. The standard code is based
        /// on the first to chars of the culture's iso name.
        /// </summary>
        /// <param name="cultureInfo">The culture's info to use</param>
        /// <returns>The language code</returns>
        public static string? CreateLanguageCode(CultureInfo? cultureInfo)
        {
            // A missing culture yields no code, so LanguageCode stays null in the serialized
            // request.
            if (cultureInfo == null)
                return null;

            // Returns the ISO 639-1 code, for example "de" for de-CH or "en" for en-US; the
            // invariant culture yields "iv".
            return cultureInfo.TwoLetterISOLanguageName;
        }

        /// <summary>
        /// Context of the connecting device for checking which update is fitting best.
        /// </summary>
        public class DeviceInfo
        {
            /// <summary>
            /// Gets or sets the device type name.
            /// </summary>
            public string? DeviceType { get; set; }
            /// <summary>
            /// Gets or sets the device serial number the software
            /// is configured to.
            /// </summary>
            public string? DeviceSerialNumber { get; set; }
            /// <summary>
            /// Gets or sets the version of the device hardware.
            /// </summary>
            public Version? DeviceHwVersion { get; set; }
        }
    }
}
