/*
 * Lets the user edit a translation table whose column 0 holds placeholders and whose other columns
 * each hold one language, named by a culture name. The DataTable setter stores the caller's table
 * and binds the grid, through bindingSource, to a separate working copy, and every edit, import
 * and column change touches only that copy. OnOkPressed writes the copy back into the caller's
 * table, while Cancel, or answering No to the save prompt in OnFormClosing, leaves the caller's
 * table unchanged. OnLoad fills the add-language menu from the neutral cultures on a worker task,
 * and UpdateGui enables commands from the current grid selection.
 */
using LANNELIO;
using System.ComponentModel;
using System.Data;
using Tirescan.Forms.Properties;

namespace Tirescan.Forms;

public partial class TranslationTableDlg : DefaultButtonDialog
{
    /// <summary>
    /// Ordinal of the default-language column, just after the placeholder column; ReloadTable marks
    /// the column at this index, and SetOrdinal moves a chosen column here.
    /// </summary>
    private const int defaultLanguage = 1;

    /// <summary>
    /// Neutral cultures keyed by the header text from CreateLanguageColumnName; it stays null until
    /// OnLoad finishes, so adding a language does nothing before then.
    /// </summary>
    private SortedList<string, System.Globalization.CultureInfo>? allLanguages;
    /// <summary>
    /// Working copy bound to the grid; every edit lands here, and the caller's table only changes
    /// in OnOkPressed.
    /// </summary>
    private DataTable? internDataTable;

    /// <summary>
    /// Set by OK and Cancel just before Close, so OnFormClosing skips its save prompt.
    /// </summary>
    private bool correctClosed = false;

    /// <summary>
    /// Adding, removing or reordering columns leaves no row changes for GetChanges to report, so
    /// the save prompt also checks this flag.
    /// </summary>
    private bool columnsChanged = false;

    private DataTable? _dataTable;
    public DataTable? DataTable
    {
        get
        {
            return _dataTable;
        }
        // Accepting changes on the fresh copy means GetChanges reports only edits made in this
        // dialog; a table passed in with pending rows does not trigger the prompt.
        set
        {
            _dataTable = value;
            internDataTable = value?.Copy();
            internDataTable?.AcceptChanges();
            columnsChanged = false;
            ReloadTable();
        }
    }

    #region Constructors

    public TranslationTableDlg()
    {
        InitializeComponent();
        // With no CancelButton, Escape is not routed to a cancel button; closing goes through
        // OnFormClosing and its prompt.
        CancelButton = null;
        // Binding goes through bindingSource so that ReloadTable can swap tables by resetting its
        // DataSource.
        gridTable.DataSource = bindingSource;
    }
    #endregion

    #region Events

    protected override async void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        ToolStripMenuItem[]? languageDropDowns = null;

