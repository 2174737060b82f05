using Tirescan.Core;
using Tirescan.Gui;

namespace TirescanGui.Tests;

/// <summary>The licence, settings, device, post-processing, order list and parameter set dialogs show what a user needs, on screen.</summary>
public class DialogLayoutTests
{
    private static T Find<T>(Control root, string name) where T : Control => TestApp.All(root).OfType<T>().Single(c => c.Name == name);

    /// <summary>The control's rectangle on screen.</summary>
    private static Rectangle OnScreen(Control control) => control.RectangleToScreen(control.ClientRectangle);

    /// <summary>Whether the control is shown whole: visible, and inside the client area of each of its containers.</summary>
    private static bool ShownWhole(Control control)
    {
        var bounds = OnScreen(control);
        for (var parent = control.Parent; parent != null; parent = parent.Parent)
            if (!parent.RectangleToScreen(parent.ClientRectangle).Contains(bounds))
                return false;
        return control.Visible && bounds.Width > 0 && bounds.Height > 0;
    }

    private static void OnTheScreen(Form dialog) => Assert.True(Screen.FromControl(dialog).Bounds.Contains(dialog.Bounds), $"{dialog.Name} at {dialog.Bounds} is not on the screen.");

    [Fact]
    public void LicenceDialogShowsTheKeyFieldWithItsLabelBesideIt() => TestApp.RunMainWindow(async form =>
    {
        await MeasureJobsTests.WithDialog<LicenseDlg, bool>(GuiController.Instance.ShowLicenseDlg, async dlg =>
        {
            await Task.Yield();
            OnTheScreen(dlg);
            var key = Find<MaskedTextBox>(dlg, "mtxtLicenseKey");
            var label = Find<Label>(dlg, "label1");
            Assert.True(ShownWhole(key) && ShownWhole(label));
            Assert.DoesNotMatch("^[0-9]*$", label.Text);
            // On the field's line, left of it.
            var (keyBounds, labelBounds) = (OnScreen(key), OnScreen(label));
            Assert.True(labelBounds.Right <= keyBounds.Left, $"label {labelBounds}, field {keyBounds}");
            Assert.InRange(labelBounds.Top + labelBounds.Height / 2, keyBounds.Top, keyBounds.Bottom);
            // Its buttons at the bottom right, below the field.
            foreach (var name in new[] { "btnActivate", "btnCancel" })
            {
                var button = Find<Button>(dlg, name);
                Assert.True(ShownWhole(button), name);
                Assert.True(OnScreen(button).Top > keyBounds.Bottom && OnScreen(button).Left > OnScreen(dlg).Left + dlg.ClientSize.Width / 2, name);
            }
            dlg.DialogResult = DialogResult.Cancel;
        });
    });

    [Fact]
    public void SettingsShowTheirTabsAndButtonsAtTheBottomRight() => TestApp.RunMainWindow(async form =>
    {
        await MeasureJobsTests.WithDialog<SettingsForm, DialogResult>(() => GuiController.Instance.ShowSettingsDlg(), async dlg =>
        {
            await Task.Yield();
            OnTheScreen(dlg);
            var tabs = Find<TabControl>(dlg, "tabControl");
            Assert.True(ShownWhole(tabs));
            var client = OnScreen(dlg);
            foreach (var name in new[] { "btnAccept", "btnCancel", "btnOk", "btnResetDefault" })
            {
                var button = Find<Button>(dlg, name);
                var bounds = OnScreen(button);
                Assert.True(ShownWhole(button), name);
                // A button, not a bar across the dialog, and below the tabs.
                Assert.True(bounds.Width < client.Width / 3, $"{name} is {bounds.Width} of {client.Width} wide.");
                Assert.True(bounds.Top >= OnScreen(tabs).Bottom, name);
            }
            // Each tab's header lies in the tab control, where a click selects it; its page then shows.
            foreach (var page in tabs.TabPages.Cast<TabPage>().Where(p => p.Name is "tabView" or "tabExports" or "tabPhotoes"))
            {
                Assert.True(tabs.ClientRectangle.Contains(tabs.GetTabRect(tabs.TabPages.IndexOf(page))), page.Name);
                tabs.SelectedTab = page;
                await Task.Yield();
                Assert.True(ShownWhole(page), page.Name);
            }
            dlg.Close();
        });
    });

