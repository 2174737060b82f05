using System.Data;
using Tirescan.Forms;

namespace Tirescan017.Tests;

public class DialogTests
{
    [Fact]
    public void NumericDlgKeepsTheValueBetweenMinimumAndMaximum()
    {
        using var dlg = new NumericDlg { Minimum = 0, Maximum = 10, DecimalPlaces = 1 };
        dlg.Value = 12.5;
        Assert.Equal(10, dlg.Value);
        dlg.Value = -3;
        Assert.Equal(0, dlg.Value);

        // Typed text is taken over when the field is left; the OK button closes the dialog.
        var result = Ui.ShowDialog(dlg, form =>
        {
            var field = Ui.Find<NumericTextBox>(form, "numValue");
            field.Text = "7.5";
            dlg.ButtonOk.Focus();
            dlg.ButtonOk.PerformClick();
        });
        Assert.Equal(DialogResult.OK, result);
        Assert.Equal(7.5, dlg.Value);
    }

    [Fact]
    public void NumericDlgShowsItsNumberAndItsButtonsAtTheBottomRightOnTheScreen()
    {
        // As the settings' clean-up of the temporary export folder opens it.
        using var dlg = new NumericDlg { Description = "Delete datasets older than", Unit = "Days", Minimum = 1, Maximum = 99999, DecimalPlaces = 0, Value = 99999 };
        var problems = new List<string>();
        Ui.ShowDialog(dlg, form =>
        {
            Rectangle InDialog(Control c) => form.RectangleToClient(c.Parent.RectangleToScreen(c.Bounds));
            if (!Screen.FromControl(form).WorkingArea.Contains(form.Bounds)) problems.Add($"dialog {form.Bounds} off the screen");
            problems.AddRange(Ui.All(form).Where(c => c.Visible && !form.ClientRectangle.Contains(InDialog(c))).Select(c => $"{c.Name} {InDialog(c)} outside {form.ClientRectangle}"));
            var field = Ui.Find<NumericTextBox>(form, "numValue");
            if (TextRenderer.MeasureText(field.Text, field.Font).Width > field.ClientSize.Width) problems.Add($"{field.Text} cut off in a field {field.ClientSize.Width} px wide");
            var buttons = new[] { dlg.ButtonOk, dlg.ButtonCancel }.Select(InDialog).ToList();
            if (buttons.Any(b => b.Top < InDialog(field).Bottom) || form.ClientSize.Width - buttons.Max(b => b.Right) > 20 || form.ClientSize.Height - buttons.Max(b => b.Bottom) > 20)
                problems.Add("buttons not at the bottom right, below the number");
            dlg.ButtonCancel.PerformClick();
        });
        Assert.Empty(problems);
    }

