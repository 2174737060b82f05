using LANNELIO.Database;
using LANNELIODatabase.Tests;
using Tirescan.Core;
using Tirescan.Forms;
using Tirescan.Gui;

namespace TirescanGui.Tests;

/// <summary>Jobs in the main window: the settings dialog, the licence and the software update.</summary>
public class SettingsJobsTests : IDisposable
{
    private readonly string folder = Path.Combine(Path.GetTempPath(), "settings-jobs-" + Guid.NewGuid().ToString("N"));

    public SettingsJobsTests() => Directory.CreateDirectory(folder);

    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>
    /// Answers the next <typeparamref name="T"/> that opens (a modal dialog of the program) as a user would:
    /// <paramref name="act"/> runs on it in the dialog's message loop; the task ends when it has run.
    /// </summary>
    internal static Task OnDialog<T>(Func<T, Task> act) where T : Form
    {
        var done = new TaskCompletionSource<bool>();
        var before = Application.OpenForms.OfType<T>().ToList();
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += async (s, e) =>
        {
            var dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && !before.Contains(f));
            if (dialog == null)
                return;
            timer.Dispose();
            try
            {
                await act(dialog);
                done.TrySetResult(true);
            }
            catch (Exception ex)
            {
                done.TrySetException(ex);
                dialog.Close();
            }
        };
        timer.Start();
        return done.Task;
    }

    internal static Task OnDialog<T>(Action<T> act) where T : Form => OnDialog<T>(d => { act(d); return Task.CompletedTask; });

    internal static T Find<T>(Control root, string name) where T : Control => TestApp.All(root).OfType<T>().Single(c => c.Name == name);

    /// <summary>Points the licence client at the stand-in (its LicenseServerAddress setting) until disposed.</summary>
    internal sealed class LicenseServerAddress : IDisposable
    {
        private readonly object previous = LANNELIO.Database.Properties.Settings.Default["LicenseServerAddress"];

        public LicenseServerAddress(Uri address) => Apply(address.ToString());

        public void Dispose() => Apply(previous);

        // Setting UseTestDb rebuilds the client, which takes the address; set twice, it stays as it was.
        private static void Apply(object address)
        {
            LANNELIO.Database.Properties.Settings.Default["LicenseServerAddress"] = address;
            LicenseServer.UseTestDb = !LicenseServer.UseTestDb;
            LicenseServer.UseTestDb = !LicenseServer.UseTestDb;
        }
    }

    [Fact]
    public void SettingsDialogBehindTheOperatorPasswordShowsAndSavesEveryTab()
    {
        var gui = Tirescan.Gui.Properties.Settings.Default;
        var authentifications = Tirescan.Gui.Properties.Authentifications.Default;
        // On each tab a user changes one setting: a check box or option is toggled.
        var changes = new (string Tab, string Control, System.Configuration.ApplicationSettingsBase Settings, string Name)[]
        {
            ("tabView", "checkAutoUpdateSearchEnabled", gui, "AutoUpdateSearchEnabled"),
            ("tabExports", "checkCheckFilesAfterExport", gui, "CheckFileSizesAfterExport"),
            ("tabMeasurement", "checkAllowVehicleRecommendations", gui, "AllowVehicleRecommendations"),
            ("tabInputs", "checkDotOnlyAllowNumbers", gui, "DotOnlyUseWeekCode"),
            ("tabPrint", "checkProtocolTireComment", gui, "ProtocolShowTireComments"),
            ("tabOcr", "checkOcrAllowApplyToAll", gui, "OcrAllowApplyAll"),
            ("tabPhotoes", "checkTirePhotoesCropWheel", gui, "CropWheelInImage"),
            ("tabQrCode", "checkBarcodeUseExport", gui, "QrAdditionExportProject"),
            ("tabPageInterface", "radioChooseOwnMachineName", Tirescan.Gui.Properties.VALMETIX.Default, "UseOwnServerAlias"),
            ("tabParameter", "checkAutoCutTire", Tirescan.Gui.Properties.MeasurementSettings.Default, "AutoCutTire"),
        };
        var kept = changes.Select(c => (c.Settings, c.Name))
            .Concat(new (System.Configuration.ApplicationSettingsBase, string)[] { (gui, "AppPasswordEncrypted"), (gui, "AutoExport"), (gui, "DefaultExportPath"), (authentifications, "ExportFtpUser"), (authentifications, "ExportFtpPwEncrypted") })
            .Select(k => (k.Item1, k.Item2, Value: k.Item1[k.Item2])).ToList();
        using var ftp = RemoteServer.Ftp();
        TestApp.RunMainWindow(async form =>
        {
            try
            {
                // The operator password as the view tab's "change password" stores it.
                gui.AppPasswordEncrypted = ServerEncryption.EncryptTwoWay("operator", "<ENCRYPTION_KEY>");
                string ftpTest = null;
                var user = OnDialog<LoginDlg>(async login =>
                {
                    var inSettings = OnDialog<SettingsForm>(async dialog =>
                    {
                        var tabs = Find<TabControl>(dialog, "tabControl");
                        foreach (var (tab, name, settings, setting) in changes)
                        {
                            // The parameter tab warns on its first visit; the user confirms.
                            var warned = tab != "tabParameter" ? Task.CompletedTask : OnDialog<BigMessageBox>(b =>
                            {
                                Assert.Equal(Tirescan.Gui.Properties.Strings.SensitiveSettingsWarning, b.Message);
                                Find<Button>(b, "btnOk").PerformClick();
                            });
                            tabs.SelectedTab = Find<TabPage>(dialog, tab);
                            await warned;
                            var control = Find<Control>(dialog, name);
                            if (control is CheckBox box)
                            {
                                Assert.Equal(settings[setting], box.Checked);
                                box.Checked = !box.Checked;
                            }
                            else if (control is RadioButton radio)
                            {
                                Assert.Equal(settings[setting], radio.Checked);
                                radio.Checked = !radio.Checked;
                            }
                            if (tab == "tabExports")
                            {
                                // Exports over FTP (its fields are open with automatic export ticked): the test button
                                // creates and removes a folder on the server.
                                Find<CheckGroupBox>(dialog, "checkgbAutoExport").Checked = true;
                                Find<ComboBox>(dialog, "cboExportDestType").SelectedIndex = 1;
                                Find<TextBox>(dialog, "txtDefaultSavePath").Text = $"ftp://127.0.0.1:{ftp.Port}";
                                Find<TextBox>(dialog, "txtExportUsername").Text = "tester";
                                Find<TextBox>(dialog, "txtExportPassword").Text = "secret";
                                var answered = OnDialog<BigMessageBox>(b => { ftpTest = b.Message; b.DialogResult = DialogResult.OK; });
                                Find<Button>(dialog, "btnTestFtpConnection").PerformClick();
                                await answered;
                            }
                        }
                        // The operator password typed into its field and left is stored encrypted, as "change password" stores it.
                        tabs.SelectedTab = Find<TabPage>(dialog, "tabView");
                        var password = Find<TextBox>(dialog, "txtAppPassword");
                        password.Focus();
                        password.Text = "new operator";
                        Find<Button>(dialog, "btnChangePassword").Focus();
                        Find<Button>(dialog, "btnOk").PerformClick();
                    });
                    // Once with a wrong password: the dialog stays and says so.
                    login.EnteredPassword = "wrong";
                    Find<Button>(login, "btnLogin").PerformClick();
                    Assert.True(login.Visible && Find<Label>(login, "lblWrongPassword").Visible);
                    login.EnteredPassword = "operator";
                    Find<Button>(login, "btnLogin").PerformClick();
                    await inSettings;
                });
                var result = GuiController.Instance.ShowSettingsDlg();
                await user;
                Assert.Equal(DialogResult.OK, result);

                Assert.Equal(Tirescan.Gui.Properties.Strings.TestSuccessful, ftpTest);
                Assert.Equal($"ftp://127.0.0.1:{ftp.Port}", gui.DefaultExportPath);
                Assert.Equal(ServerEncryption.EncryptTwoWay("new operator", "<ENCRYPTION_KEY>"), gui.AppPasswordEncrypted);
                foreach (var (settings, name, before) in kept.Take(changes.Length))
                    Assert.True(Equals(!(bool)before, settings[name]), name + " was not saved.");
            }
            finally
            {
                foreach (var (settings, name, before) in kept)
                    settings[name] = before;
                GuiController.SaveAllSettings();
            }
        }, 120000);
    }

    [Fact]
    public void EveryHelpButtonOfTheSettingsHasItsTextFilledIn() => TestApp.RunMainWindow(async form =>
    {
        await MeasureJobsTests.WithDialog<SettingsForm, DialogResult>(() => GuiController.Instance.ShowSettingsDlg(), async dlg =>
        {
            await Task.Yield();
            var helps = TestApp.All(dlg).OfType<HelpButton>().ToList();
            // The visual inspections' help buttons are among them; three of them are format strings filled with a length.
            Assert.Contains(helps, h => h.Name == "btnHelpReplaceBtnText");
            foreach (var help in helps)
                Assert.True(help.HelpText.Trim() != "" && !help.HelpText.Contains("{0}"), $"{help.Name}: \"{help.HelpText}\"");
            dlg.Close();
        });
    });

    [Fact]
    public void LicenceKeyIsRefusedByTheServerAndEveryModuleGateStaysShut()
    {
        using var server = new LicenseServerStandIn.LicenseServerStandIn();
        TestApp.RunMainWindow(async form =>
        {
            using var address = new LicenseServerAddress(server.BaseAddress);
            var gui = GuiController.Instance;

            // The licence dialog (as the settings' "add licence" button opens it): a key is activated online.
            string refusal = null;
            var user = OnDialog<LicenseDlg>(async dlg =>
            {
                var refused = OnDialog<BigMessageBox>(box =>
                {
                    refusal = box.Message;
                    box.DialogResult = DialogResult.OK;
                });
                dlg.LicenseKey = "TS-1234-5678";
                Find<Button>(dlg, "btnActivate").PerformClick();
                await refused;
                // It stays open so the key can be corrected; the user gives up.
                Assert.True(dlg.Visible);
                dlg.DialogResult = DialogResult.Cancel;
            });
            Assert.False(gui.ShowLicenseDlg());
            await user;
            Assert.Contains(LANNELIO.Database.Properties.ErrorStrings.KEY_INVALID, refusal);
            Assert.False(gui.IsLicenseAvailable);

            // Without a licence there is nothing to deactivate: no server call, and the offline dialog has no key and no QR code.
            Assert.False(await gui.DeactivateLicenseAsync());
            string notDeactivated = null;
            var offline = OnDialog<LicenseOfflineDeactivationDlg>(async dlg =>
            {
                Assert.Equal("", Find<MaskedTextBox>(dlg, "mtxtRegistrationKey").Text);
                Assert.Null(Find<PictureBox>(dlg, "pbQrRegCode").Image);
                var refused = OnDialog<BigMessageBox>(box =>
                {
                    notDeactivated = box.Message;
                    box.DialogResult = DialogResult.OK;
                });
                Find<Button>(dlg, "btnDeactivate").PerformClick();
                await refused;
                Assert.True(dlg.Visible);
                dlg.DialogResult = DialogResult.Cancel;
            });
            Assert.False(gui.ShowLicenseOfflineDeactivationDlg());
            await offline;
            Assert.Equal(LANNELIO.Database.Properties.Strings.LicenseCouldNotDeactivated, notDeactivated);

            // The module gates refuse what they gate.
            Assert.False(gui.ServiceMode);
            foreach (var module in new[] { ESoftwareModuleId.TS_Analyse, ESoftwareModuleId.TS_Tbr, ESoftwareModuleId.TS_Mobile, ESoftwareModuleId.TS_Ocr, ESoftwareModuleId.TS_Extended })
                Assert.False(gui.CheckForModule(module, false), module + " passed without a licence.");
            Assert.False(gui.CheckOcrLicenseState(false));
        });
    }

    [Fact]
    public void UpdateFoundInTheSupportDialogIsDownloadedAndPreparedForExit()
    {
        // The licence server stand-in offers the newest file of its updates folder under downloads/.
        var newer = new Version(GuiController.TireScanVersion.Major + 1, 0, 0, 0);
        var updates = Directory.CreateDirectory(Path.Combine(folder, "updates")).FullName;
        File.WriteAllBytes(Path.Combine(updates, $"TireScan_{newer}.zip"), new byte[] { 0x50, 0x4B, 5, 6, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
        using var server = new LicenseServerStandIn.LicenseServerStandIn(updates);
        TestApp.RunMainWindow(async form =>
        {
            using var address = new LicenseServerAddress(server.BaseAddress);
            try
            {
                var user = OnDialog<SupportDlg>(async dlg =>
                {
                    // The dialog searches at once; the found update is offered for installing.
                    var control = TestApp.All(dlg).OfType<UpdateControl>().Single();
                    var result = Find<Label>(control, "lblUpdateResult");
                    await TestApp.WaitUntil(() => Find<Button>(control, "btnInstallUpdate").Visible);
                    Assert.Equal(string.Format(Tirescan.Gui.Properties.Strings.NewUpdateXAvailable, newer), result.Text);

                    // Installed: downloaded, then the question "install now?" is answered with "later".
                    var later = OnDialog<BigMessageBox>(box => box.DialogResult = DialogResult.Cancel);
                    control.InstallUpdate();
                    await later;
                    await TestApp.WaitUntil(() => result.Text == Tirescan.Gui.Properties.Strings.UpdateWillInstalledWhenAppClosed);
                    dlg.Close();
                });
                GuiController.Instance.ShowSearchUpdateDialog();
                await user;
                Assert.True(GuiController.IsSoftwareUpdateInPreparing);
                Assert.True(File.Exists(GuiController.SoftwareUpdater.UpdateFile));
            }
            finally
            {
                GuiController.SoftwareUpdater?.CleanUpUpdate(true);
                GuiController.Instance.PrepareUpdateWhenClosing(null);
            }
        });
    }
}
