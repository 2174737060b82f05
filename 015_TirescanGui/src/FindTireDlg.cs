/*
 * Lets the user pick one tire article from a grid, narrowed by a free-text keyword, per-column
 * text filters, season check boxes, label lists and three-state flag check boxes. Every filter
 * change, whether typed, toggled or cleared, ends in FilterListAsync. That method snapshots the
 * controls into a TireArticleFilters object through ApplyFilters, then asks the grid to refilter
 * when the grid reports that this is required. The grid's FilteringStarted and FilteringEnded
 * events lock and unlock the grid and the accept buttons, and switch the loading and empty-result
 * labels. Typing is debounced by a timer, and the isUpdatingSeasonFilter flag keeps the season
 * boxes exclusive without starting a refilter for each one. The result is read back through
 * SelectedTireArticle and SelectedApply once an accept button, Enter or a row double click
 * confirms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;

namespace Tirescan.Gui
{
    /// <summary>
    /// Derives from DefaultDialogButtonForm, which supplies btnOk, panelBottom and OnOkPressed used
    /// below.
    /// </summary>
    public class FindTireDlg : DefaultDialogButtonForm
    {
        private const string FILTER_SYMBOL = "\uE71C";
        private const string DELETE_SYMBOL = "\uE711";
        private const string CHECK_MARK_SYMBOL = "\uE73E";
        private const string SEASON_SUMMER = "S";
        private const string SEASON_WINTER = "W";
        private const string SEASON_ALL_SEASON = "S+W";

        /// <summary>
        /// Splits the OE-label and additional-label boxes into entries, so a space separates labels
        /// just like a comma or semicolon, and a label typed with an inner space becomes two
        /// entries.
        /// </summary>
        private static readonly char[] OeLabelSeparators = { ',', ';', ' ' };
        /// <summary>
        /// Back color that GridTires_RowPrePaint gives to rows whose article ID equals
        /// AssociatedTire's ArticleId.
        /// </summary>
        private static readonly Color HighlightRowColor = Color.LightGray;

        /// <summary>
        /// Set at the start of OnLoad. FilterCheckBox_CheckStateChanged ignores changes before
        /// that, so the CheckState assignments in InitializeComponent start no filtering.
        /// </summary>
        private bool _isFormLoaded;
        /// <summary>
        /// Raised while code sets the season boxes, so SeasonFilter_CheckedChanged returns at once
        /// instead of clearing siblings again and refiltering once per box.
        /// </summary>
        private bool isUpdatingSeasonFilter;
        /// <summary>
        /// Backing field of AssociatedTire.
        /// </summary>
        private TireMap aed;
        /// <summary>
        /// Backing field of ShowMultipleTireApply; writing it directly skips UpdateAcceptButtons,
        /// so button text and visibility only follow changes made through the property.
        /// </summary>
        public bool _showMultipleTireApply;

        #region UI
        private System.ComponentModel.IContainer components;
        private TireArticleDataGridView gridTires;
        private System.Windows.Forms.Timer timerInputDelay;
        private Button btnAcceptForAll;
        private Button btnAcceptAxlewise;
        private Label lblNoTireFound;
        private DataGridViewTextBoxColumn colId;
        private DataGridViewTextBoxColumn colManufacturer;
        private DataGridViewTextBoxColumn colModel;
        private DataGridViewTextBoxColumn colTireSize;
        private DataGridViewTextBoxColumn colLoadIndex;
        private DataGridViewTextBoxColumn colSpeedIndex;
        private DataGridViewTextBoxColumn colSeason;
        private DataGridViewTextBoxColumn colSearchPattern;
        private DataGridViewButtonColumn dataGridViewButtonColumn1;
        private Panel panelTop;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel panelFilterSeason;
        private CheckBox checkFilterSeasonSummer;
        private CheckBox checkFilterSeasonWinter;
        private CheckBox checkFilterSeasonAllWeather;
        private Label lblFilterOem;
        private Forms.TsTextBox txtFilterOem;
        private Label lblFilterAdditionalLabels;
        private Forms.TsTextBox txtFilterAdditionalLabels;
        private FlowLayoutPanel panelFilterFlags;
        private CheckBox checkFilterRunFlat;
        private CheckBox checkFilterSeal;
        private CheckBox checkFilterStuds;
        private CheckBox checkFilterNoiseCancelling;
        private Forms.TsTextBox txtFilterSpeedIndex;
        private Forms.TsTextBox txtFilterLoadIndex;
        private Forms.TsTextBox txtFilterTireSize;
        private Forms.TsTextBox txtFilterModel;
        private Forms.TsTextBox txtFilterManufacturer;
        private Forms.TsTextBox txtFilterId;
        private Label lblFilterSeason;
        private Label lblFilterSpeedIndex;
        private Label lblFilterLoadIndex;
        private Label lblFilterTireSize;
        private Label lblFilterModel;
        private Label lblFilterManufacturer;
        private Label lblFilterId;
        private TableLayoutPanel tableLayoutPanel2;
        private Label lblKeyword;
        private Forms.TsTextBox txtSearch;
        private Button btnClearFilter;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private ToolTip toolTip1;
        private CheckBox checkDeActivateIDFilter;
        private CheckBox checkDeActivateSpeedIndexFilter;
        private CheckBox checkDeActivateLoadIndexFilter;
        private CheckBox checkDeActivateTireSizeFilter;
        private CheckBox checkDeActivateModelFilter;
        private CheckBox checkDeActivateManufacturerFilter;
        private Label lblInfoListIsLoading;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn13;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn14;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn15;
        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// The function sends a keyboard input event to a specific handle.
        /// </summary>
        /// <param name="hWnd">Handle where keyboard event should be sent.</param>
        /// <param name="uMsg">Type of keyboard event to be sent.</param>
        /// <param name="wParam">The wParam parameter specifies additional message-specific information.</param>
        /// <param name="lParam">The lParam parameter specifies additional message-specific information.</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int uMsg, IntPtr wParam, IntPtr lParam);
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets/sets the list of tires to select from.
        /// </summary>
        public TireArticleCollection TireArticles
        {
            get { return gridTires.TireArticles; }
            set
            {
                // The grid takes the collection first, then ApplyFilterVisibility enables only the
                // flag and label filters the new collection can match.
                gridTires.TireArticles = value;
                ApplyFilterVisibility(value);
            }
        }

        /// <summary>
        /// The selected tire article.
        /// </summary>
        public TireArticle SelectedTireArticle
        {
            get { return gridTires.SelectedTireArticle; }
            set { gridTires.SelectedTireArticle = value; }
        }

        /// <summary>
        /// If not null, the articles matching this map will be displayed highlighted.
        /// </summary>
        public TireMap AssociatedTire
        {
            get { return aed; }
            set
            {
                // Compared by reference, so only a different map object causes a repaint.
                if (ReferenceEquals(aed, value))
                    return;
                aed = value;
                // Invalidate forces a repaint, so RowPrePaint re-evaluates which rows to highlight
                // against the new map.
                gridTires.Invalidate();
            }
        }

        /// <summary>
        /// True, if apply buttons for single or multiple tire use shall be visible.
        /// </summary>
        public bool ShowMultipleTireApply
        {
            get
            {
                return _showMultipleTireApply;
            }
            set
            {
                // An unchanged value leaves the button captions and visibility untouched.
                if (value != _showMultipleTireApply)
                {
                    _showMultipleTireApply = value;
                    UpdateAcceptButtons();
                }
            }
        }

        /// <summary>
        /// The keyword of the search box.
        /// </summary>
        public string SearchKeyword
        {
            get { return txtSearch.Text; }
            set { txtSearch.Text = value; }
        }

        /// <summary>
        /// The manufacturer keyword of the search box.
        /// </summary>
        public string FilterManufacturer
        {
            get { return txtFilterManufacturer.Text; }
            set { txtFilterManufacturer.Text = value; }
        }

        /// <summary>
        /// The tire model keyword of the search box.
        /// </summary>
        public string FilterModel
        {
            get { return txtFilterModel.Text; }
            set { txtFilterModel.Text = value; }
        }

        /// <summary>
        /// The filter value for the tire size of the search box.
        /// </summary>
        public string FilterTireSize
        {
            get { return txtFilterTireSize.Text; }
            set { txtFilterTireSize.Text = value; }
        }

        /// <summary>
        /// The filter value for the load index of the search box.
        /// </summary>
        public string FilterLoadIndex
        {
            get { return txtFilterLoadIndex.Text; }
            set { txtFilterLoadIndex.Text = value; }
        }

        /// <summary>
        /// The filter value for the speed index of the search box.
        /// </summary>
        public string FilterSpeedIndex
        {
            get { return txtFilterSpeedIndex.Text; }
            set { txtFilterSpeedIndex.Text = value; }
        }

        /// <summary>
        /// The filter value for the OE-Labels of the search box.
        /// All entries of the collection must start with the given value to include them.
        /// </summary>
        public string[] FilterOems
        {
            // Gives null when the box is disabled or holds no non-blank entry, otherwise the
            // trimmed labels.
            get { return ConvertTextToArray(txtFilterOem); }
            // Writes the labels joined by comma and space, so {"A","B"} becomes "A, B", which the
            // getter splits back into the same two entries.
            set { txtFilterOem.Text = ConvertArrayToText(value); }
        }

        /// <summary>
        /// The filter value for the additional labels of the search box.
        /// All entries of the collection must start with the given value to include them.
        /// </summary>
        public string[] FilterAdditionalLabels
        {
            get { return ConvertTextToArray(txtFilterAdditionalLabels); }
            set { txtFilterAdditionalLabels.Text = ConvertArrayToText(value); }
        }

        /// <summary>
        /// The filter value for the run flat flag.
        /// If null, no filtering is applied.
        /// Otherwise, the property returns true if the run flat flag must be 1, and false if the flag must be 0.
        /// </summary>
        public bool? FilterRunFlat
        {
            get
            {
                // Checked requires the flag, Unchecked excludes it, and Indeterminate gives null,
                // meaning no flag filter.
                return ToNullableBool(checkFilterRunFlat);
            }
            set { SetCheckState(checkFilterRunFlat, value); }
        }


        /// <summary>
        /// The filter value for the sealed inside flag.
        /// If null, no filtering is applied.
        /// Otherwise, the property returns true if the flag must be 1, and false if the flag must be 0.
        /// </summary>
        public bool? FilterSeal
        {
            get
            {
                return ToNullableBool(checkFilterSeal);
            }
            set { SetCheckState(checkFilterSeal, value); }
        }

        /// <summary>
        /// The filter value for the studs flag.
        /// If null, no filtering is applied.
        /// Otherwise, the property returns true if the flag must be 1, and false if the flag must be 0.
        /// </summary>
        public bool? FilterStuds
        {
            get
            {
                return ToNullableBool(checkFilterStuds);
            }
            set { SetCheckState(checkFilterStuds, value); }
        }

        /// <summary>
        /// The filter value for the noise cancelling flag.
        /// If null, no filtering is applied.
        /// Otherwise, the property returns true if the flag must be 1, and false if the flag must be 0.
        /// </summary>
        public bool? FilterNoiseCancelling
        {
            get
            {
                return ToNullableBool(checkFilterNoiseCancelling);
            }
            set { SetCheckState(checkFilterNoiseCancelling, value); }
        }

        /// <summary>
        /// The filter value for the season field. Season can be "S", "W" or "S+W".
        /// </summary>
        public string FilterSeason
        {
            get
            {
                // Checked in the order Summer, Winter, All, so if more than one box were checked
                // the earliest wins; null means no season filter.
                if (checkFilterSeasonSummer.Checked)
                    return ConvertSeasonToString(ETireSeasons.Summer);
                if (checkFilterSeasonWinter.Checked)
                    return ConvertSeasonToString(ETireSeasons.Winter);
                if (checkFilterSeasonAllWeather.Checked)
                    return ConvertSeasonToString(ETireSeasons.All);
                return null;
            }
            set
            {
                // The guard keeps SeasonFilter_CheckedChanged from reacting, so the setter checks
                // exactly the matching box, or none for null or any other value, and starts no
                // refilter itself. The finally resets the guard even if a setter throws.
                isUpdatingSeasonFilter = true;
                try
                {
                    checkFilterSeasonSummer.Checked = (value == ConvertSeasonToString(ETireSeasons.Summer));
                    checkFilterSeasonWinter.Checked = (value == ConvertSeasonToString(ETireSeasons.Winter));
                    checkFilterSeasonAllWeather.Checked = (value == ConvertSeasonToString(ETireSeasons.All));
                }
                finally
                {
                    isUpdatingSeasonFilter = false;
                }
            }
        }

        /// <summary>
        /// Written only by the all-tires and axle-wise buttons just before OnOkPressed; the plain
        /// OK button leaves it unchanged.
        /// </summary>
        public EApplySelection SelectedApply { get; private set; }

        /// <summary>
        /// Returns true, if any filter is actually active.
        /// </summary>
        public bool IsAnyFilterActive { get { return gridTires.IsAnyFilterActive; } }
        #endregion

        /// <summary>
        /// Maps each deactivate check box to the text box whose filter it switches off; filled with
        /// six pairs in the constructor and looked up by DeActivateFilterButtons_CheckedChanged.
        /// </summary>
        private Dictionary<CheckBox, Forms.TsTextBox> filterControlsAssignment = new();

        #region Gui Setup / Unload
        /// <summary>
        /// Constructor
        /// </summary>
        public FindTireDlg()
        {
            InitializeComponent();
            // The loading label fills the form and starts visible, so the list reads as loading
            // until FilteringEnded hides it.
            lblInfoListIsLoading.TextAlign = ContentAlignment.MiddleCenter;
            lblInfoListIsLoading.AutoSize = false;
            lblInfoListIsLoading.Dock = DockStyle.Fill;
            lblInfoListIsLoading.Visible = true;
            // The 160-pixel minimum is shared by OK and both apply buttons so the three have equal
            // minimum width.
            btnOk.MinimumSize = new Size(160, btnOk.Height);
            btnAcceptForAll.MinimumSize = btnOk.MinimumSize;
            btnAcceptAxlewise.MinimumSize = btnOk.MinimumSize;
            // The apply buttons move into the inherited bottom panel; the child indexes place them
            // at fixed positions in that panel's control order, which sets their layout order.
            panelBottom.Controls.Add(btnAcceptForAll);
            panelBottom.Controls.Add(btnAcceptAxlewise);
            panelBottom.Controls.SetChildIndex(btnAcceptForAll, 4);
            panelBottom.Controls.SetChildIndex(btnAcceptAxlewise, 3);

            filterControlsAssignment.Add(checkDeActivateIDFilter, txtFilterId);
            filterControlsAssignment.Add(checkDeActivateManufacturerFilter, txtFilterManufacturer);
            filterControlsAssignment.Add(checkDeActivateModelFilter, txtFilterModel);
            filterControlsAssignment.Add(checkDeActivateTireSizeFilter, txtFilterTireSize);
            filterControlsAssignment.Add(checkDeActivateLoadIndexFilter, txtFilterLoadIndex);
            filterControlsAssignment.Add(checkDeActivateSpeedIndexFilter, txtFilterSpeedIndex);


            // Each label's Enabled follows its text box's Enabled through binding, so deactivating
            // a filter greys out label and box together.
            lblFilterId.DataBindings.Add("Enabled", txtFilterId, "Enabled", false, DataSourceUpdateMode.OnPropertyChanged);
            lblFilterManufacturer.DataBindings.Add("Enabled", txtFilterManufacturer, "Enabled", false, DataSourceUpdateMode.OnPropertyChanged);
            lblFilterModel.DataBindings.Add("Enabled", txtFilterModel, "Enabled", false, DataSourceUpdateMode.OnPropertyChanged);
            lblFilterTireSize.DataBindings.Add("Enabled", txtFilterTireSize, "Enabled", false, DataSourceUpdateMode.OnPropertyChanged);
            lblFilterLoadIndex.DataBindings.Add("Enabled", txtFilterLoadIndex, "Enabled", false, DataSourceUpdateMode.OnPropertyChanged);
            lblFilterSpeedIndex.DataBindings.Add("Enabled", txtFilterSpeedIndex, "Enabled", false, DataSourceUpdateMode.OnPropertyChanged);
            // GeneralFilter follows txtSearch.Text through binding; the keyword is not part of
            // TireArticleFilters, so this binding is the only way it reaches the grid.
            gridTires.DataBindings.Add("GeneralFilter", txtSearch, "Text", formattingEnabled: false, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Exceptions go to FormMessageHandler because an async void override cannot pass them to a
        /// caller.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _isFormLoaded = true;
            try
            {
                UpdateAcceptButtons();

                // The TextChanged handlers are attached here rather than in the designer, so
                // filter text set through the properties before the dialog loads does not start
                // the debounce timer.
                txtSearch.TextChanged += FilterTextBox_TextChanged;
                txtFilterId.TextChanged += FilterTextBox_TextChanged;
                txtFilterManufacturer.TextChanged += FilterTextBox_TextChanged;
                txtFilterModel.TextChanged += FilterTextBox_TextChanged;
                txtFilterTireSize.TextChanged += FilterTextBox_TextChanged;
                txtFilterLoadIndex.TextChanged += FilterTextBox_TextChanged;
                txtFilterSpeedIndex.TextChanged += FilterTextBox_TextChanged;
                txtFilterOem.TextChanged += FilterTextBox_TextChanged;
                txtFilterAdditionalLabels.TextChanged += FilterTextBox_TextChanged;

                // The article list is reloaded only when the grid reports it stale; the first
                // filter pass waits for OnShown.
                if (gridTires.UpdateListRequired)
                    await gridTires.UpdateListAsync();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }

        }
        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                // The first filter pass runs once the form is visible, using whatever filter
                // values the caller set before showing the dialog.
                await FilterListAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void UpdateAcceptButtons()
        {
            // In multi-tire mode OK is captioned as applying to this tire only, and both apply
            // buttons are shown beside it.
            if (ShowMultipleTireApply)
                btnOk.Text = Gui.Properties.Strings.OnlyThisTire;
            else
                btnOk.Text = Gui.Properties.Strings.Select;
            btnAcceptAxlewise.Visible = btnAcceptForAll.Visible = ShowMultipleTireApply;
        }

        private void ApplyFilterVisibility(TireArticleCollection articles)
        {
            // Each flag box and label filter is enabled only when the collection contains that
            // feature; a null collection enables all of them.
            checkFilterRunFlat.Enabled = articles?.ContainsRunFlat ?? true;
            checkFilterSeal.Enabled = articles?.ContainsSealInside ?? true;
            checkFilterStuds.Enabled = articles?.ContainsStuds ?? true;
            checkFilterNoiseCancelling.Enabled = articles?.ContainsNoiseCancelling ?? true;
            lblFilterOem.Enabled = txtFilterOem.Enabled = articles?.ContainsOeLabels ?? true;
            lblFilterAdditionalLabels.Enabled = txtFilterAdditionalLabels.Enabled = articles?.ContainsAdditionalLabels ?? true;

            // Label text is cleared whenever the collection lacks that label kind, null included,
            // so a disabled label filter keeps no stale text.
            if (articles?.ContainsOeLabels != true)
                txtFilterOem.Text = string.Empty;
            if (articles?.ContainsAdditionalLabels != true)
                txtFilterAdditionalLabels.Text = string.Empty;
        }

        public static string ConvertSeasonToString(ETireSeasons? season)
        {
            return TireArticleDataGridView.ConvertSeasonToString(season);
        }
        #endregion


        #region General Filter Functionality
        /// <summary>
        /// Filter visible tires articles by current filter settings.
        /// </summary>
        private async Task FilterListAsync()
        {
            // Filters are rebuilt first so the grid judges FilterListRequired against the new
            // settings; the grid refilters only when it reports that.
            ApplyFilters();

            if (gridTires.FilterListRequired)
            {
                try
                {
                    await gridTires.FilterListAsync();
                }
                catch (Exception ex)
                {
                    // Grid filtering errors are handled here through GuiController, so the
                    // callers' catch blocks see only failures from ApplyFilters.
                    GuiController.HandleErrors(ex);
                }
            }
        }

        private void ApplyFilters()
        {
            // A new TireArticleFilters object is built on every pass. Disabled text boxes give
            // null through GetFilterText and ConvertTextToArray, while an enabled empty box gives
            // its empty text.
            gridTires.Filters = new TireArticleFilters
            {
                IdFilter = GetFilterText(txtFilterId),
                ManufacturerFilter = GetFilterText(txtFilterManufacturer),
                ModelFilter = GetFilterText(txtFilterModel),
                TireSizeFilter = GetFilterText(txtFilterTireSize),
                LoadIndexFilter = GetFilterText(txtFilterLoadIndex),
                SpeedIndexFilter = GetFilterText(txtFilterSpeedIndex),
                SeasonFilter = FilterSeason,
                OeLabelsFilter = FilterOems,
                AdditionalLabelFilter = FilterAdditionalLabels,
                RunFlatFilter = FilterRunFlat,
                SealInsideFilter = FilterSeal,
                StudsFilter = FilterStuds,
                NoiseCancellingFilter = FilterNoiseCancelling
            };
        }


        /// <summary>
        /// Convert string array to text.
        /// </summary>
        /// <param name="oeLabels"></param>
        /// <returns></returns>
        public static string ConvertArrayToText(IEnumerable<string> oeLabels)
        {
            // A null sequence gives an empty string.
            return string.Join(", ", oeLabels ?? Array.Empty<string>());
        }

        /// <summary>
        /// Convert text box text to string array.
        /// </summary>
        /// <param name="textBox"></param>
        /// <returns></returns>
        public string[] ConvertTextToArray(TextBox textBox)
        {
            // A disabled box, deactivated or without matching articles, gives null, so its labels
            // are ignored whatever text it holds.
            if (!textBox.Enabled)
                return null;

            return ConvertTextToArray(textBox.Text);
        }

        /// <summary>
        /// Convert text to string array.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string[] ConvertTextToArray(string text)
        {
            // Example: " A, ;B  " splits into "A", "B" and several empty pieces; trimming and
            // dropping empties leaves {"A","B"}. Text made only of separators gives null, like
            // empty text.
            if (string.IsNullOrEmpty(text))
                return null;

            var labels = text.Split(OeLabelSeparators).Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
            if (labels.Length == 0)
                return null;
            return labels;
        }


        /// <summary>
        /// Indeterminate, the only remaining state, maps to null.
        /// </summary>
        private static bool? ToNullableBool(CheckBox checkBox)
        {
            return checkBox.CheckState switch
            {
                CheckState.Unchecked => false,
                CheckState.Checked => true,
                _ => null,
            };
        }

        private static void SetCheckState(CheckBox checkBox, bool? value)
        {
            // Reverse of ToNullableBool, so a value set here reads back unchanged.
            checkBox.CheckState = value switch
            {
                true => CheckState.Checked,
                false => CheckState.Unchecked,
                null => CheckState.Indeterminate,
            };
        }

        private static string GetFilterText(TextBox textBox)
        {
            // Null for a disabled box, unlike an enabled empty box, which returns its empty text.
            if (!textBox.Enabled)
                return null;
            return textBox.Text;
        }


        private void FilterTextBox_TextChanged(object sender, EventArgs e)
        {
            // Restarting on each keystroke debounces typing: filtering runs one timer interval
            // (1200 ms in the designer) after the last change, so typing "205" quickly gives one
            // pass, not three.
            timerInputDelay.Stop();
            timerInputDelay.Start();
        }

        private async void SeasonFilter_CheckedChanged(object sender, EventArgs e)
        {
            // Skips changes made by code that holds the guard, including the sibling clearing
            // below.
            if (isUpdatingSeasonFilter)
                return;

            try
            {
                isUpdatingSeasonFilter = true;
                try
                {
                    // Only a box becoming checked clears the other two; unchecking one leaves none
                    // checked, meaning no season filter.
                    if (sender is CheckBox checkedBox && checkedBox.Checked)
                    {
                        foreach (var filterSeasonCheckBox in new[] { checkFilterSeasonSummer, checkFilterSeasonWinter, checkFilterSeasonAllWeather })
                        {
                            if (!ReferenceEquals(filterSeasonCheckBox, checkedBox))
                                filterSeasonCheckBox.Checked = false;
                        }
                    }
                }
                finally
                {
                    isUpdatingSeasonFilter = false;
                }

                // Runs after the guard is dropped, so the pass sees the final state of all three
                // boxes and runs once per user click.
                await FilterListAsync();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void FilterCheckBox_Click(object sender, EventArgs e)
        {
            if (sender is not CheckBox cb)
            {
                return;
            }
            // With AutoCheck off, clicks change nothing by themselves; this cycles Checked,
            // Unchecked, Indeterminate, Checked, and the new state raises CheckStateChanged, which
            // refilters.
            cb.CheckState = cb.CheckState switch
            {
                CheckState.Checked => CheckState.Unchecked,
                CheckState.Unchecked => CheckState.Indeterminate,
                _ => CheckState.Checked,
            };
        }

        private async void FilterCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            // Ignores the initial Indeterminate states set in InitializeComponent.
            if (!_isFormLoaded)
                return;

            try
            {
                await FilterListAsync();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void timerInputDelay_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopping first makes each burst of typing fire once; the next keystroke restarts
                // the timer.
                timerInputDelay.Stop();
                await this.FilterListAsync();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void btnAcceptForAll_Click(object sender, EventArgs e)
        {
            // Set before OnOkPressed so the caller can read the chosen mode after the dialog
            // closes.
            SelectedApply = EApplySelection.AllTires;
            OnOkPressed();
        }

        private void btnAcceptAxlewise_Click(object sender, EventArgs e)
        {
            // Same as the all-tires button, but records the axle-wise mode.
            SelectedApply = EApplySelection.AxleWise;
            OnOkPressed();
        }

        private void gridTires_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == 13) //Enter
            {
                // OK is clicked in code, so Enter in the grid confirms exactly as the OK button
                // does.
                e.Handled = true;
                btnOk.PerformClick();
            }
        }

        /// <summary>
        /// Forwards arrow up/down to tire article list.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Up and Down in the search box are re-sent as the same window message to the grid's
            // handle, so the selection moves while focus stays in the keyword box; returning true
            // stops the form and text box from handling those keys.
            if (txtSearch.Focused && (keyData == Keys.Up || keyData == Keys.Down))
            {
                try
                {
                    SendMessage(gridTires.Handle, msg.Msg, msg.WParam, msg.LParam);
                    return true;
                }
                catch (Exception ex)
                {
                    FormMessageHandler.HandleError(ex);
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void gridTires_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header row, so a header double click does not confirm.
            if (e.RowIndex > -1)
                btnOk.PerformClick();
        }

        /// <summary>
        /// Event if one of the UI fields to write is left directly.
        /// The text contents will be accepted and a new query will be started with the new criteria.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void FilterFields_Leave(object sender, EventArgs e)
        {
            // Filters at once on leaving a field; the debounce timer is not stopped, so a pending
            // tick can start another pass.
            try
            {
                // Perform filtering when user leaves search fields.
                await this.FilterListAsync();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Event handler for the DeActivateFilterButtons checkMarks. Disables filter fields and buttons linked to the button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void DeActivateFilterButtons_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is CheckBox cb &&
                    filterControlsAssignment.TryGetValue(cb, out var control))
                {
                    // A checked deactivate box disables its text box; the label follows through
                    // binding, and GetFilterText then gives null for it.
                    control.Enabled = !cb.Checked;

                    // Only a field that holds text triggers a refilter; toggling an empty field
                    // leaves the list as it is.
                    if (control.Text != string.Empty)
                        await this.FilterListAsync();
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }


        /// <summary>
        /// Clears the filters and later on the list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btnClearFilter_Click(object sender, EventArgs e)
        {
            try
            {
                // Clearing each text box raises TextChanged and restarts the debounce timer; the
                // explicit pass at the end filters without waiting for it.
                txtSearch.Text = string.Empty;
                txtFilterId.Clear();
                txtFilterManufacturer.Clear();
                txtFilterModel.Clear();
                txtFilterTireSize.Clear();
                txtFilterSpeedIndex.Clear();
                txtFilterLoadIndex.Clear();
                txtFilterOem.Clear();
                txtFilterAdditionalLabels.Clear();
                // The guard keeps the season handler from refiltering once per box.
                isUpdatingSeasonFilter = true;
                try
                {
                    checkFilterSeasonSummer.Checked = false;
                    checkFilterSeasonWinter.Checked = false;
                    checkFilterSeasonAllWeather.Checked = false;
                }
                finally
                {
                    isUpdatingSeasonFilter = false;
                }
                // Indeterminate means the flag is ignored; each box whose state actually changes
                // raises CheckStateChanged, which starts its own pass.
                checkFilterRunFlat.CheckState = CheckState.Indeterminate;
                checkFilterSeal.CheckState = CheckState.Indeterminate;
                checkFilterStuds.CheckState = CheckState.Indeterminate;
                checkFilterNoiseCancelling.CheckState = CheckState.Indeterminate;

                await this.FilterListAsync();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }
        #endregion


        #region Article List

        private void gridTires_FilteringStarted(object sender, EventArgs e)
        {
            // The grid's events may arrive off the UI thread, so the handler posts itself to the
            // UI thread with BeginInvoke and returns.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    gridTires_FilteringStarted(sender, e);
                }));
                return;
            }

            // Disabling the grid and accept buttons while filtering keeps the user from confirming
            // a row in a list that is about to change.
            gridTires.Enabled = false;
            lblNoTireFound.Visible = false;
            lblInfoListIsLoading.Visible = true;
            btnOk.Enabled = false;
            btnAcceptAxlewise.Enabled = false;
            btnAcceptForAll.Enabled = false;
        }

        private void gridTires_FilteringEnded(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    gridTires_FilteringEnded(sender, e);
                }));
                return;
            }

            // When passes overlap, only an end event that finds IsFiltering false unlocks the
            // controls; the empty-result label shows when ViewCount is 0.
            if (!gridTires.IsFiltering)
            {
                lblInfoListIsLoading.Visible = false;
                lblNoTireFound.Visible = gridTires.ViewCount == 0;
                gridTires.Enabled = true;
                btnOk.Enabled = true;
                btnAcceptAxlewise.Enabled = true;
                btnAcceptForAll.Enabled = true;
            }
        }


        private bool IsTireArticleAssociated(string articleId)
        {
            // Plain string equality; with no AssociatedTire the ID is compared with null, so only
            // a null article ID matches.
            return articleId == this.AssociatedTire?.ArticleId;
        }
        private bool IsTireArticleAssociated(TireArticle article)
        {
            // A null article is never highlighted.
            if (article is null)
            { return false; }
            return IsTireArticleAssociated(article.ID);
        }

        private void GridTires_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            try
            {
                // The color is written for matching and non-matching rows alike, so a row loses
                // its highlight once AssociatedTire changes to another article.
                var article = gridTires.GetTireArticleFromRow(gridTires.Rows[e.RowIndex]);

                if (IsTireArticleAssociated(article))
                    gridTires.Rows[e.RowIndex].DefaultCellStyle.BackColor = HighlightRowColor;
                else
                    gridTires.Rows[e.RowIndex].DefaultCellStyle.BackColor = gridTires.DefaultCellStyle.BackColor;
            }
            catch (Exception ex)
            {
                // Failures are logged, not shown, and the row keeps whatever color it had.
                LANNELIO.Logger.Log(ex, "RowPrePaint failed", LANNELIO.ELogType.Error);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Disposes the container that owns the debounce timer and the tooltip.
            if (disposing && (components is not null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        #region Component Designer
        /// <summary>
        /// Builds the controls and wires their events. The grid is read-only with full-row
        /// selection and a MinSearchScore of 65. The timer interval is 1200 ms. The four flag boxes
        /// are three-state with AutoCheck off and start Indeterminate. Every filter text box
        /// refilters on Leave. AcceptButton is null, so Enter reaches the focused control instead
        /// of closing the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FindTireDlg));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            gridTires = new TireArticleDataGridView();
            dataGridViewButtonColumn1 = new DataGridViewButtonColumn();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn6 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn7 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn8 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn9 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn10 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn11 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn12 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn13 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn14 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn15 = new DataGridViewTextBoxColumn();
            colId = new DataGridViewTextBoxColumn();
            colManufacturer = new DataGridViewTextBoxColumn();
            colModel = new DataGridViewTextBoxColumn();
            colTireSize = new DataGridViewTextBoxColumn();
            colLoadIndex = new DataGridViewTextBoxColumn();
            colSpeedIndex = new DataGridViewTextBoxColumn();
            colSeason = new DataGridViewTextBoxColumn();
            colSearchPattern = new DataGridViewTextBoxColumn();
            timerInputDelay = new System.Windows.Forms.Timer(components);
            btnAcceptForAll = new Button();
            btnAcceptAxlewise = new Button();
            lblNoTireFound = new Label();
            panelTop = new Panel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            lblFilterOem = new Label();
            txtFilterOem = new Forms.TsTextBox();
            lblFilterAdditionalLabels = new Label();
            txtFilterAdditionalLabels = new Forms.TsTextBox();
            panelFilterFlags = new FlowLayoutPanel();
            checkFilterRunFlat = new CheckBox();
            checkFilterSeal = new CheckBox();
            checkFilterStuds = new CheckBox();
            checkFilterNoiseCancelling = new CheckBox();
            btnClearFilter = new Button();
            tableLayoutPanel1 = new TableLayoutPanel();
            panelFilterSeason = new FlowLayoutPanel();
            checkFilterSeasonSummer = new CheckBox();
            checkFilterSeasonWinter = new CheckBox();
            checkFilterSeasonAllWeather = new CheckBox();
            txtFilterSpeedIndex = new Forms.TsTextBox();
            txtFilterLoadIndex = new Forms.TsTextBox();
            txtFilterTireSize = new Forms.TsTextBox();
            txtFilterModel = new Forms.TsTextBox();
            txtFilterManufacturer = new Forms.TsTextBox();
            lblFilterSeason = new Label();
            lblFilterSpeedIndex = new Label();
            lblFilterLoadIndex = new Label();
            lblFilterTireSize = new Label();
            lblFilterModel = new Label();
            lblFilterManufacturer = new Label();
            lblFilterId = new Label();
            txtFilterId = new Forms.TsTextBox();
            checkDeActivateIDFilter = new CheckBox();
            checkDeActivateManufacturerFilter = new CheckBox();
            checkDeActivateModelFilter = new CheckBox();
            checkDeActivateTireSizeFilter = new CheckBox();
            checkDeActivateLoadIndexFilter = new CheckBox();
            checkDeActivateSpeedIndexFilter = new CheckBox();
            tableLayoutPanel2 = new TableLayoutPanel();
            lblKeyword = new Label();
            txtSearch = new Forms.TsTextBox();
            toolTip1 = new ToolTip(components);
            lblInfoListIsLoading = new Label();
            ((ISupportInitialize)gridTires).BeginInit();
            panelTop.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            panelFilterFlags.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            panelFilterSeason.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // gridTires
            // 
            gridTires.AllowUserToAddRows = false;
            gridTires.AllowUserToDeleteRows = false;
            gridTires.AllowUserToResizeRows = false;
            dataGridViewCellStyle8.WrapMode = DataGridViewTriState.True;
            gridTires.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle8;
            gridTires.BackgroundColor = Color.White;
            gridTires.BorderStyle = BorderStyle.None;
            gridTires.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Segoe UI", 10F);
            dataGridViewCellStyle2.ForeColor = Color.FromArgb(64, 64, 64);
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            gridTires.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(gridTires, "gridTires");
            gridTires.GridColor = Color.Gainsboro;
            gridTires.MinSearchScore = 65;
            gridTires.Name = "gridTires";
            gridTires.ReadOnly = true;
            gridTires.RowTemplate.Height = 30;
            gridTires.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gridTires.ShowCellToolTips = false;
            gridTires.Sort = "";
            gridTires.FilteringStarted += gridTires_FilteringStarted;
            gridTires.FilteringEnded += gridTires_FilteringEnded;
            gridTires.CellDoubleClick += gridTires_CellDoubleClick;
            gridTires.RowPrePaint += GridTires_RowPrePaint;
            gridTires.KeyDown += gridTires_KeyDown;
            // 
            // dataGridViewButtonColumn1
            // 
            dataGridViewButtonColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            dataGridViewButtonColumn1.ReadOnly = true;
            dataGridViewButtonColumn1.Resizable = DataGridViewTriState.False;
            dataGridViewButtonColumn1.Text = "";
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewTextBoxColumn1.DataPropertyName = "ID";
            dataGridViewTextBoxColumn1.FillWeight = 60F;
            resources.ApplyResources(dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.DataPropertyName = "Manufacturer";
            resources.ApplyResources(dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewTextBoxColumn3.DataPropertyName = "Model";
            dataGridViewTextBoxColumn3.FillWeight = 130F;
            resources.ApplyResources(dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewTextBoxColumn4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewTextBoxColumn4.DataPropertyName = "TireSize";
            dataGridViewTextBoxColumn4.FillWeight = 180F;
            resources.ApplyResources(dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewTextBoxColumn5.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewTextBoxColumn5.DataPropertyName = "LoadIndex";
            dataGridViewTextBoxColumn5.FillWeight = 30F;
            resources.ApplyResources(dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn6
            // 
            dataGridViewTextBoxColumn6.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewTextBoxColumn6.DataPropertyName = "SpeedIndex";
            dataGridViewTextBoxColumn6.FillWeight = 30F;
            resources.ApplyResources(dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            dataGridViewTextBoxColumn6.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn7
            // 
            dataGridViewTextBoxColumn7.DataPropertyName = "SearchPatterns";
            resources.ApplyResources(dataGridViewTextBoxColumn7, "dataGridViewTextBoxColumn7");
            dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            dataGridViewTextBoxColumn7.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn8
            // 
            dataGridViewTextBoxColumn8.DataPropertyName = "OeLabels";
            resources.ApplyResources(dataGridViewTextBoxColumn8, "dataGridViewTextBoxColumn8");
            dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            dataGridViewTextBoxColumn8.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn9
            // 
            dataGridViewTextBoxColumn9.DataPropertyName = "RunFlat";
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewTextBoxColumn9.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(dataGridViewTextBoxColumn9, "dataGridViewTextBoxColumn9");
            dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            dataGridViewTextBoxColumn9.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn10
            // 
            dataGridViewTextBoxColumn10.DataPropertyName = "SealInside";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewTextBoxColumn10.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(dataGridViewTextBoxColumn10, "dataGridViewTextBoxColumn10");
            dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            dataGridViewTextBoxColumn10.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn11
            // 
            dataGridViewTextBoxColumn11.DataPropertyName = "Studs";
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewTextBoxColumn11.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(dataGridViewTextBoxColumn11, "dataGridViewTextBoxColumn11");
            dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            dataGridViewTextBoxColumn11.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn12
            // 
            dataGridViewTextBoxColumn12.DataPropertyName = "NoiseCancelling";
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewTextBoxColumn12.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(dataGridViewTextBoxColumn12, "dataGridViewTextBoxColumn12");
            dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            dataGridViewTextBoxColumn12.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn13
            // 
            dataGridViewTextBoxColumn13.DataPropertyName = "AdditionalLabels";
            resources.ApplyResources(dataGridViewTextBoxColumn13, "dataGridViewTextBoxColumn13");
            dataGridViewTextBoxColumn13.Name = "dataGridViewTextBoxColumn13";
            dataGridViewTextBoxColumn13.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn14
            // 
            dataGridViewTextBoxColumn14.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewTextBoxColumn14.DataPropertyName = "Season";
            dataGridViewTextBoxColumn14.FillWeight = 30F;
            resources.ApplyResources(dataGridViewTextBoxColumn14, "dataGridViewTextBoxColumn14");
            dataGridViewTextBoxColumn14.Name = "dataGridViewTextBoxColumn14";
            dataGridViewTextBoxColumn14.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn15
            // 
            dataGridViewTextBoxColumn15.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewTextBoxColumn15.DataPropertyName = "MatchScore";
            dataGridViewCellStyle6.Format = "0'%'";
            dataGridViewTextBoxColumn15.DefaultCellStyle = dataGridViewCellStyle6;
            dataGridViewTextBoxColumn15.FillWeight = 60F;
            resources.ApplyResources(dataGridViewTextBoxColumn15, "dataGridViewTextBoxColumn15");
            dataGridViewTextBoxColumn15.Name = "dataGridViewTextBoxColumn15";
            dataGridViewTextBoxColumn15.ReadOnly = true;
            // 
            // colId
            // 
            colId.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            colId.DataPropertyName = "ID";
            colId.FillWeight = 60F;
            resources.ApplyResources(colId, "colId");
            colId.Name = "colId";
            colId.ReadOnly = true;
            // 
            // colManufacturer
            // 
            colManufacturer.DataPropertyName = "Manufacturer";
            resources.ApplyResources(colManufacturer, "colManufacturer");
            colManufacturer.Name = "colManufacturer";
            colManufacturer.ReadOnly = true;
            // 
            // colModel
            // 
            colModel.DataPropertyName = "Model";
            colModel.FillWeight = 130F;
            resources.ApplyResources(colModel, "colModel");
            colModel.Name = "colModel";
            colModel.ReadOnly = true;
            // 
            // colTireSize
            // 
            colTireSize.DataPropertyName = "TireSize";
            colTireSize.FillWeight = 180F;
            resources.ApplyResources(colTireSize, "colTireSize");
            colTireSize.Name = "colTireSize";
            colTireSize.ReadOnly = true;
            // 
            // colLoadIndex
            // 
            colLoadIndex.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            colLoadIndex.DataPropertyName = "LoadIndex";
            colLoadIndex.FillWeight = 30F;
            resources.ApplyResources(colLoadIndex, "colLoadIndex");
            colLoadIndex.Name = "colLoadIndex";
            colLoadIndex.ReadOnly = true;
            // 
            // colSpeedIndex
            // 
            colSpeedIndex.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            colSpeedIndex.DataPropertyName = "SpeedIndex";
            colSpeedIndex.FillWeight = 30F;
            resources.ApplyResources(colSpeedIndex, "colSpeedIndex");
            colSpeedIndex.Name = "colSpeedIndex";
            colSpeedIndex.ReadOnly = true;
            // 
            // colSeason
            // 
            colSeason.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            colSeason.DataPropertyName = "Season";
            colSeason.FillWeight = 30F;
            resources.ApplyResources(colSeason, "colSeason");
            colSeason.Name = "colSeason";
            colSeason.ReadOnly = true;
            // 
            // colSearchPattern
            // 
            colSearchPattern.DataPropertyName = "SearchPatterns";
            resources.ApplyResources(colSearchPattern, "colSearchPattern");
            colSearchPattern.Name = "colSearchPattern";
            colSearchPattern.ReadOnly = true;
            // 
            // timerInputDelay
            // 
            timerInputDelay.Interval = 1200;
            timerInputDelay.Tick += timerInputDelay_Tick;
            // 
            // btnAcceptForAll
            // 
            resources.ApplyResources(btnAcceptForAll, "btnAcceptForAll");
            btnAcceptForAll.FlatAppearance.BorderColor = Color.Silver;
            btnAcceptForAll.FlatAppearance.MouseDownBackColor = Color.FromArgb(224, 224, 224);
            btnAcceptForAll.FlatAppearance.MouseOverBackColor = Color.Silver;
            btnAcceptForAll.Image = Gui.Properties.Resources.ApplyAllTires_24x24;
            btnAcceptForAll.Name = "btnAcceptForAll";
            btnAcceptForAll.UseVisualStyleBackColor = true;
            btnAcceptForAll.Click += btnAcceptForAll_Click;
            // 
            // btnAcceptAxlewise
            // 
            resources.ApplyResources(btnAcceptAxlewise, "btnAcceptAxlewise");
            btnAcceptAxlewise.FlatAppearance.BorderColor = Color.Silver;
            btnAcceptAxlewise.FlatAppearance.MouseDownBackColor = Color.FromArgb(224, 224, 224);
            btnAcceptAxlewise.FlatAppearance.MouseOverBackColor = Color.Silver;
            btnAcceptAxlewise.Image = Gui.Properties.Resources.ApplyAxle_24x24;
            btnAcceptAxlewise.Name = "btnAcceptAxlewise";
            btnAcceptAxlewise.UseVisualStyleBackColor = true;
            btnAcceptAxlewise.Click += btnAcceptAxlewise_Click;
            // 
            // lblNoTireFound
            // 
            resources.ApplyResources(lblNoTireFound, "lblNoTireFound");
            lblNoTireFound.Name = "lblNoTireFound";
            // 
            // panelTop
            // 
            resources.ApplyResources(panelTop, "panelTop");
            panelTop.Controls.Add(flowLayoutPanel1);
            panelTop.Controls.Add(tableLayoutPanel1);
            panelTop.Controls.Add(tableLayoutPanel2);
            panelTop.Name = "panelTop";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(lblFilterOem);
            flowLayoutPanel1.Controls.Add(txtFilterOem);
            flowLayoutPanel1.Controls.Add(lblFilterAdditionalLabels);
            flowLayoutPanel1.Controls.Add(txtFilterAdditionalLabels);
            flowLayoutPanel1.Controls.Add(panelFilterFlags);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // lblFilterOem
            // 
            resources.ApplyResources(lblFilterOem, "lblFilterOem");
            lblFilterOem.AutoEllipsis = true;
            lblFilterOem.Name = "lblFilterOem";
            // 
            // txtFilterOem
            // 
            resources.ApplyResources(txtFilterOem, "txtFilterOem");
            txtFilterOem.KeepFocusOnEnter = true;
            txtFilterOem.Name = "txtFilterOem";
            txtFilterOem.ValidateOnEnter = true;
            txtFilterOem.Leave += FilterFields_Leave;
            // 
            // lblFilterAdditionalLabels
            // 
            resources.ApplyResources(lblFilterAdditionalLabels, "lblFilterAdditionalLabels");
            lblFilterAdditionalLabels.AutoEllipsis = true;
            lblFilterAdditionalLabels.Name = "lblFilterAdditionalLabels";
            // 
            // txtFilterAdditionalLabels
            // 
            resources.ApplyResources(txtFilterAdditionalLabels, "txtFilterAdditionalLabels");
            txtFilterAdditionalLabels.KeepFocusOnEnter = true;
            txtFilterAdditionalLabels.Name = "txtFilterAdditionalLabels";
            txtFilterAdditionalLabels.ValidateOnEnter = true;
            txtFilterAdditionalLabels.Leave += FilterFields_Leave;
            // 
            // panelFilterFlags
            // 
            resources.ApplyResources(panelFilterFlags, "panelFilterFlags");
            panelFilterFlags.Controls.Add(checkFilterRunFlat);
            panelFilterFlags.Controls.Add(checkFilterSeal);
            panelFilterFlags.Controls.Add(checkFilterStuds);
            panelFilterFlags.Controls.Add(checkFilterNoiseCancelling);
            panelFilterFlags.Name = "panelFilterFlags";
            // 
            // checkFilterRunFlat
            // 
            checkFilterRunFlat.AutoCheck = false;
            resources.ApplyResources(checkFilterRunFlat, "checkFilterRunFlat");
            checkFilterRunFlat.Checked = true;
            checkFilterRunFlat.CheckState = CheckState.Indeterminate;
            checkFilterRunFlat.Name = "checkFilterRunFlat";
            checkFilterRunFlat.ThreeState = true;
            checkFilterRunFlat.UseVisualStyleBackColor = true;
            checkFilterRunFlat.CheckStateChanged += FilterCheckBox_CheckStateChanged;
            checkFilterRunFlat.Click += FilterCheckBox_Click;
            // 
            // checkFilterSeal
            // 
            checkFilterSeal.AutoCheck = false;
            resources.ApplyResources(checkFilterSeal, "checkFilterSeal");
            checkFilterSeal.Checked = true;
            checkFilterSeal.CheckState = CheckState.Indeterminate;
            checkFilterSeal.Name = "checkFilterSeal";
            checkFilterSeal.ThreeState = true;
            checkFilterSeal.UseVisualStyleBackColor = true;
            checkFilterSeal.CheckStateChanged += FilterCheckBox_CheckStateChanged;
            checkFilterSeal.Click += FilterCheckBox_Click;
            // 
            // checkFilterStuds
            // 
            checkFilterStuds.AutoCheck = false;
            resources.ApplyResources(checkFilterStuds, "checkFilterStuds");
            checkFilterStuds.Checked = true;
            checkFilterStuds.CheckState = CheckState.Indeterminate;
            checkFilterStuds.Name = "checkFilterStuds";
            checkFilterStuds.ThreeState = true;
            checkFilterStuds.UseVisualStyleBackColor = true;
            checkFilterStuds.CheckStateChanged += FilterCheckBox_CheckStateChanged;
            checkFilterStuds.Click += FilterCheckBox_Click;
            // 
            // checkFilterNoiseCancelling
            // 
            checkFilterNoiseCancelling.AutoCheck = false;
            resources.ApplyResources(checkFilterNoiseCancelling, "checkFilterNoiseCancelling");
            checkFilterNoiseCancelling.Checked = true;
            checkFilterNoiseCancelling.CheckState = CheckState.Indeterminate;
            checkFilterNoiseCancelling.Name = "checkFilterNoiseCancelling";
            checkFilterNoiseCancelling.ThreeState = true;
            checkFilterNoiseCancelling.UseVisualStyleBackColor = true;
            checkFilterNoiseCancelling.CheckStateChanged += FilterCheckBox_CheckStateChanged;
            checkFilterNoiseCancelling.Click += FilterCheckBox_Click;
            // 
            // btnClearFilter
            // 
            resources.ApplyResources(btnClearFilter, "btnClearFilter");
            btnClearFilter.Image = Gui.Properties.Resources.ClearFilter_16x16_dark;
            btnClearFilter.Name = "btnClearFilter";
            toolTip1.SetToolTip(btnClearFilter, resources.GetString("btnClearFilter.ToolTip"));
            btnClearFilter.UseVisualStyleBackColor = true;
            btnClearFilter.Click += btnClearFilter_Click;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel2.Controls.Add(panelFilterSeason, 4, 0);
            tableLayoutPanel1.Controls.Add(txtFilterSpeedIndex, 10, 1);
            tableLayoutPanel1.Controls.Add(txtFilterLoadIndex, 8, 1);
            tableLayoutPanel1.Controls.Add(txtFilterTireSize, 6, 1);
            tableLayoutPanel1.Controls.Add(txtFilterModel, 4, 1);
            tableLayoutPanel1.Controls.Add(txtFilterManufacturer, 2, 1);
            tableLayoutPanel2.Controls.Add(lblFilterSeason, 3, 0);
            tableLayoutPanel1.Controls.Add(lblFilterSpeedIndex, 10, 0);
            tableLayoutPanel1.SetColumnSpan(lblFilterSpeedIndex, 2);
            tableLayoutPanel1.Controls.Add(lblFilterLoadIndex, 8, 0);
            tableLayoutPanel1.Controls.Add(lblFilterTireSize, 6, 0);
            tableLayoutPanel1.Controls.Add(lblFilterModel, 4, 0);
            tableLayoutPanel1.Controls.Add(lblFilterManufacturer, 2, 0);
            tableLayoutPanel1.Controls.Add(lblFilterId, 0, 0);
            tableLayoutPanel1.Controls.Add(txtFilterId, 0, 1);
            tableLayoutPanel1.Controls.Add(checkDeActivateIDFilter, 1, 1);
            tableLayoutPanel1.Controls.Add(checkDeActivateManufacturerFilter, 3, 1);
            tableLayoutPanel1.Controls.Add(checkDeActivateModelFilter, 5, 1);
            tableLayoutPanel1.Controls.Add(checkDeActivateTireSizeFilter, 7, 1);
            tableLayoutPanel1.Controls.Add(checkDeActivateLoadIndexFilter, 9, 1);
            tableLayoutPanel1.Controls.Add(checkDeActivateSpeedIndexFilter, 11, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelFilterSeason
            // 
            resources.ApplyResources(panelFilterSeason, "panelFilterSeason");
            panelFilterSeason.Controls.Add(checkFilterSeasonSummer);
            panelFilterSeason.Controls.Add(checkFilterSeasonWinter);
            panelFilterSeason.Controls.Add(checkFilterSeasonAllWeather);
            panelFilterSeason.Name = "panelFilterSeason";
            // 
            // checkFilterSeasonSummer
            // 
            resources.ApplyResources(checkFilterSeasonSummer, "checkFilterSeasonSummer");
            checkFilterSeasonSummer.Name = "checkFilterSeasonSummer";
            toolTip1.SetToolTip(checkFilterSeasonSummer, resources.GetString("checkFilterSeasonSummer.ToolTip"));
            checkFilterSeasonSummer.UseVisualStyleBackColor = true;
            checkFilterSeasonSummer.CheckedChanged += SeasonFilter_CheckedChanged;
            // 
            // checkFilterSeasonWinter
            // 
            resources.ApplyResources(checkFilterSeasonWinter, "checkFilterSeasonWinter");
            checkFilterSeasonWinter.Name = "checkFilterSeasonWinter";
            toolTip1.SetToolTip(checkFilterSeasonWinter, resources.GetString("checkFilterSeasonWinter.ToolTip"));
            checkFilterSeasonWinter.UseVisualStyleBackColor = true;
            checkFilterSeasonWinter.CheckedChanged += SeasonFilter_CheckedChanged;
            // 
            // checkFilterSeasonAllWeather
            // 
            resources.ApplyResources(checkFilterSeasonAllWeather, "checkFilterSeasonAllWeather");
            checkFilterSeasonAllWeather.Name = "checkFilterSeasonAllWeather";
            toolTip1.SetToolTip(checkFilterSeasonAllWeather, resources.GetString("checkFilterSeasonAllWeather.ToolTip"));
            checkFilterSeasonAllWeather.UseVisualStyleBackColor = true;
            checkFilterSeasonAllWeather.CheckedChanged += SeasonFilter_CheckedChanged;
            // 
            // txtFilterSpeedIndex
            // 
            resources.ApplyResources(txtFilterSpeedIndex, "txtFilterSpeedIndex");
            txtFilterSpeedIndex.KeepFocusOnEnter = true;
            txtFilterSpeedIndex.Name = "txtFilterSpeedIndex";
            txtFilterSpeedIndex.ValidateOnEnter = true;
            txtFilterSpeedIndex.Leave += FilterFields_Leave;
            // 
            // txtFilterLoadIndex
            // 
            resources.ApplyResources(txtFilterLoadIndex, "txtFilterLoadIndex");
            txtFilterLoadIndex.KeepFocusOnEnter = true;
            txtFilterLoadIndex.Name = "txtFilterLoadIndex";
            txtFilterLoadIndex.ValidateOnEnter = true;
            txtFilterLoadIndex.Leave += FilterFields_Leave;
            // 
            // txtFilterTireSize
            // 
            resources.ApplyResources(txtFilterTireSize, "txtFilterTireSize");
            txtFilterTireSize.KeepFocusOnEnter = true;
            txtFilterTireSize.Name = "txtFilterTireSize";
            txtFilterTireSize.ValidateOnEnter = true;
            txtFilterTireSize.Leave += FilterFields_Leave;
            // 
            // txtFilterModel
            // 
            resources.ApplyResources(txtFilterModel, "txtFilterModel");
            txtFilterModel.KeepFocusOnEnter = true;
            txtFilterModel.Name = "txtFilterModel";
            txtFilterModel.ValidateOnEnter = true;
            txtFilterModel.Leave += FilterFields_Leave;
            // 
            // txtFilterManufacturer
            // 
            resources.ApplyResources(txtFilterManufacturer, "txtFilterManufacturer");
            txtFilterManufacturer.KeepFocusOnEnter = true;
            txtFilterManufacturer.Name = "txtFilterManufacturer";
            txtFilterManufacturer.ValidateOnEnter = true;
            txtFilterManufacturer.Leave += FilterFields_Leave;
            // 
            // lblFilterSeason
            // 
            resources.ApplyResources(lblFilterSeason, "lblFilterSeason");
            lblFilterSeason.Name = "lblFilterSeason";
            // 
            // lblFilterSpeedIndex
            // 
            resources.ApplyResources(lblFilterSpeedIndex, "lblFilterSpeedIndex");
            lblFilterSpeedIndex.AutoEllipsis = true;
            lblFilterSpeedIndex.Name = "lblFilterSpeedIndex";
            // 
            // lblFilterLoadIndex
            // 
            resources.ApplyResources(lblFilterLoadIndex, "lblFilterLoadIndex");
            lblFilterLoadIndex.AutoEllipsis = true;
            lblFilterLoadIndex.Name = "lblFilterLoadIndex";
            // 
            // lblFilterTireSize
            // 
            resources.ApplyResources(lblFilterTireSize, "lblFilterTireSize");
            lblFilterTireSize.AutoEllipsis = true;
            lblFilterTireSize.Name = "lblFilterTireSize";
            // 
            // lblFilterModel
            // 
            resources.ApplyResources(lblFilterModel, "lblFilterModel");
            lblFilterModel.AutoEllipsis = true;
            lblFilterModel.Name = "lblFilterModel";
            // 
            // lblFilterManufacturer
            // 
            resources.ApplyResources(lblFilterManufacturer, "lblFilterManufacturer");
            lblFilterManufacturer.AutoEllipsis = true;
            lblFilterManufacturer.Name = "lblFilterManufacturer";
            // 
            // lblFilterId
            // 
            resources.ApplyResources(lblFilterId, "lblFilterId");
            lblFilterId.AutoEllipsis = true;
            lblFilterId.Name = "lblFilterId";
            // 
            // txtFilterId
            // 
            resources.ApplyResources(txtFilterId, "txtFilterId");
            txtFilterId.KeepFocusOnEnter = true;
            txtFilterId.Name = "txtFilterId";
            txtFilterId.ValidateOnEnter = true;
            txtFilterId.Leave += FilterFields_Leave;
            // 
            // checkDeActivateIDFilter
            // 
            resources.ApplyResources(checkDeActivateIDFilter, "checkDeActivateIDFilter");
            checkDeActivateIDFilter.Image = Gui.Properties.Resources.Deactivate_24x24;
            checkDeActivateIDFilter.Name = "checkDeActivateIDFilter";
            checkDeActivateIDFilter.UseVisualStyleBackColor = true;
            checkDeActivateIDFilter.CheckedChanged += DeActivateFilterButtons_CheckedChanged;
            // 
            // checkDeActivateManufacturerFilter
            // 
            resources.ApplyResources(checkDeActivateManufacturerFilter, "checkDeActivateManufacturerFilter");
            checkDeActivateManufacturerFilter.Image = Gui.Properties.Resources.Deactivate_24x24;
            checkDeActivateManufacturerFilter.Name = "checkDeActivateManufacturerFilter";
            checkDeActivateManufacturerFilter.UseVisualStyleBackColor = true;
            checkDeActivateManufacturerFilter.CheckedChanged += DeActivateFilterButtons_CheckedChanged;
            // 
            // checkDeActivateModelFilter
            // 
            resources.ApplyResources(checkDeActivateModelFilter, "checkDeActivateModelFilter");
            checkDeActivateModelFilter.Image = Gui.Properties.Resources.Deactivate_24x24;
            checkDeActivateModelFilter.Name = "checkDeActivateModelFilter";
            checkDeActivateModelFilter.UseVisualStyleBackColor = true;
            checkDeActivateModelFilter.CheckedChanged += DeActivateFilterButtons_CheckedChanged;
            // 
            // checkDeActivateTireSizeFilter
            // 
            resources.ApplyResources(checkDeActivateTireSizeFilter, "checkDeActivateTireSizeFilter");
            checkDeActivateTireSizeFilter.Image = Gui.Properties.Resources.Deactivate_24x24;
            checkDeActivateTireSizeFilter.Name = "checkDeActivateTireSizeFilter";
            checkDeActivateTireSizeFilter.UseVisualStyleBackColor = true;
            checkDeActivateTireSizeFilter.CheckedChanged += DeActivateFilterButtons_CheckedChanged;
            // 
            // checkDeActivateLoadIndexFilter
            // 
            resources.ApplyResources(checkDeActivateLoadIndexFilter, "checkDeActivateLoadIndexFilter");
            checkDeActivateLoadIndexFilter.Image = Gui.Properties.Resources.Deactivate_24x24;
            checkDeActivateLoadIndexFilter.Name = "checkDeActivateLoadIndexFilter";
            checkDeActivateLoadIndexFilter.UseVisualStyleBackColor = true;
            checkDeActivateLoadIndexFilter.CheckedChanged += DeActivateFilterButtons_CheckedChanged;
            // 
            // checkDeActivateSpeedIndexFilter
            // 
            resources.ApplyResources(checkDeActivateSpeedIndexFilter, "checkDeActivateSpeedIndexFilter");
            checkDeActivateSpeedIndexFilter.Image = Gui.Properties.Resources.Deactivate_24x24;
            checkDeActivateSpeedIndexFilter.Name = "checkDeActivateSpeedIndexFilter";
            checkDeActivateSpeedIndexFilter.UseVisualStyleBackColor = true;
            checkDeActivateSpeedIndexFilter.CheckedChanged += DeActivateFilterButtons_CheckedChanged;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(lblKeyword, 0, 0);
            tableLayoutPanel2.Controls.Add(txtSearch, 1, 0);
            tableLayoutPanel2.Controls.Add(btnClearFilter, 2, 0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // lblKeyword
            // 
            resources.ApplyResources(lblKeyword, "lblKeyword");
            lblKeyword.Name = "lblKeyword";
            // 
            // txtSearch
            // 
            resources.ApplyResources(txtSearch, "txtSearch");
            txtSearch.KeepFocusOnEnter = true;
            txtSearch.Name = "txtSearch";
            txtSearch.ValidateOnEnter = true;
            // 
            // lblInfoListIsLoading
            // 
            resources.ApplyResources(lblInfoListIsLoading, "lblInfoListIsLoading");
            lblInfoListIsLoading.Name = "lblInfoListIsLoading";
            // 
            // FindTireDlg
            // 
            AcceptButton = null;
            AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            Controls.Add(lblNoTireFound);
            Controls.Add(lblInfoListIsLoading);
            Controls.Add(btnAcceptForAll);
            Controls.Add(btnAcceptAxlewise);
            Controls.Add(gridTires);
            Controls.Add(panelTop);
            KeyPreview = true;
            Name = "FindTireDlg";
            Controls.SetChildIndex(panelTop, 0);
            Controls.SetChildIndex(gridTires, 0);
            Controls.SetChildIndex(btnAcceptAxlewise, 0);
            Controls.SetChildIndex(btnAcceptForAll, 0);
            Controls.SetChildIndex(lblInfoListIsLoading, 0);
            Controls.SetChildIndex(lblNoTireFound, 0);
            ((ISupportInitialize)gridTires).EndInit();
            panelTop.ResumeLayout(false);
            panelTop.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            panelFilterFlags.ResumeLayout(false);
            panelFilterFlags.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            panelFilterSeason.ResumeLayout(false);
            panelFilterSeason.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
