using System.Data;
using Tirescan.Forms;
namespace Tirescan017.Tests;
public class DebugTmp
{
    [Fact]
    public void Dbg()
    {
        var table = new DataTable("T"); table.Columns.Add("Placeholder"); table.Columns.Add("English"); table.Rows.Add("[Tire]", "Tire"); table.AcceptChanges();
        using var dlg = new TranslationTableDlg { DataTable = table };
        string log = "";
        Ui.ShowDialog(dlg, form =>
        {
            var grid = Ui.Find<DataGridView>(form, "gridTable");
            var intern = (DataTable)typeof(TranslationTableDlg).GetField("internDataTable", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dlg);
            log += $"rows={grid.Rows.Count} cols={grid.Columns.Count} item={grid.Rows[0].DataBoundItem?.GetType().Name} v={grid.Rows[0].Cells[1].Value}\n";
            grid.CurrentCell = grid.Rows[0].Cells[1];
            log += $"begin={grid.BeginEdit(true)} ctl={grid.EditingControl?.GetType().Name}\n";
            grid.CurrentCell.Value = "Tyre";
            log += $"end={grid.EndEdit()} cell={grid.Rows[0].Cells[1].Value} row={intern.Rows[0][1]} state={intern.Rows[0].RowState} hasProp={intern.Rows[0].HasVersion(DataRowVersion.Proposed)}\n";
            grid.CurrentCell = grid.Rows[1].Cells[0];
            log += $"after move row={intern.Rows[0][1]} state={intern.Rows[0].RowState}\n";
            dlg.ButtonCancel.PerformClick();
        });
        Assert.Fail(log);
    }
}