        var languageList = new SortedList<string, System.Globalization.CultureInfo>();
        // Listing the cultures and building the menu items runs off the UI thread; the code after
        // the await adds the items to the toolbar menu.
        await Task.Run(() =>
        {
            foreach (System.Globalization.CultureInfo culture in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.NeutralCultures))
            {
                languageList.Add(CreateLanguageColumnName(culture), culture);
            }

            languageDropDowns = new ToolStripMenuItem[languageList.Count];
            for (int i = 0; i < languageList.Count; i++)
            {
                // The menu text equals the list key, so the click handler can find the culture
                // again with IndexOfKey.
                languageDropDowns[i] = new ToolStripMenuItem(languageList.GetKeyAtIndex(i));
            }
        });


        this.allLanguages = languageList;

        if (languageDropDowns != null && languageDropDowns.Length > 0)
        {
            tDropDownAddLanguage.DropDown.Items.AddRange(languageDropDowns);
        }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        // The prompt appears only when the user closes the form directly and the working copy has
        // column changes or row changes.
        if (!correctClosed)
        {
            if (e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.None)
            {
                if (columnsChanged || internDataTable?.GetChanges() != null)
                {
                    DialogResult dr = FormMessageHandler.ShowMessageBox(Strings.SaveChangesQ, string.Empty, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    if (dr == DialogResult.Cancel)
                    {
                        // Cancel keeps the dialog open; No falls through and closes without
                        // copying anything back.
                        e.Cancel = true;
                        return;
                    }
                    else if (dr == DialogResult.Yes)
                    {
                        // The close continues through the OK path, which copies the working table.
                        e.Cancel = true;
                        // BeginInvoke lets this closing event finish first; OnOkPressed then sets
                        // correctClosed and calls Close again, and that second pass skips the
                        // prompt.
                        BeginInvoke(new Action(OnOkPressed));
                        return;
                    }
                }
            }
        }

        base.OnFormClosing(e);

    }
    #endregion

    #region Methods
    /// <summary>
    /// Enables commands from the selection; for example, cells only in column 3 enable Set as
    /// default, cells in column 1 disable it because that column already is the default, and any
    /// cell in column 0 blocks removing a language.
    /// </summary>
    protected override void UpdateGui()
    {
        base.UpdateGui();

        try
        {
            bool tableActive = internDataTable != null;
            bool tableSelectionActive = GetSelectedCells().Length > 0;

            if (gridTable.NewRowIndex > -1)
            {
                var newRowSelected = GetSelectedCells().Any(cell => cell.RowIndex == gridTable.NewRowIndex);
            }

            bool multipleColumnsSelected = GetSelectedColumnIndexes().Length > 1;
            bool firstColumnSelected = IsFirstColumnSelected();
            bool secondColumnSelected = GetSelectedColumnIndexes().Any(colIndex => colIndex == 1);
            

            tDropDownAddLanguage.Enabled = tableActive;
            cbtnSetAsDefaultLanguage.Enabled = tableSelectionActive && !multipleColumnsSelected && !firstColumnSelected && !secondColumnSelected;
            cbtnRemoveRow.Enabled = tbtnRemoveRow.Enabled = tableSelectionActive;
            cbtnRemoveLanguage.Enabled = tableSelectionActive && !firstColumnSelected;
            tbtnRemoveLanguage.Enabled = tableActive & tableSelectionActive && !firstColumnSelected;
        }
        catch (Exception ex)
        {
            FormMessageHandler.HandleError(ex);
        }
    }

    protected override void OnOkPressed()
    {
        // The caller's table object is emptied and refilled in place, so code that still holds it
        // sees the result.
        if (_dataTable != null && internDataTable != null)
        {
            _dataTable.Clear();
            _dataTable.Columns.Clear();
            // AcceptChanges before ImportRow drops rows marked deleted and leaves the copied rows
            // Unchanged.
            internDataTable.AcceptChanges();

            foreach (DataColumn column in internDataTable.Columns)
            {
                _dataTable.Columns.Add(column.ColumnName, column.DataType);
            }

            foreach (DataRow row in internDataTable.Rows)
            {
                _dataTable.ImportRow(row);
            }
        }
        else
        {
            internDataTable?.AcceptChanges();
            // Without a caller table, the working copy itself becomes the value the DataTable
            // getter returns.
            _dataTable = internDataTable;
        }
        correctClosed = true;
        base.OnOkPressed();
        Close();
    }

    protected override void OnCancelPressed()
    {
        correctClosed = true;
        base.OnCancelPressed();
        Close();
    }
    private void ReloadTable()
    {
        bindingSource.DataSource = null; //<== very important, otherwise the typeDescription won't refeshed
        // Assigning the same table again would not rebuild the grid's columns, so the source is
        // set to null first.
        bindingSource.DataSource = internDataTable;

        if (gridTable.ColumnCount > 0)
        {
            gridTable.SuspendLayout();
            {
                // Column 0 is the placeholder column and gets a fixed bold header instead of a
                // language name.
                gridTable.Columns[0].HeaderText = Strings.PlaceholderWithoutBrackets;
                gridTable.Columns[0].HeaderCell.Style.Font = new Font(gridTable.ColumnHeadersDefaultCellStyle.Font, FontStyle.Bold); ;
                gridTable.Columns[0].MinimumWidth = 150;

                for (int i = 1; i < gridTable.ColumnCount; i++)
                {
                    DataGridViewColumn column = gridTable.Columns[i];

                    System.Globalization.CultureInfo? cultureInfo = null;
                    try
                    {
                        cultureInfo = System.Globalization.CultureInfo.GetCultureInfo(column.HeaderText);
                    }
                    catch
                    {
                    }

                    if (cultureInfo != null)
                    {
                        column.HeaderText = CreateLanguageColumnName(cultureInfo);
                    }
                    else
                    {
                        // Custom header colours only show once the grid's visual header styles are
                        // off.
                        gridTable.EnableHeadersVisualStyles = false;
                        column.HeaderCell.Style.ForeColor = Color.White;
                        column.HeaderCell.Style.BackColor = Color.Red;
                    }

                    if (i == defaultLanguage)
                    {
                        column.HeaderText = $"{column.HeaderText} - {Strings.DefaultLanguage}";
                    }

                    column.MinimumWidth = 130;
                    column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                }

                // The columns first size with Fill, and then each computed width is fixed with
                // AutoSizeMode None, so later layout passes leave the widths alone.
                gridTable.AutoResizeColumns();
                gridTable.ResumeLayout(true);

                for (int i = 1; i < gridTable.ColumnCount; i++)
                {
                    var width = gridTable.Columns[i].Width;
                    gridTable.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    gridTable.Columns[i].Width = width;
                }
            }
        }
    }

    /// <summary>
    /// Column indexes of all selected cells, each listed once in order of first appearance;
    /// UpdateGui and Set as default use them.
    /// </summary>
    protected int[] GetSelectedColumnIndexes()
    {
        IEnumerable<int> indexes = GetSelectedCells().Select(cell => cell.ColumnIndex).Distinct();
        return indexes.ToArray();
    }

    protected int[] GetSelectedRowsIndexes()
    {
        IEnumerable<int> indexes = GetSelectedCells().Select(cell => cell.RowIndex).Distinct();
        return indexes.ToArray();
    }

    protected DataGridViewCell[] GetSelectedCells()
    {
        return gridTable.SelectedCells.Cast<DataGridViewCell>().ToArray();
    }

    private bool IsFirstColumnSelected()
    {
        return GetSelectedCells().Any(col => col.ColumnIndex == 0);
    }


    private string CreateLanguageColumnName(System.Globalization.CultureInfo? cultureInfo)
    {

        if (cultureInfo == null)
        {
            return string.Empty;
        }

        return $"{cultureInfo.DisplayName} ({LANNELIO.StringExtensions.ToUpperFirstChar(cultureInfo.NativeName)})";
    }

    /// <summary>
    /// Removes the DataTable column bound to each selected cell outside the placeholder column; the
    /// bound grid then drops that column.
    /// </summary>
    private void btnRemoveLanguage_Click(object sender, EventArgs e)
    {
        try
        {
            DataTable? table = internDataTable;
            if (table != null)
            {
                foreach (DataGridViewCell cell in gridTable.SelectedCells)
                {
                    if (cell.ColumnIndex > 0
                        && cell.ColumnIndex < gridTable.ColumnCount
                        && cell.RowIndex > -1
                        && cell.RowIndex < gridTable.RowCount)
                    {
                        string? propertyName = gridTable.Columns[cell.ColumnIndex].DataPropertyName;
                        if (propertyName != null)
                        {
                            table.Columns.Remove(propertyName);
                            columnsChanged = true;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            FormMessageHandler.HandleError(ex);
        }
    }

    /// <summary>
    /// Both context menu handlers reuse the toolbar buttons, so each action has one implementation.
    /// </summary>
    private void cbtnRemoveRow_Click(object sender, EventArgs e)
    {
        tbtnRemoveRow.PerformClick();
    }

    private void cbtnRemoveLanguage_Click(object sender, EventArgs e)
    {
        try
        {
            tbtnRemoveLanguage.PerformClick();
        }
        catch (Exception ex)
        {
            FormMessageHandler.HandleError(ex);
        }
    }

    private void gridTable_SelectionChanged(object sender, EventArgs e)
    {
        UpdateGui();
    }

    /// <summary>
    /// A right-click on a column header selects the whole column, one on a row header selects the
    /// row, and one on the top-left corner selects everything. On a cell outside the selection, it
    /// makes that cell the only selection, so the menu acts on what was clicked.
    /// </summary>
    private void gridTable_MouseClick(object sender, MouseEventArgs e)
    {
        try
        {
            if (e.Button == MouseButtons.Right)
            {
                var currentMouseOver = gridTable.HitTest(e.X, e.Y);

                if (currentMouseOver.RowIndex == -1 && currentMouseOver.ColumnIndex > -1)//column header selection rather than row selection
                {
                    gridTable.ClearSelection();
                    foreach (DataGridViewRow row in gridTable.Rows)
                    {
                        gridTable[currentMouseOver.ColumnIndex, row.Index].Selected = true;
                    }
                }
                else if (currentMouseOver.RowIndex > -1 && currentMouseOver.ColumnIndex == -1)
                {
                    gridTable.Rows[currentMouseOver.RowIndex].Selected = true;
                }
                else if (currentMouseOver.RowIndex == -1 && currentMouseOver.ColumnIndex == -1)
                {
                    gridTable.SelectAll();
                }
                else if (!GetSelectedCells().Any(cell => cell.RowIndex == currentMouseOver.RowIndex && cell.ColumnIndex == currentMouseOver.ColumnIndex))//cell is not selected
                {
                    gridTable.ClearSelection();
                    gridTable.CurrentCell = gridTable[currentMouseOver.ColumnIndex, currentMouseOver.RowIndex];
                }

                // The menu only opens when there is a selection for its commands to act on.
                if (gridTable.SelectedCells.Count > 0)
                {
                    contextTable.Show(gridTable, new Point(e.X, e.Y));
                }
            }
        }
        catch (Exception ex)
        {
            FormMessageHandler.HandleError(ex);
        }
    }

    private void tDropDownAddLanguage_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        try
        {
            if (e.ClickedItem != null && allLanguages != null && internDataTable != null)
            {
                int index = allLanguages.IndexOfKey(e.ClickedItem.Text);
                if (index > -1)
                {
                    System.Globalization.CultureInfo language = allLanguages.GetValueAtIndex(index);

                    var exists = gridTable.Columns.Cast<DataGridViewColumn>().Any(column => language.Name.Equals(column.Name));
                    if (!exists)
                    {
                        // A culture with Name "de" adds a column "de"; the bound grid adds its
                        // column, and the header text is then replaced with the readable name.
                        internDataTable.Columns.Add(language.Name);
                        columnsChanged = true;

                        foreach (DataGridViewColumn column in gridTable.Columns)
                        {
                            if (column.Name == language.Name)
                            {
                                column.HeaderText = CreateLanguageColumnName(language);
                                break;
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            FormMessageHandler.HandleError(ex);
        }
    }

    private void gridTable_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode == Keys.Delete)
            {
                // When whole rows are selected, Delete removes them; otherwise it blanks the
                // selected string cells. Handled stops the grid's own Delete handling.
                if (gridTable.SelectedRows.Count > 0)
                {
                    tbtnRemoveRow.PerformClick();
                    e.Handled = true;
                }
                else if (gridTable.SelectedCells.Count > 0)
                {
                    foreach (DataGridViewCell cell in gridTable.SelectedCells)
                    {
                        if (cell.Value is string)
                        {
                            cell.Value = string.Empty;
                        }
                    }
                    e.Handled = true;
                }
            }
        }
        catch (Exception ex)
        {
            FormMessageHandler.HandleError(ex);
        }
    }

    private void cbtnSetAsDefaultLanguage_Click(object sender, EventArgs e)
    {
        try
        {
            DataTable? dataTable = internDataTable;
            var selectedColumnIndexes = GetSelectedColumnIndexes();
            if (dataTable != null && selectedColumnIndexes.Length == 1)
            {
                var columnIndex = selectedColumnIndexes[0];
                // The grid column index is used as the DataTable ordinal; with columns
                // [placeholder, en, de, fr], choosing fr at index 3 gives [placeholder, fr, en,
                // de].
                dataTable.Columns[columnIndex].SetOrdinal(defaultLanguage);
                columnsChanged = true;

                // Reloading rebuilds the headers so the default-language suffix follows the moved
                // column.
                ReloadTable();
            }
        }
        catch (Exception ex)
        {
            FormMessageHandler.HandleError(ex);
        }
    }

    private void tbtnImport_Click(object sender, EventArgs e)
    {
        try
        {
            using (OpenFileDialog showDialog = new OpenFileDialog())
            {
                showDialog.Filter = "CSV|*.csv";
                showDialog.Title = Strings.ImportTranslationFile;

                if (showDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The parsed file replaces the working copy with ';' as the separator; the
                    // caller's table still only changes on OK.
                    DataTable? table = DataTable.FromCSV(showDialog.FileName, ';');
                    internDataTable = table;
                    ReloadTable();
                }
            }
        }
        catch (Exception ex)
        {
            FormMessageHandler.HandleError(ex);
        }
    }

    private void tbtnExport_Click(object sender, EventArgs e)
    {
        try
        {
            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                saveDialog.Filter = "CSV|*.csv";
                saveDialog.FileName = Strings.TranslationTable;
                saveDialog.Title = Strings.ExportTranslationFile;

                if (saveDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Writes the working copy with the same ';' separator that import reads.
                    internDataTable.ToCSV(saveDialog.FileName, ';');
                }
            }
        }
        catch (Exception ex)
        {
            FormMessageHandler.HandleError(ex);
        }
    }
    private void gridTable_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        if (e.ColumnIndex == 0 && e.RowIndex > -1 && e.CellStyle != null)
        {
            // Only data cells in the placeholder column are bolded; the header cell gets its bold
            // font in ReloadTable.
            e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Bold);
        }
    }

    private void tbtnRemoveRow_Click(object sender, EventArgs e)
    {
        try
        {
            if (internDataTable != null)
            {
                var selectedRowsIndexes = GetSelectedRowsIndexes();
                List<DataGridViewRow> rows = new List<DataGridViewRow>();
                foreach (var index in selectedRowsIndexes)
                {
                    // Indexes must be below NewRowIndex, which leaves out the grid's new-row line;
                    // when NewRowIndex is -1, no row qualifies.
                    if (index > -1 && index < gridTable.NewRowIndex)
                    {
                        DataGridViewRow? row = gridTable.Rows[index];
                        if (row != null)
                        {
                            rows.Add(row);
                        }
                    }
                }

                // Removing from the highest index down keeps the indexes of rows not yet removed
                // valid; removing a bound grid row also deletes its DataRow in the working copy.
                foreach (var v in rows.OrderByDescending(r => r.Index))
                {
                    gridTable.Rows.RemoveAt(v.Index);
                }
            }
        }
        catch (Exception ex)
        {
            FormMessageHandler.HandleError(ex);
        }
    }

    #endregion
}
