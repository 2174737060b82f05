using System.Reflection;
using LANNELIO;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui;
using Settings = Tirescan.Gui.Properties.Settings;

namespace TirescanGui.Tests;

/// <summary>
/// The project jobs of the main window (issue 14): each runs from the main window's buttons and keys, as a user
/// runs it, and its modal dialogs are answered as a user answers them.
/// </summary>
public class ProjectJobsTests
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "ProjectJobsTests", Guid.NewGuid().ToString("N"));

    public ProjectJobsTests()
    {
        Directory.CreateDirectory(dir);
        // Each job starts from the program's default settings (other tests save theirs, e.g. a linked device).
        File.Delete(System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);
        Settings.Default.Reload();
        Tirescan.Gui.Properties.GuiSettings.Default.Reload();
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
        }
        Controller.Instance.RateCompleteVehicle(car, false, true);
        return car;
    }

    /// <summary>
    /// Runs the job in the main window with its dialogs answered; when the window closes afterwards, its question
    /// to save the project is answered No.
    /// </summary>
    private static void Run(Func<MainForm, Dialogs, Task> job) => TestApp.RunMainWindow(async form =>
    {
        var dialogs = new Dialogs();
        try
        {
            await TestApp.WaitUntil(() => form.ControlBar != null && Controller.Instance.Project != null);
            await job(form, dialogs);
            await dialogs.Until(() => dialogs.Pending == 0);
            dialogs.AssertAllAnswered();
        }
        finally
        {
            dialogs.Closing = true;
        }
    });

    private static T Field<T>(object owner, string name)
    {
        for (var type = owner.GetType(); ; type = type.BaseType)
            if (type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance) is { } field)
                return (T)field.GetValue(owner);
    }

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
    /// Answers the modal dialogs of a job in their order (the waiting dialog excepted); a dialog that comes
    /// unexpected is cancelled and noted. Message box texts are collected.
    /// </summary>
    private sealed class Dialogs : IDisposable
    {
        private readonly Queue<Func<Form, bool>> answers = new();
        private readonly HashSet<Form> seen = new();
        private readonly System.Windows.Forms.Timer timer = new() { Interval = 100 };
        private readonly List<string> unexpected = new();

        public List<string> Messages { get; } = new();

        public bool Closing { get; set; }

        public Dialogs()
        {
            seen.UnionWith(Application.OpenForms.Cast<Form>());
            timer.Tick += (s, e) => Answer();
            timer.Start();
        }

        public Dialogs Then<T>(Action<T> answer) where T : Form
        {
            answers.Enqueue(form =>
            {
                if (form is not T dialog)
                    return false;
                answer(dialog);
                return true;
            });
            return this;
        }

        /// <summary>Types the path into Mono's open/save file dialog and presses its Open/Save button.</summary>
        public Dialogs ThenFile(string path)
        {
            answers.Enqueue(form =>
            {
                if (form.GetType().Name != "DialogForm")
                    return false;
                var dialog = Field<CommonDialog>(form, "owner");
                Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Field<System.Windows.Forms.Button>(dialog, "openSaveButton").PerformClick();
                return true;
            });
            return this;
        }

        /// <summary>Chooses the folder in Mono's folder browser dialog and presses its OK button.</summary>
        public Dialogs ThenFolder(string path)
        {
            Directory.CreateDirectory(path);
            answers.Enqueue(form =>
            {
                if (Field<CommonDialog>(form, "owner") is not FolderBrowserDialog dialog)
                    return false;
                dialog.SelectedPath = path;
                Field<System.Windows.Forms.Button>(dialog, "okButton").PerformClick();
                return true;
            });
            return this;
        }

        public int Pending => answers.Count;

        public void AssertAllAnswered()
        {
            Assert.Empty(unexpected);
            Assert.Empty(answers);
        }

        /// <summary>Waits until the condition holds; fails at once when an unexpected dialog came.</summary>
        public Task Until(Func<bool> condition) => TestApp.WaitUntil(() =>
        {
            Assert.True(unexpected.Count == 0, string.Join("\n", unexpected));
            return condition();
        });

        private void Answer()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (form is WaitingForm || !form.Visible || !seen.Add(form))
                    continue;
                if (form is BigMessageBox box)
                    Messages.Add(box.Message);
                if (Closing)
                    form.DialogResult = DialogResult.No;
                else if (answers.Count > 0 && answers.Peek()(form))
                    answers.Dequeue();
                else
                {
                    unexpected.Add(form.GetType().Name + ": " + (form is BigMessageBox b ? b.Message : form.Text));
                    form.DialogResult = DialogResult.Cancel;
                }
            }
        }

        public void Dispose() => timer.Dispose();
    }
}
