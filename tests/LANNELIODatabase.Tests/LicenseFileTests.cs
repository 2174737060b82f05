using LANNELIO.Database;

namespace LANNELIODatabase.Tests;

/// <summary>The encrypted local licence store and its .backup.</summary>
public class LicenseFileTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "lfTests" + Guid.NewGuid().ToString("N"));
    private string FilePath => Path.Combine(folder, "licenses");

    public LicenseFileTests() => Directory.CreateDirectory(folder);

    public void Dispose() => Directory.Delete(folder, true);

    private static ModuleLicense License(string key) => new(key, "2#ABCDEF1234", LicenseState.Unchecked, new[] { 1000, 1003 }, 2, new DateTime(2025, 3, 4, 5, 6, 7))
    {
        ActivationTime = new DateTime(2025, 1, 2, 3, 4, 5),
        ExpiryDate = new DateTime(2030, 12, 31),
        OcrToken = "ocr-token",
    };

    [Fact]
    public void Saved_license_is_encrypted_and_reads_back()
    {
        LicenseFile.SaveLicense(License("TS-1234-5678"), FilePath);

        Assert.DoesNotContain("TS-1234-5678", File.ReadAllText(FilePath));
        var read = Assert.Single(LicenseFile.ReadLicenses(FilePath));
        Assert.Equal("TS-1234-5678", read.LicenseKey);
        Assert.Equal("2#ABCDEF1234", read.ClientId);
        Assert.Equal(LicenseState.Unchecked, read.LicenseState);
        Assert.Equal(new[] { 1000, 1003 }, read.Modules);
        Assert.Equal(2u, read.CheckFailCount);
        Assert.Equal(new DateTime(2025, 3, 4, 5, 6, 7), read.LastCheckDate);
        Assert.Equal(new DateTime(2025, 1, 2, 3, 4, 5), read.ActivationTime);
        Assert.Equal(new DateTime(2030, 12, 31), read.ExpiryDate);
        Assert.Equal("ocr-token", read.OcrToken);
    }

    [Fact]
    public void Interrupted_save_is_restored_from_backup()
    {
        LicenseFile.SaveLicense(License("TS-OLD"), FilePath);
        // A save moves the file to .backup first; it stopped before the new file was complete.
        File.Move(FilePath, FilePath + ".backup");
        File.WriteAllText(FilePath, "0A1B");

        var read = Assert.Single(LicenseFile.ReadLicenses(FilePath));

        Assert.Equal("TS-OLD", read.LicenseKey);
        Assert.False(File.Exists(FilePath + ".backup"));
    }

    [Fact]
    public void Damaged_file_throws()
    {
        File.WriteAllText(FilePath, "0A1B2C\n");

        Assert.ThrowsAny<Exception>(() => LicenseFile.ReadLicenses(FilePath).ToList());
    }

    [Fact]
    public void Saving_no_license_deletes_the_file()
    {
        LicenseFile.SaveLicense(License("TS-1234-5678"), FilePath);

        LicenseFile.SaveLicense((ModuleLicense)null!, FilePath);

        Assert.False(File.Exists(FilePath));
        Assert.Empty(LicenseFile.ReadLicenses(FilePath));
    }
}
