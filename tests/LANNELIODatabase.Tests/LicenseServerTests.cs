using System.ComponentModel;
using LANNELIO;
using LANNELIO.Database;
using LANNELIO.Database.Properties;
using Tirescan.Forms;

namespace LANNELIODatabase.Tests;

/// <summary>Licence and update jobs against the licence server stand-in (stubs/LicenseServerStandIn), which refuses every key.</summary>
public class LicenseServerTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "lsTests" + Guid.NewGuid().ToString("N"));
    private readonly LicenseServerStandIn.LicenseServerStandIn server;

    public LicenseServerTests()
    {
        Directory.CreateDirectory(Path.Combine(folder, "updates"));
        server = new LicenseServerStandIn.LicenseServerStandIn(Path.Combine(folder, "updates"));
        PointClientAt(server.BaseAddress);
        LicenseServer.SupportedModuleIds = new[] { 1000 };
    }

    public void Dispose()
    {
        server.Dispose();
        Directory.Delete(folder, true);
    }

    /// <summary>Sets the LicenseServerAddress setting; changing UseTestDb rebuilds the client, which applies it.</summary>
    private static void PointClientAt(Uri address)
    {
        Settings.Default["LicenseServerAddress"] = address.ToString();
        LicenseServer.UseTestDb = !LicenseServer.UseTestDb;
    }

    private static ClientInfo Client() => new()
    {
        SoftwareId = 1000,
        SoftwareName = "TireScan",
        CurrentSwVersion = new Version(1, 0, 0, 0),
        ClientId = "2#ABCDEF1234",
        LicenseKey = "TS-1234-5678",
    };

    private static ModuleLicense StoredLicense() => new("TS-1234-5678", "2#ABCDEF1234", LicenseState.Valid, new[] { 1000 }, 3, default);

    [Fact]
    public async Task Activation_is_refused_as_invalid_key()
    {
        var ex = await Assert.ThrowsAsync<WarningException>(() => LicenseServer.ActivateLicenseAsync(Client()));
        Assert.Equal(ErrorStrings.KEY_INVALID, ex.Message);
    }

    [Fact]
    public async Task Check_is_refused_and_leaves_license_invalid()
    {
        var license = StoredLicense();

        await LicenseServer.CheckLicenseAsync(license, Client());

        Assert.Equal(LicenseState.Invalid, license.LicenseState);
        Assert.False(license.IsLicenseValidOrUnchecked);
        Assert.Equal(0u, license.CheckFailCount);
        Assert.True(DateTime.Now - license.LastCheckDate < TimeSpan.FromMinutes(1));
    }

    [Fact]
    public async Task Check_with_other_hardware_id_is_invalid_without_asking_the_server()
    {
        var license = StoredLicense();
        var client = Client();
        client.ClientId = "2#OTHERMACHINE";
        server.Dispose();

        var ex = await Assert.ThrowsAsync<ArgumentException>(() => LicenseServer.CheckLicenseAsync(license, client));

        Assert.Equal(ErrorStrings.HARDWARE_ID_NOT_MATCH, ex.Message);
        Assert.Equal(LicenseState.Invalid, license.LicenseState);
    }

    [Fact]
    public async Task Unreachable_server_leaves_license_unchecked_and_counts_the_failure()
    {
        var license = StoredLicense();
        server.Dispose();
        PointClientAt(server.BaseAddress);

        await Assert.ThrowsAsync<LicenseServerConnectionException>(() => LicenseServer.CheckLicenseAsync(license, Client()));
        await Assert.ThrowsAsync<LicenseServerConnectionException>(() => LicenseServer.ActivateLicenseAsync(Client()));

        Assert.Equal(LicenseState.Unchecked, license.LicenseState);
        Assert.Equal(4u, license.CheckFailCount);
        Assert.False(license.IsLicenseValid);
    }

    [Fact]
    public void Valid_state_cannot_be_set_by_hand()
    {
        var license = StoredLicense();
        license.LicenseState = LicenseState.Invalid;

        Assert.Throws<InvalidOperationException>(() => LicenseServer.SetLicenseState(license, LicenseState.Valid));
        Assert.Equal(LicenseState.Invalid, license.LicenseState);
    }

    [Fact]
    public async Task Update_check_finds_newer_version_which_downloads()
    {
        File.WriteAllText(Path.Combine(folder, "updates", "TireScan_1.2.0.0.zip"), "older");
        File.WriteAllText(Path.Combine(folder, "updates", "TireScan_9.1.0.0.zip"), "newest");

        var info = await LicenseServer.CheckForUpdatesAsync(Client());

        Assert.Equal(new Version(9, 1, 0, 0), info!.SoftwareVersion);
        var updater = new SoftwareUpdater(Path.Combine(folder, "installed"));
        Assert.True(await updater.DownloadUpdateAsync(new Uri(info.DownloadUrl!), new StatusToken()));
        Assert.Equal("newest", File.ReadAllText(updater.UpdateFile));
    }

    [Fact]
    public async Task Update_check_finds_nothing_when_current_version_is_newest()
    {
        File.WriteAllText(Path.Combine(folder, "updates", "TireScan_1.0.0.0.zip"), "same");

        Assert.Null(await LicenseServer.CheckForUpdatesAsync(Client()));
    }
}