    [Fact]
    public void TireCamCalibFormShowsEachButtonWholeInEnglishAndGerman()
    {
        var (culture, cut) = (System.Threading.Thread.CurrentThread.CurrentUICulture, new List<string>());
        foreach (var language in new[] { "en", "de" })
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(language);
            // As the stationary device page opens it for its zoom camera, with the calibration side panel.
            using var calib = new TireCamCalibForm { CameraDevice = new ZoomCamera() };
            System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
            Ui.ShowDialog(calib, form =>
            {
                // Each button's text beside its image fits the button, the button its panel.
                cut.AddRange(Ui.All(form).OfType<Button>().Where(b => TextRenderer.MeasureText(b.Text, b.Font).Width + (b.Image?.Width ?? 0) > b.Width || b.Right > b.Parent.ClientSize.Width)
                    .Select(b => $"{b.Name} \"{b.Text}\" {b.Bounds} in {b.Parent.ClientSize} ({language})"));
                form.Close();
            });
        }
        Assert.Empty(cut);
    }

    [Fact]
    public void LoginAcceptsOnlyTheRightPassword()
    {
        using var dlg = new LoginDlg(new[] { "secret" });
        bool wrongShown = false;
        var result = Ui.ShowDialog(dlg, form =>
        {
            dlg.EnteredPassword = "guess";
            form.AcceptButton.PerformClick();
            wrongShown = Ui.Find<Label>(form, "lblWrongPassword").Visible && !form.IsDisposed && form.DialogResult == DialogResult.None;
            dlg.EnteredPassword = "secret";
            form.AcceptButton.PerformClick();
        });

        Assert.True(wrongShown);
        Assert.Equal(DialogResult.OK, result);
    }

    [Fact]
    public void LoginHandlerDecidesBeforeThePasswordList()
    {
        using var dlg = new LoginDlg(new[] { "secret" });
        dlg.PasswordEntered += (s, e) => e.IsPasswordCorrect = e.EnteredPassword == "service" ? true : null;
        var result = Ui.ShowDialog(dlg, form =>
        {
            dlg.EnteredPassword = "service";
            form.AcceptButton.PerformClick();
        });
        Assert.Equal(DialogResult.OK, result);
    }

    private static DataTable NewTable()
    {
        var table = new DataTable("Translations");
        table.Columns.Add("Placeholder");
        table.Columns.Add("English (English)");
        table.Rows.Add("[Tire]", "Tire");
        table.AcceptChanges();
        return table;
    }

    [Fact]
    public void TranslationTableEditIsSavedToTheCallersTableOnOk()
    {
        var table = NewTable();
        using var dlg = new TranslationTableDlg { DataTable = table };
        var result = Ui.ShowDialog(dlg, form =>
        {
            var grid = Ui.Find<DataGridView>(form, "gridTable");
            grid.Rows[0].Cells[1].Value = "Tyre";
            dlg.ButtonOk.PerformClick();
        });

        Assert.Equal(DialogResult.OK, result);
        Assert.Same(table, dlg.DataTable);
        Assert.Equal("Tyre", table.Rows[0][1]);
    }

    [Fact]
    public void TranslationTableCancelKeepsTheCallersTable()
    {
        var table = NewTable();
        using var dlg = new TranslationTableDlg { DataTable = table };
        var result = Ui.ShowDialog(dlg, form =>
        {
            var grid = Ui.Find<DataGridView>(form, "gridTable");
            grid.Rows[0].Cells[1].Value = "Tyre";
            dlg.ButtonCancel.PerformClick();
        });

        Assert.Equal(DialogResult.Cancel, result);
        Assert.Equal("Tire", table.Rows[0][1]);
    }

    [Fact]
    public void TranslationTableEditIsSavedWhenClosingIsAnsweredYes()
    {
        var table = NewTable();
        table.Rows.Add("[Wheel]", "Wheel");
        table.AcceptChanges();
        var asked = 0;
        FormMessageHandler.MessageCallback = (owner, e) => { asked++; return DialogResult.Yes; };
        try
        {
            using var dlg = new TranslationTableDlg { DataTable = table };
            var result = Ui.ShowDialog(dlg, form =>
            {
                var grid = Ui.Find<DataGridView>(form, "gridTable");
                grid.Rows[0].Cells[1].Value = "Tyre";
                // Moving to the next row commits the edit, as a click there would.
                grid.CurrentCell = grid.Rows[1].Cells[0];
                form.Close();
            });

            Assert.Equal((1, DialogResult.OK), (asked, result));
            Assert.Equal("Tyre", table.Rows[0][1]);
        }
        finally
        {
            FormMessageHandler.MessageCallback = null;
        }
    }

    /// <summary>A zoom tire camera device that has no camera and no calibration stored.</summary>
    private sealed class ZoomCamera : LANNELIO.Devices.IZoomTireCameraDevice
    {
        public bool HasTireCamera => true;
        public LANNELIO.Devices.ICamera TireCamera => null;
        public bool CanAutoCaptureTirePhoto => false;
        public LANNELIO.Devices.ECameraCaptureTiming PreferedTireCameraCaptureTiming => default;
        public event LANNELIO.Devices.PhotoGrabbedEventHandler TirePhotoGrabbed { add { } remove { } }
        public event EventHandler TirePhotoTriggerRequest { add { } remove { } }
        public bool GrabTirePhoto() => false;
        public Image PopLastTirePhoto() => null;
        public void ZoomLens(float zoom) { }
        public void ZoomLensToPos(float position) { }
        public HashSet<LANNELIO.Devices.ZoomPos> LoadZoomCalibration() => new();
        public void SaveZoomCalibration(HashSet<LANNELIO.Devices.ZoomPos> data) { }
    }
}
