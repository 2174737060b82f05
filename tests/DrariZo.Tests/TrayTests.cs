using System.Reflection;
using DrariZo.License;
using Settings = DrariZo.Properties.Settings;

namespace DrariZo.Tests;

/// <summary>The tray menu and the settings page it opens (under Xvfb).</summary>
public class TrayTests
{
    private static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(owner)!;

    /// <summary><paramref name="root"/>'s controls, with theirs, at every depth.</summary>
    private static IEnumerable<Control> All(Control root) => root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

    /// <summary>Runs <paramref name="steps"/> on an STA thread, as the tray's UI thread.</summary>
    private static void OnUiThread(Action steps)
    {
        Exception? failure = null;
        var thread = new Thread(() =>
        {
            try { steps(); }
            catch (Exception ex) { failure = ex; }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        Assert.True(thread.Join(60000), "UI steps did not end in time.");
        if (failure != null)
            throw new Exception("UI steps failed: " + failure.Message, failure);
    }

    [Fact]
    public void TrayMenuItemsFollowTheExportSettingsAndTheLicence()
    {
        using var app = new Assistant();
        OnUiThread(() =>
        {
            using var context = new RENTELIOAssistantContext();
            Controller._AppContext = context;
            var menu = Field<NotifyIcon>(context, "trayIcon").ContextMenuStrip;
            Assert.Equal(new[] { "btnOpenSettings", "btnOpenExportPath", "btnOpenTeamViewer", "btnCloseApp" },
                menu.Items.OfType<ToolStripMenuItem>().Select(item => item.Name));

            // "Open export folder" is offered for a local export to a set folder only.
            menu.Show(0, 0);
            Assert.True(menu.Items["btnOpenExportPath"].Enabled);
            menu.Close();
            Settings.Default.ChoosenExportMethod = Controller.FTP_EXPORT;
            menu.Show(0, 0);
            Assert.False(menu.Items["btnOpenExportPath"].Enabled);
            menu.Close();

            // Without a licence (module 1100) the settings page stays closed.
            menu.Items["btnOpenSettings"].PerformClick();
            Assert.Null(app.Controller.MainPage);

            menu.Items["btnCloseApp"].PerformClick();
            Assert.True(app.Controller.IsAppClosing);
            Controller._AppContext = null;
        });
    }

    [Fact]
    public void FirstStartKeepsTheDefaultSettings()
    {
        using var app = new Assistant();
        // A first start: no user.config yet (where Mono's settings provider keeps it), so Program.Main runs the
        // upgrade; the next start reads what it saved.
        File.Delete((string)typeof(System.Configuration.LocalFileSettingsProvider).Assembly.GetType("System.Configuration.CustomizableFileSettingsProvider")!
            .GetProperty("UserLocalFullPath", BindingFlags.Static | BindingFlags.NonPublic)!.GetValue(null));
        Settings.Default.Reload();
        Upgrader.Upgrade(Controller.GetAppVersion(), out _);
        Settings.Default.Reload();
        Assert.Equal(new[] { "Auto", "Own", "ftp://", "sftp://" },
            new[] { Settings.Default.Language, Settings.Default.AutocompleteListSource, Settings.Default.ExportPathFTP, Settings.Default.ExportPathSFTP });
    }

    [Fact]
    public void SettingsPageSavesTheExportSettingsAndOpensItsDialogs()
    {
        using var app = new Assistant();
        var newExportFolder = Path.Combine(app.Root, "other export");
        OnUiThread(() =>
        {
            app.Controller.OpenMainPage(); // what the tray's Settings item does once the licence is valid
            var page = app.Controller.MainPage!;
            Application.DoEvents();
            Assert.True(page.Visible);
            var table = Field<TableLayoutPanel>(page, "table");
            Assert.NotEmpty(table.GetControlFromPosition(0, table.GetRow(Field<ComboBox>(page, "cboArticleSource")))?.Text ?? ""); // the article source's label

            Field<TextBox>(page, "txtExportPath").Text = newExportFolder;
            Field<CheckBox>(page, "chkPdf").Checked = false;
            Field<RadioButton>(page, "rbSftp").Checked = true;
            Field<TextBox>(page, "txtSftpPath").Text = "sftp://127.0.0.1:2222/in";
            page.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == Properties.Strings.Save).PerformClick();
            Application.DoEvents();

            Assert.Equal(newExportFolder, Settings.Default.ExportPath);
            Assert.False(Settings.Default.AutoExportPdf);
            Assert.Equal(Controller.SFTP_EXPORT, Settings.Default.ChoosenExportMethod);
            Assert.IsType<LANNELIO.Database.SftpConnection>(app.Controller.ftp);

            // The dialogs the page hosts load their layouts.
            foreach (Form dialog in new Form[] { new DialogVisualInspection(), new ProtocolSettingsForm(), new HandleLicenseDialog(), new LicenseDlg() })
            {
                using (dialog)
                {
                    dialog.Show(page);
                    Application.DoEvents();
                    Assert.All(dialog.Controls.Cast<Control>(), c => Assert.True(c.Width > 0 && c.Height > 0, dialog.Name + "." + c.Name));
                    dialog.Close();
                }
            }

            page.Close();
            Application.DoEvents();
            Assert.Null(app.Controller.MainPage);
        });
    }

    [Fact]
    public void ProtocolSettingsShowEachControlWholeOnTheScreen()
    {
        using var app = new Assistant();
        OnUiThread(() =>
        {
            app.Controller.OpenMainPage(); // what the tray's Settings item does once the licence is valid
            var problems = WhenShown<ProtocolSettingsForm>("no protocol settings", (dlg, found) =>
            {
                if (!Screen.PrimaryScreen.WorkingArea.Contains(dlg.Bounds)) found.Add($"dialog {dlg.Bounds} off the screen");
                // Each shown control lies whole inside each of its containers' client areas.
                foreach (var c in All(dlg).Where(c => c.Visible))
                {
                    var r = c.RectangleToScreen(c.ClientRectangle);
                    for (var p = c.Parent; p != null; p = p.Parent)
                        if (r.Width <= 0 || r.Height <= 0 || !p.RectangleToScreen(p.ClientRectangle).Contains(r)) { found.Add($"{c.Name} {r} not inside {p.Name}"); break; }
                }
                dlg.Close();
            });
            All(app.Controller.MainPage!).OfType<Button>().Single(b => b.Text == Properties.Strings.ProtocolSettings).PerformClick();
            app.Controller.MainPage!.Close();
            Assert.Empty(problems);
        });
    }

    [Theory]
    [InlineData("en")]
    [InlineData("de")]
    public void VisualInspectionsShowEachHintWhole(string language)
    {
        using var app = new Assistant();
        OnUiThread(() =>
        {
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(language);
            Assert.Empty(InVisualInspections(app, (dlg, found) =>
            {
                // The grey hints beside "Text", "Recommendation" and "Button text" of each rating: each whole in its row.
                var hints = All(dlg).OfType<Label>().Where(l => l.ForeColor == System.Drawing.Color.Gray).ToList();
                if (hints.Count != 9) found.Add($"{hints.Count} hints");
                foreach (var hint in hints.Where(l => !l.Parent.ClientRectangle.Contains(new System.Drawing.Rectangle(l.Location, l.PreferredSize))))
                    found.Add($"{hint.Name} '{hint.Text}' at {hint.Location}, {hint.PreferredSize} cut by its row {hint.Parent.ClientSize}");
                dlg.Close();
            }));
        });
    }

    [Fact]
    public void VisualInspectionsOpenWithTheStoredOnes()
    {
        using var app = new Assistant();
        OnUiThread(() =>
        {
            app.Controller.VisualInspections = Tirescan.Gui.GuiController.GetVisualInspectionPresets(); // stored, as "Create default inspections" and OK do
            Assert.Empty(InVisualInspections(app, (dlg, found) =>
            {
                var ctl = All(dlg).OfType<Tirescan.Gui.VisualInspectionsSettingsCtl>().Single();
                var (rows, offered) = (Field<DataGridView>(ctl, "gridVisualInspections").Rows.Count, Field<Button>(ctl, "btnGenerateDefaultVisualInspections").Visible);
                if (rows != app.Controller.VisualInspections.Length || offered) found.Add($"{rows} rows, defaults offered: {offered}");
                dlg.Close();
            }));
        });
    }

    [Fact]
    public void VisualInspectionAddedHasItsIdInEditMode()
    {
        using var app = new Assistant();
        OnUiThread(() =>
        {
            app.Controller.VisualInspections = Tirescan.Gui.GuiController.GetVisualInspectionPresets();
            Assert.Empty(InVisualInspections(app, (dlg, found) =>
            {
                var ctl = All(dlg).OfType<Tirescan.Gui.VisualInspectionsSettingsCtl>().Single();
                var grid = Field<DataGridView>(ctl, "gridVisualInspections");
                WhenShown<Tirescan.Forms.BigMessageBox>("", (box, _) => { found.Add(box.Message); box.Close(); }); // an error box from Add is a finding
                Field<ToolStripButton>(ctl, "btnAddVisualInspection").PerformClick();
                // The new row, the last, is selected with its ID cell in edit mode; Escape there drops it again.
                if (grid.EditingControl is not TextBox id || grid.CurrentCell.RowIndex != grid.Rows.Count - 1 || !grid.Rows[grid.Rows.Count - 1].Selected)
                    found.Add($"edit mode {grid.IsCurrentCellInEditMode} at {grid.CurrentCell?.RowIndex} of {grid.Rows.Count} rows");
                else
                {
                    var escape = Message.Create(id.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero); // WM_KEYDOWN
                    id.PreProcessMessage(ref escape);
                }
                dlg.Close();
            }));
        });
    }

    [Fact]
    public void VisualInspectionsOkSavesTheEdit()
    {
        using var app = new Assistant();
        OnUiThread(() =>
        {
            Assert.Empty(InVisualInspections(app, (dlg, found) =>
            {
                Field<Button>(Field<Control>(dlg, "visualInspectionsSettingsCtl"), "btnGenerateDefaultVisualInspections").PerformClick();
                dlg.ButtonOk.PerformClick();
            }));
            Settings.Default.Reload(); // what the next start reads
            Assert.Equal(4, Settings.Default.VisualInspectionList?.Count ?? 0);
        });
    }

    [Fact]
    public void VisualInspectionStaysInEditAfterTheEmptyIdWarning()
    {
        using var app = new Assistant();
        OnUiThread(() =>
        {
            Assert.Empty(InVisualInspections(app, (dlg, found) =>
            {
                var ctl = Field<Control>(dlg, "visualInspectionsSettingsCtl");
                Field<Button>(ctl, "btnGenerateDefaultVisualInspections").PerformClick(); // selects the first
                var id = Field<Tirescan.Forms.TsTextBox>(ctl, "txtViInternID");
                id.Focus();
                id.Text = "";
                var warning = WhenShown<Tirescan.Forms.BigMessageBox>("no warning", (box, _) => box.Close());
                dlg.ButtonOk.Focus(); // leaving the box, as a click on OK does
                found.AddRange(warning);
                id.Text = "CUT"; // the box still edits the inspection it was cleared in
                dlg.ButtonOk.PerformClick();
            }));
            Assert.Equal("CUT", app.Controller.VisualInspections[0].InternID);
        });
    }

    [Fact]
    public void VisualInspectionRenamedKeepsItsIdUntilOneIsTyped()
    {
        using var app = new Assistant();
        OnUiThread(() =>
        {
            Assert.Empty(InVisualInspections(app, (dlg, found) =>
            {
                var ctl = Field<Control>(dlg, "visualInspectionsSettingsCtl");
                Field<Button>(ctl, "btnGenerateDefaultVisualInspections").PerformClick(); // selects the first
                var (grid, rename) = (Field<DataGridView>(ctl, "gridVisualInspections"), Field<ToolStripButton>(ctl, "btnEditVisualInspection"));
                var first = (Tirescan.Gui.VisualInspectionDefinition)grid.Rows[0].DataBoundItem;
                var id = first.InternID;
                rename.PerformClick(); // left without typing, as a click on the current row under Mono does
                grid.EndEdit();
                if (first.InternID != id) found.Add($"ID {first.InternID} after an edit without typing");
                rename.PerformClick();
                grid.EditingControl.Text = "CUT";
                grid.EndEdit();
                if (first.InternID != "CUT") found.Add($"ID {first.InternID} after CUT was typed");
                if (Field<Tirescan.Forms.TsTextBox>(ctl, "txtViInternID").Text != "CUT") found.Add($"Internal ID box shows '{Field<Tirescan.Forms.TsTextBox>(ctl, "txtViInternID").Text}'");
                dlg.Close();
            }));
        });
    }

    [Fact]
    public void VisualInspectionEditStartsOnTheChosenRowAndEscapeKeepsItsId()
    {
        using var app = new Assistant();
        OnUiThread(() =>
        {
            Assert.Empty(InVisualInspections(app, (dlg, found) =>
            {
                var ctl = Field<Control>(dlg, "visualInspectionsSettingsCtl");
                Field<Button>(ctl, "btnGenerateDefaultVisualInspections").PerformClick();
                var grid = Field<DataGridView>(ctl, "gridVisualInspections");
                var second = (Tirescan.Gui.VisualInspectionDefinition)grid.Rows[1].DataBoundItem;
                grid.CurrentCell = grid.Rows[1].Cells[2]; // a click on the row's arrow cell
                Field<ToolStripButton>(ctl, "btnEditVisualInspection").PerformClick();
                if (grid.EditingControl is not TextBox id || grid.CurrentCell.RowIndex != 1 || grid.CurrentCell.ColumnIndex != 0)
                    found.Add($"edit mode {grid.IsCurrentCellInEditMode} at {grid.CurrentCell?.ColumnIndex},{grid.CurrentCell?.RowIndex}");
                else
                {
                    id.Text = "XYZ";
                    var escape = Message.Create(id.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero); // WM_KEYDOWN
                    id.PreProcessMessage(ref escape);
                    var box = Field<Tirescan.Forms.TsTextBox>(ctl, "txtViInternID");
                    if (second.InternID != "TIRE_HEEL_AND_TOE" || box.Text != second.InternID || grid.IsCurrentCellInEditMode) found.Add($"ID {second.InternID}, box '{box.Text}' after Escape, in edit: {grid.IsCurrentCellInEditMode}");
                }
                dlg.Close();
            }));
        });
    }

    /// <summary>Opens "Visual inspections" from the settings page and runs <paramref name="steps"/> in it; returns what they found.</summary>
    private static List<string> InVisualInspections(Assistant app, Action<DialogVisualInspection, List<string>> steps)
    {
        app.Controller.OpenMainPage();
        var problems = WhenShown("no visual inspections", steps);
        All(app.Controller.MainPage!).OfType<Button>().Single(b => b.Text == Properties.Strings.VisualInspections).PerformClick();
        app.Controller.MainPage?.Close(); // gone when the dialog's start ended the tray's windows
        return problems;
    }

    [Theory]
    [InlineData("en")]
    [InlineData("de")]
    public void LicenceDialogStandsOnTheScreenWithTheKeyLabelBesideItsField(string language)
    {
        using var app = new Assistant();
        OnUiThread(() =>
        {
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(language); // the forms' texts follow the UI thread's language
            var problems = WhenShown<LicenseDlg>("no licence dialog", (dlg, found) =>
            {
                System.Drawing.Rectangle InDialog(string name) => Field<Control>(dlg, name) is var c ? dlg.RectangleToClient(c.Parent.RectangleToScreen(c.Bounds)) : default;
                if (!Screen.PrimaryScreen.WorkingArea.Contains(dlg.Bounds)) found.Add($"dialog {dlg.Bounds} off the screen");
                System.Drawing.Rectangle label = InDialog("label1"), key = InDialog("mtxtLicenseKey");
                if (label.Right > key.Left || label.Top + label.Height / 2 < key.Top || label.Top + label.Height / 2 > key.Bottom) found.Add($"key label {label} not beside its field {key}");
                var buttons = new[] { InDialog("btnActivate"), InDialog("btnCancel") };
                if (buttons.Any(b => !dlg.ClientRectangle.Contains(b)) || dlg.ClientSize.Width - buttons.Max(b => b.Right) > 20 || dlg.ClientSize.Height - buttons.Max(b => b.Bottom) > 20)
                    found.Add("buttons not at the bottom right");
                if (InDialog("flowLayoutPanel1").Top - InDialog("checkOfflineActivation").Bottom > 20) found.Add("empty space above the buttons");
                dlg.CancelButton.PerformClick();
            });

            Assert.False(app.Controller.LicenseController.ShowLicenseDlg()); // as the start does without a licence
            Assert.Empty(problems);
        });
    }

    [Fact]
    public void TrayDialogsReadGermanInGerman()
    {
        using var app = new Assistant();
        OnUiThread(() =>
        {
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de");
            foreach (var (dialog, title) in new (Form, string)[] { (new LicenseDlg(), "Lizenz"), (new HandleLicenseDialog(), "Lizenz"), (new ProtocolSettingsForm(), "Protokoll"), (new DialogVisualInspection(), "Sichtprüfungen") })
                using (dialog)
                    Assert.Equal(title, dialog.Text);
        });
    }

    /// <summary>Checks the next shown <typeparamref name="T"/> from the message loop; the list holds <paramref name="missing"/> until it shows, then what the check found.</summary>
    private static List<string> WhenShown<T>(string missing, Action<T, List<string>> check) where T : Form
    {
        var problems = new List<string> { missing };
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            var dlg = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            if (dlg == null) return;
            timer.Dispose();
            problems.Clear();
            check(dlg, problems);
        };
        timer.Start();
        return problems;
    }
}