    [Fact]
    public void SettingsMeasurementTabShowsVisualInspectionsAndTreadDepthWhole() => TestApp.RunMainWindow(async form =>
    {
        await MeasureJobsTests.WithDialog<SettingsForm, DialogResult>(() => GuiController.Instance.ShowSettingsDlg(), async dlg =>
        {
            var page = Find<TabPage>(dlg, "tabMeasurement");
            Find<TabControl>(dlg, "tabControl").SelectedTab = page;
            await Task.Yield();
            // The visual inspections get room for their list and the selected inspection, not a strip below the rating.
            foreach (var (name, minHeight) in new[] { ("gbVisualInspections", 400), ("groupBox7", 100), ("checkGroupBox1", 100) })
            {
                var group = Find<GroupBox>(page, name);
                Assert.True(ShownWhole(group) && group.Height >= minHeight, $"{name} at {OnScreen(group)}, its tab at {OnScreen(page)}");
            }
            dlg.Close();
        });
    });

    [Fact]
    public void SettingsTabsShowEachControlWhole() => TestApp.RunMainWindow(async form =>
    {
        await MeasureJobsTests.WithDialog<SettingsForm, DialogResult>(() => GuiController.Instance.ShowSettingsDlg(), async dlg =>
        {
            var tabs = Find<TabControl>(dlg, "tabControl");
            foreach (var page in tabs.TabPages.Cast<TabPage>())
            {
                if (page.Name == "tabParameter")
                    // The warning on the first visit, which the user acknowledges.
                    await MeasureJobsTests.WithDialog<Tirescan.Forms.BigMessageBox, TabPage>(() => tabs.SelectedTab = page, async box =>
                    {
                        await Task.Yield();
                        TestApp.All(box).OfType<Button>().Single(b => b.Visible && b.Text == Tirescan.Gui.Properties.Strings.Understood).PerformClick();
                    });
                else
                    tabs.SelectedTab = page;
                await Task.Yield();
                // Each folder, field, option and button is in reach; labels without text (flow breaks, values not yet set) show nothing.
                foreach (var control in TestApp.All(page).Where(c => c.Visible && !(c is Label && c.Text.Length == 0)))
                    Assert.True(ShownWhole(control), $"{control.Name} '{control.Text}' at {OnScreen(control)}, its tab at {OnScreen(page)}");
            }
            dlg.Close();
        });
    });

