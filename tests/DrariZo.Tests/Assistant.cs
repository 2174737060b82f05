using System.Net;
using System.Net.Sockets;
using DrariZo;
using Settings = DrariZo.Properties.Settings;

// The assistant's controller and settings are singletons: no parallel test runs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DrariZo.Tests;

/// <summary>
/// Starts the tray assistant as Program.Main does up to its licence check (module 1100, no licence
/// is made: the tests begin behind it) with its folders in a temporary directory, and drives the
/// controller as the program does once the check has passed.
/// </summary>
internal sealed class Assistant : IDisposable
{
    private static bool settingsInitialised;

    public string Root { get; } = Path.Combine(Path.GetTempPath(), "drarizo" + Guid.NewGuid().ToString("N"));

    public string ExportFolder => Path.Combine(Root, "export");

    public Controller Controller { get; }

    public Assistant(int exportMethod = Controller.LOCAL_EXPORT, string remotePath = "")
    {
        var settings = Settings.Default;
        settings.Reset(); // the defaults, whatever a settings page test saved
        settings.LocalFilesPath = Path.Combine(Root, "documents");
        settings.ExportPath = ExportFolder;
        settings.ChoosenExportMethod = exportMethod;
        settings.ExportPathFTP = exportMethod == Controller.FTP_EXPORT ? remotePath : "ftp://";
        settings.ExportPathSFTP = exportMethod == Controller.SFTP_EXPORT ? remotePath : "sftp://";
        settings.FTPUsername = "tester";
        settings.FTPPasswort = LANNELIO.Database.ServerEncryption.EncryptTwoWay("secret", "<FTP_PASSWORD_DECRYPTION_KEY>");
        settings.TCPPort = FreePort();
        settings.UDPReceivePort = settings.UDPSendPort = FreeUdpPort();

        if (!settingsInitialised)
        {
            // Under the test host there is no entry assembly; the program's paths then point at its exe.
            typeof(LANNELIO.ApplicationPaths).GetField("exePath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!
                .SetValue(null, typeof(Controller).Assembly.Location);
            Tirescan.Gui.GuiController.InitTireScanSettings();
            settingsInitialised = true;
        }
        Controller = Controller.CreateInstance();
        Controller.InitLanguage();
        Controller.UpdateSettings();
        Controller.UpdateExportMethod();
    }

    /// <summary>Drops a dataset, as a mobile device sends it, into the Inbox.</summary>
    public string DropDataset(string id, string? json = null)
    {
        Directory.CreateDirectory(Controller.InboxFolder);
        var path = Path.Combine(Controller.InboxFolder, id + ".json");
        File.WriteAllText(path, json ?? Dataset(id));
        return path;
    }

    /// <summary>A car measured with the mobile app: ID, plate, summer tires with three tread depths.</summary>
    public static string Dataset(string id) =>
        "{\"id\":\"" + id + "\",\"license_plate\":\"AB-C 123\",\"tires\":[{\"pos\":\"all\",\"season\":0,\"size\":\"205/55 R16\"," +
        "\"tread_depths\":{\"tread_depths_count\":3,\"inner_tread\":{\"value_manually\":6.5},\"center_tread\":{\"value_manually\":6.1},\"outer_tread\":{\"value_manually\":2.2}}}]}";

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static int FreeUdpPort()
    {
        using var probe = new UdpClient(0);
        return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
    }

    public void Dispose()
    {
        Controller.StopServices();
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}
