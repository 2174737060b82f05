using System.Reflection;
using LANNELIO;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui;
using static TirescanGui.Tests.TestApp;
using Settings = Tirescan.Gui.Properties.Settings;

namespace TirescanGui.Tests;

/// <summary>
/// The project jobs of the main window: each runs from the main window's buttons and keys, as a user
/// runs it, and its modal dialogs are answered as a user answers them.
/// </summary>
public class ProjectJobsTests
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "ProjectJobsTests", Guid.NewGuid().ToString("N"));

    public ProjectJobsTests() => Directory.CreateDirectory(dir);

    /// <summary>
    /// The program's default settings (other tests save theirs, e.g. a linked device); on the UI thread, as the main
    /// window binds to them.
    /// </summary>
    private static void DefaultSettings()
    {
        // Mono keeps them in <local app data>/<company>/<test assembly>_StrongName_<hash>/user.config.
        var local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
        foreach (var company in Directory.Exists(local) ? Directory.GetDirectories(local) : [])
            foreach (var folder in Directory.GetDirectories(company, typeof(ProjectJobsTests).Assembly.GetName().Name + "_*"))
                File.Delete(Path.Combine(folder, "user.config"));
        Settings.Default.Reload();
        Tirescan.Gui.Properties.GuiSettings.Default.Reload();
        Tirescan.Core.Properties.Print.Default.Reload();
        TestApp.Gui.UpdateSettings();
    }

    [Fact]
    public void NewProjectOfEachTypeFromTheControlBar() => Run(async (form, dialogs) =>
    {
        var bar = form.ControlBar;
        TireLayout chosen = null;
        dialogs.Then<LkwLayoutDlg>(dlg =>
        {
            TestApp.All(dlg).OfType<System.Windows.Forms.Button>().Last().PerformClick();
            chosen = dlg.SelectedLayout;
        });

        Choose(Field<ToolStripItem>(bar, "itemSingleTire"));
        await dialogs.Until(() => Controller.Instance.Project is SingleTireProject);
        Choose(Field<ToolStripItem>(bar, "itemCustomProject"));
        await dialogs.Until(() => Controller.Instance.Project is CustomTireProject);
        Choose(Field<ToolStripItem>(bar, "itemLkw"));
        await dialogs.Until(() => Controller.Instance.Project is LkwProject);
        Assert.Equal(chosen.ToParseString(), ((LkwProject)Controller.Instance.Project).GetTireLayout().ToParseString());
        Choose(Field<ToolStripItem>(bar, "itemPkw"));
        await dialogs.Until(() => Controller.Instance.Project is PkwProject4W);
        Assert.Contains(TestApp.All(form), c => c is VehicleView && c.Visible);
    });

    [Fact]
    public void SaveAndSaveAsWithTheirKeys()
    {
        string tisc = Path.Combine(dir, "saved.tisc"), tiscz = Path.Combine(dir, "saved as.tiscz");
        Run(async (form, dialogs) =>
        {
            TestApp.Gui.NewProject(typeof(PkwProject4W));
            var car = (PkwProject4W)Controller.Instance.Project;
            car.LicensePlate = "SV 14";
            dialogs.ThenFile(tisc).ThenFile(tiscz);

            Press(form, Keys.Control | Keys.S);
            await dialogs.Until(() => File.Exists(tisc) && car.FilePath == tisc);
            Assert.Equal("saved", car.Id);
            // Saving again writes to the project's file without asking.
            File.Delete(tisc);
            Press(form, Keys.Control | Keys.S);
            await dialogs.Until(() => File.Exists(tisc));
            Press(form, Keys.Control | Keys.Shift | Keys.S);
            await dialogs.Until(() => File.Exists(tiscz));

            var reopened = Controller.Instance.OpenProjectFromGuf(tiscz);
            Assert.Equal("SV 14", ((PkwProject4W)reopened).LicensePlate);
        });
    }

    [Fact]
    public void OpenProjectFilesWithCtrlO()
    {
        string tisc = Path.Combine(dir, "tire.tisc"), tiscz = Path.Combine(dir, "car.tiscz");
        Run(async (form, dialogs) =>
        {
            Assert.True(TsProjectExporter.SaveProjectTo(new SingleTireProject { Id = "tire" }, tisc, false));
            Assert.True(TsProjectExporter.SaveProjectTo(new PkwProject4W { Id = "car", LicensePlate = "OP 2" }, tiscz, false));
            dialogs.ThenFile(tisc).ThenFile(tiscz);

            Press(form, Keys.Control | Keys.O);
            await dialogs.Until(() => Controller.Instance.Project is SingleTireProject { Id: "tire" });
            Press(form, Keys.Control | Keys.O);
            await dialogs.Until(() => Controller.Instance.Project is PkwProject4W { LicensePlate: "OP 2" });
            Assert.Contains("car.tiscz", form.Text);
        });
    }

    [Fact]
    public void OpenProjectGivenOnTheCommandLine()
    {
        var tisc = Path.Combine(dir, "argument.tisc");
        Run(async (form, dialogs) =>
        {
            TestApp.Gui.NewProject(typeof(PkwProject4W));
            Assert.True(TsProjectExporter.SaveProjectTo(new SingleTireProject { Id = "argument" }, tisc, false));
            // The file of the command line (Environment.GetCommandLineArgs()[1]) as the window's constructor keeps it; it
            // opens when the window loads. The one window of the tests is made without arguments.
            typeof(MainForm).GetField("startupOpenFilePath", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, tisc);
            await (Task)typeof(MainForm).GetMethod("OpenProjectAtStartup", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, null);
            await dialogs.Until(() => Controller.Instance.Project is SingleTireProject { Id: "argument" });
        });
    }

    [Fact]
    public void OpenedSavedAndNewProjectsCloseWithoutAsking()
    {
        string tisc = Path.Combine(dir, "opened.tisc"), tiscz = Path.Combine(dir, "saved as.tiscz");
        Run(async (form, dialogs) =>
        {
            Assert.True(TsProjectExporter.SaveProjectTo(new PkwProject4W { Id = "opened", Date = DateTime.Now }, tisc, false));
            // Closing the window, Mono validates each of its controls first; then the program asks about unsaved changes.
            // A tire box's Info tab is looked at first: its fields are validated too.
            async Task<bool> AsksOnClose()
            {
                await TestApp.WaitUntil(() => TestApp.All(form).OfType<TireBox>().Any(b => b.Tire != null));
                var box = TestApp.All(form).OfType<TireBox>().First(b => b.Tire != null);
                box.SetTabPage(TireBox.ETireBoxTab.TabInfo);
                await TestApp.WaitUntil(() => TestApp.All(box).OfType<TireInfoControl>().Any(i => i.IsHandleCreated));
                return !form.ValidateChildren() || !TestApp.Gui.IsProjectFinishedOrUntouched;
            }
            dialogs.ThenFile(tisc).ThenFile(tiscz);
            Press(form, Keys.Control | Keys.O);
            await dialogs.Until(() => Controller.Instance.Project is PkwProject4W { Id: "opened" });
            Assert.False(await AsksOnClose());
            Press(form, Keys.Control | Keys.Shift | Keys.S);
            await dialogs.Until(() => File.Exists(tiscz));
            Assert.False(await AsksOnClose());
            TestApp.Gui.NewProject(typeof(PkwProject4W));
            Assert.False(await AsksOnClose());
            // A value typed there still asks.
            Field<TsTextBox>(TestApp.All(form).OfType<TireInfoControl>().First(), "txtModel").Text = "Winter";
            Assert.True(await AsksOnClose());
        });
    }

    [Fact]
    public void FinishExportsToLocalFtpAndSftpTargets()
    {
        using var ftp = LANNELIODatabase.Tests.RemoteServer.Ftp();
        using var sftp = LANNELIODatabase.Tests.RemoteServer.Sftp();
        Run(async (form, dialogs) =>
        {
            Settings.Default.AutoExport = true;
            Settings.Default.ExportDoneFile = true;
            Settings.Default.AutoExportTreadDepthRatingImg = true;
            Settings.Default.AutoExportTempDirectory = Path.Combine(dir, "staged");
            TestApp.Gui.NewProject(MeasuredCar("FIN14"));
            var targets = new[] { (dir + "/local/", dir + "/local"), ($"ftp://tester:secret@127.0.0.1:{ftp.Port}/", ftp.Folder), ($"sftp://tester:secret@127.0.0.1:{sftp.Port}/", sftp.Folder) };
            foreach (var (target, folder) in targets)
            {
                Settings.Default.DefaultExportPath = target;
                TestApp.Gui.UpdateSettings();
                // Ctrl+E: finish the project and export it to the auto-export target.
                Press(form, Keys.Control | Keys.E);
                await dialogs.Until(() => File.Exists(Path.Combine(folder, "FIN14", "DONE")));
                var files = Directory.GetFiles(Path.Combine(folder, "FIN14"), "*", SearchOption.AllDirectories).Select(Path.GetFileName).ToArray();
                Assert.Subset(new HashSet<string>(files), new HashSet<string> { "FIN14.pdf", "FIN14.tisc", "FIN14.xml", "DONE" });
                Assert.Equal(4, files.Count(f => f.EndsWith("FIN14_rating.jpg")));
            }
        });
    }

    [Fact]
    public void ManualExportAndMultiProjectExportAssistant()
    {
        string manual = Path.Combine(dir, "manual"), source = Path.Combine(dir, "projects"), target = Path.Combine(dir, "exported");
        Run(async (form, dialogs) =>
        {
            TestApp.Gui.NewProject(MeasuredCar("MAN14"));
            dialogs.Then<ExportFilesSelectionDlg>(dlg =>
            {
                dlg.EnableProjectFile = dlg.EnableXml = dlg.EnableProtocol = dlg.EnableRatingImage = true;
                dlg.DialogResult = DialogResult.OK;
            }).ThenFolder(manual);
            // Ctrl+Shift+E: the files chosen in the dialog go to a folder of the project in the chosen folder.
            Press(form, Keys.Control | Keys.Shift | Keys.E);
            await dialogs.Until(() => File.Exists(Path.Combine(manual, "MAN14", "MAN14.xml")));
            Assert.True(File.Exists(Path.Combine(manual, "MAN14", "MAN14.pdf")) && File.Exists(Path.Combine(manual, "MAN14", "MAN14.tisc")));

            // The assistant exports every project file of a folder.
            Directory.CreateDirectory(source);
            foreach (var id in new[] { "A1", "B2" })
                Assert.True(TsProjectExporter.SaveProjectTo(MeasuredCar(id), Path.Combine(source, id + ".tisc"), false));
            dialogs.ThenFolder(source).Then<ExportFilesSelectionDlg>(dlg => dlg.DialogResult = DialogResult.OK).ThenFolder(target)
                .Then<BigMessageBox>(box => box.DialogResult = DialogResult.OK);
            Field<ToolStripItem>(form, "btnStartMultiProjectExport").PerformClick();
            await dialogs.Until(() => dialogs.Messages.Count == 1);
            Assert.True(File.Exists(Path.Combine(target, "A1", "A1.pdf")) && File.Exists(Path.Combine(target, "B2", "DONE")));
        });
    }

    [Fact]
    public void ExportXmlAndTheTireExports()
    {
        string File(string name) => Path.Combine(dir, name);
        Run(async (form, dialogs) =>
        {
            TestApp.Gui.NewProject(MeasuredCar("XML14"));
            dialogs.ThenFile(File("car.xml"));
            Field<ToolStripItem>(form, "cbtnExportXml").PerformClick();
            await dialogs.Until(() => System.IO.File.Exists(File("car.xml")));
            Assert.Contains("XML14", System.IO.File.ReadAllText(File("car.xml")));

            // The export menu of a tire box; each export offers to open the file written (No).
            var box = TestApp.All(form).OfType<TireBox>().First(b => b.Tire != null);
            var exports = new (string Item, string File, Action<Dialogs> Dialog)[]
            {
                ("cbtnExportTreadDepthImage", "rating.jpg", null), ("cbtnExportFalseColorImage", "falsecolor.png", null),
                ("cbtnExportRawData", "raw.csv", null), ("cbtnExportEnvelope", "envelope.csv", null),
                ("cbtnExportToStl", "tire.stl", d => d.Then<ExportStlDlg>(dlg => dlg.ButtonOk.PerformClick())),
                ("cbtnExportToMap", "tire.tst", d => d.Then<TstExportDlg>(dlg => dlg.ButtonOk.PerformClick())),
            };
            foreach (var export in exports)
            {
                export.Dialog?.Invoke(dialogs);
                dialogs.ThenFile(File(export.File)).Then<BigMessageBox>(b => b.DialogResult = DialogResult.No);
                Field<ToolStripItem>(box, export.Item).PerformClick();
                await dialogs.Until(() => dialogs.Pending == 0);
                Assert.True(new FileInfo(File(export.File)).Length > 0, export.File);
            }
            // The TST export saves its preview image beside the mapping file.
            Assert.True(System.IO.File.Exists(File("tire.png")));
        });
    }

    [Fact]
    public void PrintoutSavedAsPdfAndHtml()
    {
        string pdf = Path.Combine(dir, "printout.pdf"), html = Path.Combine(dir, "printout.html");
        Run(async (form, dialogs) =>
        {
            TestApp.Gui.NewProject(MeasuredCar("PRT14"));
            dialogs.ThenFile(pdf).ThenFile(html);
            Field<ToolStripItem>(form, "cbtnExportPrintout").PerformClick();
            await dialogs.Until(() => File.Exists(pdf));
            Assert.StartsWith("%PDF", File.ReadAllText(pdf));
            Field<ToolStripItem>(form, "cbtnExportPrintoutHtml").PerformClick();
            await dialogs.Until(() => File.Exists(html));
            Assert.Contains("PRT14", File.ReadAllText(html));
        });
    }

    [Fact]
    public void PrintoutPrintedWithCtrlPOnTheDefaultPrinter()
    {
        using var cups = new CupsPrinter(Path.Combine(dir, "cups"));
        Run(async (form, dialogs) =>
        {
            TestApp.Gui.NewProject(MeasuredCar("PRN14"));
            Press(form, Keys.Control | Keys.P);
            await dialogs.Until(() => File.Exists(cups.Printed) && File.ReadAllText(cups.Printed).Contains("%PDF"));
        });
    }

    [Fact]
    public void ProtocolSettingsLogoAndEntriesGoOnThePrintout()
    {
        string logo = Path.Combine(dir, "logo.png"), html = Path.Combine(dir, "protocol.html");
        using (var image = new Bitmap(60, 30))
            image.Save(logo, System.Drawing.Imaging.ImageFormat.Png);
        Run(async (form, dialogs) =>
        {
            TestApp.Gui.NewProject(MeasuredCar("LOGO14"));
            try
            {
                // In the printout tab of the settings: the mileage entry is deleted and added again under another
                // name, and a logo is chosen.
                Exception failure = null;
                dialogs.Then<SettingsForm>(async settings =>
                {
                    try
                    {
                        Field<TabControl>(settings, "tabControl").SelectedTab = Field<TabPage>(settings, "tabPrint");
                        var protocol = TestApp.All(settings).OfType<ProtocolSettingsControl>().Single();
                        var grid = Field<DataGridView>(protocol, "gridPrintoutEntries");
                        await TestApp.WaitUntil(() => grid.Rows.Count > 0);
                        grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => ((ProtocolListEntry)r.DataBoundItem).PrintKey == EPrintKeys.Mileage).Cells[0];
                        Click(Field<Control>(protocol, "btnDeletePrintoutEntry"));
                        Click(Field<Control>(protocol, "btnAddPrintoutEntry"));
                        Click(Field<Control>(protocol, "btnBrowseCustomerLogo"));
                        Assert.True(File.Exists(Controller.Instance.PrintoutCustomerLogoPath));
                        Click(Field<Control>(settings, "btnOk"));
                    }
                    catch (Exception ex)
                    {
                        // Not thrown on: Mono ends the application on an exception in the message loop.
                        failure = ex;
                        settings.DialogResult = DialogResult.Cancel;
                    }
                }).Then<PrintoutTableAddDlg>(add =>
                {
                    Field<TextBox>(add, "txtAlias").Text = "Odometer";
                    Click(add.ButtonOk);
                }).ThenFile(logo);
                Click(Field<Control>(form, "btnSettings"));
                Assert.Null(failure);
                await dialogs.Until(() => dialogs.Pending == 0 && !Application.OpenForms.OfType<SettingsForm>().Any());

                dialogs.ThenFile(html);
                Field<ToolStripItem>(form, "cbtnExportPrintoutHtml").PerformClick();
                await dialogs.Until(() => File.Exists(html));
                Assert.Contains("Odometer", File.ReadAllText(html));
            }
            finally
            {
                Controller.Instance.SetPrintoutCustomerLogo(null);
            }
        });
    }

    [Fact]
    public void PostProcessingQueueSavedListedAndOpenedWithF7()
    {
        var watched = Path.Combine(dir, "post processing");
        Run(async (form, dialogs) =>
        {
            Settings.Default.PostProcessingEnabled = true;
            Settings.Default.PostProcessingPath = watched;
            TestApp.Gui.UpdateSettings();
            // The control bar's post-processing button saves the project to the watched folder and starts a new one.
            foreach (var id in new[] { "PP1", "PP2" })
            {
                TestApp.Gui.NewProject(MeasuredCar(id));
                Click(Field<Control>(form.ControlBar, "btnPostProcessing"));
                await dialogs.Until(() => File.Exists(Path.Combine(watched, id + ".tisc")) && Controller.Instance.Project.Id != id);
            }
            await dialogs.Until(() => TestApp.Gui.GetPostProcessingFilesCount() == 2);

            dialogs.Then<PostProcessingListDlg>(dlg =>
            {
                Assert.Equal(2, TestApp.All(dlg).OfType<DataGridView>().Single().Rows.Count);
                dlg.Close();
            });
            Click(Field<Control>(form, "btnOpenPostProcessingList"));
            await dialogs.Until(() => dialogs.Pending == 0);
            // F7 opens the next project of the queue.
            Press(form, Keys.F7);
            await dialogs.Until(() => Controller.Instance.Project?.Id == "PP1" && TestApp.Gui.IsProjectFromPostProcessing);
        });
    }

    [Fact]
    public void FinishReportsAnEmptyMandatoryFieldAndDifferingTiresOnAnAxle()
    {
        var target = Path.Combine(dir, "export");
        Run(async (form, dialogs) =>
        {
            Settings.Default.AutoExport = true;
            Settings.Default.ExportDoneFile = true;
            Settings.Default.DefaultExportPath = target;
            Settings.Default.MandatoryInputVehicleLicensePlate = true;
            Settings.Default.CheckTireInfoDiffers = Settings.Default.CheckForgottenTireInputs = true;
            TestApp.Gui.UpdateSettings();
            var car = MeasuredCar("IN14");
            car.LicensePlate = "";
            car.Tires[0].Manufacturer = "Maxrun";
            TestApp.Gui.NewProject(car);

            // The empty licence plate is reported; "Complete" goes back to the input.
            dialogs.Then<BigMessageBox>(box => box.DialogResult = DialogResult.Yes);
            Press(form, Keys.Control | Keys.E);
            await dialogs.Until(() => dialogs.Pending == 0);
            Assert.Contains(Tirescan.Data.Properties.Strings.LicensePlate, dialogs.Messages.Last());
            Assert.False(Directory.Exists(Path.Combine(target, "IN14")));

            // The tire manufacturer differs on the front axle: reported, "Ignore" exports.
            car.LicensePlate = "IN 14";
            dialogs.Then<BigMessageBox>(box => box.DialogResult = DialogResult.No);
            Press(form, Keys.Control | Keys.E);
            await dialogs.Until(() => File.Exists(Path.Combine(target, "IN14", "DONE")));
            Assert.Equal(Tirescan.Gui.Properties.Strings.TireInputsDiffersOnSameAxleWarning, dialogs.Messages.Last());
        });
    }

    /// <summary>A car whose four tires are measured (a 220 mm tread with four 6 mm grooves) and rated.</summary>
    private static PkwProject4W MeasuredCar(string id)
    {
        var car = new PkwProject4W { Id = id, LicensePlate = "FN 14" };
        const int width = 440, height = 100;
        var data = new float[width * height];
        for (int x = 0; x < width; x++)
        {
            float mm = x * 0.5f, z = 100 - 0.0005f * (mm - 110) * (mm - 110);
            z -= mm < 20 ? (20 - mm) * 3 : mm > 200 ? (mm - 200) * 3 : new[] { 50f, 85f, 135f, 170f }.Any(g => Math.Abs(mm - g) < 4) ? 6 : 0;
            for (int y = 0; y < height; y++)
                data[y * width + x] = z;
        }
        foreach (var tire in car.Tires)
        {
            tire.Set(width, height, 0.5f, 0.5f, (float[])data.Clone());
            tire.MeasureStatus = EMeasurementStatus.Full;
            tire.InnerOuterPosition = EInnerOuterPos.Inner;
            // Rolled off with a radius of 300 mm (the TST export needs one).
            tire.Radius = new Radius(new PointF(110, -300), 300);
        }
        Controller.Instance.RateCompleteVehicle(car, false, true);
        return car;
    }

    /// <summary>
    /// Runs the job in the main window from the default settings with its dialogs answered; afterwards a dialog left
    /// open is cancelled and the settings are the defaults again.
    /// </summary>
    private static void Run(Func<MainForm, Dialogs, Task> job) => TestApp.RunMainWindow(async form =>
    {
        var dialogs = new Dialogs();
        try
        {
            DefaultSettings();
            await TestApp.WaitUntil(() => form.ControlBar != null && Controller.Instance.Project != null);
            await job(form, dialogs);
            await dialogs.Until(() => dialogs.Pending == 0);
            dialogs.AssertAllAnswered();
        }
        finally
        {
            dialogs.Dispose();
            foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible && f.Modal).ToArray())
                dialog.DialogResult = DialogResult.Cancel;
            DefaultSettings();
        }
    });

    /// <summary>Chooses the item from its drop-down menu, as a click on it does.</summary>
    private static void Choose(ToolStripItem item)
        => typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(item.Owner, new object[] { new ToolStripItemClickedEventArgs(item) });

    /// <summary>Presses a key combination in the window, as the keyboard does (its shortcuts).</summary>
    private static void Press(Form form, Keys keys)
    {
        var msg = Message.Create(form.Handle, 0x100, (IntPtr)(keys & Keys.KeyCode), IntPtr.Zero);
        var args = new object[] { msg, keys };
        typeof(Form).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, args);
    }

    /// <summary>
    /// A CUPS scheduler of the test's own (Debian's cupsd on a socket in the test folder), whose default printer, a
    /// generic PDF printer, prints into a file. CUPS_SERVER points the program and lp at it until disposed.
    /// </summary>
    private sealed class CupsPrinter : IDisposable
    {
        private readonly System.Diagnostics.Process cupsd;
        private readonly string socket;

        public string Printed { get; }

        public CupsPrinter(string root)
        {
            foreach (var folder in new[] { "spool", "tmp", "cache", "state", "log", "out" })
                Directory.CreateDirectory(Path.Combine(root, folder));
            socket = Path.Combine(root, "cups.sock");
            Printed = Path.Combine(root, "out", "printed.pdf");
            File.WriteAllText(Path.Combine(root, "cupsd.conf"), $"Listen {socket}\nWebInterface No\nBrowsing No\n<Location />\nOrder allow,deny\nAllow all\n</Location>\n");
            File.WriteAllText(Path.Combine(root, "cups-files.conf"), $"ServerRoot {root}\nRequestRoot {root}/spool\nTempDir {root}/tmp\nCacheDir {root}/cache\n"
                + $"StateDir {root}/state\nErrorLog {root}/log/error_log\nAccessLog {root}/log/access_log\nPageLog {root}/log/page_log\nFileDevice Yes\n");
            Environment.SetEnvironmentVariable("CUPS_SERVER", socket);
            cupsd = System.Diagnostics.Process.Start("cupsd", $"-f -c {root}/cupsd.conf -s {root}/cups-files.conf");
            for (int waited = 0; !File.Exists(socket) && waited < 10000; waited += 100)
                Thread.Sleep(100);
            Lp("lpadmin", $"-p TestPdf -E -v file://{Printed} -P /usr/share/ppd/cupsfilters/Generic-PDF_Printer-PDF.ppd");
            Lp("lpadmin", "-d TestPdf");
        }

        private static void Lp(string tool, string arguments)
        {
            using var process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(tool, arguments) { UseShellExecute = false, RedirectStandardError = true });
            process.StandardError.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("CUPS_SERVER", null);
            cupsd.Kill();
            cupsd.WaitForExit(5000);
            cupsd.Dispose();
        }
    }

    /// <summary>
    /// Answers the modal dialogs of a job in their order (the waiting dialog excepted); a dialog that comes
    /// unexpected is cancelled and noted. Message box texts are collected.
    /// </summary>
    private sealed class Dialogs : IDisposable
    {
        private readonly Queue<(Func<Form, bool> Match, Action<Form> Answer)> answers = new();
        private readonly HashSet<Form> seen = new();
        private readonly System.Windows.Forms.Timer timer = new() { Interval = 100 };
        private readonly List<string> unexpected = new();

        public List<string> Messages { get; } = new();

        public int Pending => answers.Count;

        public Dialogs()
        {
            seen.UnionWith(Application.OpenForms.Cast<Form>());
            timer.Tick += (s, e) => Answer();
            timer.Start();
        }

        public Dialogs Then<T>(Action<T> answer) where T : Form
        {
            answers.Enqueue((form => form is T, form => answer((T)form)));
            return this;
        }

        /// <summary>Types the path into Mono's open/save file dialog and presses its Open/Save button.</summary>
        public Dialogs ThenFile(string path)
        {
            answers.Enqueue((form => Field<CommonDialog>(form, "owner") is FileDialog, async form =>
            {
                // Mono's file dialog deadlocks when it closes while its thread still makes thumbnails of the images
                // in the folder; a user takes longer than that too.
                await Task.Delay(1000);
                var dialog = Field<CommonDialog>(form, "owner");
                Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Field<System.Windows.Forms.Button>(dialog, "openSaveButton").PerformClick();
            }));
            return this;
        }

        /// <summary>Chooses the folder in Mono's folder browser dialog and presses its OK button.</summary>
        public Dialogs ThenFolder(string path)
        {
            Directory.CreateDirectory(path);
            answers.Enqueue((form => Field<CommonDialog>(form, "owner") is FolderBrowserDialog, form =>
            {
                var dialog = (FolderBrowserDialog)Field<CommonDialog>(form, "owner");
                dialog.SelectedPath = path;
                Field<System.Windows.Forms.Button>(dialog, "okButton").PerformClick();
            }));
            return this;
        }

        public void AssertAllAnswered()
        {
            Assert.Empty(unexpected);
            Assert.Empty(answers);
        }

        /// <summary>Waits until the condition holds; fails at once when an unexpected dialog came.</summary>
        public async Task Until(Func<bool> condition)
        {
            try
            {
                await TestApp.WaitUntil(() =>
                {
                    Assert.True(unexpected.Count == 0, string.Join("\n", unexpected));
                    return condition();
                });
            }
            catch (Xunit.Sdk.TrueException) when (unexpected.Count == 0)
            {
                Assert.Fail("Condition not met in time; open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " '" + f.Text + "'"))
                    + "; messages: " + string.Join(" | ", Messages) + "; answers left: " + answers.Count + "; project: " + Controller.Instance.Project?.Id + " " + Controller.Instance.Project?.FilePath);
            }
        }

        private void Answer()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (form is WaitingForm || !form.Visible || !seen.Add(form))
                    continue;
                if (form is BigMessageBox box)
                    Messages.Add(box.Message);
                Action answer;
                if (answers.Count > 0 && answers.Peek().Match(form))
                {
                    var next = answers.Dequeue().Answer;
                    answer = () => next(form);
                }
                else
                {
                    unexpected.Add(form.GetType().Name + ": " + (form is BigMessageBox b ? b.Message : form.Text + " " + string.Join(" ", TestApp.All(form).Select(c => c.Text))));
                    answer = () => form.DialogResult = DialogResult.Cancel;
                }
                // Answered after this tick: an answer may open the next dialog, which the next tick answers.
                form.BeginInvoke(answer);
            }
        }

        public void Dispose() => timer.Dispose();
    }
}
