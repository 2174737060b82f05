using System;
using System.IO;
using System.Text.RegularExpressions;

namespace LANNELIO.Devices.FwUpdate
{
    /// <summary>
    /// A firmware file in the firmware folder, named PRODUCT_HW{hardware major}_{version}[_{channel}].ext,
    /// e.g. STP1_HW1_1.19.0.0.zip. A .zip is a signed product file (holding the update file of a BSM
    /// device), any other file a data file (the firmware of a controller such as the RDU2's).
    /// </summary>
    public class FileFwInfoBsm
    {
        public const string DEFAULT_CHANNEL = "Release";
        private static readonly Regex NAME = new Regex(@"^(?<product>[^_]+)_HW(?<hw>\d+)_(?<version>\d+(\.\d+){1,3})(_(?<channel>[^.]+))?\.(?<ext>\w+)$", RegexOptions.IgnoreCase);

        public string ProductType { get; private set; }
        public int HwVersion { get; private set; }
        public Version Version { get; private set; }
        public string Channel { get; private set; } = DEFAULT_CHANNEL;
        public string? SignedProductFile { get; private set; }
        public string? DataFile { get; private set; }

        /// <summary>
        /// Null when the name does not follow the pattern.
        /// </summary>
        public static FileFwInfoBsm? FromFile(string path)
        {
            var match = NAME.Match(Path.GetFileName(path));
            if (!match.Success)
                return null;
            var zip = match.Groups["ext"].Value.Equals("zip", StringComparison.OrdinalIgnoreCase);
            return new FileFwInfoBsm
            {
                ProductType = match.Groups["product"].Value,
                HwVersion = int.Parse(match.Groups["hw"].Value),
                Version = Version.Parse(match.Groups["version"].Value),
                Channel = match.Groups["channel"].Success ? match.Groups["channel"].Value : DEFAULT_CHANNEL,
                SignedProductFile = zip ? path : null,
                DataFile = zip ? null : path,
            };
        }
    }
}
