/*
 * Shows the order list in a grid, filters and sorts it, and lets the user start, delete or pick
 * columns for orders. GuiController supplies the orders, and its OrderListChanged event and the
 * filter box both lead into UpdateOrderList, which rebinds the grid, restores the selection and
 * adds any custom-field columns. Column visibility is stored in GuiSettings as a list of column
 * IDs, which the grid tags and the column drop-down both read. A preset SelectedOrderId is held
 * until OnLoad has bound the grid and set isInitialized. Starting an order through the button,
 * double-click, Enter or the start button event closes the dialog with OK only if the controller
 * accepts it.
 */
using LANNELIO;
using LANNELIO.Devices;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui;

public class OrderlistForm : DefaultDialogForm
{
    /// <summary>
    /// Column IDs kept in column Tags and in the saved setting; they link grid columns, menu items
    /// and stored choices.
    /// </summary>
    private const string COLUMN_ID_ID = "COL_ID";
    private const string COLUMN_ID_LICENSE_PLATE = "COL_LICENSE_PLATE";
    private const string COLUMN_ID_VIN = "COL_VIN";
    /// <summary>
    /// Custom-field column IDs are this prefix plus the field name, so CellFormatting can recognise
    /// them by prefix.
    /// </summary>
    private const string COLUMN_CUSTOM_PREFIX = "CUSTOM_COL_";

    /// <summary>
    /// Stays false until OnLoad has bound the grid once; until then SelectedOrderId reads and
    /// writes _selectedOrderIdPreview instead of grid rows.
    /// </summary>
    private bool isInitialized = false;
    /// <summary>
    /// Set after a successful password check, so later deletions in the same form need no new
    /// check.
    /// </summary>
    private bool operatorLoggedIn = false;

    /// <summary>
    /// Holds an ID set before the grid had rows; OnLoad applies it once.
    /// </summary>
    private string _selectedOrderIdPreview;

    public string SelectedOrderId
    {
        get
        {
            if (isInitialized)
            {
                // Reads the ID from the first selected row's col_id cell; with no selection the
                // result is an empty string, not null.
                return datagridview_orderlist.SelectedRows.Count > 0 ?
                    datagridview_orderlist.SelectedRows[0].Cells[col_id.Name].Value as string
                    : "";
            }
            else
            {
                return _selectedOrderIdPreview;
            }
        }
        set
        {
            if (isInitialized)
            {
                // Selects by ID; if no row matches, the selection stays as it was.
                SelectOrder(value);
            }
            else
            {
                _selectedOrderIdPreview = value;
            }
        }
    }

    public OrderlistForm()
    {
        InitializeComponent();

        // Subscribed for the form's lifetime and removed in Dispose.
        GuiController.Instance.OrderListChanged += OnOrderListChanged;

        //Setup Columns for Grid
        datagridview_orderlist.AutoGenerateColumns = false;
        // With AutoGenerateColumns off, only the designer columns and custom-field columns added
        // in UpdateGridColumns appear.
        datagridview_orderlist.DataSource = orderlist_bindingSource;
        datagridview_orderlist.DataBindingComplete += OnDataBindingComplete;

        this.col_apply.Text = Strings.StartOrder;
        this.col_apply.HeaderText = string.Empty;
        // Keeps the button column from shrinking below its designer width plus 8 pixels, e.g. 80
        // becomes a minimum of 88.
        this.col_apply.MinimumWidth = this.col_apply.Width + 8;

        // Set Tags for required columns
        this.col_id.Tag = COLUMN_ID_ID;
        // Only tagged columns are shown or hidden by the column chooser; untagged ones such as
        // col_apply and col_timestamp are left alone.
        this.col_licenseplate.Tag = COLUMN_ID_LICENSE_PLATE;
        this.col_vin.Tag = COLUMN_ID_VIN;

        // Hidden here; UpdateGridDisplayedColumns never shows it again because it has no Tag.
        this.Active.Visible = false;
    }

