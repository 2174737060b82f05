/*
 * Holds the software name and version data a client may send with a tire article list request.
 */
namespace VALMETIX
{
    public class RENTELIORequestInfo
    {
        public string SoftwareName { get; set; }

        public System.Version SoftwareVersion { get; set; }

        public System.Version CompatibleTireArticleListVersion { get; set; }
    }
}
