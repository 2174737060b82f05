namespace LANNELIO.Database
{
    /// <summary>
    /// Answer of the licence server's update route: the newest software version for the client
    /// and where to download it.
    /// </summary>
    public class UpdateInfo
    {
        public string? SoftwareName { get; set; }

        public Version? SoftwareVersion { get; set; }

        public string? DownloadUrl { get; set; }

        public string? ChangeLogUrl { get; set; }
    }
}