    #region Form Methods
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        try
        {
            // Runs while isInitialized is still false, so the selection restore inside it compares
            // the preview value with itself and does nothing.
            UpdateOrderList();

            isInitialized = true;

            if (!string.IsNullOrEmpty(_selectedOrderIdPreview))
            {
                // Now that rows exist, this setter goes to SelectOrder and selects the preset
                // order.
                SelectedOrderId = _selectedOrderIdPreview;
            }

            UpdateDisplayedColumnsDropDown();
            // Laid out again: Mono placed the right-aligned column chooser by its width before its first layout.
            toolStrip1.PerformLayout();

            // Centres the empty-list label over the grid, e.g. grid left 0 and width 800 with a
            // label width of 200 gives x = 300.
            lblNoOrder.Location = new System.Drawing.Point(datagridview_orderlist.Left + (datagridview_orderlist.Width - lblNoOrder.Width) / 2,
                    datagridview_orderlist.Top + (datagridview_orderlist.Height - lblNoOrder.Height) / 2);

            if (GuiController.IsInitialised)
            {
                // Subscribed here and removed in OnFormClosing under the same IsInitialised check.
                GuiController.Instance.StartButtonPressed += OnStartButtonPressed;
            }
        }
        catch (Exception ex)
        {
            GuiController.HandleErrors(ex);
        }
    }

    protected override bool ProcessKeyPreview(ref Message m)
    {
        // Keys are handled only when the grid has rows; otherwise every key goes to the base
        // handler.
        if (m.Msg == 0x0100 && datagridview_orderlist.Rows.Count > 0)   // WM_KEYDOWN
        {
            int keyCode = m.WParam.ToInt32();

            if (keyCode == 40) // Arrow-Down
            {
                // Without a current cell the index starts at -1, so the first press selects row 0.
                int cIndex = datagridview_orderlist.CurrentCell?.RowIndex ?? -1;

                // At the last row the index stays put, e.g. with 5 rows row 4 remains selected.
                if (cIndex < 0 && datagridview_orderlist.Rows.Count > 0) { cIndex = 0; }
                else if (cIndex < datagridview_orderlist.Rows.Count - 1) { cIndex += 1; }
            
                if (cIndex >= 0 && cIndex < datagridview_orderlist.Rows.Count)
                {
                    datagridview_orderlist.ClearSelection();
                    datagridview_orderlist.Rows[cIndex].Selected = true;
                    // Moves the current cell along with the selection so the next key press starts
                    // from the new row.
                    datagridview_orderlist.CurrentCell = datagridview_orderlist.Rows[cIndex].Cells[this.col_id.Index];
                    datagridview_orderlist.FirstDisplayedScrollingRowIndex = cIndex;
                }
                // Returning true consumes the key, so the grid does not move the row a second
                // time.
                return true;
            }
            else if (keyCode == 38) // Arrow-Up
            {
                int cIndex = datagridview_orderlist.CurrentCell?.RowIndex ?? -1;

                // Without a current cell or at the top, row 0 is selected.
                if (cIndex <= 0) { cIndex = 0; }
                else { cIndex -= 1; }

                if (cIndex >= 0 && cIndex < datagridview_orderlist.Rows.Count)
                {
                    datagridview_orderlist.ClearSelection();
                    datagridview_orderlist.Rows[cIndex].Selected = true;
                    datagridview_orderlist.CurrentCell = datagridview_orderlist.Rows[cIndex].Cells[this.col_id.Index];
                    datagridview_orderlist.FirstDisplayedScrollingRowIndex = cIndex;
                }
                return true;
            }
            else if (keyCode == 13) // Enter
            {
                // Enter is consumed only when an order is selected and the user confirms;
                // otherwise it falls through to the base handler.
                var order = GetSelectedOrder();
                if (order != null && FormMessageHandler.ShowMessageBox(
                    string.Format(Strings.StartOrder_X_Q, order.ID), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // Not awaited; the wrapper reports its own errors, because this method must
                    // return at once.
                    ApplyOrderAndReportErrors(order);
                    return true;
                }
            }
        }

        return base.ProcessKeyPreview(ref m);
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);

        // Focus goes to the filter, so typing filters the list right away.
        txtFilter.Focus();
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        base.OnFormClosing(e);

        if (GuiController.IsInitialised)
        {
            GuiController.Instance.StartButtonPressed -= OnStartButtonPressed;
        }
    }
    #endregion

    #region Event Handlers
    private void OnDataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
    {
        try
        {
            // Compared by reference, so only the exact object the controller holds as active gets
            // the check mark, not an equal copy.
            var activeOrder = GuiController.Instance.GetActiveOrder();
            foreach (DataGridViewRow row in datagridview_orderlist.Rows)
            {
                if (row.DataBoundItem is VALMETIX.Order order)
                {
                    if (ReferenceEquals(activeOrder, order))
                    {
                        row.Cells[Active.Name].Value = "✓";
                    }
                }
            }
        }
        catch (Exception ex)
        {
            GuiController.HandleErrors(ex);
        }
    }

    private void OnOrderListChanged(object sender, EventArgs e)
    {
        UpdateOrderList();
    }

    private void UpdateGridColumns()
    {
        // Reload project custom properties from OrderInfo
        GuiController.Instance.GetOrderInfoList();

        // Captured before the loop, so columns added in this pass are not in the array the check
        // below uses.
        var preexistingColumns = datagridview_orderlist.Columns.Cast<DataGridViewColumn>().ToArray();
        foreach (var customField in GetAllDisplayableColumns().Where(column => column.IsCustomField))
        {
            try
            {
                // A column is added only if no existing column has this ID as its Tag; this method
                // adds columns but never removes them.
                if (!preexistingColumns.Any(col => col.Tag is string tag && tag.Equals(customField.ColumnID)))
                {
                    var gridColumn = new DataGridViewTextBoxColumn();
                    // E.g. field "Tire Size" gives the name "colCustomFieldTireSize" and the Tag
                    // "CUSTOM_COL_Tire Size".
                    gridColumn.Name = "colCustomField" + (customField.DataPropertyName?.Replace(" ", string.Empty));
                    gridColumn.DataPropertyName = customField.DataPropertyName;
                    gridColumn.HeaderText = customField.DisplayName;
                    // Hidden at first; UpdateGridDisplayedColumns below shows it if the saved
                    // setting lists its ID.
                    gridColumn.Visible = false;
                    gridColumn.Tag = customField.ColumnID;
                    gridColumn.MinimumWidth = 100;
                    gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

                    datagridview_orderlist.Columns.Add(gridColumn);
                }
            }
            catch (Exception ex)
            {
                // One failing field is logged and skipped, so the other fields still get their
                // columns.
                Logger.Log(ex, "Failed to add column " + customField.DisplayName + " in order list.", ELogType.Warning);
            }
        }

        UpdateGridDisplayedColumns();
    }

    private void UpdateOrderList()
    {
        if (this.InvokeRequired)
        {
            // OrderListChanged may be raised off the UI thread, so the method runs itself again on
            // the form's thread and returns.
            Invoke(new MethodInvoker(UpdateOrderList));
            return;
        }

        try
        {
            // Read before rebinding, because replacing the data source changes the selected row.
            var prevSelId = SelectedOrderId;

            var list = GuiController.Instance.GetOrderInfoList().ToArray();

            var filter = txtFilter.Text;
            if (!string.IsNullOrEmpty(filter))
            {
                // An order matches if its ID, licence plate, VIN or any custom field value
                // contains the filter, compared by current culture and ignoring case; null values
                // do not match.
                list = list.Where(order =>
                {
                    if (order.ID?.FindKeyword(filter, StringComparison.CurrentCultureIgnoreCase) ?? false) { return true; }
                    if (order.Licenseplate?.FindKeyword(filter, StringComparison.CurrentCultureIgnoreCase) ?? false) { return true; }
                    if (order.Vin?.FindKeyword(filter, StringComparison.CurrentCultureIgnoreCase) ?? false) { return true; }
                    // Search custom properties
                    if (order.CustomFields.Any(customField => 
                            customField.Value?.FindKeyword(filter, StringComparison.CurrentCultureIgnoreCase) ?? false)) { return true; }
                    return false;
                }).ToArray();
            }

            lblNoOrder.Visible = list.Length == 0;
            // Uses the filtered count, so a filter that hides every order also disables deletion.
            this.btnDeleteSelectedOrder.Enabled = list.Length != 0;

            // Orders are shown oldest TimeStamp first; an empty array is bound as it is.
            orderlist_bindingSource.DataSource = list.Length == 0 ? list : list.OrderBy(o => o.TimeStamp).ToArray();
            // false means only the values changed, so the grid keeps its columns.
            orderlist_bindingSource.ResetBindings(false);

            if (prevSelId != SelectedOrderId)
            {
                // Re-selects the previous order by ID if it is still in the filtered list.
                SelectedOrderId = prevSelId;
            }

            // Runs after binding, so new custom columns get values for the rows already bound.
            UpdateGridColumns();
        }
        catch (Exception ex)
        {
            GuiController.HandleErrors(ex);
        }
    }

    /// <summary>
    /// Returns null when nothing is selected or the row holds no VALMETIX.Order.
    /// </summary>
    private VALMETIX.Order GetSelectedOrder()
    {
        if (datagridview_orderlist.SelectedRows.Count == 0)
        {
            return null;
        }

        return datagridview_orderlist.SelectedRows[0].DataBoundItem as VALMETIX.Order;
    }

    private void DeleteOrder(VALMETIX.Order order)
    {
        if (order != null)
        {
            GuiController.Instance.DeleteOrder(order);
        }
    }

    /// <summary>
    /// The dialog closes with OK only when the controller's ApplyOrder returns true; a null order
    /// or a false result leaves the form open.
    /// </summary>
    private async Task ApplyOrderAsync(VALMETIX.Order order)
    {
        if (order != null)
        {
            if (await GuiController.Instance.ApplyOrder(order))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }

    /// <summary>
    /// An async void caller cannot catch this task's exceptions, so they are caught here and passed
    /// to HandleErrors.
    /// </summary>
    private async void ApplyOrderAndReportErrors(VALMETIX.Order order)
    {
        try
        {
            await ApplyOrderAsync(order);
        }
        catch (Exception ex)
        {
            GuiController.HandleErrors(ex);
        }
    }

    private void SelectOrder(string orderId)
    {
        // Linear scan that takes the first row whose ID cell matches exactly.
        foreach (DataGridViewRow row in datagridview_orderlist.Rows)
        {
            if (row.Cells[col_id.Name].Value as string == orderId)
            {
                datagridview_orderlist.ClearSelection();
                row.Selected = true;
                datagridview_orderlist.FirstDisplayedScrollingRowIndex = row.Index;
                break;
            }
        }
    }

    private async void datagridview_orderlist_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            // Only a button-cell click on a data row starts the order; header clicks have RowIndex
            // -1.
            if (e.RowIndex > -1 && e.ColumnIndex == col_apply.Index)
            {
                await ApplyOrderAsync(datagridview_orderlist.Rows[e.RowIndex].DataBoundItem as VALMETIX.Order);
            }
        }
        catch (Exception ex)
        {
            GuiController.HandleErrors(ex);
        }
    }

    private async void datagridview_orderlist_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            // Double-clicking any other data cell starts the order, so the button column is left
            // to CellClick.
            if (e.RowIndex > -1 && e.ColumnIndex > -1 && e.ColumnIndex != col_apply.Index)
            {
                await ApplyOrderAsync(datagridview_orderlist.Rows[e.RowIndex].DataBoundItem as VALMETIX.Order);
            }
        }
        catch (Exception ex)
        {
            GuiController.HandleErrors(ex);
        }
    }

    private void txtFilter_TextChanged(object sender, EventArgs e)
    {
        UpdateOrderList();
    }
    #endregion

    #region Column Setup
    private static string CreateCustomFieldColumnName(string customFieldName)
    {
        // Blank names give an empty ID, which UpdateGridDisplayedColumns treats as untagged.
        if (string.IsNullOrWhiteSpace(customFieldName)) { return string.Empty; }
        return COLUMN_CUSTOM_PREFIX + customFieldName;
    }

    private string[] GetSelectedDisplayedColumnNamesBySetting()
    {
        // Get Settings
        var settingDisplayedColumns = new List<string>();
        // A null or empty setting falls back to the three fixed columns; a non-empty setting
        // replaces them.
        var propDisplayedColumns = GuiSettings.Default.OrderListDisplayedColumns;
        if (propDisplayedColumns != null && propDisplayedColumns.Count > 0)
        {
            foreach (string columnName in propDisplayedColumns)
            {
                if (!string.IsNullOrWhiteSpace(columnName)) { settingDisplayedColumns.Add(columnName); }
            }
        }
        else
        {
            // Default displayed columns
            settingDisplayedColumns.AddRange(new[] { COLUMN_ID_ID, COLUMN_ID_LICENSE_PLATE, COLUMN_ID_VIN });
        }

        // Remove setting entries that are not displayable
        var allDisplayableColumns = GetAllDisplayableColumns();
        // Copied with ToArray first, so entries can be removed from the list being filtered.
        foreach (var columnName in settingDisplayedColumns.Where(columnName =>
            !allDisplayableColumns.Any(displayableColumn => displayableColumn.ColumnID == columnName))
                                                            .ToArray())
        {
            // E.g. a saved "CUSTOM_COL_Old" with no such project field is dropped; if every saved
            // entry is dropped the result is empty, not the defaults.
            settingDisplayedColumns.Remove(columnName);
        }

        return settingDisplayedColumns.ToArray();
    }

    private void SetDisplayedColumns(IEnumerable<string> columnNames)
    {
        var propDisplayedColumns = new System.Collections.Specialized.StringCollection();
        // A null argument is saved as an empty list, which the next read turns back into the three
        // default columns.
        propDisplayedColumns.AddRange(columnNames?.ToArray() ?? Array.Empty<string>());

        GuiSettings.Default.OrderListDisplayedColumns = propDisplayedColumns;
        // Saved right away, so the choice carries over to the next time the form opens.
        GuiSettings.Default.Save();

        UpdateGridDisplayedColumns();
    }

    private void UpdateGridDisplayedColumns()
    {
        var displayedColumns = GetSelectedDisplayedColumnNamesBySetting();

        foreach (DataGridViewColumn column in datagridview_orderlist.Columns)
        {
            if (column.Tag is string tag && !string.IsNullOrWhiteSpace(tag))
            {
                // Shown only if the tag is in the list; the match is exact and case-sensitive.
                column.Visible = Array.IndexOf(displayedColumns, tag) > -1;
            }
        }
    }

    /// <summary>
    /// Three fixed columns, then one entry per project custom field, read from GuiController on
    /// each call.
    /// </summary>
    private OrderListColumn[] GetAllDisplayableColumns()
    {
        // Check static columns
        var items = new List<OrderListColumn>()
        {
            new(COLUMN_ID_ID, col_id.DataPropertyName, col_id.HeaderText),
            new(COLUMN_ID_LICENSE_PLATE, col_licenseplate.DataPropertyName, col_licenseplate.HeaderText),
            new(COLUMN_ID_VIN, col_vin.DataPropertyName, col_vin.HeaderText),
        };

        // Check custom fields
        foreach (var customField in GuiController.Instance.ProjectCustomPropertyFields)
        {
            // The ID comes from the field name, the bound property is the raw name, and the header
            // uses the translated name; the trailing true marks it as a custom field.
            items.Add(new(CreateCustomFieldColumnName(customField.Name), customField.Name, customField.GetTranslatedDisplayName(), true));
        }

        return items.ToArray();
    }

    private void UpdateDisplayedColumnsDropDown()
    {
        var displayableColumns = GetAllDisplayableColumns();
        var selectedDisplayedColumns = GetSelectedDisplayedColumnNamesBySetting();

        var columnMenuItems = displayableColumns.Select(columnItem =>
        {
            // Checked is set here before the handler is attached, so building the menu saves
            // nothing.
            var item = new ToolStripMenuItem(columnItem.DisplayName)
            {
                CheckOnClick = true,
                Checked = selectedDisplayedColumns.Contains(columnItem.ColumnID),
                Padding = new Padding(0, 3, 0, 3),
                Tag = columnItem,
                ImageScaling = ToolStripItemImageScaling.None,
            };
            item.CheckedChanged += ColumnItem_CheckedChanged;
            return item;
        }).ToList();

        // Cleared and rebuilt, so calling this again does not duplicate items; the header item is
        // put back first.
        tdropDownDisplayedColumns.DropDownItems.Clear();

        tdropDownDisplayedColumns.DropDownItems.Add(ctxItemColumnsToDisplayHeader);
        tdropDownDisplayedColumns.DropDownItems.AddRange(columnMenuItems.ToArray());

        tdropDownDisplayedColumns.DropDownDirection = ToolStripDropDownDirection.BelowRight;
        tdropDownDisplayedColumns.DropDown.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
    }

    private void ColumnItem_CheckedChanged(object sender, EventArgs e)
    {
        // Get Item
        if (sender is not ToolStripMenuItem item) { return; }
        if (item.Tag is not OrderListColumn columnItem) { return; }

        // Get selected columns
        var selectedByColumnSettings = GetSelectedDisplayedColumnNamesBySetting();

        // Add / Remove selectedColumn item
        if (item.Checked)
        {
            // Appended at the end, so the setting order follows the order of clicks.
            if (!selectedByColumnSettings.Contains(columnItem.ColumnID))
            {
                selectedByColumnSettings = selectedByColumnSettings.Append(columnItem.ColumnID).ToArray();
            }
        }
        else
        {
            // Removal ignores case, while adding checks for the ID with an exact match.
            selectedByColumnSettings = selectedByColumnSettings.Where(name => !name.Equals(columnItem.ColumnID, StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        // Save stettings
        SetDisplayedColumns(selectedByColumnSettings);
    }
    #endregion
    private void btnDeleteSelectedOrder_Click(object sender, EventArgs e)
    {
        try
        {
            foreach (DataGridViewRow row in datagridview_orderlist.SelectedRows)
            {
                // With MultiSelect off, at most one row is processed here.
                if (row.Index > -1)
                {
                    string orderId = datagridview_orderlist.Rows[row.Index].Cells[col_id.Index].Value as string;
                    if (FormMessageHandler.ShowMessageBox(
                        string.Format(Strings.DeleteOrderX, orderId)
                        , MessageBoxButtons.OKCancel, MessageBoxIcon.Question,
                            ButtonTexts.FromOkCancel(Strings.Delete, null)) == DialogResult.OK)
                    {
                        // The password check comes only after the user confirms; cancelling or
                        // failing it stops the whole deletion.
                        if (Settings.Default.LoginToDeleteOrders && !this.operatorLoggedIn)
                        {
                            this.operatorLoggedIn = GuiController.Instance.CheckSettingsPassword();
                            // if not logged in, stop
                            if (!this.operatorLoggedIn)
                            {
                                return;
                            }
                        }

                        // The bound order is passed to the controller, which is left to remove it
                        // from the list.
                        DeleteOrder(datagridview_orderlist.Rows[row.Index].DataBoundItem as VALMETIX.Order);
                        Logger.Log("Order \"" + orderId + "\" deleted by user.", ELogType.Info);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            GuiController.HandleErrors(ex);
        }
    }

    private void datagridview_orderlist_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        // Display custom field value for custom columns if available
        try
        {
            var currentColumn = datagridview_orderlist.Columns[e.ColumnIndex];
            var columnTag = currentColumn.Tag as string;
            // Only columns tagged with the custom prefix are filled from the order's CustomFields
            // dictionary.
            if (columnTag != null && columnTag.StartsWith(COLUMN_CUSTOM_PREFIX))
            {
                var row = datagridview_orderlist.Rows[e.RowIndex];
                if (row.DataBoundItem is VALMETIX.Order order)
                {
                    var dataPropertyName = datagridview_orderlist.Columns[e.ColumnIndex].DataPropertyName;
                    // The column's DataPropertyName is the raw field name; a missing key leaves
                    // the cell's value as it is.
                    if (order.CustomFields.TryGetValue(dataPropertyName, out var value))
                    {
                        e.Value = value;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Logged as a warning rather than passed to HandleErrors, since this runs for each
            // cell the grid paints.
            Logger.Log(ex, "Error formatting custom field column in order list.", ELogType.Warning);
        }
    }

    private void datagridview_orderlist_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
    {
        if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
        {
            var cell = datagridview_orderlist[e.ColumnIndex, e.RowIndex];

            // A null or empty cell gets a tooltip of one space, so its tooltip text is never
            // empty.
            if (cell.Value == null || string.IsNullOrEmpty(cell.Value.ToString()))
            {
                e.ToolTipText = " ";
            }
        }
    }

    #region StartButton event receiving
    private async void OnStartButtonPressed(object sender, StartButtonPressedEventArgs e)
    {
        try
        {
            // With no row selected, Handled stays false and the form ignores the event.
            if (datagridview_orderlist.SelectedRows.Count > 0)
            {
                // Handled is set before the apply attempt starts, whether or not it will be
                // accepted.
                e.Handled = true;
                await ApplyOrderAsync(GetSelectedOrder());
            }
        }
        catch (Exception ex)
        {
            GuiController.HandleErrors(ex);
        }
    }
    #endregion

    #region Windows Form Designer generated code
    private System.ComponentModel.IContainer components = null;
    private DataGridView datagridview_orderlist;
    private BindingSource orderlist_bindingSource;
    private Label lblNoOrder;
    private ToolStrip toolStrip1;
    private ToolStripLabel toolStripLabel1;
    private ToolStripTextBox txtFilter;
    private ToolStripDropDownButton tdropDownDisplayedColumns;
    private ToolStripMenuItem ctxItemColumnsToDisplayHeader;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton btnDeleteSelectedOrder;
    private DataGridViewButtonColumn col_apply;
    private DataGridViewTextBoxColumn Active;
    private DataGridViewTextBoxColumn col_timestamp;
    private DataGridViewTextBoxColumn col_id;
    private DataGridViewTextBoxColumn col_licenseplate;
    private DataGridViewTextBoxColumn col_vin;

    protected override void Dispose(bool disposing)
    {
        // Removed in every case, not only when disposing, so the controller stops calling
        // UpdateOrderList on this form.
        GuiController.Instance.OrderListChanged -= OnOrderListChanged;

        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Sets up a read-only grid with one full-row selection, then the toolbar with the filter,
    /// column chooser and delete button.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrderlistForm));
        DataGridViewCellStyle idCellStyle = new DataGridViewCellStyle();
        this.datagridview_orderlist = new DataGridView();
        this.col_apply = new DataGridViewButtonColumn();
        this.Active = new DataGridViewTextBoxColumn();
        this.col_timestamp = new DataGridViewTextBoxColumn();
        this.col_id = new DataGridViewTextBoxColumn();
        this.col_licenseplate = new DataGridViewTextBoxColumn();
        this.col_vin = new DataGridViewTextBoxColumn();
        this.orderlist_bindingSource = new BindingSource(this.components);
        this.orderlist_bindingSource.DataSource = typeof(VALMETIX.Order); // typed from the start: Mono maps the grid columns once, when it is bound
        this.lblNoOrder = new Label();
        this.toolStrip1 = new ToolStrip();
        this.toolStripLabel1 = new ToolStripLabel();
        this.txtFilter = new ToolStripTextBox();
        this.tdropDownDisplayedColumns = new ToolStripDropDownButton();
        this.ctxItemColumnsToDisplayHeader = new ToolStripMenuItem();
        this.toolStripSeparator1 = new ToolStripSeparator();
        this.btnDeleteSelectedOrder = new ToolStripButton();
        ((System.ComponentModel.ISupportInitialize)this.datagridview_orderlist).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.orderlist_bindingSource).BeginInit();
        this.toolStrip1.SuspendLayout();
        this.SuspendLayout();
        // 
        // datagridview_orderlist
        // 
        this.datagridview_orderlist.AllowUserToAddRows = false;
        this.datagridview_orderlist.AllowUserToDeleteRows = false;
        this.datagridview_orderlist.AllowUserToResizeRows = false;
        this.datagridview_orderlist.BackgroundColor = System.Drawing.Color.White;
        this.datagridview_orderlist.BorderStyle = BorderStyle.None;
        this.datagridview_orderlist.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.datagridview_orderlist.Columns.AddRange(new DataGridViewColumn[] {
            this.col_apply,
            this.Active,
            this.col_timestamp,
            this.col_id,
            this.col_licenseplate,
            this.col_vin});
        resources.ApplyResources(this.datagridview_orderlist, "datagridview_orderlist");
        this.datagridview_orderlist.EditMode = DataGridViewEditMode.EditProgrammatically;
        this.datagridview_orderlist.GridColor = System.Drawing.Color.Gray;
        this.datagridview_orderlist.MultiSelect = false;
        this.datagridview_orderlist.Name = "datagridview_orderlist";
        this.datagridview_orderlist.ReadOnly = true;
        this.datagridview_orderlist.RowHeadersVisible = false;
        this.datagridview_orderlist.RowTemplate.Height = 35;
        this.datagridview_orderlist.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        this.datagridview_orderlist.CellClick += new DataGridViewCellEventHandler(this.datagridview_orderlist_CellClick);
        this.datagridview_orderlist.CellDoubleClick += new DataGridViewCellEventHandler(this.datagridview_orderlist_CellDoubleClick);
        this.datagridview_orderlist.CellFormatting += new DataGridViewCellFormattingEventHandler(this.datagridview_orderlist_CellFormatting);
        // 
        // col_apply
        // 
        this.col_apply.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        resources.ApplyResources(this.col_apply, "col_apply");
        this.col_apply.Name = "col_apply";
        this.col_apply.ReadOnly = true;
        this.col_apply.Text = "Apply";
        this.col_apply.UseColumnTextForButtonValue = true;
        // 
        // Active
        // 
        this.Active.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
        resources.ApplyResources(this.Active, "Active");
        this.Active.Name = "Active";
        this.Active.ReadOnly = true;
        this.Active.Resizable = DataGridViewTriState.True;
        this.Active.SortMode = DataGridViewColumnSortMode.NotSortable;
        // 
        // col_timestamp
        // 
        this.col_timestamp.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.col_timestamp.DataPropertyName = "TimeStamp";
        resources.ApplyResources(this.col_timestamp, "col_timestamp");
        this.col_timestamp.Name = "col_timestamp";
        this.col_timestamp.ReadOnly = true;
        // 
        // col_id
        // 
        this.col_id.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        this.col_id.DataPropertyName = "ID";
        idCellStyle.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
        this.col_id.DefaultCellStyle = idCellStyle;
        resources.ApplyResources(this.col_id, "col_id");
        this.col_id.Name = "col_id";
        this.col_id.ReadOnly = true;
        // 
        // col_licenseplate
        // 
        this.col_licenseplate.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        this.col_licenseplate.DataPropertyName = "Licenseplate";
        resources.ApplyResources(this.col_licenseplate, "col_licenseplate");
        this.col_licenseplate.Name = "col_licenseplate";
        this.col_licenseplate.ReadOnly = true;
        this.col_licenseplate.SortMode = DataGridViewColumnSortMode.Programmatic;
        // 
        // col_vin
        // 
        this.col_vin.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        this.col_vin.DataPropertyName = "VIN";
        resources.ApplyResources(this.col_vin, "col_vin");
        this.col_vin.Name = "col_vin";
        this.col_vin.ReadOnly = true;
        // 
        // lblNoOrder
        // 
        resources.ApplyResources(this.lblNoOrder, "lblNoOrder");
        this.lblNoOrder.Name = "lblNoOrder";
        // 
        // toolStrip1
        // 
        this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
        this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
        this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripLabel1,
            this.txtFilter,
            this.tdropDownDisplayedColumns,
            this.toolStripSeparator1,
            this.btnDeleteSelectedOrder});
        resources.ApplyResources(this.toolStrip1, "toolStrip1");
        this.toolStrip1.Name = "toolStrip1";
        // 
        // toolStripLabel1
        // 
        this.toolStripLabel1.Margin = new Padding(15, 1, 0, 2);
        this.toolStripLabel1.Name = "toolStripLabel1";
        resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
        // 
        // txtFilter
        // 
        resources.ApplyResources(this.txtFilter, "txtFilter");
        this.txtFilter.Margin = new Padding(1, 5, 1, 5);
        this.txtFilter.Name = "txtFilter";
        this.txtFilter.Padding = new Padding(3);
        this.txtFilter.TextBox.MinimumSize = new System.Drawing.Size(200, 0);
        this.txtFilter.TextChanged += new EventHandler(this.txtFilter_TextChanged);
        // 
        // tdropDownDisplayedColumns
        // 
        this.tdropDownDisplayedColumns.Alignment = ToolStripItemAlignment.Right;
        this.tdropDownDisplayedColumns.DisplayStyle = ToolStripItemDisplayStyle.Image;
        this.tdropDownDisplayedColumns.DropDownItems.AddRange(new ToolStripItem[] {
            this.ctxItemColumnsToDisplayHeader});
        this.tdropDownDisplayedColumns.Image = Resources.Columns_24x24_dark;
        resources.ApplyResources(this.tdropDownDisplayedColumns, "tdropDownDisplayedColumns");
        this.tdropDownDisplayedColumns.Name = "tdropDownDisplayedColumns";
        // 
        // ctxItemColumnsToDisplayHeader
        // 
        resources.ApplyResources(this.ctxItemColumnsToDisplayHeader, "ctxItemColumnsToDisplayHeader");
        this.ctxItemColumnsToDisplayHeader.Name = "ctxItemColumnsToDisplayHeader";
        // 
        // toolStripSeparator1
        // 
        this.toolStripSeparator1.Name = "toolStripSeparator1";
        resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
        // 
        // btnDeleteSelectedOrder
        // 
        resources.ApplyResources(this.btnDeleteSelectedOrder, "btnDeleteSelectedOrder");
        this.btnDeleteSelectedOrder.DisplayStyle = ToolStripItemDisplayStyle.Image;
        this.btnDeleteSelectedOrder.Image = Tirescan.Forms.Properties.Resources.Remove_24x24;
        this.btnDeleteSelectedOrder.Name = "btnDeleteSelectedOrder";
        this.btnDeleteSelectedOrder.Click += new EventHandler(this.btnDeleteSelectedOrder_Click);
        // 
        // OrderlistForm
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.lblNoOrder);
        this.Controls.Add(this.datagridview_orderlist);
        this.Controls.Add(this.toolStrip1);
        this.Name = "OrderlistForm";
        this.ShowIcon = false;
        ((System.ComponentModel.ISupportInitialize)this.datagridview_orderlist).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.orderlist_bindingSource).EndInit();
        this.toolStrip1.ResumeLayout(false);
        this.toolStrip1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
}
