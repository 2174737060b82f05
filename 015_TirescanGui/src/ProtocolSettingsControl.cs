/*
 * Shows and edits the print protocol settings: which tire fields appear, a customer info text and
 * logo, the default printer, and an ordered list of print-key entries, each with a user alias. In
 * OnLoad, checkboxes and the text box are bound to settings objects and write back on every
 * property change. The entry list lives in an ObservableCollection loaded from the controller in
 * the constructor, and reaches the grid through bindSourcePrintOutEntries. The add, delete and
 * move handlers change that collection, and collection or cell changes set
 * IsProtocolListEntriesChanged, so a host can read ProtocolListEntries and save them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Tirescan.Core;
using Tirescan.Core.Properties;
using Tirescan.Forms;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    public partial class ProtocolSettingsControl : UserControl
    {
        /// <summary>
        /// Set once in the constructor; when true, OnLoad returns before binding any settings or
        /// configuring the grid columns.
        /// </summary>
        private bool isDesignMode;
        /// <summary>
        /// Backing list for the grid. UpdateProtocolListKeys replaces the instance rather than
        /// clearing it, so every handler reads the field fresh instead of keeping its own
        /// reference.
        /// </summary>
        private ObservableCollection<ProtocolListEntry> protocolListEntries = new ObservableCollection<ProtocolListEntry>();
        /// <summary>
        /// Maps each print key to its translated name. It is filled in OnLoad and serves as the
        /// combo column's source, so a row shows the text for its PrintKey.
        /// </summary>
        private Dictionary<EPrintKeys, string> protocolListEntriesTransl = new Dictionary<EPrintKeys, string>();

        /// <summary>
        /// Gets the print out entries
        /// </summary>
        public ProtocolListEntry[] ProtocolListEntries => protocolListEntries.ToArray();

        /// <summary>
        /// Becomes true on any add, remove or move and on any grid cell edit. Replacing the
        /// collection raises no CollectionChanged, so a reload through UpdateProtocolListKeys does
        /// not set it.
        /// </summary>
        public bool IsProtocolListEntriesChanged { get; set; }

        /// <summary>
        /// Indicates whether the General panel containing printer settings should be visible
        /// </summary>
        public bool ShowPrinterSettings
        {
            // Control.Visible reads false while any parent is hidden, so the getter can return
            // false after the setter was given true.
            get { return groupGeneral.Visible; }
            set { groupGeneral.Visible = value; }
        }

        /// <summary>
        /// InitializeComponent must run first, because UpdateProtocolListKeys uses the grid and the
        /// binding source it creates. The flag is cleared last, so the initial fill never counts as
        /// a user change.
        /// </summary>
        public ProtocolSettingsControl()
        {
            InitializeComponent();
            isDesignMode = this.IsDesignMode();
            UpdateProtocolListKeys();
            IsProtocolListEntriesChanged = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // In the designer there are no settings or controller data to bind, so only the
            // designer layout is kept.
            if (isDesignMode)
                return;

            // OnPropertyChanged pushes each click into the settings object immediately instead of
            // waiting for validation. Persisting the settings is left to whoever owns them.
            checkProtocolUseFullPhotoResolution.DataBindings.Add("Checked", Tirescan.Gui.Properties.Settings.Default, "UseFullPhotoResolutionOnProtocol", false, DataSourceUpdateMode.OnPropertyChanged);
            checkShowInfoRatingsOnProtocol.DataBindings.Add("Checked", Print.Default, "ShowInfoRatingsOnProtocol", false, DataSourceUpdateMode.OnPropertyChanged);

            txtCustomerInfo.DataBindings.Add("Text", Print.Default, "CustomerInfo", false, DataSourceUpdateMode.OnPropertyChanged);

            // Shows the logo found at the controller's current path, or an empty box if there is
            // none.
            UpdateProtocolCustomerLogo();

            // generate localized dictionary
            foreach (var printKey in (EPrintKeys[])Enum.GetValues(typeof(EPrintKeys)))
            {
                // Dictionary.Add throws on a key already present, so this fill relies on OnLoad
                // running only once per control.
                protocolListEntriesTransl.Add(printKey, Tirescan.Core.Translator.TranslatePrintKey(printKey));
            }

            // assign data source
            colEntryType.DisplayMember = "Value";
            // Each bound row's PrintKey is matched against the pair's Key, and the pair's Value is
            // displayed. For example, a row whose key is K shows the translated text stored for K.
            colEntryType.ValueMember = "Key";
            colEntryType.DataPropertyName = "PrintKey";
            colEntryType.DataSource = new BindingSource(protocolListEntriesTransl, null);

            // assign user alias
            colUserAlias.DataPropertyName = "AliasName";
            colUserAlias.ValueType = typeof(string);

            // apply data source to grid
            gridPrintoutEntries.AutoGenerateColumns = false;
            // AutoGenerateColumns is turned off before the data source is set, so only the two
            // designer columns appear, not one column per ProtocolListEntry property.
            gridPrintoutEntries.DataSource = bindSourcePrintOutEntries;

            // bind 'add custom infos...' checkbox to use setting
            checkAddCustomInfosToProtocol.DataBindings.Add("Checked", Tirescan.Core.Properties.Settings.Default,
                "AddCustomInfosToProtocol", false, DataSourceUpdateMode.OnPropertyChanged);

            // bind 'remove entries with empty values...' checkbox to use setting
            checkRemoveEntriesWithEmptyValues.DataBindings.Add("Checked", Tirescan.Gui.Properties.Settings.Default,
                "ProtocolRemoveEmptyListElement", false, DataSourceUpdateMode.OnPropertyChanged);

            // Each tire field checkbox toggles whether that field is printed, through its own
            // setting.
            checkProtocolTireManufacturer.DataBindings.Add("Checked", Tirescan.Gui.Properties.Settings.Default, "ProtocolShowTireManufacturer", false, DataSourceUpdateMode.OnPropertyChanged);
            checkProtocolTireModel.DataBindings.Add("Checked", Tirescan.Gui.Properties.Settings.Default, "ProtocolShowTireModel", false, DataSourceUpdateMode.OnPropertyChanged);
            checkProtocolTireSize.DataBindings.Add("Checked", Tirescan.Gui.Properties.Settings.Default, "ProtocolShowTireSize", false, DataSourceUpdateMode.OnPropertyChanged);
            checkProtocolSeason.DataBindings.Add("Checked", Tirescan.Gui.Properties.Settings.Default, "ProtocolShowTireSeasons", false, DataSourceUpdateMode.OnPropertyChanged);
            checkProtocolDot.DataBindings.Add("Checked", Tirescan.Gui.Properties.Settings.Default, "ProtocolShowDot", false, DataSourceUpdateMode.OnPropertyChanged);
            checkProtocolRimDesignation.DataBindings.Add("Checked", Tirescan.Gui.Properties.Settings.Default, "ProtocolShowRimDesignation", false, DataSourceUpdateMode.OnPropertyChanged);
            checkProtocolTireOtherMarks.DataBindings.Add("Checked", Tirescan.Gui.Properties.Settings.Default, "ProtocolShowTireOtherMarks", false, DataSourceUpdateMode.OnPropertyChanged);
            checkProtocolTireComment.DataBindings.Add("Checked", Tirescan.Gui.Properties.Settings.Default, "ProtocolShowTireComments", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Update protocol logo image
        /// </summary>
        public void UpdateProtocolCustomerLogo()
        {
            // new Bitmap(path) keeps the file locked while that bitmap lives. Copying it into a
            // second Bitmap and disposing the first frees the file, so it can later be replaced or
            // deleted. A null, empty or missing path clears the preview. A load error goes to
            // HandleErrors, and the previous image stays.
            try
            {
                if (!string.IsNullOrEmpty(Controller.Instance.PrintoutCustomerLogoPath) && File.Exists(Controller.Instance.PrintoutCustomerLogoPath))
                {
                    using (var bmp = new Bitmap(Controller.Instance.PrintoutCustomerLogoPath))
                    {
                        pbPrintoutCustomerLogo.Image = new Bitmap(bmp);
                    }
                }
                else
                {
                    pbPrintoutCustomerLogo.Image = null;
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex, "Error while opening customer image");
            }
        }

        /// <summary>
        /// Updates the protocol list keys from the DB and updates the GUI with new settings
        /// </summary>
        public void UpdateProtocolListKeys()
        {
            // Handlers are detached before the swap so the old collection stops marking changes.
            // Reattaching them in finally means a repeat call never subscribes twice. If
            // GetPrintoutListKeys throws, the handlers go back onto the unchanged old collection
            // and the exception propagates.
            try
            {
                gridPrintoutEntries.CellValueChanged -= GridPrintoutEntries_CellValueChanged;
                protocolListEntries.CollectionChanged -= ProtocolListEntries_CollectionChanged;
                protocolListEntries = new ObservableCollection<ProtocolListEntry>(Controller.Instance.GetPrintoutListKeys());
            }
            finally
            {
                protocolListEntries.CollectionChanged += ProtocolListEntries_CollectionChanged;
                gridPrintoutEntries.CellValueChanged += GridPrintoutEntries_CellValueChanged;
            }

            // Points the binding source, and through it the grid, at the new collection.
            bindSourcePrintOutEntries.DataSource = protocolListEntries;
        }

        /// <summary>
        /// Covers add, delete and both move handlers. Each move raises this twice, once for Remove
        /// and once for Insert.
        /// </summary>
        private void ProtocolListEntries_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            IsProtocolListEntriesChanged = true;
        }

        #region < Events >

        /// <summary>
        /// The dialog only offers printer selection. On OK, only the chosen printer name is kept,
        /// as the default printer. All other dialog settings are discarded with it.
        /// </summary>
        private void BtnOpenPrintSettings_Click(object sender, EventArgs e)
        {
            try
            {
                using (var printSettings = new PrintDialog())
                {
                    printSettings.AllowSelection = false;
                    printSettings.AllowSomePages = false;
                    printSettings.AllowCurrentPage = false;
                    printSettings.AllowPrintToFile = false;

                    if (printSettings.ShowDialog(this) == DialogResult.OK)
                    {
                        GuiController.SetDefaultPrinter(printSettings.PrinterSettings.PrinterName);
                    }
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        /// <summary>
        /// The chosen path is handed to the controller, and the preview is then reloaded from the
        /// controller's path, not from the dialog result. Unlike the other handlers, only the error
        /// message is passed on.
        /// </summary>
        private void btnPrintoutBrowseCustomerLogo_Click(object sender, EventArgs e)
        {
            try
            {
                using (var fileDialog = new OpenFileDialog())
                {
                    fileDialog.Filter = "Image files(*.jpg, *.jpeg, *.png) | *.jpg; *.jpeg; *.png;";

                    if (fileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        Controller.Instance.SetPrintoutCustomerLogo(fileDialog.FileName);
                        UpdateProtocolCustomerLogo();
                    }
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex.Message);
            }
        }

        private void btnPrintoutDeleteCompanyLogo_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears the logo through the controller. The refresh that follows empties the
                // preview once the controller's path is empty or its file is gone.
                Controller.Instance.SetPrintoutCustomerLogo(null);
                UpdateProtocolCustomerLogo();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void GridUserList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 is the header row, which has no editable cell.
            if (e.RowIndex < 0)
                return;

            // disable editing the itemtype here
            if (e.ColumnIndex == 0)
            {
                gridPrintoutEntries[0, e.RowIndex].ReadOnly = true;
            }
        }

        private void BtnAddPrintoutEntry_Click(object sender, EventArgs e)
        {
            try
            {
                // With a limit of 10, for example, 9 entries open the dialog and 10 show the limit
                // warning with that number.
                if (protocolListEntries.Count < Controller.Instance.PrintoutMaxListEntries)
                {
                    using (var dlg = new PrintoutTableAddDlg())
                    {
                        var entryBlackList = protocolListEntries.Select((entry) => entry.PrintKey);
                        // Removes keys already in the list from the dialog's choices. For example,
                        // entries A and B with choices A, B, C leave only C.
                        dlg.PrintKeyList = dlg.PrintKeyList.Where((printKey) => !entryBlackList.Contains(printKey)).ToArray();

                        dlg.StartPosition = FormStartPosition.CenterParent;
                        if (dlg.ShowDialog(this) == DialogResult.OK && dlg.Entry != null)
                        {
                            // A second duplicate check after the dialog closes. A duplicate is
                            // thrown as an error and reported by the catch below.
                            if (protocolListEntries.Any((entry) => entry.PrintKey == dlg.Entry.PrintKey))
                            {
                                throw new Exception(string.Format(Tirescan.Gui.Properties.ErrorStrings.ENTRY_ALREADY_EXISTS,
                                    Tirescan.Core.Translator.TranslatePrintKey(dlg.Entry.PrintKey)));
                            }

                            protocolListEntries.Add(dlg.Entry);
                            // Makes the grid redraw so the new row appears.
                            bindSourcePrintOutEntries.ResetBindings(false);
                        }
                    }
                }
                else
                {
                    FormMessageHandler.ShowMessageBox(ParentForm,
                        string.Format(Tirescan.Core.Properties.ErrorStrings.PRINTOUT_ENTRY_LIMIT_EXCEEDED, Controller.Instance.PrintoutMaxListEntries),
                        string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void BtnDeletePrintoutEntry_Click(object sender, EventArgs e)
        {
            // MultiSelect is off with full-row selection, so this loop handles at most one row.
            // The binding source's RemoveAt removes that same position from the bound collection.
            if(gridPrintoutEntries.SelectedRows != null)
            {
                foreach(DataGridViewRow row in gridPrintoutEntries.SelectedRows)
                {
                    bindSourcePrintOutEntries.RemoveAt(row.Index);
                }
            }
        }

        private void BtnPrintoutEntryUp_Click(object sender, EventArgs e)
        {
            if(gridPrintoutEntries.SelectedRows != null)
            {
                foreach(DataGridViewRow row in gridPrintoutEntries.SelectedRows)
                {
                    var toIndex = row.Index;
                    // The top row stays put. Otherwise, for example, the entry at index 3 is
                    // removed and reinserted at 2.
                    if(toIndex > 0)
                    {
                        var item = protocolListEntries[toIndex];

                        protocolListEntries.Remove(item);
                        protocolListEntries.Insert(--toIndex, item);
                        bindSourcePrintOutEntries.ResetBindings(false);

                        // Reselects the moved entry at its new index, so repeated clicks keep
                        // moving the same entry.
                        gridPrintoutEntries.Rows[toIndex].Selected = true;
                    }
                }
            }
        }

        private void BtnPrintoutEntryDown_Click(object sender, EventArgs e)
        {
            if(gridPrintoutEntries.SelectedRows != null)
            {
                foreach(DataGridViewRow row in gridPrintoutEntries.SelectedRows)
                {
                    var toIndex = row.Index;
                    // The last row stays put. With 5 entries, index 4 is not moved, while index 2
                    // goes to 3.
                    if(toIndex < protocolListEntries.Count - 1)
                    {
                        var item = protocolListEntries[toIndex];

                        protocolListEntries.Remove(item);
                        protocolListEntries.Insert(++toIndex, item);
                        bindSourcePrintOutEntries.ResetBindings(false);

                        gridPrintoutEntries.Rows[toIndex].Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Editing an alias changes an entry's property without changing the collection, so cell
        /// edits need their own flag update.
        /// </summary>
        private void GridPrintoutEntries_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            IsProtocolListEntriesChanged = true;
        }

        #endregion
    }
}
