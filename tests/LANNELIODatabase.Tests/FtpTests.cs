using System.Net;
using LANNELIO.Database;
using LANNELIO.Database.Properties;

namespace LANNELIODatabase.Tests;

/// <summary>FtpConnection and SftpConnection, as the export uses them through FtpBase, against Debian servers.</summary>
public class FtpTests : IDisposable
{
    private readonly string localFile = Path.GetTempFileName();

    public FtpTests() => File.WriteAllText(localFile, "tire export");

    public void Dispose() => File.Delete(localFile);

    private void UploadListDelete(FtpBase ftp, RemoteServer server, string scheme)
    {
        var folder = new Uri($"{scheme}://127.0.0.1:{server.Port}/exports/");
        var file = new Uri(folder, "tire.txt");

        Assert.True(ftp.CreateDirectory(folder));
        ftp.UploadFile(localFile, file, true);

        Assert.Equal("tire export", File.ReadAllText(Path.Combine(server.Folder, "exports", "tire.txt")));
        Assert.Equal(11, ftp.GetFileSize(file));
        Assert.True(DateTime.UtcNow - ftp.GetModifyDate(file) < TimeSpan.FromMinutes(5));
        var download = localFile + ".down";
        File.WriteAllText(download, "an older and longer export");
        Assert.True(ftp.DownloadFile(file, download));
        Assert.Equal("tire export", File.ReadAllText(download));
        File.Delete(download);

        Assert.True(ftp.DeleteDirectory(folder));
        Assert.False(Directory.Exists(Path.Combine(server.Folder, "exports")));
        ftp.Disconnect();
    }

    [Fact]
    public void Ftp_upload_list_delete()
    {
        using var server = RemoteServer.Ftp();
        using var ftp = new FtpConnection(new Uri($"ftp://tester:secret@127.0.0.1:{server.Port}/"));
        var folder = new Uri($"ftp://127.0.0.1:{server.Port}/exports/");

        UploadListDelete(ftp, server, "ftp");

        ftp.CreateDirectory(folder);
        ftp.UploadFile(localFile, new Uri(folder, "a.txt"), true);
        Assert.Equal(new[] { "a.txt" }, ftp.ListDirectory(folder));
    }

    [Fact]
    public void Sftp_upload_list_delete()
    {
        using var server = RemoteServer.Sftp();
        using var sftp = new SftpConnection(new Uri($"sftp://tester:secret@127.0.0.1:{server.Port}/"));
        var folder = new Uri($"sftp://127.0.0.1:{server.Port}/exports/");

        UploadListDelete(sftp, server, "sftp");

        sftp.CreateDirectory(folder);
        sftp.UploadFile(localFile, new Uri(folder, "a.txt"), true);
        Assert.Equal(new[] { "/exports/a.txt" }, sftp.ListDirectory(folder));
    }

    [Fact]
    public void Ftp_errors()
    {
        using var server = RemoteServer.Ftp();
        var wrongPassword = new FtpConnection(new Uri($"ftp://tester:wrong@127.0.0.1:{server.Port}/"));
        Assert.Equal(ErrorStrings.FTP_AUTHENTIFICATION_FAILED, Assert.Throws<WebException>(wrongPassword.Connect).Message);

        var ftp = new FtpConnection(new Uri($"ftp://tester:secret@127.0.0.1:{server.Port}/"));
        var missing = new Uri($"ftp://127.0.0.1:{server.Port}/missing/tire.txt");
        Assert.Throws<WebException>(() => ftp.UploadFile(localFile, missing, true));
        Assert.False(ftp.DownloadFile(missing, localFile + ".down"));
        Assert.Equal(-1, ftp.GetFileSize(missing));

        server.Dispose();
        Assert.Equal(ErrorStrings.FTP_CONNECTION_FAILED, Assert.Throws<WebException>(ftp.Connect).Message);
    }

    [Fact]
    public void Sftp_errors()
    {
        using var server = RemoteServer.Sftp();
        var wrongPassword = new SftpConnection(new Uri($"sftp://tester:wrong@127.0.0.1:{server.Port}/"));
        Assert.Equal(ErrorStrings.FTP_AUTHENTIFICATION_FAILED, Assert.ThrowsAny<Exception>(wrongPassword.Connect).Message);

        using var sftp = new SftpConnection(new Uri($"sftp://tester:secret@127.0.0.1:{server.Port}/"));
        var missing = new Uri($"sftp://127.0.0.1:{server.Port}/missing/tire.txt");
        Assert.ThrowsAny<Exception>(() => sftp.UploadFile(localFile, missing, true));
        Assert.False(sftp.DownloadFile(missing, localFile + ".down"));
        Assert.Equal(-1, sftp.GetFileSize(missing));
        // A missing parent folder is created on the way.
        Assert.True(sftp.CreateDirectory(new Uri($"sftp://127.0.0.1:{server.Port}/a/b/c/")));
        Assert.True(Directory.Exists(Path.Combine(server.Folder, "a", "b", "c")));
    }
}
