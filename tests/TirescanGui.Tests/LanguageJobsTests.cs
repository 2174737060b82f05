using Tirescan.Core;
using Tirescan.Forms;
using Tirescan.Gui;

namespace TirescanGui.Tests;

/// <summary>
/// The program in German. A user chose "Deutsch" in the settings and restarted: the start applies the stored
/// "de" (GuiController.UpdateLanguage sets Controller.DisplayLanguage, the cultures of the UI thread) and the texts
/// come from the German satellite resources.
/// </summary>
public class LanguageJobsTests
{
    // Stored as the settings dialog stores it, before this process's main window opens (the restart).
    static LanguageJobsTests()
    {
        Tirescan.Gui.Properties.Settings.Default.Language = "de";
        Tirescan.Gui.Properties.Settings.Default.Save();
    }

    [Fact]
    public void GermanChosenAndRestartedShowsGermanTexts()
    {
        // A user's clicks come from the window's message loop: the steps run in the UI thread's own context (its cultures),
        // not in the test thread's, whose invariant culture would flow with them.
        using var inWindowContext = ExecutionContext.SuppressFlow();
        TestApp.RunMainWindow(async form =>
        {
            Assert.Equal("de", Controller.DisplayLanguage.Name);
            VehiclePage page = null;
            await TestApp.WaitUntil(() => (page = TestApp.All(form).OfType<VehiclePage>().FirstOrDefault(p => p.Visible && TestApp.Field<bool>(p, "isLoaded"))) != null);

            // The user types a licence plate and opens a project: the unsaved project question, in German.
            var plate = TestApp.Field<Control>(page, "txtLicensePlate");
            plate.Focus();
            plate.Text = "M LX 28";
            string message = null, title = null;
            var asked = SettingsJobsTests.OnDialog<BigMessageBox>(box =>
            {
                (message, title) = (box.Message, box.Text);
                box.DialogResult = DialogResult.Cancel;
            });
            TestApp.Click(TestApp.Field<Control>(form, "btnOpen"));
            await asked;
            Assert.Equal("Das Projekt hat ungespeicherte Änderungen. Speichern?", message);
            Assert.Equal("Ungespeichertes Projekt", title);

            // The main window: its title names the unsaved new project, its control bar the missing device.
            await TestApp.WaitUntil(() => form.Text.EndsWith(" - Neues Projekt*"));
            Assert.Equal("Kein Gerät verbunden", TestApp.Field<Control>(form.ControlBar, "btnMeasureType").Text);

            // The forms' own texts: the main window (its side bar's buttons whole), the settings dialog, the device dialog of a connected device.
            Assert.Equal(("Öffnen", "Herunterfahren"), (TestApp.Field<Control>(form, "btnOpen").Text, TestApp.Field<Control>(form, "btnShutdown").Text));
            Assert.Equal("Kennzeichen", TestApp.Field<Control>(page, "lblLicensePlate").Text);
            await MeasureJobsTests.WithDialog<SettingsForm, DialogResult>(() => GuiController.Instance.ShowSettingsDlg(ESettingsTabs.TirePhotoSettings), async settings =>
            {
                Assert.Equal(("Einstellungen", "Abbrechen"), (settings.Text, TestApp.Field<Control>(settings, "btnCancel").Text));
                settings.Close();
                await Task.Yield();
            });
            try
            {
                // The device selection's buttons: its own "Verbinden", the "Abbrechen" of 017's DefaultButtonDialog.
                await MeasureJobsTests.WithDialog<SelectDeviceDlg, DialogResult>(GuiController.Instance.ShowDeviceDlg, async dlg =>
                {
                    Assert.Equal(("Verbinden", "Abbrechen"), (dlg.ButtonOk.Text, dlg.ButtonCancel.Text));
                    dlg.Close();
                    await Task.Yield();
                });
                await MeasureJobsTests.ConnectStandIn();
                await MeasureJobsTests.WithDialog<DeviceSettingsDlg, DialogResult>(GuiController.Instance.ShowDeviceDlg, async dlg =>
                {
                    var devicePage = TestApp.All(dlg).OfType<DevicePageBsm>().Single();
                    Assert.Equal(("Geräteinformationen", "E/A testen"), (TestApp.Field<Control>(devicePage, "groupDeviceInformation").Text, TestApp.Field<Control>(devicePage, "btnTestIOs").Text));
                    dlg.Close();
                    await Task.Yield();
                });
            }
            finally
            {
                GuiController.Instance.UnlinkDevice();
                await Task.Run(Controller.Instance.DisconnectDevice);
            }
        });
    }
}
