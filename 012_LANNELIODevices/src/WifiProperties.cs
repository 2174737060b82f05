using System;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Class, which contains wifi properties.
    /// </summary>
    public class WifiProperties
    {
        /// <summary>
        /// Gets the SSID.
        /// </summary>
        /// <value>
        /// The ssid.
        /// </value>
        public string Ssid { get; }
        /// <summary>
        /// Gets the wifi adapter unique number.
        /// </summary>
        /// <value>
        /// The wifi adapter GUID.
        /// </value>
        public Guid WifiAdapterGuid { get; }
        /// <summary>
        /// Gets the encription form of the wifi connection.
        /// </summary>
        /// <value>
        /// The encription.
        /// </value>
        public EncryptAlgorithm Encription { get; }
        /// <summary>
        /// Initializes a new instance of the <see cref="WifiProperties"/> class.
        /// </summary>
        /// <param name="wifiInterfaceName">The GUID of the wifi interface.</param>
        /// <param name="ssid">The ssid.</param>
        /// <param name="encription">The encription.</param>
        public WifiProperties(Guid wifiInterfaceName, string ssid, EncryptAlgorithm encription)
        {
            // The constructor parameter is named wifiInterfaceName but holds the adapter GUID.
            WifiAdapterGuid = wifiInterfaceName;
            // The values are set only once, here; the type exposes no setters.
            Ssid = ssid;
            Encription = encription;
        }
    }
}
