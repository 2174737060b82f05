using System.Net.Sockets;
using System.Text;
using LANNELIO.Connection;

namespace DrariZo.Tests;

/// <summary>
/// The Inbox job: each dataset a mobile device delivers becomes a rated project, is exported and
/// moves to the Archive; a failed one moves to Errors and is retried.
/// </summary>
public class InboxTests
{
    [Fact]
    public void DatasetInInboxIsExportedAsXmlAndPdfAndArchived()
    {
        using var app = new Assistant();
        DrariZo.Properties.Settings.Default.Language = "de"; // a German tray, as "Auto" on a German system
        Controller.InitLanguage();
        System.Globalization.CultureInfo.CurrentCulture.ClearCachedData(); // the region (the PDF's page size) taken anew, as at a tray's first export
        var file = app.DropDataset("CAR-1");

        app.Controller.ProcessInbox();

        var exported = Path.Combine(app.ExportFolder, "CAR-1");
        Assert.NotEmpty(Directory.GetFiles(exported, "*.xml", SearchOption.AllDirectories));
        Assert.NotEmpty(Directory.GetFiles(exported, "*.pdf", SearchOption.AllDirectories));
        Assert.Contains("AB-C 123", File.ReadAllText(Directory.GetFiles(exported, "*.xml", SearchOption.AllDirectories)[0]));
        Assert.False(File.Exists(file));
        Assert.True(File.Exists(Path.Combine(Controller.ArchiveFolder, "CAR-1.json")));
    }

    [Fact]
    public void BrokenDatasetMovesToErrorsAndTheRetryExportsIt()
    {
        using var app = new Assistant();
        app.DropDataset("CAR-2", "{\"id\":\"CAR-2\",\"tires\":[");
        app.DropDataset("CAR-3", "{\"id\":\"../CAR\"}");

        app.Controller.ProcessInbox();

        Assert.Empty(Directory.GetFiles(Controller.InboxFolder, "*.json"));
        Assert.Equal(2, app.Controller.GetExportsWithError().Length);
        Assert.Contains("\"../CAR\"", File.ReadAllText(Path.Combine(Controller.ErrorFolder, "CAR-3.error")));
        Assert.False(Directory.Exists(app.ExportFolder) && Directory.GetFileSystemEntries(app.ExportFolder).Any());

        // Mended on the device and sent again: the retry (the 12 h timer's job) puts it back in the
        // Inbox, where the next pass exports it.
        File.WriteAllText(Path.Combine(Controller.ErrorFolder, "CAR-2.json"), Assistant.Dataset("CAR-2"));
        File.Delete(Path.Combine(Controller.ErrorFolder, "CAR-3.json"));
        app.Controller.RetryExportsWithErrorsAsync().Wait();
        Assert.Empty(app.Controller.GetExportsWithError());
        Assert.False(File.Exists(Path.Combine(Controller.ErrorFolder, "CAR-2.error")));
        app.Controller.ProcessInbox();
        Assert.True(Directory.Exists(Path.Combine(app.ExportFolder, "CAR-2")));
    }

    [Theory]
    [InlineData(Controller.FTP_EXPORT)]
    [InlineData(Controller.SFTP_EXPORT)]
    public void DatasetIsUploadedToTheFtpOrSftpServer(int method)
    {
        using var server = method == Controller.FTP_EXPORT ? LANNELIODatabase.Tests.RemoteServer.Ftp() : LANNELIODatabase.Tests.RemoteServer.Sftp();
        var scheme = method == Controller.FTP_EXPORT ? "ftp" : "sftp";
        using var app = new Assistant(method, $"{scheme}://127.0.0.1:{server.Port}/datasets");
        Directory.CreateDirectory(Path.Combine(server.Folder, "datasets"));
        app.DropDataset("CAR-4");

        app.Controller.ProcessInbox();

        var uploaded = Path.Combine(server.Folder, "datasets", "CAR-4");
        Assert.NotEmpty(Directory.GetFiles(uploaded, "*.xml", SearchOption.AllDirectories));
        Assert.NotEmpty(Directory.GetFiles(uploaded, "*.pdf", SearchOption.AllDirectories));
        Assert.True(File.Exists(Path.Combine(Controller.ArchiveFolder, "CAR-4.json")));
    }

    [Fact]
    public void DatasetSentOverTheMobileInterfaceLandsInTheInbox()
    {
        using var app = new Assistant();
        app.Controller.UpdateVALMETIX(); // starts the mobile interface server as the services do

        using var client = new TcpClient("127.0.0.1", DrariZo.Properties.Settings.Default.TCPPort);
        var stream = client.GetStream();
        foreach (var json in new[] { Assistant.Dataset("CAR-5"), "{\"lp\":\"X\"}" })
        {
            var packet = new StreamPacket(100, EPacketStatus.REQUEST, Encoding.UTF8.GetBytes(json)).ToBytes();
            stream.Write(packet, 0, packet.Length);
            StreamPacket.Read(stream);
        }

        var received = Assert.Single(Directory.GetFiles(Controller.InboxFolder, "*.json"));
        Assert.Matches("^CAR-5_[0-9a-f-]{36}\\.json$", Path.GetFileName(received));
        Assert.Equal(Assistant.Dataset("CAR-5"), File.ReadAllText(received));
    }
}
