namespace LANNELIO.Database
{
    /// <summary>
    /// What the program holds of a remote export server; <see cref="FtpConnection"/> (FTP) and
    /// <see cref="SftpConnection"/> (SFTP) implement it.
    /// </summary>
    public interface FtpBase : IDisposable
    {
        Uri Uri { get; }

        string? Username { get; set; }

        string? Password { set; }

        bool IsPasswordDefined { get; }

        void Disconnect();

        bool CreateDirectory(Uri ftpDirectoryPath);

        bool DeleteDirectory(Uri ftpDirectory);

        bool DownloadFile(Uri sourceFtpPath, string destFilePath, CancellationToken cancellation = default);

        void UploadFile(string sourceFile, Uri destFtpPath, bool canOverride, CancellationToken cancellation = default);

        DateTime GetModifyDate(Uri ftpPath);

        long GetFileSize(Uri ftpPath);
    }
}
