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
}
