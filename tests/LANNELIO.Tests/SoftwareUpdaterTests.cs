using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using LANNELIO;
using Tirescan.Forms;

namespace LANNELIO.Tests;

/// <summary>
/// SoftwareUpdater against a local HTTP server that serves update files from memory.
/// </summary>
public class SoftwareUpdaterTests : IDisposable
{
    private readonly HttpListener listener = new();
    private readonly string baseUrl;
    private readonly string updateDir = Path.Combine(Path.GetTempPath(), "lannelio-update-" + Guid.NewGuid().ToString("N"));
    private readonly Dictionary<string, byte[]> files = new();

    public SoftwareUpdaterTests()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        baseUrl = $"http://127.0.0.1:{port}/";
        listener.Prefixes.Add(baseUrl);
        listener.Start();
        Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch { return; }
            var name = context.Request.Url.AbsolutePath.TrimStart('/');
            if (files.TryGetValue(name, out var data))
            {
                context.Response.ContentLength64 = data.Length;
                context.Response.OutputStream.Write(data, 0, data.Length);
            }
            else
                context.Response.StatusCode = 404;
            context.Response.Close();
        }
    }

    private static byte[] Zip(params string[] entries)
    {
        using var ms = new MemoryStream();
        using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            foreach (var entry in entries)
                using (var writer = new StreamWriter(zip.CreateEntry(entry).Open()))
                    writer.Write("installer");
        return ms.ToArray();
    }

    [Fact]
    public async Task DownloadsZipUnpacksItAndWritesInstallerBatch()
    {
        files["update.zip"] = Zip("readme.txt", "setup.exe");
        var updater = new SoftwareUpdater(updateDir);
        var token = new StatusToken();

        Assert.True(await updater.DownloadUpdateAsync(new Uri(baseUrl + "update.zip"), token));
        Assert.Equal(Path.Combine(updateDir, "update.zip"), updater.UpdateFile);
        Assert.Equal(100, token.ProgressPercentage);

        // Starting the batch needs Windows; the batch is written before it is started.
        await Record.ExceptionAsync(() => updater.StartInstallUpdate("/opt/app/Tirescan.exe"));
        var installer = Path.Combine(updateDir, "update_extracted", "setup.exe");
        Assert.True(File.Exists(installer));
        var batch = File.ReadAllText(Path.Combine(updateDir, "UpdateInstaller.bat"));
        Assert.Contains($"\"{installer}\"", batch);
        Assert.Contains("\"/opt/app/Tirescan.exe\"", batch);
        Assert.Contains(Path.Combine(updateDir, "install.log"), batch);
        Assert.DoesNotContain("{", batch);
    }

    [Fact]
    public async Task MissingFileOnServerFailsTheDownload()
    {
        var updater = new SoftwareUpdater(updateDir);
        Assert.False(await updater.DownloadUpdateAsync(new Uri(baseUrl + "missing.zip"), null));
        Assert.False(updater.IsUpdateFileAvailable);
        Assert.False(updater.IsDownloading);
    }

    [Fact]
    public async Task InstallRejectsMissingUpdateZipWithoutInstallerAndUnknownFormat()
    {
        var updater = new SoftwareUpdater(updateDir);
        await Assert.ThrowsAsync<Exception>(() => updater.StartInstallUpdate("app.exe"));

        files["noinstaller.zip"] = Zip("readme.txt");
        Assert.True(await updater.DownloadUpdateAsync(new Uri(baseUrl + "noinstaller.zip"), null));
        await Assert.ThrowsAsync<FileNotFoundException>(() => updater.StartInstallUpdate("app.exe"));

        files["update.txt"] = new byte[] { 1, 2, 3, 4 };
        Assert.True(await updater.DownloadUpdateAsync(new Uri(baseUrl + "update.txt"), null));
        await Assert.ThrowsAsync<NotImplementedException>(() => updater.StartInstallUpdate("app.exe"));
        Assert.False(updater.IsInstalling);
    }

    [Fact]
    public void CleanUpKeepsLogsUnlessAllAreCleaned()
    {
        Directory.CreateDirectory(Path.Combine(updateDir, "sub"));
        File.WriteAllText(Path.Combine(updateDir, "install.log"), "log");
        File.WriteAllText(Path.Combine(updateDir, "sub", "setup.exe"), "x");
        var updater = new SoftwareUpdater(updateDir);

        updater.CleanUpUpdate();
        Assert.True(File.Exists(Path.Combine(updateDir, "install.log")));
        Assert.False(Directory.Exists(Path.Combine(updateDir, "sub")));

        updater.CleanUpUpdate(cleanAll: true);
        Assert.Empty(Directory.GetFiles(updateDir));
    }

    public void Dispose()
    {
        listener.Close();
        if (Directory.Exists(updateDir))
            Directory.Delete(updateDir, true);
    }
}
