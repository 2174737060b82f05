using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Tirescan.Core;
using Tirescan.Gui;
using TirescanCore.Tests;
using static TirescanGui.Tests.TestApp;
using Settings = Tirescan.Gui.Properties.Settings;

namespace TirescanGui.Tests;

/// <summary>
/// The printout and the post-processing list of the main window, run from its buttons on a car whose
/// tires are measured, with the dialogs answered as a user answers them. (The export to a plain FTP server is
/// ProjectJobsTests.FinishExportsToLocalFtpAndSftpTargets.)
/// </summary>
public class PrintExportJobsTests
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "PrintExportJobsTests", Guid.NewGuid().ToString("N"));

    public PrintExportJobsTests() => Directory.CreateDirectory(dir);

    [Fact]
    public void CarPrintoutHoldsTheVehicleDrawing()
    {
        var pdf = Path.Combine(dir, "car.pdf");
        RunMainWindow(async form =>
        {
            // Printouts in German, not in the display language (the settings' view tab); the region (the PDF's page size) taken anew, as at the program's first printout.
            (Settings.Default.OutputLanguage, Settings.Default.OutputLanguageIdenticalWithDisplayLanguage) = ("de", false);
            Gui.UpdateSettings();
            System.Globalization.CultureInfo.CurrentCulture.ClearCachedData();
            try
            {
                Gui.NewProject(MeasuredCar(2.5f)); // a worn tire lengthens the braking distance: the printout shows it
                // Page 1 draws the vehicle (no logo is set): one image.
                Assert.Equal(1, await Print(form, pdf));
                Assert.Contains("Kennzeichen", Text(pdf));
                // The heading, the braking distance and the date in German, in the PDF and in the HTML printout.
                var html = Path.Combine(dir, "car.html");
                await Modal<Form>(() => Field<ToolStripItem>(form, "cbtnExportPrintoutHtml").PerformClick(), f => SaveFile(f, html));
                await WaitUntil(() => File.Exists(html) && !Application.OpenForms.OfType<Tirescan.Forms.WaitingForm>().Any());
                foreach (var text in new[] { Text(pdf), File.ReadAllText(html) })
                {
                    Assert.Contains("Reifenzustand", text);
                    Assert.Contains("Bremsweg:", text);
                    Assert.Contains(DateTime.Today.ToString("dd.MM.yyyy"), text);
                }
            }
            finally
            {
                Settings.Default.OutputLanguageIdenticalWithDisplayLanguage = true;
                Gui.UpdateSettings();
            }
        });
    }

    /// <returns>The number of images on page 1 of the printout that the main window's button saves into <paramref name="pdf"/>.</returns>
    private static async Task<int> Print(MainForm form, string pdf)
    {
        await Modal<Form>(() => Field<ToolStripItem>(form, "cbtnExportPrintout").PerformClick(), f => SaveFile(f, pdf));
        await WaitUntil(() => File.Exists(pdf) && !Application.OpenForms.OfType<Tirescan.Forms.WaitingForm>().Any());
        using var document = PdfReader.Open(pdf, PdfDocumentOpenMode.Import);
        return document.Pages[0].Resources.Elements.GetDictionary("/XObject")?.Elements.Count ?? 0;
    }

    /// <returns>The text of the printout <paramref name="pdf"/>.</returns>
    private static string Text(string pdf)
    {
        using var text = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", $"\"{pdf}\" -") { UseShellExecute = false, RedirectStandardOutput = true });
        return text.StandardOutput.ReadToEnd();
    }

    [Fact]
    public void WebApiAddressAndLogoShowOnTheNextPrintout()
    {
        var logo = Path.Combine(dir, "logo.png");
        using (var bitmap = new System.Drawing.Bitmap(80, 40))
        using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
        {
            graphics.Clear(System.Drawing.Color.Red);
            bitmap.Save(logo, System.Drawing.Imaging.ImageFormat.Png);
        }
        RunMainWindow(async form =>
        {
            Tirescan.Core.Properties.Settings.Default.WebApiPort = InterfaceJobsTests.FreePort();
            Gui.StartWebApi();
            var address = Controller.Instance.ProtocolCustomerAddress;
            try
            {
                using var http = new System.Net.Http.HttpClient();
                Task<string> Get(string call) => http.GetStringAsync("http://127.0.0.1:" + Tirescan.Core.Properties.Settings.Default.WebApiPort + "/" + call);
                async Task<(string Text, int Images)> Printout(string pdf)
                {
                    var images = await Print(form, pdf);
                    return (Text(pdf), images);
                }
                Gui.NewProject(MeasuredCar());
                Assert.Equal("<status>OK</status>", await Get("SetProtocolAddress?addressText=" + Uri.EscapeDataString("Tire Shop Miller, Main Street 1")));
                GuiController.SaveAllSettings(); // as closing the window does: the next start reads what it wrote
                Tirescan.Core.Properties.Print.Default.Reload();
                Assert.Equal("<status>OK</status>", await Get("SetProtocolLogo?logoPath=" + Uri.EscapeDataString(logo)));
                var printout = await Printout(Path.Combine(dir, "set.pdf"));
                Assert.Contains("Tire Shop Miller, Main Street 1", printout.Text);
                Assert.Equal(2, printout.Images); // the logo and the vehicle drawing
                Assert.Equal("<status>OK</status>", await Get("SetProtocolLogo?logoPath="));
                Assert.Equal(1, (await Printout(Path.Combine(dir, "removed.pdf"))).Images);
            }
            finally
            {
                Gui.StopWebApi();
                Controller.Instance.ProtocolCustomerAddress = address;
                Controller.Instance.SetPrintoutCustomerLogo(null);
            }
        });
    }

    [Fact]
    public void PostProcessingListShowsFileNameAndDate()
    {
        var watched = Path.Combine(dir, "post processing");
        RunMainWindow(async form =>
        {
            Settings.Default.PostProcessingEnabled = true;
            Settings.Default.PostProcessingPath = watched;
            Gui.UpdateSettings();
            try
            {
                Gui.NewProject(MeasuredCar());
                Click(Field<Control>(form.ControlBar, "btnPostProcessing"));
                await WaitUntil(() => Gui.GetPostProcessingFilesCount() == 1);
                var saved = new FileInfo(Directory.GetFiles(watched).Single());
                await Modal<PostProcessingListDlg>(() => Click(Field<Control>(form, "btnOpenPostProcessingList")), dlg =>
                {
                    var row = All(dlg).OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Single();
                    Assert.Equal(saved.Name, row.Cells["colProjectFile"].FormattedValue);
                    Assert.Equal(saved.LastWriteTime.ToString(), row.Cells["colEditDate"].FormattedValue);
                    dlg.Close();
                });
            }
            finally
            {
                Settings.Default.PostProcessingEnabled = false;
                Gui.UpdateSettings();
            }
        });
    }

    private static Tirescan.Data.PkwProject4W MeasuredCar(float grooveDepth = 6)
    {
        var car = TestData.CreateMeasuredCar(6, 6, grooveDepth, 6);
        Controller.Instance.RateCompleteVehicle(car, false, true);
        return car;
    }

    /// <summary>Types the path into Mono's save file dialog and presses its Save button.</summary>
    private static async Task SaveFile(Form form, string path)
    {
        // Mono's file dialog deadlocks when it closes while its thread still makes thumbnails; a user takes longer too.
        await Task.Delay(1000);
        var dialog = Field<CommonDialog>(form, "owner");
        Assert.IsAssignableFrom<SaveFileDialog>(dialog);
        Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
        Field<Button>(dialog, "openSaveButton").PerformClick();
    }

    /// <summary>Opens a modal window with <paramref name="open"/> and runs the steps in it once it shows.</summary>
    private static async Task Modal<T>(Action open, Func<T, Task> steps) where T : Form
    {
        var before = Application.OpenForms.Cast<Form>().ToArray();
        var done = new TaskCompletionSource<bool>();
        using var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += async (s, e) =>
        {
            if (Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && !before.Contains(f) && f is not Tirescan.Forms.WaitingForm) is not { } window)
                return;
            timer.Stop();
            try
            {
                await steps(window);
                done.SetResult(true);
            }
            catch (Exception ex)
            {
                // Not thrown on: Mono ends the application on an exception in the message loop.
                window.Close();
                done.SetException(ex);
            }
        };
        timer.Start();
        open();
        await done.Task;
    }

    private static Task Modal<T>(Action open, Action<T> steps) where T : Form => Modal<T>(open, window =>
    {
        steps(window);
        return Task.CompletedTask;
    });
}
