using Tirescan.Forms;
using Tirescan.Gui;

namespace TirescanGui.Tests;

/// <summary>
/// "Install update" ends the program. A class of its own: the program starts once per process and this test
/// ends it, so no test may follow it in its process (SettingsJobsTests answers "Install later").
/// </summary>
public class UpdateInstallJobsTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "update-install-jobs-" + Guid.NewGuid().ToString("N"));

    public UpdateInstallJobsTests() => Directory.CreateDirectory(folder);

    public void Dispose() => Directory.Delete(folder, true);

    [Fact]
    public void InstallUpdateInTheSupportDialogEndsTheProgram()
    {
        var newer = new Version(GuiController.TireScanVersion.Major + 1, 0, 0, 0);
        var updates = Directory.CreateDirectory(Path.Combine(folder, "updates")).FullName;
        File.WriteAllBytes(Path.Combine(updates, $"TireScan_{newer}.zip"), new byte[] { 0x50, 0x4B, 5, 6, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
        using var server = new LicenseServerStandIn.LicenseServerStandIn(updates);
        try
        {
            TestApp.RunMainWindow(async form =>
            {
                using var address = new SettingsJobsTests.LicenseServerAddress(server.BaseAddress);
                var user = SettingsJobsTests.OnDialog<SupportDlg>(async dlg =>
                {
                    var control = TestApp.All(dlg).OfType<UpdateControl>().Single();
                    await TestApp.WaitUntil(() => SettingsJobsTests.Find<Button>(control, "btnInstallUpdate").Visible);
                    // Downloaded, then the question "install now?" is answered with "Install update".
                    var now = SettingsJobsTests.OnDialog<BigMessageBox>(box => box.DialogResult = DialogResult.OK);
                    control.InstallUpdate();
                    await now;
                });
                GuiController.Instance.ShowSearchUpdateDialog();
                await user;
            });
            // The main window closed and Application.Run returned, with the update prepared: Program.Main goes on to
            // its update step (not run here: TestApp runs the main window as Program.Main does up to Application.Run).
            Assert.True(TestApp.RunReturned(30000), "Application.Run did not return after \"Install update\".");
            Assert.True(GuiController.IsSoftwareUpdateInPreparing);
        }
        finally
        {
            GuiController.SoftwareUpdater?.CleanUpUpdate(true);
        }
    }
}
