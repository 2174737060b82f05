using System;

namespace LANNELIO.IO;

/// <summary>
/// Path helpers beside <see cref="System.IO.Path"/>: directory slashes and FTP/SFTP locations.
/// </summary>
public static class Path
{
    /// <summary>
    /// Ensures that directory name ends with a '\' or '/', if its not empty
    /// </summary>
    public static string AddDirSlash(string directory)
    {
        if (string.IsNullOrEmpty(directory) || directory.EndsWith("\\") || directory.EndsWith("/"))
            return directory;

        // A location that already uses '/' (URI, Unix path) keeps that separator.
        return directory + (directory.Contains('/') ? "/" : "\\");
    }

    public static bool IsFtpPath(string path) => HasScheme(path, "ftp");

    public static bool IsSftpPath(string path) => HasScheme(path, "sftp");

    /// <summary>
    /// True for ftp:// and sftp:// locations.
    /// </summary>
    public static bool IsAnFtpPath(string path) => IsFtpPath(path) || IsSftpPath(path);

    private static bool HasScheme(string path, string scheme)
        => path is not null && path.TrimStart().StartsWith(scheme + "://", StringComparison.OrdinalIgnoreCase);
}