    [Fact]
    public void FindTireDialogLiesOnTheScreenWithItsButtonsAndColumnsWhole() => TestApp.RunMainWindow(async form =>
    {
        // An article list with every column the grid shows.
        var csv = Path.GetTempFileName();
        File.WriteAllLines(csv, new[] { "ID;Manufacturer;Model;Season;TireSize;LoadIndex;SpeedIndex;SearchPatterns;OE-Labels;RunFlatSystem;SealInsideSystem;NoiseCancellingSystems;HasStuds;AdditionalLabels",
            "A1;Continental;PremiumContact 6;S;205/55 R16;91;H;;MO;RFT;ContiSeal;ContiSilent;;XL", "B1;Goodyear;Vector 4Seasons Gen-3;A;195/65 R15;91;V;;;;;;;3PMSF" });
        var articles = new TireArticleDB();
        articles.ImportCsv(csv, true);
        File.Delete(csv);
        foreach (var language in new[] { "en", "de" })
        {
            var car = new Tirescan.Data.PkwProject4W();
            TestApp.Gui.NewProject(car);
            await TestApp.WaitUntil(() => TestApp.All(form).OfType<TireBox>().Any(b => b.Tire == car.Tires[0]));
            var box = TestApp.All(form).OfType<TireBox>().First(b => b.Tire == car.Tires[0]);
            box.SetTabPage(TireBox.ETireBoxTab.TabInfo);
            // The dialog takes the texts of the UI culture it is made in.
            var culture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(language);
            await MeasureJobsTests.WithDialog<FindTireDlg, bool>(() => { TestApp.Click(Find<Button>(box, "btnSearchTire")); return true; }, async dlg =>
            {
                Thread.CurrentThread.CurrentUICulture = culture;
                var grid = Find<TireArticleDataGridView>(dlg, "gridTires");
                dlg.TireArticles = articles.Items;
                await grid.UpdateListAsync();
                OnTheScreen(dlg);
                // The accept buttons, Ok and Cancel, each with room for its text beside its image.
                foreach (var button in new[] { "btnAcceptForAll", "btnAcceptAxlewise", "btnOk", "btnCancel" }.Select(n => Find<Button>(dlg, n)))
                    Assert.True(ShownWhole(button) && button.Width > TextRenderer.MeasureText(button.Text, button.Font).Width + (button.Image?.Width ?? 0),
                        $"{button.Name} '{button.Text}' at {OnScreen(button)} ({language}).");
                // Each filter's label, box and check boxes (Ignore, flags, seasons).
                foreach (var filter in TestApp.All(Find<Panel>(dlg, "panelTop")).Where(c => c.Name.StartsWith("lblFilter") || c.Name.StartsWith("txtFilter") || c.Name.StartsWith("check")))
                    Assert.True(ShownWhole(filter), $"{filter.Name} '{filter.Text}' at {OnScreen(filter)} ({language}).");
                Assert.True(ShownWhole(grid));
                foreach (var column in grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible))
                    Assert.True(grid.GetColumnDisplayRectangle(column.Index, false).Right <= grid.ClientSize.Width, $"{column.HeaderText} at {grid.GetColumnDisplayRectangle(column.Index, false)}, grid {grid.ClientSize} ({language}).");
                dlg.DialogResult = DialogResult.Cancel;
            });
        }
    });

    [Fact]
    public void PostProcessingListShowsItsFilterBoxAndEachColumnWhole() => TestApp.RunMainWindow(async form =>
    {
        await MeasureJobsTests.WithDialog<PostProcessingListDlg, bool>(() => { GuiController.Instance.ShowPostProcessingListDlg(); return true; }, async dlg =>
        {
            await Task.Yield();
            var filter = TestApp.Field<ToolStripTextBox>(dlg, "txtFilter");
            Assert.True(ShownWhole(filter.Control) && filter.Width >= 100, $"filter at {OnScreen(filter.Control)}");
            var grid = Find<DataGridView>(dlg, "gridList");
            foreach (var column in grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible))
                Assert.True(grid.GetColumnDisplayRectangle(column.Index, false).Right <= grid.ClientSize.Width, $"{column.HeaderText} at {grid.GetColumnDisplayRectangle(column.Index, false)}, grid {grid.ClientSize}");
            dlg.Close();
        });
    });

    [Fact]
    public void EmptyOrderListShowsItsNoOrdersTextInTheGrid() => TestApp.RunMainWindow(async form =>
    {
        await MeasureJobsTests.WithDialog<OrderlistForm, bool>(() => { GuiController.Instance.ShowOrderListDlg(); return true; }, async dlg =>
        {
            await Task.Yield();
            var (label, grid) = (Find<Label>(dlg, "lblNoOrder"), Find<DataGridView>(dlg, "datagridview_orderlist"));
            // Below the grid's header row, not over it.
            Assert.True(label.Visible && label.Top > grid.Top + grid.ColumnHeadersHeight && grid.Bounds.Contains(label.Bounds), $"label {label.Bounds}, grid {grid.Bounds}");
            dlg.Close();
        });
    });

    [Fact]
    public void OrderListShowsItsFilterBoxColumnChooserAndEachRow() => TestApp.RunMainWindow(async form =>
    {
        // Six orders as the mobile interface stores them (off the UI thread, as they arrive).
        var dir = Path.Combine(Path.GetTempPath(), "DialogLayoutTests", Guid.NewGuid().ToString("N"));
        var orders = Enumerable.Range(1, 6).Select(i => VALMETIX.Order.CreateOrder("{\"id\":\"L-" + i + "\",\"license_plate\":\"M L " + i + "\"}", dir)).ToList();
        await Task.Run(() => orders.ForEach(TestApp.Gui.AddOrder));
        try
        {
            await MeasureJobsTests.WithDialog<OrderlistForm, bool>(() => { GuiController.Instance.ShowOrderListDlg(); return true; }, async dlg =>
            {
                await Task.Yield();
                var filter = TestApp.Field<ToolStripTextBox>(dlg, "txtFilter");
                Assert.True(ShownWhole(filter.Control) && filter.Width >= 100, $"filter at {OnScreen(filter.Control)}");
                var strip = Find<ToolStrip>(dlg, "toolStrip1");
                var chooser = TestApp.Field<ToolStripItem>(dlg, "tdropDownDisplayedColumns");
                Assert.True(strip.ClientRectangle.Contains(chooser.Bounds), $"column chooser at {chooser.Bounds}, its strip {strip.ClientRectangle}");
                // The grid takes the room below the strip and shows each order's row whole.
                var grid = Find<DataGridView>(dlg, "datagridview_orderlist");
                Assert.Equal(dlg.ClientSize.Height, grid.Bottom);
                Assert.Equal(grid.Rows.Count, grid.DisplayedRowCount(false));
                dlg.Close();
            });
        }
        finally
        {
            await Task.Run(() => orders.ForEach(TestApp.Gui.DeleteOrder));
        }
    });

    [Fact]
    public void ParameterSetDialogShowsEachLimitBesideItsLabel() => TestApp.RunMainWindow(async form =>
    {
        await MeasureJobsTests.WithDialog<ParametersetDlg, bool>(() => { GuiController.Instance.ShowParametersetDlg(); return true; }, async dlg =>
        {
            await Task.Yield();
            var limits = TestApp.All(dlg).OfType<RatingParameterCtl>().Single();
            var (labels, boxes) = (TestApp.All(limits).OfType<Label>().ToList(), TestApp.All(limits).OfType<NumericUpDown>().ToList());
            Assert.Equal(4, boxes.Count);
            foreach (var (label, box) in labels.Zip(boxes, (l, b) => (OnScreen(l), OnScreen(b))))
            {
                // On the box's line, left of it.
                Assert.True(label.Right <= box.Left, $"label {label}, box {box}");
                Assert.InRange(label.Top + label.Height / 2, box.Top, box.Bottom);
            }
            dlg.Close();
        });
    });

    [Fact]
    public void DeviceDialogLiesOnTheScreenWithItsButtonsShown() => TestApp.RunMainWindow(async form =>
    {
        await MeasureJobsTests.ConnectStandIn();
        try
        {
            await MeasureJobsTests.WithDialog<DeviceSettingsDlg, DialogResult>(GuiController.Instance.ShowDeviceDlg, async dlg =>
            {
                await Task.Yield();
                OnTheScreen(dlg);
                var page = TestApp.All(dlg).OfType<DevicePageBsm>().Single();
                foreach (var name in new[] { "btnStartReference", "btnGotoHome", "btnGotoEnd", "btnDriveAbs", "btnTestIOs", "btnTestBeep", "btnResetMeasurementCounter", "btnMotorStop" })
                    Assert.True(ShownWhole(Find<Button>(page, name)), name + " is not shown whole.");
                dlg.Close();
            });
        }
        finally
        {
            GuiController.Instance.UnlinkDevice();
            await Task.Run(Controller.Instance.DisconnectDevice);
        }
    }, 120000);
}
