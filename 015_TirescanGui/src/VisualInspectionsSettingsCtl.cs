/*
 * Edits a list of visual inspection definitions in a grid, with a detail panel for the row that is
 * selected. The list lives in one ObservableCollection. The grid reaches it through
 * bindSourceVisualInspections, while the detail controls bind to bindSrcSelectedVisualInspection,
 * whose DataSource is swapped to the selected item whenever the selection changes. DynamicText
 * properties are shown as plain strings and written back as FixText by Format/Parse and
 * CellFormatting/CellParsing handlers. A row added with the Add button stays marked as pending
 * until its ID cell passes validation, and Escape removes it while it is still pending. IDs must
 * be non-empty and unique ignoring case, and this is checked both in the grid cell and in the
 * detail text box.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;

using LANNELIO;

using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Core.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Callers load the list by assigning VisualInspections and read it back the same way. Edits
    /// made in the grid and the detail panel change the definition objects themselves.
    /// </summary>
    public class VisualInspectionsSettingsCtl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Set once in the constructor. When true, OnLoad returns before creating any bindings or
        /// loading images.
        /// </summary>
        private bool isInDesignMode = false;
        /// <summary>
        /// The list the control owns. The field is never reassigned, because
        /// bindSourceVisualInspections holds this exact instance. For that reason the setter clears
        /// and refills it instead of replacing it.
        /// </summary>
        private ObservableCollection<VisualInspectionDefinition> visualInspectionList = new ObservableCollection<VisualInspectionDefinition>();
        /// <summary>
        /// Non-null only between a click on Add and the first successful validation of that row's
        /// ID cell. While it is set, Escape removes the row. ApplyVisualInspectionNewLine clears
        /// it.
        /// </summary>
        private VisualInspectionDefinition newVisualInspectionSetting = null;
        /// <summary>
        /// Set on every KeyDown, and true only for Delete. KeyUp removes a row only when the Delete
        /// press also reached the grid, and any other key pressed in between clears it.
        /// </summary>
        private bool deleteKeyPressed = false;

        public IEnumerable<VisualInspectionDefinition> VisualInspections
        {
            // Returns an array snapshot. Reordering or removing rows later does not change an
            // array already handed out, but the definitions in it are the same objects the panel
            // edits.
            get => visualInspectionList.ToArray();
            set
            {
                // Clears the list in place. A null value leaves the list empty, and the refresh
                // then shows the generate-defaults button.
                visualInspectionList.Clear();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        visualInspectionList.Add(item);
                    }
                }
                // DataBindingComplete runs after this refresh and sets the generate button's
                // visibility from the new row count.
                this.UpdateVisualInspectionGrid();
            }
        }

        public VisualInspectionsSettingsCtl()
            : base()
        {
            InitializeComponent();

            isInDesignMode = this.IsDesignMode(true);
            // Binding is done here, before OnLoad, so the grid's binding source always points at
            // the one list instance.
            bindSourceVisualInspections.DataSource = visualInspectionList;

            // Each help text is a format string. The maximum length of its text box is inserted
            // into it, so a MaxLength of 20 puts 20 into the text. The replace help uses the
            // critical button text box.
            btnHelpInfoBtnText.HelpText = string.Format(btnHelpInfoBtnText.HelpText, this.txtViInfoButtonText.MaxLength);
            btnHelpMarginalBtnText.HelpText = string.Format(btnHelpMarginalBtnText.HelpText, this.txtViMarginalButtonText.MaxLength);
            btnHelpReplaceBtnText.HelpText = string.Format(btnHelpReplaceBtnText.HelpText, this.txtViCriticalButtonText.MaxLength);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // In design mode the control stays as the designer built it.
            if (isInDesignMode)
            {
                return;
            }

            // The caption column is bound to InternID. CellFormatting replaces what it displays,
            // and only the editor shows the raw value.
            this.colVisualInspectionEnabled.DataPropertyName = nameof(VisualInspectionDefinition.Enabled);
            this.colVisualInspectionCaption.DataPropertyName = nameof(VisualInspectionDefinition.InternID);

            // Turning auto-generation off keeps only the three designer columns. colViSelect has
            // no DataPropertyName and shows its fixed image.
            this.gridVisualInspections.AutoGenerateColumns = false;
            this.gridVisualInspections.DataSource = this.bindSourceVisualInspections;
            this.gridVisualInspections.ClearSelection();
            // A blank definition gives the detail bindings an object before any row is selected.
            // SelectionChanged later swaps in the selected item, or a new blank one.
            this.bindSrcSelectedVisualInspection.DataSource = new VisualInspectionDefinition();

            // OnPropertyChanged writes each change into the bound item right away. The grid and
            // the duplicate check therefore see the current text without focus having to leave the
            // field.
            checkViActive.DataBindings.Add("Checked", bindSrcSelectedVisualInspection, nameof(VisualInspectionDefinition.Enabled), false, DataSourceUpdateMode.OnPropertyChanged);
            // Each DynamicText-typed text binding gets the string/FixText conversion pair from
            // AddDynamicTextBindingFormatter.
            this.AddDynamicTextBindingFormatter(this.txtViDisplayName.DataBindings.Add("Text", bindSrcSelectedVisualInspection, nameof(VisualInspectionDefinition.DisplayName), false, DataSourceUpdateMode.OnPropertyChanged));
            this.AddDynamicTextBindingFormatter(this.txtViInternID.DataBindings.Add("Text", bindSrcSelectedVisualInspection, nameof(VisualInspectionDefinition.InternID), false, DataSourceUpdateMode.OnPropertyChanged));
            this.AddDynamicTextBindingFormatter(this.txtViInfoButtonText.DataBindings.Add("Text", bindSrcSelectedVisualInspection, nameof(VisualInspectionDefinition.InfoBtnText), false, DataSourceUpdateMode.OnPropertyChanged));
            this.AddDynamicTextBindingFormatter(this.txtViInfoText.DataBindings.Add("Text", bindSrcSelectedVisualInspection, nameof(VisualInspectionDefinition.InfoText), false, DataSourceUpdateMode.OnPropertyChanged));
            this.AddDynamicTextBindingFormatter(this.txtViInfoRecommendation.DataBindings.Add("Text", bindSrcSelectedVisualInspection, nameof(VisualInspectionDefinition.InfoRecommendation), false, DataSourceUpdateMode.OnPropertyChanged));
            this.AddDynamicTextBindingFormatter(this.txtViMarginalButtonText.DataBindings.Add("Text", bindSrcSelectedVisualInspection, nameof(VisualInspectionDefinition.MarginalBtnText), false, DataSourceUpdateMode.OnPropertyChanged));
            this.AddDynamicTextBindingFormatter(this.txtViMarginalText.DataBindings.Add("Text", bindSrcSelectedVisualInspection, nameof(VisualInspectionDefinition.MarginalText), false, DataSourceUpdateMode.OnPropertyChanged));
            this.AddDynamicTextBindingFormatter(this.txtViMarginalRecommendation.DataBindings.Add("Text", bindSrcSelectedVisualInspection, nameof(VisualInspectionDefinition.MarginalRecommendation), false, DataSourceUpdateMode.OnPropertyChanged));
            this.AddDynamicTextBindingFormatter(this.txtViCriticalButtonText.DataBindings.Add("Text", bindSrcSelectedVisualInspection, nameof(VisualInspectionDefinition.CriticalBtnText), false, DataSourceUpdateMode.OnPropertyChanged));
            this.AddDynamicTextBindingFormatter(this.txtViCriticalText.DataBindings.Add("Text", bindSrcSelectedVisualInspection, nameof(VisualInspectionDefinition.CriticalText), false, DataSourceUpdateMode.OnPropertyChanged));
            this.AddDynamicTextBindingFormatter(this.txtViCriticalRecommendation.DataBindings.Add("Text", bindSrcSelectedVisualInspection, nameof(VisualInspectionDefinition.CriticalRecommendation), false, DataSourceUpdateMode.OnPropertyChanged));
            // Each level group's Checked state is bound to its own enabled flag on the selected
            // item.
            this.groupVisualInspectionInfo.DataBindings.Add("Checked", bindSrcSelectedVisualInspection, nameof(VisualInspectionDefinition.InfoEnabled), false, DataSourceUpdateMode.OnPropertyChanged);
            this.groupVisualInspectionMarginal.DataBindings.Add("Checked", bindSrcSelectedVisualInspection, nameof(VisualInspectionDefinition.MarginalEnabled), false, DataSourceUpdateMode.OnPropertyChanged);
            this.groupVisualInspectionReplace.DataBindings.Add("Checked", bindSrcSelectedVisualInspection, nameof(VisualInspectionDefinition.CriticalEnabled), false, DataSourceUpdateMode.OnPropertyChanged);

            pbViInfoSign.Image = Resources.SignInfo_16x16;
            pbViMarginalSign.Image = Resources.SignYellow_16x16;
            pbViReplaceSign.Image = Resources.SignRed_16x16;
        }

        /// <summary>
        /// Format turns a DynamicText into its GetText() string only when the control wants a
        /// string. Parse turns typed text into a new FixText only when the property wants a
        /// DynamicText. Other values pass through unchanged. Whatever text the user types is
        /// therefore stored as FixText.
        /// </summary>
        public void AddDynamicTextBindingFormatter(System.Windows.Forms.Binding binding)
        {
            binding.Format += (s, fArgs) => {
                if (fArgs.Value is DynamicText d && fArgs.DesiredType == typeof(string))
                {
                    fArgs.Value = d.GetText();
                }
            };
            binding.Parse += (s, pArgs) =>
            {
                if (pArgs.Value is string text && pArgs.DesiredType == typeof(DynamicText))
                {
                    pArgs.Value = new FixText(text);
                }
            };
        }

        /// <summary>
        /// While a grid cell editor is open, keys go to the editing control, so Escape is caught
        /// here. It drops a pending new row, cancels the binding source edit, reloads the cell from
        /// its source and closes the editor. Returning true stops Escape from going any further.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape && gridVisualInspections.EditingControl != null)
            {
                this.ResetVisualInspectionNewLine();
                bindSourceVisualInspections.CancelEdit();
                gridVisualInspections.RefreshEdit();
                gridVisualInspections.EndEdit();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region Grid Events

        /// <summary>
        /// The single refresh point for the grid. Passing false signals that items changed, not the
        /// item type's properties.
        /// </summary>
        private void UpdateVisualInspectionGrid()
        {
            bindSourceVisualInspections.ResetBindings(false);
        }

        private void gridVisualInspections_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // The button that fills in presets appears only while the grid has zero rows.
            btnGenerateDefaultVisualInspections.Visible = gridVisualInspections.Rows.Count == 0;
        }

        /// <summary>
        /// Appends an enabled definition, marks it as pending and starts editing its ID cell. The
        /// grid uses EditProgrammatically, so editing must be started in code. BeginEdit(true)
        /// selects the cell's text. Any exception goes to GuiController.HandleErrors.
        /// </summary>
        private void btnAddVisualInspection_Click(object sender, EventArgs e)
        {
            try
            {
                var newSetting = new VisualInspectionDefinition()
                {
                    Enabled = true,
                };

                this.newVisualInspectionSetting = newSetting;
                visualInspectionList.Add(this.newVisualInspectionSetting);
                this.UpdateVisualInspectionGrid();

                // The new item is last in the list, so with 3 items already present it lands at
                // row 3.
                var row = gridVisualInspections.Rows.Count - 1;
                // Cell 0 is the caption/ID column, the first column added in InitializeComponent.
                gridVisualInspections.CurrentCell = gridVisualInspections.Rows[row].Cells[0];
                gridVisualInspections.BeginEdit(true);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex, "", "");
            }
        }

        private void btnEditVisualInspection_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so there is at most one selected row. With none, the button does
            // nothing.
            var selectedRow = gridVisualInspections.SelectedRows.Cast<DataGridViewRow>().FirstOrDefault();
            if (selectedRow != null)
            {
                // The edit is of the current cell, so the selected row's ID cell is made current.
                gridVisualInspections.CurrentCell = selectedRow.Cells[0];
                gridVisualInspections.BeginEdit(true);
            }
        }

        private void btnRemoveVisualInspection_Click(object sender, EventArgs e)
        {
            // Only the first selected row is removed. Remove returns false for an item not in the
            // list, and then no refresh happens.
            if (gridVisualInspections.SelectedRows.Count > 0)
            {
                if (gridVisualInspections.SelectedRows[0].DataBoundItem is VisualInspectionDefinition foundSetting)
                {
                    if (visualInspectionList.Remove(foundSetting))
                    {
                        this.UpdateVisualInspectionGrid();
                    }
                }
            }
        }

        private void gridVisualInspections_SelectionChanged(object sender, EventArgs e)
        {
            // A disabled grid keeps no selection, so the detail panel falls back to a blank
            // definition.
            if (!gridVisualInspections.Enabled)
            {
                gridVisualInspections.ClearSelection();
            }

            var selectedRow = gridVisualInspections.SelectedRows.Cast<DataGridViewRow>().FirstOrDefault();
            bool hasSelection = selectedRow != null;
            bool canMoveDown = false;
            bool canMoveUp = false;
            // Computed from the list's count. With 4 items lastIndex is 3, so row 3 can move up
            // but not down, and row 0 can move down only.
            int lastIndex = visualInspectionList.Count - 1;

            VisualInspectionDefinition visualInspectionDefinition = null;
            if (selectedRow != null)
            {
                if (selectedRow.Index > 0)
                {
                    canMoveUp = true;
                }
                if (selectedRow.Index < lastIndex)
                {
                    canMoveDown = true;
                }
                visualInspectionDefinition = selectedRow.DataBoundItem as VisualInspectionDefinition;
            }

            btnRemoveVisualInspection.Enabled = hasSelection;
            btnViMoveUp.Enabled = hasSelection && canMoveUp;
            btnViMoveDown.Enabled = hasSelection && canMoveDown;

            // With no selection, the detail fields bind to a throwaway definition, so anything
            // typed there reaches no list item.
            this.bindSrcSelectedVisualInspection.DataSource = visualInspectionDefinition ?? new VisualInspectionDefinition();
        }

        private void gridVisualInspections_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key other than Delete resets the flag. This pairs Delete's KeyDown with its
            // KeyUp.
            deleteKeyPressed = e.KeyCode == Keys.Delete;

            // Escape with no editor open does the same reset as ProcessCmdKey, without EndEdit.
            if (e.KeyCode == Keys.Escape)
            {
                this.ResetVisualInspectionNewLine();
                bindSourceVisualInspections.CancelEdit();
                gridVisualInspections.RefreshEdit();
            }
        }

        private void gridVisualInspections_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && deleteKeyPressed)
            {
                // Cleared before the click so one press removes at most one row. The removal goes
                // through the toolbar button's handler.
                deleteKeyPressed = false;
                btnRemoveVisualInspection.PerformClick();
            }
        }

        /// <summary>
        /// The enabled column is ReadOnly in the designer and the grid edits only programmatically,
        /// so the check box is toggled here. Header clicks (row -1), items no longer in the list
        /// and clicks on other columns are ignored. Only a toggle triggers a grid refresh.
        /// </summary>
        private void gridVisualInspections_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (gridVisualInspections.Rows[e.RowIndex].DataBoundItem is VisualInspectionDefinition item)
                {
                    if (visualInspectionList.IndexOf(item) > -1)
                    {
                        if (e.ColumnIndex == colVisualInspectionEnabled.Index)
                        {
                            item.Enabled = !item.Enabled;
                        }
                        else
                        {
                            return;
                        }
                        this.UpdateVisualInspectionGrid();
                    }
                }
            }
        }

        private void btnResetVisualInspections_Click(object sender, EventArgs e)
        {
            try
            {
                // OK clears the list and reloads the presets. Cancel or closing the box leaves the
                // list untouched.
                var result = GuiController.ShowMessageBox(Tirescan.Gui.Properties.Strings.RestoreSettings, 
                                                          Tirescan.Gui.Properties.Strings.RestoreSettingsTitle, 
                                                          MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (result == DialogResult.OK)
                {
                    visualInspectionList.Clear();
                    // The generate handler clears the list again and fills it with the presets.
                    this.btnGenerateDefaultVisualInspections_Click(sender, e);
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex, "", "");
            }
        }

        private void gridVisualInspections_EnabledChanged(object sender, EventArgs e)
        {
            // The parameter has the same name as the field. Only this grid subscribes, so both
            // refer to the same control.
            if (sender is DataGridView gridVisualInspections)
            {
                if (!gridVisualInspections.Enabled)
                {
                    // Disabled look: gray cells and headers, read-only, and no selection or
                    // current cell. EnableHeadersVisualStyles must be false, or the header colors
                    // set here are not drawn.
                    gridVisualInspections.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
                    gridVisualInspections.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.GrayText;
                    gridVisualInspections.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
                    gridVisualInspections.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.SystemColors.GrayText;
                    gridVisualInspections.ReadOnly = true;
                    gridVisualInspections.EnableHeadersVisualStyles = false;
                    gridVisualInspections.ClearSelection();
                    gridVisualInspections.CurrentCell = null;
                }
                else
                {
                    // The colors, ReadOnly and header styles are restored, but no earlier
                    // selection is brought back.
                    gridVisualInspections.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
                    gridVisualInspections.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
                    gridVisualInspections.ColumnHeadersDefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
                    gridVisualInspections.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
                    gridVisualInspections.ReadOnly = false;
                    gridVisualInspections.EnableHeadersVisualStyles = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Replaces the whole list with GuiController's presets and drops any existing items.
        /// Errors go to GuiController.HandleErrors.
        /// </summary>
        private void btnGenerateDefaultVisualInspections_Click(object sender, EventArgs e)
        {
            try
            {
                visualInspectionList.Clear();
                foreach (var preset in GuiController.GetVisualInspectionPresets())
                {
                    visualInspectionList.Add(preset);
                }
                this.UpdateVisualInspectionGrid();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex, "", "");
            }
        }

        /// <summary>
        /// MultiSelect is off, so the loop runs at most once. The item at index 2 moves to 1, row 1
        /// is reselected and the binding position follows it. Row 0 is left in place.
        /// </summary>
        private void btnViMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (DataGridViewRow item in gridVisualInspections.SelectedRows)
                {
                    var index = item.Index;
                    if (index > 0)
                    {
                        var newIndex = index - 1;
                        visualInspectionList.Move(index, newIndex);
                        gridVisualInspections.Rows[newIndex].Selected = true; // Reselect it
                        // Keeps the binding source's current item on the moved definition as well
                        // as the grid selection.
                        bindSourceVisualInspections.Position = newIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex, "");
            }
        }

        /// <summary>
        /// The mirror of MoveUp. The last row, index Count - 1, is left in place, and row 1 moves
        /// to 2.
        /// </summary>
        private void btnViMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (DataGridViewRow item in gridVisualInspections.SelectedRows)
                {
                    var index = item.Index;
                    if (index < visualInspectionList.Count - 1)
                    {
                        var newIndex = index + 1;
                        visualInspectionList.Move(index, newIndex);
                        gridVisualInspections.Rows[newIndex].Selected = true; // Reselect it
                        bindSourceVisualInspections.Position = newIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex, "");
            }
        }


        /// <summary>
        /// Runs only for the ID column and only while its editor is open. Leaving a cell that is
        /// not being edited is not checked. Cancelling keeps the editor open with the bad text. A
        /// valid ID accepts a pending new row, so a later Escape no longer removes it.
        /// </summary>
        private void gridVisualInspections_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex == this.colVisualInspectionCaption.Index)
            {
                if (gridVisualInspections.IsCurrentCellInEditMode)
                {
                    var internalIDCell = gridVisualInspections[e.ColumnIndex, e.RowIndex];
                    // The text currently in the editor, before it is parsed back into the item.
                    var internalId = internalIDCell.EditedFormattedValue as string;

                    // Set selected row to retrieve setting and ignore duplicate check on
                    var selectedRow = gridVisualInspections.SelectedRows.Cast<DataGridViewRow>().FirstOrDefault();
                    if (!ValidateName(selectedRow?.DataBoundItem as VisualInspectionDefinition, internalId))
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (this.newVisualInspectionSetting != null && !e.Cancel)
                    {
                        this.ApplyVisualInspectionNewLine();
                    }
                }
            }
        }

        /// <summary>
        /// The detail ID box writes into the item on each change. This check runs when focus leaves
        /// the box, and cancelling keeps focus there. ValidateName returns true when no row is
        /// selected, so selectedRow is non-null whenever the warning branch runs. Any exception is
        /// logged and also cancels.
        /// </summary>
        private void txtViInternID_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                var selectedRow = gridVisualInspections.SelectedRows.Cast<DataGridViewRow>().FirstOrDefault();
                if (!ValidateName(selectedRow?.DataBoundItem as VisualInspectionDefinition, txtViInternID.Text))
                {
                    // The warning disables the dialog under Mono, which clears the grid's selection.
                    selectedRow.Selected = true;
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                GuiController.Log(ex);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns true for a null item, which is the blank placeholder case. Null or empty text
        /// shows a warning naming the ID label and returns false. Whitespace-only text is not empty
        /// and passes this step. The duplicate step then compares against every other item ignoring
        /// case under the current culture: "Tread" clashes with an existing "TREAD", but not with
        /// the item being edited itself. A null InternID on another item never matches.
        /// </summary>
        private bool ValidateName(VisualInspectionDefinition settingToValidate, string internalId)
        {
            if (settingToValidate == null)
            {
                return true; // No validation needed
            }

            if (string.IsNullOrEmpty(internalId))
            {
                GuiController.ShowMessageBox(string.Format(Forms.Properties.Strings.X_MustNotBeEmpty, lblInternId.Text),
                                             "",
                                             MessageBoxButtons.OK,
                                             MessageBoxIcon.Warning);
                return false;
            }

            var nameTaken = this.visualInspectionList.Any(vi => vi != settingToValidate && internalId.Equals(vi.InternID, StringComparison.CurrentCultureIgnoreCase));

            if (nameTaken)
            {
                GuiController.ShowMessageBox(string.Format(Tirescan.Gui.Properties.Strings.NameExistsAlready, $"\"{internalId}\""),
                                             "",
                                             MessageBoxButtons.OK,
                                             MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        private void GridVisualInspections_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // The detail panel also edits InternID, so it is locked while the grid's ID editor is
            // open and unlocked again in CellEndEdit.
            this.groupSelectedInspection.Enabled = false;
        }

        private void GridVisualInspections_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            this.groupSelectedInspection.Enabled = true;
            // The details show the edited ID again. Under Mono the binding source doesn't pass on
            // the item's PropertyChanged.
            this.bindSrcSelectedVisualInspection.ResetBindings(false);
        }

        protected void ApplyVisualInspectionNewLine()
        {
            // Accepts the pending row. From here on it stays in the list like any other.
            this.newVisualInspectionSetting = null;
        }

        /// <summary>
        /// Drops the row added by the Add button if it was never committed and refreshes the grid,
        /// then clears the marker. It is called on Escape from both ProcessCmdKey and KeyDown.
        /// Without a dropped row the grid is left as it is: under Mono its refresh would commit
        /// the cell edit that Escape cancels.
        /// </summary>
        protected void ResetVisualInspectionNewLine()
        {
            if (this.newVisualInspectionSetting != null)
            {
                this.visualInspectionList.Remove(this.newVisualInspectionSetting);
                this.UpdateVisualInspectionGrid();
            }
            // The marker is cleared whether or not a row was dropped.
            this.newVisualInspectionSetting = null;
        }

        /// <summary>
        /// Runs only for data rows of the caption column. A DynamicText value is shown untranslated
        /// while any editing control is open, because the editor text is what gets parsed back into
        /// the item. Otherwise it is translated. Errors go to FormMessageHandler.
        /// </summary>
        private void gridVisualInspections_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == this.colVisualInspectionCaption.Index && e.RowIndex > -1)
                {
                    if(e.Value is DynamicText d && e.DesiredType == typeof(string))
                    {
                        if (gridVisualInspections.EditingControl != null)
                        {
                            e.Value = d.GetText();
                        }
                        else
                        {
                            e.Value = TranslationTableHandler.Default.Translate(d.GetText());
                        }
                    }

                    // Outside an edit of this cell, any string value is then replaced for display.
                    // A non-blank DisplayName is used first, otherwise a non-blank InternID, both
                    // translated. The ?? "" keeps a null translation from showing up as null.
                    if (e.Value is string && !(gridVisualInspections.IsCurrentCellInEditMode && gridVisualInspections.CurrentCellAddress.Y == e.RowIndex))
                    {
                        var row = gridVisualInspections.Rows[e.RowIndex];
                        if (row != null)
                        {
                            if (row.DataBoundItem is VisualInspectionDefinition vi)
                            {
                                if (!string.IsNullOrWhiteSpace((string)vi.DisplayName))
                                {
                                    // With DisplayName "Tread depth" set, the cell shows its
                                    // translation. With DisplayName blank and InternID "tread", it
                                    // shows the translation of "tread".
                                    e.Value = TranslationTableHandler.Default.Translate((string)vi.DisplayName) ?? "";
                                }
                                else if (!string.IsNullOrWhiteSpace(vi.InternID))
                                {
                                    e.Value = TranslationTableHandler.Default.Translate(vi.InternID) ?? "";
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex, "");
            }
        }

        /// <summary>
        /// Only when the bound property is DynamicText is typed text wrapped as FixText. Setting
        /// ParsingApplied tells the grid the value is already converted, so it skips its own
        /// conversion. A string property keeps the grid's normal parsing.
        /// </summary>
        private void gridVisualInspections_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == this.colVisualInspectionCaption.Index && e.RowIndex > -1)
                {
                    if (e.Value is string text && e.DesiredType == typeof(DynamicText))
                    {
                        e.Value = new FixText(text);
                        e.ParsingApplied = true;
                    }
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex, "");
            }
        }

        #region Designer

        /// <summary>
        /// Owns the two binding sources, the tooltip and the error provider, and disposes them in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnGenerateDefaultVisualInspections;
        private System.Windows.Forms.GroupBox groupSelectedInspection;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel19;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel12;
        private System.Windows.Forms.CheckBox checkViActive;
        private System.Windows.Forms.Label labelDisplayName;
        private Tirescan.Forms.TsTextBox txtViDisplayName;
        private Tirescan.Forms.CheckGroupBox groupVisualInspectionInfo;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel18;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.Label label49;
        private Tirescan.Forms.TsTextBox txtViInfoRecommendation;
        private Tirescan.Forms.TsTextBox txtViInfoText;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.Label label48;
        private Tirescan.Forms.CheckGroupBox groupVisualInspectionReplace;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel21;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel8;
        private System.Windows.Forms.Label label67;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel9;
        private System.Windows.Forms.Label label69;
        private Tirescan.Forms.TsTextBox txtViCriticalRecommendation;
        private Tirescan.Forms.TsTextBox txtViCriticalText;
        private Tirescan.Forms.TsTextBox txtViCriticalButtonText;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel10;
        private System.Windows.Forms.Label label71;
        private Tirescan.Forms.CheckGroupBox groupVisualInspectionMarginal;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel20;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
        private System.Windows.Forms.Label label63;
        private Tirescan.Forms.TsTextBox txtViMarginalRecommendation;
        private Tirescan.Forms.TsTextBox txtViMarginalText;
        private Tirescan.Forms.TsTextBox txtViMarginalButtonText;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
        private System.Windows.Forms.Label label65;
        private System.Windows.Forms.Panel panelGrid;
        private System.Windows.Forms.DataGridView gridVisualInspections;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnAddVisualInspection;
        private System.Windows.Forms.ToolStripButton btnEditVisualInspection;
        private System.Windows.Forms.ToolStripButton btnRemoveVisualInspection;
        private System.Windows.Forms.ToolStripButton btnViMoveUp;
        private System.Windows.Forms.ToolStripButton btnViMoveDown;
        private System.Windows.Forms.ToolStripButton btnResetVisualInspections;
        private System.Windows.Forms.BindingSource bindSourceVisualInspections;
        private System.Windows.Forms.BindingSource bindSrcSelectedVisualInspection;
        private System.Windows.Forms.PictureBox pbViReplaceSign;
        private System.Windows.Forms.PictureBox pbViMarginalSign;
        private System.Windows.Forms.PictureBox pbViInfoSign;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVisualInspectionCaption;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colVisualInspectionEnabled;
        private System.Windows.Forms.DataGridViewImageColumn colViSelect;
        private System.Windows.Forms.ToolTip toolTip;
        private Tirescan.Forms.TsTextBox txtViInfoButtonText;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label lblInternId;
        private Tirescan.Forms.TsTextBox txtViInternID;
        private Tirescan.Forms.HelpButton helpButton14;
        private Tirescan.Forms.HelpButton helpButton9;
        private Tirescan.Forms.HelpButton helpButton10;
        private Tirescan.Forms.HelpButton btnHelpReplaceBtnText;
        private Tirescan.Forms.HelpButton helpButton13;
        private Tirescan.Forms.HelpButton helpButton6;
        private Tirescan.Forms.HelpButton helpButton7;
        private Tirescan.Forms.HelpButton btnHelpMarginalBtnText;
        private Tirescan.Forms.HelpButton helpButton12;
        private Tirescan.Forms.HelpButton helpButton3;
        private Tirescan.Forms.HelpButton btnHelpInfoBtnText;
        private Tirescan.Forms.HelpButton helpButton4;
        private Tirescan.Forms.HelpButton helpButton2;
        private Tirescan.Forms.HelpButton helpButton1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;

        protected override void Dispose(bool disposing)
        {
            // Only on an explicit dispose. A finalizer call passes false and disposes nothing
            // managed here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree, and most texts, sizes and layout come from resources keyed by
        /// control name. Other code here relies on these grid settings: EditProgrammatically,
        /// MultiSelect off with full-row selection, no user-added rows, the enabled column
        /// ReadOnly, the ID column limited to 35 characters, and the column order caption, enabled,
        /// select. The grid and ID box event handlers are wired here as well.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisualInspectionsSettingsCtl));
            this.btnGenerateDefaultVisualInspections = new System.Windows.Forms.Button();
            this.groupSelectedInspection = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel19 = new System.Windows.Forms.TableLayoutPanel();
            this.groupVisualInspectionReplace = new Tirescan.Forms.CheckGroupBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel21 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel10 = new System.Windows.Forms.FlowLayoutPanel();
            this.label71 = new System.Windows.Forms.Label();
            this.helpButton9 = new Tirescan.Forms.HelpButton();
            this.label7 = new System.Windows.Forms.Label();
            this.flowLayoutPanel9 = new System.Windows.Forms.FlowLayoutPanel();
            this.label69 = new System.Windows.Forms.Label();
            this.helpButton10 = new Tirescan.Forms.HelpButton();
            this.label8 = new System.Windows.Forms.Label();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.label67 = new System.Windows.Forms.Label();
            this.btnHelpReplaceBtnText = new Tirescan.Forms.HelpButton();
            this.label9 = new System.Windows.Forms.Label();
            this.txtViCriticalText = new Tirescan.Forms.TsTextBox();
            this.txtViCriticalRecommendation = new Tirescan.Forms.TsTextBox();
            this.txtViCriticalButtonText = new Tirescan.Forms.TsTextBox();
            this.helpButton14 = new Tirescan.Forms.HelpButton();
            this.pbViReplaceSign = new System.Windows.Forms.PictureBox();
            this.groupVisualInspectionMarginal = new Tirescan.Forms.CheckGroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel20 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.label65 = new System.Windows.Forms.Label();
            this.helpButton6 = new Tirescan.Forms.HelpButton();
            this.label4 = new System.Windows.Forms.Label();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.label63 = new System.Windows.Forms.Label();
            this.helpButton7 = new Tirescan.Forms.HelpButton();
            this.label5 = new System.Windows.Forms.Label();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.label59 = new System.Windows.Forms.Label();
            this.btnHelpMarginalBtnText = new Tirescan.Forms.HelpButton();
            this.label6 = new System.Windows.Forms.Label();
            this.txtViMarginalText = new Tirescan.Forms.TsTextBox();
            this.txtViMarginalRecommendation = new Tirescan.Forms.TsTextBox();
            this.txtViMarginalButtonText = new Tirescan.Forms.TsTextBox();
            this.helpButton13 = new Tirescan.Forms.HelpButton();
            this.pbViMarginalSign = new System.Windows.Forms.PictureBox();
            this.groupVisualInspectionInfo = new Tirescan.Forms.CheckGroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel18 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.label48 = new System.Windows.Forms.Label();
            this.helpButton3 = new Tirescan.Forms.HelpButton();
            this.label1 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label40 = new System.Windows.Forms.Label();
            this.btnHelpInfoBtnText = new Tirescan.Forms.HelpButton();
            this.label3 = new System.Windows.Forms.Label();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.label49 = new System.Windows.Forms.Label();
            this.helpButton4 = new Tirescan.Forms.HelpButton();
            this.label2 = new System.Windows.Forms.Label();
            this.txtViInfoText = new Tirescan.Forms.TsTextBox();
            this.txtViInfoRecommendation = new Tirescan.Forms.TsTextBox();
            this.txtViInfoButtonText = new Tirescan.Forms.TsTextBox();
            this.helpButton12 = new Tirescan.Forms.HelpButton();
            this.pbViInfoSign = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel12 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkViActive = new System.Windows.Forms.CheckBox();
            this.lblInternId = new System.Windows.Forms.Label();
            this.txtViInternID = new Tirescan.Forms.TsTextBox();
            this.helpButton1 = new Tirescan.Forms.HelpButton();
            this.labelDisplayName = new System.Windows.Forms.Label();
            this.txtViDisplayName = new Tirescan.Forms.TsTextBox();
            this.helpButton2 = new Tirescan.Forms.HelpButton();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.gridVisualInspections = new System.Windows.Forms.DataGridView();
            this.colVisualInspectionCaption = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVisualInspectionEnabled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colViSelect = new System.Windows.Forms.DataGridViewImageColumn();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnAddVisualInspection = new System.Windows.Forms.ToolStripButton();
            this.btnEditVisualInspection = new System.Windows.Forms.ToolStripButton();
            this.btnRemoveVisualInspection = new System.Windows.Forms.ToolStripButton();
            this.btnViMoveUp = new System.Windows.Forms.ToolStripButton();
            this.btnViMoveDown = new System.Windows.Forms.ToolStripButton();
            this.btnResetVisualInspections = new System.Windows.Forms.ToolStripButton();
            this.bindSourceVisualInspections = new System.Windows.Forms.BindingSource(this.components);
            this.bindSrcSelectedVisualInspection = new System.Windows.Forms.BindingSource(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupSelectedInspection.SuspendLayout();
            this.tableLayoutPanel19.SuspendLayout();
            this.groupVisualInspectionReplace.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tableLayoutPanel21.SuspendLayout();
            this.flowLayoutPanel10.SuspendLayout();
            this.flowLayoutPanel9.SuspendLayout();
            this.flowLayoutPanel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbViReplaceSign)).BeginInit();
            this.groupVisualInspectionMarginal.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel20.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbViMarginalSign)).BeginInit();
            this.groupVisualInspectionInfo.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel18.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbViInfoSign)).BeginInit();
            this.flowLayoutPanel12.SuspendLayout();
            this.panelGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridVisualInspections)).BeginInit();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindSourceVisualInspections)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindSrcSelectedVisualInspection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // btnGenerateDefaultVisualInspections
            // 
            resources.ApplyResources(this.btnGenerateDefaultVisualInspections, "btnGenerateDefaultVisualInspections");
            this.btnGenerateDefaultVisualInspections.Name = "btnGenerateDefaultVisualInspections";
            this.btnGenerateDefaultVisualInspections.UseVisualStyleBackColor = true;
            this.btnGenerateDefaultVisualInspections.Click += new System.EventHandler(this.btnGenerateDefaultVisualInspections_Click);
            // 
            // groupSelectedInspection
            // 
            this.groupSelectedInspection.Controls.Add(this.tableLayoutPanel19);
            resources.ApplyResources(this.groupSelectedInspection, "groupSelectedInspection");
            this.groupSelectedInspection.Name = "groupSelectedInspection";
            this.groupSelectedInspection.TabStop = false;
            // 
            // tableLayoutPanel19
            // 
            resources.ApplyResources(this.tableLayoutPanel19, "tableLayoutPanel19");
            this.tableLayoutPanel19.Controls.Add(this.groupVisualInspectionReplace, 2, 1);
            this.tableLayoutPanel19.Controls.Add(this.groupVisualInspectionMarginal, 1, 1);
            this.tableLayoutPanel19.Controls.Add(this.groupVisualInspectionInfo, 0, 1);
            this.tableLayoutPanel19.Controls.Add(this.flowLayoutPanel12, 0, 0);
            this.tableLayoutPanel19.Name = "tableLayoutPanel19";
            // 
            // groupVisualInspectionReplace
            // 
            this.groupVisualInspectionReplace.Controls.Add(this.panel3);
            this.groupVisualInspectionReplace.Controls.Add(this.helpButton14);
            this.groupVisualInspectionReplace.Controls.Add(this.pbViReplaceSign);
            resources.ApplyResources(this.groupVisualInspectionReplace, "groupVisualInspectionReplace");
            this.groupVisualInspectionReplace.Name = "groupVisualInspectionReplace";
            this.groupVisualInspectionReplace.TabStop = false;
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.tableLayoutPanel21);
            this.panel3.Name = "panel3";
            // 
            // tableLayoutPanel21
            // 
            resources.ApplyResources(this.tableLayoutPanel21, "tableLayoutPanel21");
            this.tableLayoutPanel21.Controls.Add(this.flowLayoutPanel10, 0, 0);
            this.tableLayoutPanel21.Controls.Add(this.flowLayoutPanel9, 0, 2);
            this.tableLayoutPanel21.Controls.Add(this.flowLayoutPanel8, 0, 4);
            this.tableLayoutPanel21.Controls.Add(this.txtViCriticalText, 0, 1);
            this.tableLayoutPanel21.Controls.Add(this.txtViCriticalRecommendation, 0, 3);
            this.tableLayoutPanel21.Controls.Add(this.txtViCriticalButtonText, 0, 5);
            this.tableLayoutPanel21.Name = "tableLayoutPanel21";
            // 
            // flowLayoutPanel10
            // 
            resources.ApplyResources(this.flowLayoutPanel10, "flowLayoutPanel10");
            this.flowLayoutPanel10.Controls.Add(this.label71);
            this.flowLayoutPanel10.Controls.Add(this.helpButton9);
            this.flowLayoutPanel10.Controls.Add(this.label7);
            this.flowLayoutPanel10.Name = "flowLayoutPanel10";
            // 
            // label71
            // 
            resources.ApplyResources(this.label71, "label71");
            this.label71.Name = "label71";
            // 
            // helpButton9
            // 
            resources.ApplyResources(this.helpButton9, "helpButton9");
            this.helpButton9.FlatAppearance.BorderSize = 0;
            this.helpButton9.Name = "helpButton9";
            this.helpButton9.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Gray;
            this.label7.Name = "label7";
            // 
            // flowLayoutPanel9
            // 
            resources.ApplyResources(this.flowLayoutPanel9, "flowLayoutPanel9");
            this.flowLayoutPanel9.Controls.Add(this.label69);
            this.flowLayoutPanel9.Controls.Add(this.helpButton10);
            this.flowLayoutPanel9.Controls.Add(this.label8);
            this.flowLayoutPanel9.Name = "flowLayoutPanel9";
            // 
            // label69
            // 
            resources.ApplyResources(this.label69, "label69");
            this.label69.Name = "label69";
            // 
            // helpButton10
            // 
            resources.ApplyResources(this.helpButton10, "helpButton10");
            this.helpButton10.FlatAppearance.BorderSize = 0;
            this.helpButton10.Name = "helpButton10";
            this.helpButton10.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Gray;
            this.label8.Name = "label8";
            // 
            // flowLayoutPanel8
            // 
            resources.ApplyResources(this.flowLayoutPanel8, "flowLayoutPanel8");
            this.flowLayoutPanel8.Controls.Add(this.label67);
            this.flowLayoutPanel8.Controls.Add(this.btnHelpReplaceBtnText);
            this.flowLayoutPanel8.Controls.Add(this.label9);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            // 
            // label67
            // 
            resources.ApplyResources(this.label67, "label67");
            this.label67.Name = "label67";
            // 
            // btnHelpReplaceBtnText
            // 
            resources.ApplyResources(this.btnHelpReplaceBtnText, "btnHelpReplaceBtnText");
            this.btnHelpReplaceBtnText.FlatAppearance.BorderSize = 0;
            this.btnHelpReplaceBtnText.Name = "btnHelpReplaceBtnText";
            this.btnHelpReplaceBtnText.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.Gray;
            this.label9.Name = "label9";
            // 
            // txtViCriticalText
            // 
            resources.ApplyResources(this.txtViCriticalText, "txtViCriticalText");
            this.txtViCriticalText.AutoTranslateText = true;
            this.txtViCriticalText.Name = "txtViCriticalText";
            // 
            // txtViCriticalRecommendation
            // 
            resources.ApplyResources(this.txtViCriticalRecommendation, "txtViCriticalRecommendation");
            this.txtViCriticalRecommendation.AutoTranslateText = true;
            this.txtViCriticalRecommendation.Name = "txtViCriticalRecommendation";
            // 
            // txtViCriticalButtonText
            // 
            resources.ApplyResources(this.txtViCriticalButtonText, "txtViCriticalButtonText");
            this.txtViCriticalButtonText.AutoTranslateText = true;
            this.txtViCriticalButtonText.Name = "txtViCriticalButtonText";
            // 
            // helpButton14
            // 
            resources.ApplyResources(this.helpButton14, "helpButton14");
            this.helpButton14.FlatAppearance.BorderSize = 0;
            this.helpButton14.Name = "helpButton14";
            this.helpButton14.UseVisualStyleBackColor = true;
            // 
            // pbViReplaceSign
            // 
            resources.ApplyResources(this.pbViReplaceSign, "pbViReplaceSign");
            this.pbViReplaceSign.Name = "pbViReplaceSign";
            this.pbViReplaceSign.TabStop = false;
            // 
            // groupVisualInspectionMarginal
            // 
            this.groupVisualInspectionMarginal.Controls.Add(this.panel2);
            this.groupVisualInspectionMarginal.Controls.Add(this.helpButton13);
            this.groupVisualInspectionMarginal.Controls.Add(this.pbViMarginalSign);
            resources.ApplyResources(this.groupVisualInspectionMarginal, "groupVisualInspectionMarginal");
            this.groupVisualInspectionMarginal.Name = "groupVisualInspectionMarginal";
            this.groupVisualInspectionMarginal.TabStop = false;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.tableLayoutPanel20);
            this.panel2.Name = "panel2";
            // 
            // tableLayoutPanel20
            // 
            resources.ApplyResources(this.tableLayoutPanel20, "tableLayoutPanel20");
            this.tableLayoutPanel20.Controls.Add(this.flowLayoutPanel7, 0, 0);
            this.tableLayoutPanel20.Controls.Add(this.flowLayoutPanel6, 0, 2);
            this.tableLayoutPanel20.Controls.Add(this.flowLayoutPanel5, 0, 4);
            this.tableLayoutPanel20.Controls.Add(this.txtViMarginalText, 0, 1);
            this.tableLayoutPanel20.Controls.Add(this.txtViMarginalRecommendation, 0, 3);
            this.tableLayoutPanel20.Controls.Add(this.txtViMarginalButtonText, 0, 5);
            this.tableLayoutPanel20.Name = "tableLayoutPanel20";
            // 
            // flowLayoutPanel7
            // 
            resources.ApplyResources(this.flowLayoutPanel7, "flowLayoutPanel7");
            this.flowLayoutPanel7.Controls.Add(this.label65);
            this.flowLayoutPanel7.Controls.Add(this.helpButton6);
            this.flowLayoutPanel7.Controls.Add(this.label4);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            // 
            // label65
            // 
            resources.ApplyResources(this.label65, "label65");
            this.label65.Name = "label65";
            // 
            // helpButton6
            // 
            resources.ApplyResources(this.helpButton6, "helpButton6");
            this.helpButton6.FlatAppearance.BorderSize = 0;
            this.helpButton6.Name = "helpButton6";
            this.helpButton6.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.Gray;
            this.label4.Name = "label4";
            // 
            // flowLayoutPanel6
            // 
            resources.ApplyResources(this.flowLayoutPanel6, "flowLayoutPanel6");
            this.flowLayoutPanel6.Controls.Add(this.label63);
            this.flowLayoutPanel6.Controls.Add(this.helpButton7);
            this.flowLayoutPanel6.Controls.Add(this.label5);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            // 
            // label63
            // 
            resources.ApplyResources(this.label63, "label63");
            this.label63.Name = "label63";
            // 
            // helpButton7
            // 
            resources.ApplyResources(this.helpButton7, "helpButton7");
            this.helpButton7.FlatAppearance.BorderSize = 0;
            this.helpButton7.Name = "helpButton7";
            this.helpButton7.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Gray;
            this.label5.Name = "label5";
            // 
            // flowLayoutPanel5
            // 
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.Controls.Add(this.label59);
            this.flowLayoutPanel5.Controls.Add(this.btnHelpMarginalBtnText);
            this.flowLayoutPanel5.Controls.Add(this.label6);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            // 
            // label59
            // 
            resources.ApplyResources(this.label59, "label59");
            this.label59.Name = "label59";
            // 
            // btnHelpMarginalBtnText
            // 
            resources.ApplyResources(this.btnHelpMarginalBtnText, "btnHelpMarginalBtnText");
            this.btnHelpMarginalBtnText.FlatAppearance.BorderSize = 0;
            this.btnHelpMarginalBtnText.Name = "btnHelpMarginalBtnText";
            this.btnHelpMarginalBtnText.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.Gray;
            this.label6.Name = "label6";
            // 
            // txtViMarginalText
            // 
            resources.ApplyResources(this.txtViMarginalText, "txtViMarginalText");
            this.txtViMarginalText.AutoTranslateText = true;
            this.txtViMarginalText.Name = "txtViMarginalText";
            // 
            // txtViMarginalRecommendation
            // 
            resources.ApplyResources(this.txtViMarginalRecommendation, "txtViMarginalRecommendation");
            this.txtViMarginalRecommendation.AutoTranslateText = true;
            this.txtViMarginalRecommendation.Name = "txtViMarginalRecommendation";
            // 
            // txtViMarginalButtonText
            // 
            resources.ApplyResources(this.txtViMarginalButtonText, "txtViMarginalButtonText");
            this.txtViMarginalButtonText.AutoTranslateText = true;
            this.txtViMarginalButtonText.Name = "txtViMarginalButtonText";
            // 
            // helpButton13
            // 
            resources.ApplyResources(this.helpButton13, "helpButton13");
            this.helpButton13.FlatAppearance.BorderSize = 0;
            this.helpButton13.Name = "helpButton13";
            this.helpButton13.UseVisualStyleBackColor = true;
            // 
            // pbViMarginalSign
            // 
            resources.ApplyResources(this.pbViMarginalSign, "pbViMarginalSign");
            this.pbViMarginalSign.Name = "pbViMarginalSign";
            this.pbViMarginalSign.TabStop = false;
            // 
            // groupVisualInspectionInfo
            // 
            resources.ApplyResources(this.groupVisualInspectionInfo, "groupVisualInspectionInfo");
            this.groupVisualInspectionInfo.Controls.Add(this.panel1);
            this.groupVisualInspectionInfo.Controls.Add(this.helpButton12);
            this.groupVisualInspectionInfo.Controls.Add(this.pbViInfoSign);
            this.groupVisualInspectionInfo.Name = "groupVisualInspectionInfo";
            this.groupVisualInspectionInfo.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.tableLayoutPanel18);
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel18
            // 
            resources.ApplyResources(this.tableLayoutPanel18, "tableLayoutPanel18");
            this.tableLayoutPanel18.Controls.Add(this.flowLayoutPanel3, 0, 0);
            this.tableLayoutPanel18.Controls.Add(this.flowLayoutPanel1, 0, 4);
            this.tableLayoutPanel18.Controls.Add(this.flowLayoutPanel4, 0, 2);
            this.tableLayoutPanel18.Controls.Add(this.txtViInfoText, 0, 1);
            this.tableLayoutPanel18.Controls.Add(this.txtViInfoRecommendation, 0, 3);
            this.tableLayoutPanel18.Controls.Add(this.txtViInfoButtonText, 0, 5);
            this.tableLayoutPanel18.Name = "tableLayoutPanel18";
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.label48);
            this.flowLayoutPanel3.Controls.Add(this.helpButton3);
            this.flowLayoutPanel3.Controls.Add(this.label1);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // label48
            // 
            resources.ApplyResources(this.label48, "label48");
            this.label48.Name = "label48";
            // 
            // helpButton3
            // 
            resources.ApplyResources(this.helpButton3, "helpButton3");
            this.helpButton3.FlatAppearance.BorderSize = 0;
            this.helpButton3.Name = "helpButton3";
            this.helpButton3.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Gray;
            this.label1.Name = "label1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label40);
            this.flowLayoutPanel1.Controls.Add(this.btnHelpInfoBtnText);
            this.flowLayoutPanel1.Controls.Add(this.label3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label40
            // 
            resources.ApplyResources(this.label40, "label40");
            this.label40.Name = "label40";
            // 
            // btnHelpInfoBtnText
            // 
            resources.ApplyResources(this.btnHelpInfoBtnText, "btnHelpInfoBtnText");
            this.btnHelpInfoBtnText.FlatAppearance.BorderSize = 0;
            this.btnHelpInfoBtnText.Name = "btnHelpInfoBtnText";
            this.btnHelpInfoBtnText.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Gray;
            this.label3.Name = "label3";
            // 
            // flowLayoutPanel4
            // 
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Controls.Add(this.label49);
            this.flowLayoutPanel4.Controls.Add(this.helpButton4);
            this.flowLayoutPanel4.Controls.Add(this.label2);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // label49
            // 
            resources.ApplyResources(this.label49, "label49");
            this.label49.Name = "label49";
            // 
            // helpButton4
            // 
            resources.ApplyResources(this.helpButton4, "helpButton4");
            this.helpButton4.FlatAppearance.BorderSize = 0;
            this.helpButton4.Name = "helpButton4";
            this.helpButton4.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Gray;
            this.label2.Name = "label2";
            // 
            // txtViInfoText
            // 
            resources.ApplyResources(this.txtViInfoText, "txtViInfoText");
            this.txtViInfoText.AutoTranslateText = true;
            this.txtViInfoText.Name = "txtViInfoText";
            // 
            // txtViInfoRecommendation
            // 
            resources.ApplyResources(this.txtViInfoRecommendation, "txtViInfoRecommendation");
            this.txtViInfoRecommendation.AutoTranslateText = true;
            this.txtViInfoRecommendation.Name = "txtViInfoRecommendation";
            // 
            // txtViInfoButtonText
            // 
            resources.ApplyResources(this.txtViInfoButtonText, "txtViInfoButtonText");
            this.txtViInfoButtonText.AutoTranslateText = true;
            this.txtViInfoButtonText.Name = "txtViInfoButtonText";
            // 
            // helpButton12
            // 
            resources.ApplyResources(this.helpButton12, "helpButton12");
            this.helpButton12.FlatAppearance.BorderSize = 0;
            this.helpButton12.Name = "helpButton12";
            this.helpButton12.UseVisualStyleBackColor = true;
            // 
            // pbViInfoSign
            // 
            resources.ApplyResources(this.pbViInfoSign, "pbViInfoSign");
            this.pbViInfoSign.Name = "pbViInfoSign";
            this.pbViInfoSign.TabStop = false;
            // 
            // flowLayoutPanel12
            // 
            resources.ApplyResources(this.flowLayoutPanel12, "flowLayoutPanel12");
            this.tableLayoutPanel19.SetColumnSpan(this.flowLayoutPanel12, 3);
            this.flowLayoutPanel12.Controls.Add(this.checkViActive);
            this.flowLayoutPanel12.Controls.Add(this.lblInternId);
            this.flowLayoutPanel12.Controls.Add(this.txtViInternID);
            this.flowLayoutPanel12.Controls.Add(this.helpButton1);
            this.flowLayoutPanel12.Controls.Add(this.labelDisplayName);
            this.flowLayoutPanel12.Controls.Add(this.txtViDisplayName);
            this.flowLayoutPanel12.Controls.Add(this.helpButton2);
            this.flowLayoutPanel12.Name = "flowLayoutPanel12";
            // 
            // checkViActive
            // 
            resources.ApplyResources(this.checkViActive, "checkViActive");
            this.flowLayoutPanel12.SetFlowBreak(this.checkViActive, true);
            this.checkViActive.Name = "checkViActive";
            this.checkViActive.UseVisualStyleBackColor = true;
            // 
            // lblInternId
            // 
            resources.ApplyResources(this.lblInternId, "lblInternId");
            this.lblInternId.Name = "lblInternId";
            // 
            // txtViInternID
            // 
            resources.ApplyResources(this.txtViInternID, "txtViInternID");
            this.txtViInternID.AutoTranslateText = true;
            this.txtViInternID.Name = "txtViInternID";
            this.txtViInternID.Validating += new System.ComponentModel.CancelEventHandler(this.txtViInternID_Validating);
            // 
            // helpButton1
            // 
            resources.ApplyResources(this.helpButton1, "helpButton1");
            this.helpButton1.FlatAppearance.BorderSize = 0;
            this.helpButton1.Name = "helpButton1";
            this.helpButton1.UseVisualStyleBackColor = true;
            // 
            // labelDisplayName
            // 
            resources.ApplyResources(this.labelDisplayName, "labelDisplayName");
            this.labelDisplayName.Name = "labelDisplayName";
            // 
            // txtViDisplayName
            // 
            resources.ApplyResources(this.txtViDisplayName, "txtViDisplayName");
            this.txtViDisplayName.AutoTranslateText = true;
            this.txtViDisplayName.Name = "txtViDisplayName";
            // 
            // helpButton2
            // 
            resources.ApplyResources(this.helpButton2, "helpButton2");
            this.helpButton2.FlatAppearance.BorderSize = 0;
            this.helpButton2.Name = "helpButton2";
            this.helpButton2.UseVisualStyleBackColor = true;
            // 
            // panelGrid
            // 
            this.panelGrid.Controls.Add(this.btnGenerateDefaultVisualInspections);
            this.panelGrid.Controls.Add(this.gridVisualInspections);
            resources.ApplyResources(this.panelGrid, "panelGrid");
            this.panelGrid.Name = "panelGrid";
            // 
            // gridVisualInspections
            // 
            this.gridVisualInspections.AllowUserToAddRows = false;
            this.gridVisualInspections.AllowUserToDeleteRows = false;
            this.gridVisualInspections.AllowUserToResizeColumns = false;
            this.gridVisualInspections.AllowUserToResizeRows = false;
            this.gridVisualInspections.BackgroundColor = System.Drawing.SystemColors.Control;
            this.gridVisualInspections.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridVisualInspections.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            resources.ApplyResources(this.gridVisualInspections, "gridVisualInspections");
            this.gridVisualInspections.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gridVisualInspections.ColumnHeadersVisible = false;
            this.gridVisualInspections.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colVisualInspectionCaption,
            this.colVisualInspectionEnabled,
            this.colViSelect});
            this.gridVisualInspections.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.gridVisualInspections.MultiSelect = false;
            this.gridVisualInspections.Name = "gridVisualInspections";
            this.gridVisualInspections.RowHeadersVisible = false;
            this.gridVisualInspections.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridVisualInspections.RowTemplate.Height = 30;
            this.gridVisualInspections.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridVisualInspections.ShowEditingIcon = false;
            this.gridVisualInspections.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.GridVisualInspections_CellBeginEdit);
            this.gridVisualInspections.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridVisualInspections_CellClick);
            this.gridVisualInspections.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.GridVisualInspections_CellEndEdit);
            this.gridVisualInspections.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridVisualInspections_CellFormatting);
            this.gridVisualInspections.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.gridVisualInspections_CellParsing);
            this.gridVisualInspections.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.gridVisualInspections_CellValidating);
            this.gridVisualInspections.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.gridVisualInspections_DataBindingComplete);
            this.gridVisualInspections.SelectionChanged += new System.EventHandler(this.gridVisualInspections_SelectionChanged);
            this.gridVisualInspections.EnabledChanged += new System.EventHandler(this.gridVisualInspections_EnabledChanged);
            this.gridVisualInspections.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridVisualInspections_KeyDown);
            this.gridVisualInspections.KeyUp += new System.Windows.Forms.KeyEventHandler(this.gridVisualInspections_KeyUp);
            // 
            // colVisualInspectionCaption
            // 
            this.colVisualInspectionCaption.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colVisualInspectionCaption, "colVisualInspectionCaption");
            this.colVisualInspectionCaption.MaxInputLength = 35;
            this.colVisualInspectionCaption.Name = "colVisualInspectionCaption";
            // 
            // colVisualInspectionEnabled
            // 
            this.colVisualInspectionEnabled.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.colVisualInspectionEnabled, "colVisualInspectionEnabled");
            this.colVisualInspectionEnabled.Name = "colVisualInspectionEnabled";
            this.colVisualInspectionEnabled.ReadOnly = true;
            this.colVisualInspectionEnabled.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // colViSelect
            // 
            this.colViSelect.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.colViSelect, "colViSelect");
            this.colViSelect.Image = Tirescan.Gui.Properties.Resources.ArrowRight_16x16;
            this.colViSelect.Name = "colViSelect";
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAddVisualInspection,
            this.btnEditVisualInspection,
            this.btnRemoveVisualInspection,
            this.btnViMoveUp,
            this.btnViMoveDown,
            this.btnResetVisualInspections});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // btnAddVisualInspection
            // 
            this.btnAddVisualInspection.Image = Tirescan.Gui.Properties.Resources.Add_16x16_dark;
            resources.ApplyResources(this.btnAddVisualInspection, "btnAddVisualInspection");
            this.btnAddVisualInspection.Name = "btnAddVisualInspection";
            this.btnAddVisualInspection.Padding = new System.Windows.Forms.Padding(10, 4, 10, 4);
            this.btnAddVisualInspection.Click += new System.EventHandler(this.btnAddVisualInspection_Click);
            // 
            // btnEditVisualInspection
            // 
            this.btnEditVisualInspection.Image = Tirescan.Gui.Properties.Resources.Rename_16x16;
            resources.ApplyResources(this.btnEditVisualInspection, "btnEditVisualInspection");
            this.btnEditVisualInspection.Name = "btnEditVisualInspection";
            this.btnEditVisualInspection.Padding = new System.Windows.Forms.Padding(10, 4, 10, 4);
            this.btnEditVisualInspection.Click += new System.EventHandler(this.btnEditVisualInspection_Click);
            // 
            // btnRemoveVisualInspection
            // 
            this.btnRemoveVisualInspection.Image = Tirescan.Gui.Properties.Resources.Remove_16x16;
            resources.ApplyResources(this.btnRemoveVisualInspection, "btnRemoveVisualInspection");
            this.btnRemoveVisualInspection.Name = "btnRemoveVisualInspection";
            this.btnRemoveVisualInspection.Padding = new System.Windows.Forms.Padding(10, 4, 10, 4);
            this.btnRemoveVisualInspection.Click += new System.EventHandler(this.btnRemoveVisualInspection_Click);
            // 
            // btnViMoveUp
            // 
            this.btnViMoveUp.Image = Tirescan.Gui.Properties.Resources.Up_16x16;
            resources.ApplyResources(this.btnViMoveUp, "btnViMoveUp");
            this.btnViMoveUp.Name = "btnViMoveUp";
            this.btnViMoveUp.Padding = new System.Windows.Forms.Padding(10, 4, 10, 4);
            this.btnViMoveUp.Click += new System.EventHandler(this.btnViMoveUp_Click);
            // 
            // btnViMoveDown
            // 
            this.btnViMoveDown.Image = Tirescan.Gui.Properties.Resources.Down_16x16;
            resources.ApplyResources(this.btnViMoveDown, "btnViMoveDown");
            this.btnViMoveDown.Name = "btnViMoveDown";
            this.btnViMoveDown.Padding = new System.Windows.Forms.Padding(10, 4, 10, 4);
            this.btnViMoveDown.Click += new System.EventHandler(this.btnViMoveDown_Click);
            // 
            // btnResetVisualInspections
            // 
            this.btnResetVisualInspections.Image = Tirescan.Gui.Properties.Resources.Reload_16x16;
            resources.ApplyResources(this.btnResetVisualInspections, "btnResetVisualInspections");
            this.btnResetVisualInspections.Name = "btnResetVisualInspections";
            this.btnResetVisualInspections.Padding = new System.Windows.Forms.Padding(10, 4, 10, 4);
            this.btnResetVisualInspections.Click += new System.EventHandler(this.btnResetVisualInspections_Click);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 15000;
            this.toolTip.InitialDelay = 500;
            this.toolTip.ReshowDelay = 100;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // VisualInspectionsSettingsCtl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.groupSelectedInspection);
            this.Controls.Add(this.panelGrid);
            this.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this, "$this");
            this.Name = "VisualInspectionsSettingsCtl";
            this.groupSelectedInspection.ResumeLayout(false);
            this.tableLayoutPanel19.ResumeLayout(false);
            this.tableLayoutPanel19.PerformLayout();
            this.groupVisualInspectionReplace.ResumeLayout(false);
            this.groupVisualInspectionReplace.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tableLayoutPanel21.ResumeLayout(false);
            this.tableLayoutPanel21.PerformLayout();
            this.flowLayoutPanel10.ResumeLayout(false);
            this.flowLayoutPanel10.PerformLayout();
            this.flowLayoutPanel9.ResumeLayout(false);
            this.flowLayoutPanel9.PerformLayout();
            this.flowLayoutPanel8.ResumeLayout(false);
            this.flowLayoutPanel8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbViReplaceSign)).EndInit();
            this.groupVisualInspectionMarginal.ResumeLayout(false);
            this.groupVisualInspectionMarginal.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel20.ResumeLayout(false);
            this.tableLayoutPanel20.PerformLayout();
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel7.PerformLayout();
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbViMarginalSign)).EndInit();
            this.groupVisualInspectionInfo.ResumeLayout(false);
            this.groupVisualInspectionInfo.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel18.ResumeLayout(false);
            this.tableLayoutPanel18.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbViInfoSign)).EndInit();
            this.flowLayoutPanel12.ResumeLayout(false);
            this.flowLayoutPanel12.PerformLayout();
            this.panelGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridVisualInspections)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindSourceVisualInspections)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindSrcSelectedVisualInspection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
