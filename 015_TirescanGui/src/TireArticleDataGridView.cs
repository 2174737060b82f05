/*
 * Shows a collection of tire articles in a read-only grid, filters and scores them on a background
 * task, and keeps one selected article in step with the grid's row selection. Setting TireArticles
 * only marks the list stale. The next FilterListAsync call then runs UpdateListAsync, which
 * rebuilds the rows of a DataTable off the UI thread, merges them into the bound table and calls
 * FilterListAsync again. A filter pass reads the rows under lockTable, keeps those that match,
 * writes a score into each, and binds a new DataView as DataSource. A newer filter request cancels
 * the older one through a queue of token sources. Selection flows from the SelectedTireArticle
 * setter into UpdateSelection and back from grid events, with flags that stop the two sides
 * re-entering each other.
 */
using LANNELIO;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui {
    /// <summary>
    /// Each grid row is bound to a DataRowView whose hidden column holds the TireArticle object, so
    /// selection and lookups compare article references instead of parsing cell text.
    /// </summary>
    public class TireArticleDataGridView : DataGridView {
        /// <summary>
        /// Shown in the four flag columns for a stored "True"; UNCHECKED_SIGN is shown for "False"
        /// and for label lists that exist but are empty.
        /// </summary>
        private const string CHECKED_SIGN = "✓";
        private const string UNCHECKED_SIGN = "/";

        /// <summary>
        /// Word separators used by GetTireModelScore and GetOeLabelsScore to split model names and
        /// OE label strings before matching word by word.
        /// </summary>
        private static char[] separators = new[] { ' ', '-', '/', '|', ',' };

        /// <summary>
        /// Data-only column that carries the article object; no grid column binds to it, so it
        /// never shows.
        /// </summary>
        private readonly DataColumn _colArticleObject = new("ArticleObject", typeof(TireArticle));
        /// <summary>
        /// Set in the constructor once the column is in the table; GetTireArticleFromRow treats -1
        /// as "not ready" and returns null.
        /// </summary>
        private int _colIndexArticleObject = -1;

        /// <summary>
        /// Its name matches colScore's DataPropertyName, so the constructor's schema loop does not
        /// add a second score column.
        /// </summary>
        private readonly DataColumn _colScoreData = new("MatchScore", typeof(int));
        private int _colIndexScore = -1;

        /// <summary>
        /// Each filter pass enqueues its own source; the next pass dequeues one source and cancels
        /// it, so a running pass stops once a newer request arrives.
        /// </summary>
        private ConcurrentQueue<CancellationTokenSource> filterCancellationQueue = new ConcurrentQueue<CancellationTokenSource>();
        /// <summary>
        /// Held by UpdateListAsync for the whole rebuild and by the Sort setter, so the sort cannot
        /// change while rows are swapped.
        /// </summary>
        private object lockCompleteListUpdating = new object();
        /// <summary>
        /// Guards the rows of the bound table: the rebuild's Clear/Merge and the filter pass that
        /// reads rows and writes scores both take it.
        /// </summary>
        private object lockTable = new object();
        /// <summary>
        /// Makes the cancel-old/enqueue-new step atomic between concurrent FilterListAsync calls.
        /// </summary>
        private object lockFilter = new object();
        private bool _showId = true;

        private IContainer components;
        private DataGridViewButtonColumn colSelect;
        private DataGridViewTextBoxColumn colId;
        private DataGridViewTextBoxColumn colManufacturer;
        private DataGridViewTextBoxColumn colModel;
        private DataGridViewTextBoxColumn colTireSize;
        private DataGridViewTextBoxColumn colLoadIndex;
        private DataGridViewTextBoxColumn colSpeedIndex;
        private DataGridViewTextBoxColumn colSearchPattern;
        private DataGridViewTextBoxColumn colOriginalEquipmentLabels;
        private DataGridViewTextBoxColumn colRunFlat;
        private DataGridViewTextBoxColumn colSealInside;
        private DataGridViewTextBoxColumn colHasStuds;
        private DataGridViewTextBoxColumn colNoiseCancelling;
        private DataGridViewTextBoxColumn colAdditionalLabels;
        private DataGridViewTextBoxColumn colSeason;
        private DataGridViewTextBoxColumn colScore;

        /// <summary>
        /// visual data grid properties //////////////////////////////////////////////////////////////////////////////////////
        /// </summary>

        [DefaultValue(65)]
        public int MinSearchScore { get; set; } = 65;

        /// <summary>
        /// Read by AutoAdjustColumnWidths, which runs after each filter pass and on resize;
        /// AdjustColumnWidths itself ignores this flag.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoAdjustColumnSizes { get; set; } = true;

        /// <summary>
        /// not changed properties ///////////////////////////////////////////////////////////////////////////////////////////
        /// </summary>

        private System.Data.DataView fullTable;
        /// <summary>
        /// The view currently bound as DataSource; starts as fullTable and is replaced by each
        /// finished filter pass.
        /// </summary>
        private System.Data.DataView displayedTable;
        /// <summary>
        /// Set on every selection change and cleared by OnCellClick, which uses it to tell a click
        /// that changed the selection from a click on the row that was already selected.
        /// </summary>
        private bool selectionChanged;
        /// <summary>
        /// Re-entrancy guard for UpdateSelection, whose own ClearSelection, CurrentCell and
        /// Selected calls raise selection events.
        /// </summary>
        private bool selectionIsUpdating;
        /// <summary>
        /// True while UpdateListAsync swaps rows; OnSelectionChanged and UpdateSelection ignore the
        /// transient selection changes this causes.
        /// </summary>
        private bool _listIsUpdating;

        /// <summary>
        /// Weights for SimilarSearchAlgorithm. Taking the larger OE value (2), the weights add up
        /// to 30+28+21+7+5+2+2+5×1 = 100, so a row matching every criterion scores exactly 100
        /// percent.
        /// </summary>
        private const int SIMILAR_SCORE_MANUFACTURER = 30;
        private const int SIMILAR_SCORE_MODEL = 28;
        private const int SIMILAR_SCORE_TIRE_SIZE = 21;
        private const int SIMILAR_SCORE_LOAD_INDEX = 7;
        private const int SIMILAR_SCORE_SPEED_INDEX = 5;
        private const int SIMILAR_SCORE_SEASON = 2;
        private const int SIMILAR_SCORE_OE_LABELS_CONTAINS = 2;
        private const int SIMILAR_SCORE_OE_LABELS_AVAILABLE = 1;
        private const int SIMILAR_SCORE_RUN_FLAT = 1;
        private const int SIMILAR_SCORE_SEAL_INSIDE = 1;
        private const int SIMILAR_SCORE_STUDS = 1;
        private const int SIMILAR_SCORE_NOISE_CANCELLING = 1;
        private const int SIMILAR_SCORE_ADDITIONAL_LABELS = 1;
        /////////////////////////////////////////////////////////////////

        private TireArticleFilters _filters = TireArticleFilters.Empty;

        /// <summary>
        /// Setting this does not rebuild rows; it only adjusts column visibility and flags
        /// UpdateListRequired, so a later FilterListAsync or UpdateListAsync call must follow for
        /// the grid to show the new list.
        /// </summary>
        [DefaultValue(null)]
        public TireArticleCollection TireArticles {
            get => _tireArticles; set {
                _tireArticles = value;
                ApplyColumnVisibility(value);
                UpdateListRequired = true;
            }
        }
        private TireArticleCollection _tireArticles;

        /// <summary>
        /// Acts only when the reference changes. The order matters: first the grid row is selected,
        /// then it is scrolled into view, then listeners are told, so handlers already see the row
        /// selected.
        /// </summary>
        [DefaultValue(null)]
        public TireArticle SelectedTireArticle {
            get => _selectedTireArticle;
            set {
                if (value != _selectedTireArticle) {
                    _selectedTireArticle = value;
                    UpdateSelection();
                    DisplaySelectedRow();
                    TireArticleSelectionChanged?.Invoke(this, new TireArticleSelectedEventArgs(value));
                }
            }
        }
        private TireArticle _selectedTireArticle;

        /// <summary>
        /// Toggles the ID column directly; there is no rebuild or refilter.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowId {
            get => _showId;
            set {
                if (value != _showId) {
                    _showId = value;
                    colId.Visible = value;
                }
            }
        }

        /// <summary>
        /// The score column is hidden by default and is only meaningful after a filter pass has
        /// written scores.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowScoreColumn {
            get => _showScoreColumn;
            set {
                if (value != _showScoreColumn) {
                    _showScoreColumn = value;
                    colScore.Visible = value;
                }
            }
        }
        private bool _showScoreColumn = false;

        /// <summary>
        /// When shown, the button column becomes the way to change the selection, because
        /// OnSelectionChanged then reverts ordinary row clicks to SelectedTireArticle.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowSelectButton {
            get => _showSelectButton;
            set {
                if (value != _showSelectButton) {
                    _showSelectButton = value;
                    colSelect.Visible = value;
                }
            }
        }
        private bool _showSelectButton = false;

        /// <summary>
        /// Applies to the currently bound view only; the next filter pass binds a new DataView, and
        /// that view is sorted by score if a filter is active, so this sort lasts until then.
        /// </summary>
        [DefaultValue("")]
        public string Sort {
            get => displayedTable.Sort;
            set {
                if (value != displayedTable.Sort) {
                    lock (lockCompleteListUpdating) {
                        displayedTable.Sort = value;
                    }
                }
            }
        }
        /// <summary>
        /// Lets a click on the already-selected row clear the selection; see OnCellClick.
        /// </summary>
        [DefaultValue(false)]
        public bool AllowUnselectByClick { get; set; } = false;

        [DefaultValue(DataGridViewAutoSizeColumnsMode.None)]
        public new DataGridViewAutoSizeColumnsMode AutoSizeColumnsMode { get => base.AutoSizeColumnsMode; set => base.AutoSizeColumnsMode = value; }

        /// <summary>
        /// Counts rows in the displayed view, so after filtering it is the number of matches, not
        /// the size of TireArticles.
        /// </summary>
        public int ViewCount => displayedTable.Count;


        /// <summary>
        /// Writes are ignored; the constructor forces base.MultiSelect to false, because selection
        /// handling assumes at most one selected row.
        /// </summary>
        [DefaultValue(false)]
        public new bool MultiSelect { get => base.MultiSelect; set { /* can not be changed */ } }

        /// <summary>
        /// Writes are ignored; columns come from InitializeComponent and AutoGenerateColumns is
        /// forced off by the constructor.
        /// </summary>
        [DefaultValue(false)]
        public new bool AutoGenerateColumns { get => base.AutoGenerateColumns; set { /* can not be changed */ } }

        /// <summary>
        /// Hidden from serialization, so the designer does not write the columns that
        /// InitializeComponent already creates.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new DataGridViewColumnCollection Columns => base.Columns;

        /// <summary>
        /// True when the general filter has any non-whitespace text, otherwise whatever
        /// Filters.HasAnyFilter reports. FilterListAsync uses it to decide whether to sort by
        /// score.
        /// </summary>
        public bool IsAnyFilterActive => string.IsNullOrWhiteSpace(GeneralFilter) ? Filters.HasAnyFilter : true;

        /// <summary>
        /// Set when GeneralFilter or Filters change and when a filter pass is cancelled or fails;
        /// cleared when FilterListAsync starts. Nothing here acts on it; it only reports that
        /// another filter pass is due.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool FilterListRequired { get; protected set; } = false;

        /// <summary>
        /// Set by the TireArticles setter and after a failed rebuild; FilterListAsync checks it
        /// first and turns into a rebuild when it is set.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UpdateListRequired { get; private set; } = false;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsFiltering { get; protected set; } = false;

        /// <summary>
        /// Read once per filter pass, before the background work starts: true scores rows by
        /// similarity against MinSearchScore, false keeps only exact matches with score 100.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowSimilarResults { get; set; } = false;

        /// <summary>
        /// Space-separated keywords; a change only flags FilterListRequired and does not filter by
        /// itself.
        /// </summary>
        [DefaultValue(null)]
        public string GeneralFilter {
            get => _generalFilter;
            set {
                if (value != _generalFilter) {
                    _generalFilter = value;
                    FilterListRequired = true;
                }
            }
        }
        private string _generalFilter;

        /// <summary>
        /// Equality decides whether FilterListRequired is raised, so assigning an equal filter
        /// object triggers nothing.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TireArticleFilters Filters {
            get => _filters;
            [param: AllowNull]
            set {
                if (!_filters.Equals(value)) {
                    _filters = value;
                    FilterListRequired = true;
                }
            }
        }

        /// <summary>
        /// A view over a separate copy of the empty schema. UpdateListAsync refills only
        /// fullTable's table, so this view stays empty; it is bound whenever a pass finds no rows.
        /// </summary>
        private DataView EmptyTable { get; init; }

        /// <summary>
        /// Read-only access to the designer's columns; OnCellFormatting uses several of them to
        /// find the flag and label columns by index.
        /// </summary>
        public DataGridViewTextBoxColumn ColumnId => colId;
        public DataGridViewTextBoxColumn ColumnManufacturer => colManufacturer;
        public DataGridViewTextBoxColumn ColumnModel => colModel;
        public DataGridViewTextBoxColumn ColumnTireSize => colTireSize;
        public DataGridViewTextBoxColumn ColumnSpeedIndex => colSpeedIndex;
        public DataGridViewTextBoxColumn ColumnLoadIndex => colLoadIndex;
        public DataGridViewTextBoxColumn ColumnSeason => colSeason;
        public DataGridViewTextBoxColumn ColumnOeLabels => colOriginalEquipmentLabels;
        public DataGridViewTextBoxColumn ColumnRunFlat => colRunFlat;
        public DataGridViewTextBoxColumn ColumnSealInside => colSealInside;
        public DataGridViewTextBoxColumn ColumnStuds => colHasStuds;
        public DataGridViewTextBoxColumn ColumnNoiseCancelling => colNoiseCancelling;
        public DataGridViewTextBoxColumn ColumnAdditionalLabels => colAdditionalLabels;
        public DataGridViewTextBoxColumn ColumnScore => colScore;
        public DataGridViewTextBoxColumn ColumnSearchPattern => colSearchPattern;

        /// <summary>
        /// events ////////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// </summary>
        public event TireArticleSelectedEventHandler TireArticleSelectionChanged;
        /// <summary>
        /// Every exit of FilterListAsync raises FilteringEnded from its finally block, including
        /// the early returns for a cancelled pass and for the rebuild path.
        /// </summary>
        public event EventHandler FilteringStarted;
        public event EventHandler FilteringEnded;
        /// <summary>
        /// FilteredTableChanging handlers may replace the view through the event args before it is
        /// bound; a null replacement binds EmptyTable.
        /// </summary>
        public event FilteredTableChangingEventHandler FilteredTableChanging;
        public event FilteredTableChangingEventHandler FilteredTableChanged;

        //######################################################################################################################
        public TireArticleDataGridView() {
            // Must run first: every column field used below is created there.
            InitializeComponent();

            // Goes to the base properties, because this class's MultiSelect and
            // AutoGenerateColumns setters discard writes.
            base.AutoGenerateColumns = false;
            base.MultiSelect = false;

            // Lets long label and model text wrap in both normal and alternating rows, not be
            // clipped.
            base.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            base.AlternatingRowsDefaultCellStyle.WrapMode = DataGridViewTriState.True;

            // These property names also become the DataTable column names in the schema loop
            // below, and UpdateListAsync fills rows by the same literal names, so renaming one
            // side breaks the other.
            colId.DataPropertyName = nameof(TireArticle.ID);

            colManufacturer.DataPropertyName = nameof(TireArticle.Manufacturer);
            colModel.DataPropertyName = nameof(TireArticle.Model);
            colTireSize.DataPropertyName = nameof(TireArticle.TireSize);
            // Season is bound by a literal name because its cells hold the translated short text
            // from ConvertSeasonToString, not the enum value.
            colSeason.DataPropertyName = "Season";
            colLoadIndex.DataPropertyName = nameof(TireArticle.LoadIndex);
            colSpeedIndex.DataPropertyName = nameof(TireArticle.SpeedIndex);
            colOriginalEquipmentLabels.DataPropertyName = nameof(TireArticle.OeLabels);
            colRunFlat.DataPropertyName = nameof(TireArticle.RunFlat);
            colSealInside.DataPropertyName = nameof(TireArticle.SealInside);
            colHasStuds.DataPropertyName = nameof(TireArticle.HasStuds);
            colNoiseCancelling.DataPropertyName = nameof(TireArticle.NoiseCancelling);
            colAdditionalLabels.DataPropertyName = nameof(TireArticle.AdditionalLabels);
            colSearchPattern.DataPropertyName = nameof(TireArticle.SearchPatterns);

            colScore.DataPropertyName = "MatchScore";
            // The quoted percent sign is a literal, so a stored score of 87 shows as "87%" and is
            // not multiplied by 100.
            colScore.DefaultCellStyle.Format = "0'%'";

            (colRunFlat.HeaderCell).Style = new DataGridViewCellStyle {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            };
            (colSealInside.HeaderCell).Style = new DataGridViewCellStyle {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            };
            (colHasStuds.HeaderCell).Style = new DataGridViewCellStyle {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            };
            (colNoiseCancelling.HeaderCell).Style = new DataGridViewCellStyle {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            };

            // Select, search-pattern and score columns start hidden; their public Show* properties
            // or ApplyColumnVisibility decide later.
            colSelect.Visible = false;
            colSearchPattern.Visible = false;
            colScore.Visible = false;

            // The schema is the object and score columns first, then one column per distinct grid
            // DataPropertyName. Columns added by name alone are string columns, so booleans stored
            // later are held as "True"/"False" text.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(_colArticleObject);
            dataTable.Columns.Add(_colScoreData);
            foreach (DataGridViewColumn column in Columns) {
                if (!dataTable.Columns.Contains(column.DataPropertyName)) {
                    dataTable.Columns.Add(column.DataPropertyName);
                }
            }

            // Indices are cached for the hot loops in UpdateListAsync and GetTireArticleFromRow.
            _colIndexArticleObject = dataTable.Columns.IndexOf(_colArticleObject);
            _colIndexScore = dataTable.Columns.IndexOf(_colScoreData);

            // Copy gives EmptyTable its own table, separate from the one fullTable wraps.
            EmptyTable = new(dataTable.Copy());
            fullTable = new(dataTable);
            displayedTable = fullTable;
        }


        //######################################################################################################################
        public async Task UpdateListAsync() {
            // The grid stays disabled for the whole rebuild and the refilter after it; the catch
            // re-enables it if the rebuild throws.
            Enabled = false;
            var list = TireArticles;
            var table = fullTable?.Table;
            // Cleared before the rebuild so the FilterListAsync call at the end does not branch
            // back into another rebuild.
            UpdateListRequired = false;

            // With no list or no table the rebuild is skipped, but the filter pass below still
            // runs and rebinds the current table.
            if (list != null && table != null) {
                // Monitor is used instead of a lock statement because the body awaits, which a
                // lock block cannot contain; the finally releases it only if the current thread
                // still holds it.
                System.Threading.Monitor.Enter(lockCompleteListUpdating);
                {
                    try {
                        _listIsUpdating = true;
                        SuspendLayout();
                        // Clone copies only the schema, so rows can be built on a worker thread
                        // without touching the bound table.
                        var rebuilt = table.Clone();
                        await Task.Run(() => {
                            Thread.CurrentThread.SetNameIfEmpty("Update Tire Article List");
                            lock (lockTable) {
                                // The rows are built in a detached copy; clearing and refilling the
                                // bound table happen on the UI thread under lockTable, the same lock
                                // the filter pass takes before it reads these rows.
                                foreach (var article in list) {
                                    var dataRow = rebuilt.NewRow();
                                    // Each fresh row starts with score 0; a filter pass overwrites
                                    // it for rows it keeps.
                                    dataRow[_colIndexArticleObject] = article;
                                    dataRow[_colIndexScore] = 0;
                                    dataRow["ID"] = article.ID;
                                    dataRow["Manufacturer"] = article.Manufacturer;
                                    dataRow["Model"] = article.Model;
                                    dataRow["TireSize"] = article.TireSize;
                                    dataRow["LoadIndex"] = article.LoadIndex;
                                    dataRow["SpeedIndex"] = article.SpeedIndex;
                                    dataRow["Season"] = ConvertSeasonToString(article.Season);
                                    // Label lists are joined with ", " for display; an empty list
                                    // gives "", which OnCellFormatting shows as UNCHECKED_SIGN,
                                    // while a null list leaves the cell empty.
                                    if (article.OeLabels != null) {
                                        dataRow["OeLabels"] = string.Join(", ", article.OeLabels);
                                    }
                                    // Null is stored when the article's nullable flag is unset,
                                    // otherwise a bool that the string column holds as "True" or
                                    // "False". OnCellFormatting and the bool? CompareCellValue
                                    // overload both rely on this text.
                                    dataRow["RunFlat"] = article.RunFlat == null ? null : article.HasRunFlat;
                                    dataRow["SealInside"] = article.SealInside == null ? null : article.HasSealInside;
                                    dataRow["HasStuds"] = article.HasStuds == null ? null : article.HasStuds;
                                    dataRow["NoiseCancelling"] = article.NoiseCancelling == null ? null : article.HasNoiseCancelling;
                                    if (article.AdditionalLabels != null) {
                                        dataRow["AdditionalLabels"] = string.Join(", ", article.AdditionalLabels);
                                    }
                                    if (article.SearchPatterns != null) {
                                        // Search patterns are joined with a bare comma; they are
                                        // only searched, never shown, since their column is always
                                        // hidden.
                                        dataRow["SearchPatterns"] = string.Join(',', article.SearchPatterns);
                                    }

                                    rebuilt.Rows.Add(dataRow);
                                }
                            }
                        });
                        // The swap runs back on the caller's thread under lockTable, so a filter
                        // pass never reads a half-cleared table. Merge appends the rebuilt rows
                        // into the bound table instead of replacing the table object.
                        lock (lockTable) {
                            table.Clear();
                            table.Merge(rebuilt);
                        }
                    } catch {
                        // Restores the stale flag so the next FilterListAsync retries the rebuild,
                        // then rethrows to the caller.
                        UpdateListRequired = true;
                        Enabled = true;
                        throw;
                    } finally {
                        _listIsUpdating = false;
                        if (System.Threading.Monitor.IsEntered(lockCompleteListUpdating)) {
                            System.Threading.Monitor.Exit(lockCompleteListUpdating);
                        }
                        // Layout resumes on both success and failure; the rebuilt rows become
                        // visible only after the filter pass below rebinds DataSource.
                        ResumeLayout(true);
                    }
                }
            }

            // Always refilters, which binds a fresh view and restores scores and sort for the new
            // rows.
            await FilterListAsync();
            Enabled = true;
        }

        /// <summary>
        /// A null collection shows every data column. The search-pattern column is hidden in every
        /// case, because it exists only to be searched.
        /// </summary>
        private void ApplyColumnVisibility(TireArticleCollection articles) {
            colManufacturer.Visible = articles?.ContainsManufacturer ?? true;
            colModel.Visible = articles?.ContainsModel ?? true;
            colSeason.Visible = articles?.ContainsSeason ?? true;
            colTireSize.Visible = articles?.ContainsTireSize ?? true;
            colLoadIndex.Visible = articles?.ContainsLoadIndex ?? true;
            colSpeedIndex.Visible = articles?.ContainsSpeedIndex ?? true;
            colSearchPattern.Visible = false;
            colOriginalEquipmentLabels.Visible = articles?.ContainsOeLabels ?? true;
            colRunFlat.Visible = articles?.ContainsRunFlat ?? true;
            colSealInside.Visible = articles?.ContainsSealInside ?? true;
            colHasStuds.Visible = articles?.ContainsStuds ?? true;
            colNoiseCancelling.Visible = articles?.ContainsNoiseCancelling ?? true;
            colAdditionalLabels.Visible = articles?.ContainsAdditionalLabels ?? true;
        }

        /// <summary>
        /// Only called after a filter pass and on resize, and only when AutoAdjustColumnSizes is
        /// set.
        /// </summary>
        private void AutoAdjustColumnWidths() {
            if (AutoAdjustColumnSizes) {
                AdjustColumnWidths();
            }
        }

        /// <summary>
        /// Lets the grid measure widths with fill and displayed-cells modes, then freezes each
        /// measured width by switching the column to NotSet and writing the width back. The grid
        /// then stops re-sizing on every data change, and columns can be resized by hand.
        /// </summary>
        public void AdjustColumnWidths() {
            //take column width auto sizing away:
            SuspendLayout();

            colId.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            colManufacturer.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colModel.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colTireSize.MinimumWidth = 170;
            colTireSize.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colOriginalEquipmentLabels.MinimumWidth = 150;
            colOriginalEquipmentLabels.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            colRunFlat.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            colSealInside.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            colHasStuds.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            colNoiseCancelling.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            colAdditionalLabels.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;

            foreach (DataGridViewColumn column in Columns) {
                var width = column.Width;
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
                column.Width = width;
            }

            // The 150 minimum only applies while measuring; lowering it afterwards keeps the
            // frozen width but allows the column to be made narrower later.
            colOriginalEquipmentLabels.MinimumWidth = 2;

            ResumeLayout(true);
        }

        /// <summary>
        /// Highest score first; equal scores fall back to manufacturer, then model, both ascending.
        /// </summary>
        private void SortDataViewByScore(DataView dataView) {
            if (dataView is not null) {
                dataView.Sort = "[MatchScore] DESC, [Manufacturer] ASC, [Model] ASC";
            }
        }

        /// <summary>
        /// A null season stays null, so the cell holds no value and formats with the empty-cell
        /// background.
        /// </summary>
        public static string ConvertSeasonToString(ETireSeasons? season) {
            if (season == null) return null;
            return Tirescan.Data.Translator.TranslateSeasonShort((ETireSeasons)season);
        }

        /// <summary>
        /// Marshals itself onto the UI thread and awaits the Task returned through Invoke, because
        /// it reads grid state and sets DataSource.
        /// </summary>
        public async Task FilterListAsync() {
            if (InvokeRequired) {
                await (Task)Invoke(new Func<Task>(FilterListAsync));
                return;
            }

            try {
                // If a rebuild is pending it runs instead and returns, since UpdateListAsync ends
                // by calling this method again with the stale flag cleared.
                FilterListRequired = false;
                if (UpdateListRequired) {
                    await UpdateListAsync();
                    return;
                }
                FilteringStarted?.Invoke(this, EventArgs.Empty);

                CancellationTokenSource cancellation;
                // Only one older source is dequeued and cancelled per request. For requests A then
                // B, B cancels A and leaves only B queued; a finished source stays queued until
                // the next request cancels it harmlessly.
                lock (lockFilter) {//establish current filter request
                    cancellation = new CancellationTokenSource();
                    //try to canel running filter operations:
                    if (!filterCancellationQueue.IsEmpty && filterCancellationQueue.TryDequeue(out var oldCancellation)) {
                        oldCancellation?.Cancel();
                    }
                    filterCancellationQueue.Enqueue(cancellation);
                }

                string[] generalFilterKeywords = null;
                // Splits on single spaces and drops empty pieces, so "  michelin  205 " becomes
                // ["michelin", "205"]; all-space input leaves the keywords null.
                if (!string.IsNullOrWhiteSpace(GeneralFilter)) {
                    var splittedGenerelFilter = GeneralFilter.Split(' ').ToList();
                    foreach (var keyword in splittedGenerelFilter.ToArray()) {
                        if (string.IsNullOrWhiteSpace(keyword)) {
                            splittedGenerelFilter.Remove(keyword);
                        }
                    }

                    generalFilterKeywords = splittedGenerelFilter.ToArray();
                    if (generalFilterKeywords.Length == 0) {
                        generalFilterKeywords = null;
                    }
                }

                // Snapshot taken on the UI thread, so a filter change during the background work
                // affects only the next pass.
                var filters = Filters;

                DataView filteredTable = null;
                // A fresh view over the full table. With no filter it is bound as it stands, in
                // table order, with whatever scores earlier passes left in the rows.
                lock (lockTable) {
                    filteredTable = new DataView(fullTable.Table);
                }

                //Check if any filter is set:
                if (generalFilterKeywords is not null || filters.HasAnyFilter) {
                    // An empty table skips scoring; the empty full view is then bound as it is.
                    if (filteredTable.Table is not null && filteredTable.Count > 0) {
                        bool showSimilarResults = ShowSimilarResults;
                        //apply similar algorithm:
                        await Task.Run(() => {
                            try {
                                // Column indices are resolved from the table once per pass, not
                                // per row.
                                var columns = new TireTableColumns(filteredTable.Table);

                                Stopwatch stopwatch = Stopwatch.StartNew();
                                lock (lockTable) {
                                    // The threshold applies only when structured filters are set;
                                    // with keywords alone every keyword-matching row is kept.
                                    var minScore = filters.HasAnyFilter ? MinSearchScore : 0;

                                    List<DataRow> filteredRows = new();
                                    // These are the live rows of the bound table, and the score is
                                    // written into them; that is why the whole loop runs under
                                    // lockTable.
                                    foreach (var row in filteredTable.Table.AsEnumerable()) {
                                        // Checked once per row, so a newer request stops this loop
                                        // within one row; the catch below swallows the resulting
                                        // cancellation exception.
                                        cancellation.Token.ThrowIfCancellationRequested();

                                        //first filter the roll based on thre general filter keywords:
                                        if (generalFilterKeywords is null || GerneralSearchAlgorithm(row, generalFilterKeywords, columns, "[ |/|R|ZR]")) {
                                            double score;//estimate the score
                                            if (showSimilarResults) {
                                                score = SimilarSearchAlgorithm(row, filters, columns, "[ |/|R|ZR]");
                                                if (score < minScore) {
                                                    continue;
                                                }
                                            } else {
                                                if (!ExactSearchAlgorithm(row, filters, columns, "[ |/|R|ZR]")) {
                                                    continue;
                                                }
                                                // In exact mode every surviving row gets 100, so
                                                // sorting by score leaves manufacturer and model as
                                                // the real order.
                                                score = 100;
                                            }
                                            row[columns.ColumnScoreIndex] = score;

                                            filteredRows.Add(row);
                                        }
                                    }

                                    if (filteredRows.Count > 0) {
                                        // CopyToDataTable builds a new table from the kept rows,
                                        // so the bound view is detached from fullTable and later
                                        // rebuilds do not change it.
                                        filteredTable = new DataView(filteredRows.CopyToDataTable());
                                    } else {
                                        filteredTable = EmptyTable;
                                    }
                                }
                                stopwatch.Stop();
                            } catch (Exception ex) when (ex.IsOperationCanceledException()) { }
                        });
                        // A cancelled pass leaves the displayed view untouched and sets
                        // FilterListRequired so the newer request's result is the one that stands.
                        if (cancellation.IsCancellationRequested) {
                            FilterListRequired = cancellation.IsCancellationRequested;
                            return;
                        }
                    }
                }

                if (filteredTable is null) {
                    filteredTable = EmptyTable;
                }

                // Score order is applied only when a keyword or filter is active; otherwise the
                // table order is kept.
                if (IsAnyFilterActive) {
                    SortDataViewByScore(filteredTable);
                }
                var e1 = new DataViewEventArgs(filteredTable);
                FilteredTableChanging?.Invoke(this, e1);
                // A handler that swapped the view wins; null is turned into EmptyTable so
                // DataSource is never null here.
                if (e1.DataView != filteredTable) {
                    filteredTable = e1.DataView ?? EmptyTable;
                }
                displayedTable = filteredTable;
                // Rebinding triggers OnDataBindingComplete, which re-selects SelectedTireArticle
                // in the new rows or clears it if the article was filtered out.
                DataSource = filteredTable;
                FilteredTableChanged?.Invoke(this, new(filteredTable));

                AutoAdjustColumnWidths();
            } catch (Exception ex) {
                // Errors are logged, not thrown, and the pass is marked as needing a retry;
                // FilteringEnded still fires from the finally.
                FilterListRequired = true;
                Logger.Log(ex, "Error filtering tire article list.");
            } finally {
                FilteringEnded?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A row passes when every keyword matches at least one column: AND across keywords, OR
        /// across columns, stopping at the first keyword that misses. For "michelin 205", some cell
        /// must contain "michelin" and some cell must contain "205". ID must equal a keyword
        /// exactly and ignoring case. A model counts only when GetTireModelScore gives the full
        /// model score. Null cells never match, since nullValue is false, and an empty keyword list
        /// returns false.
        /// </summary>
        private static bool GerneralSearchAlgorithm(DataRow row, IEnumerable<string> generalFilterKeywords, TireTableColumns columns, string tireSizeRemoveChars) {
            var found = false;
            foreach (var keyword in generalFilterKeywords ?? Array.Empty<string>()) {
                found = CompareCellValueExact(row.Field<string>(columns.ColumnIdIndex), keyword, false)
                        || CompareCellValue(row.Field<string>(columns.ColumnManufacturerIndex), keyword, false)
                        || (row.Field<string>(columns.ColumnModelIndex) is not null && GetTireModelScore(row.Field<string>(columns.ColumnModelIndex), keyword) == SIMILAR_SCORE_MODEL)
                        || CompareCellValue(row.Field<string>(columns.ColumnTireSizeIndex), keyword, false, tireSizeRemoveChars)
                        || CompareCellValue(row.Field<string>(columns.ColumnLoadIndexIndex), keyword, false)
                        || CompareCellValue(row.Field<string>(columns.ColumnSpeedIndexIndex), keyword, false)
                        || CompareCellValue(row.Field<string>(columns.ColumnOeLabelsIndex), keyword, false)
                        || CompareCellValue(row.Field<string>(columns.ColumnAdditonalLabelsIndex), keyword, false)
                        || CompareCellValue(row.Field<string>(columns.ColumnSearchPatternIndex), keyword, false);
                if (!found) break;
            }
            return found;
        }

        /// <summary>
        /// Returns 100 at once when the ID filter equals the row's ID, ignoring case. Otherwise it
        /// adds the weight of each criterion that passes. Unset criteria and null cells pass,
        /// because the comparers return true for them. With only a manufacturer filter set, a row
        /// whose manufacturer differs and which has OE labels still scores 28+21+7+5+2+0+5 = 68,
        /// above the default threshold of 65; a matching row scores 98.
        /// </summary>
        private static double SimilarSearchAlgorithm(DataRow row, TireArticleFilters filters, TireTableColumns columns, string tireSizeRemoveChars) {
            double score = 0;

            var id = row.Field<string>(columns.ColumnIdIndex);
            if (!string.IsNullOrEmpty(filters.IdFilter) && filters.IdFilter.Equals(id, StringComparison.OrdinalIgnoreCase)) {
                return 100;
            }

            if (CompareCellValue(row.Field<string>(columns.ColumnManufacturerIndex), filters.ManufacturerFilter, true)) {
                score += SIMILAR_SCORE_MANUFACTURER;
            }

            var modelScore = GetTireModelScore(row.Field<string>(columns.ColumnModelIndex), filters.ModelFilter);
            if (modelScore > 0) {
                score += modelScore;
            }

            if (CompareCellValue(row.Field<string>(columns.ColumnTireSizeIndex), filters.TireSizeFilter, true, tireSizeRemoveChars)) {
                score += SIMILAR_SCORE_TIRE_SIZE;
            }
            if (CompareCellValue(row.Field<string>(columns.ColumnLoadIndexIndex), filters.LoadIndexFilter, true)) {
                score += SIMILAR_SCORE_LOAD_INDEX;
            }
            if (CompareCellValue(row.Field<string>(columns.ColumnSpeedIndexIndex), filters.SpeedIndexFilter, true)) {
                score += SIMILAR_SCORE_SPEED_INDEX;
            }
            if (CompareCellValueExact(row.Field<string>(columns.ColumnSeasonIndex), filters.SeasonFilter, true)) {
                score += SIMILAR_SCORE_SEASON;
            }

            var oeLabelsScore = GetOeLabelsScore(row.Field<string>(columns.ColumnOeLabelsIndex), filters.OeLabelsFilter);
            if (oeLabelsScore > 0) {
                score += oeLabelsScore;
            }

            if (CompareCellValue(row.Field<string>(columns.ColumnRunFlatIndex), filters.RunFlatFilter, true)) {
                score += SIMILAR_SCORE_RUN_FLAT;
            }
            if (CompareCellValue(row.Field<string>(columns.ColumnSealInsideIndex), filters.SealInsideFilter, true)) {
                score += SIMILAR_SCORE_SEAL_INSIDE;
            }

            if (CompareCellValue(row.Field<string>(columns.ColumnStudsIndex), filters.StudsFilter, true)) {
                score += SIMILAR_SCORE_STUDS;
            }

            if (CompareCellValue(row.Field<string>(columns.ColumnNoiseCancellingIndex), filters.NoiseCancellingFilter, true)) {
                score += SIMILAR_SCORE_NOISE_CANCELLING;
            }

            if (CompareCellValue(row.Field<string>(columns.ColumnAdditonalLabelsIndex), filters.AdditionalLabelFilter, true)) {
                score += SIMILAR_SCORE_ADDITIONAL_LABELS;
            }

            // The sum of the weights can only exceed 100 through rounding in partial scores; the
            // clamp keeps the value a percentage.
            if (score > 100) {
                score = 100;
            }

            return score;
        }

        /// <summary>
        /// The all-or-nothing version of SimilarSearchAlgorithm: any failing criterion rejects the
        /// row. Unset criteria and null cells pass. The model must reach the full model score, OE
        /// labels must contain every selected label, and season matches if it equals any selected
        /// season.
        /// </summary>
        private static bool ExactSearchAlgorithm(DataRow row, TireArticleFilters filters, TireTableColumns columns, string tireSizeRemoveChars) {
            var id = row.Field<string>(columns.ColumnIdIndex);
            if (!string.IsNullOrEmpty(filters.IdFilter) && !filters.IdFilter.Equals(id, StringComparison.OrdinalIgnoreCase)) {
                return false;
            }

            if (!CompareCellValue(row.Field<string>(columns.ColumnManufacturerIndex), filters.ManufacturerFilter, true)) {
                return false;
            }
            if (GetTireModelScore(row.Field<string>(columns.ColumnModelIndex), filters.ModelFilter) != SIMILAR_SCORE_MODEL) {
                return false;
            }
            if (!CompareCellValue(row.Field<string>(columns.ColumnTireSizeIndex), filters.TireSizeFilter, true, tireSizeRemoveChars)) {
                return false;
            }
            if (!CompareCellValue(row.Field<string>(columns.ColumnLoadIndexIndex), filters.LoadIndexFilter, true)) {
                return false;
            }
            if (!CompareCellValue(row.Field<string>(columns.ColumnSpeedIndexIndex), filters.SpeedIndexFilter, true)) {
                return false;
            }
            if (!CompareCellValueExact(row.Field<string>(columns.ColumnSeasonIndex), filters.SeasonFilter, true)) {
                return false;
            }
            if (!CompareCellValue(row.Field<string>(columns.ColumnOeLabelsIndex), filters.OeLabelsFilter, true)) {
                return false;
            }
            if (!CompareCellValue(row.Field<string>(columns.ColumnRunFlatIndex), filters.RunFlatFilter, true)) {
                return false;
            }
            if (!CompareCellValue(row.Field<string>(columns.ColumnSealInsideIndex), filters.SealInsideFilter, true)) {
                return false;
            }

            if (!CompareCellValue(row.Field<string>(columns.ColumnStudsIndex), filters.StudsFilter, true)) {
                return false;
            }

            if (!CompareCellValue(row.Field<string>(columns.ColumnNoiseCancellingIndex), filters.NoiseCancellingFilter, true)) {
                return false;
            }

            if (!CompareCellValue(row.Field<string>(columns.ColumnAdditonalLabelsIndex), filters.AdditionalLabelFilter, true)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// AND over keywords: each must match. An empty or null list returns nullValue, so similar
        /// and exact searches (nullValue true) treat an unset criterion as a match.
        /// </summary>
        private static bool CompareCellValue(string value, string[] searchKeywords, bool nullValue, string removeCharsTireSizeRegex = "[ |_|-]") {
            if (searchKeywords is null || searchKeywords.Length == 0) {
                return nullValue;
            }

            foreach(var searchKeyword in searchKeywords) {
                if (!CompareCellValue(value, searchKeyword, nullValue, removeCharsTireSizeRegex)) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A blank keyword always matches, whatever nullValue says. A null cell returns nullValue.
        /// Otherwise the keyword is split on spaces and handed to FindKeyword with the removal
        /// pattern, ignoring case.
        /// </summary>
        private static bool CompareCellValue(string value, string searchKeyword, bool nullValue, string removeCharsTireSizeRegex = "[ |_|-]") {
            if (string.IsNullOrWhiteSpace(searchKeyword)) {
                return true;
            }
            if (value == null) {
                return nullValue;
            }
            return value.FindKeyword(searchKeyword.Split(' '), removeCharsTireSizeRegex, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Turns a bool? filter into "True"/"False", which matches the text UpdateListAsync stores
        /// in the flag columns; null means "no filter" and matches.
        /// </summary>
        private static bool CompareCellValue(string value, bool? searchValue, bool nullValue, string removeCharsTireSizeRegex = "[ |_|-]") {
            return CompareCellValue(value, searchValue is null ? null : searchValue.ToString(), nullValue, removeCharsTireSizeRegex);
        }

        /// <summary>
        /// OR over keywords, unlike the contains variant: one equal keyword is enough. An empty
        /// list returns true regardless of nullValue.
        /// </summary>
        private static bool CompareCellValueExact(string value, string[] searchKeywords, bool nullValue) {
            if (searchKeywords is null || searchKeywords.Length == 0) {
                return true;
            }

            foreach(var searchKeyword in searchKeywords) {
                if (CompareCellValueExact(value, searchKeyword, nullValue)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Whole-value equality ignoring case, so a season filter must equal the translated short
        /// text exactly.
        /// </summary>
        private static bool CompareCellValueExact(string value, string searchKeyword, bool nullValue) {
            if (string.IsNullOrWhiteSpace(searchKeyword)) {
                return true;
            }
            if (value == null) {
                return nullValue;
            }
            return value.Equals(searchKeyword, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Null value or null filter counts as a full match of 28, but blank strings score 0. Full
        /// containment also gives 28. Otherwise it scores the share of filter words found inside
        /// some value word, rounded up. For filter "Pilot Sport 5" against "Pilot Sport 4S", two of
        /// three words match: ceil(28×2/3) = ceil(18.67) = 19.
        /// </summary>
        private static int GetTireModelScore(string value, string filter) {
            if (value is null || filter is null) return SIMILAR_SCORE_MODEL;
            if (string.IsNullOrWhiteSpace(value) || string.IsNullOrWhiteSpace(filter)) return 0;
            if (CompareCellValue(value, filter, false)) return SIMILAR_SCORE_MODEL;

            string[] filterWords = filter.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            string[] valueWords = value.Split(separators, StringSplitOptions.RemoveEmptyEntries);

            // Reached when the filter holds only separator characters, such as "-/"; that scores 0
            // instead of dividing by zero.
            if (filterWords.Length == 0) {
                return 0;
            }

            // how many of the filter words are matched in the current value?
            int matchCount = filterWords.Count(filterWord =>
                valueWords.Any(v => v.Contains(filterWord, StringComparison.OrdinalIgnoreCase))
            );

            // add percentage of matched words
            return (int)Math.Ceiling(((double)SIMILAR_SCORE_MODEL * matchCount) / filterWords.Length);
        }

        /// <summary>
        /// Returns 0 to 2. With no usable filter, a row without OE text gets 2 and one with OE text
        /// gets 0. With a filter, the checks run from strict to loose: all keywords found, then a
        /// short-key match through OemTireShortLabels, then word overlap. A null row value already
        /// returns full score at the first check, because the comparer's null case yields true; an
        /// empty-string value reaches the zero return.
        /// </summary>
        private static int GetOeLabelsScore(string oeValue, string[] oeLabelsFilter) {
            bool selectedFilterAvailable = oeLabelsFilter?.Any(f => !string.IsNullOrWhiteSpace(f)) == true;
            bool datasetValueAvailable = !string.IsNullOrWhiteSpace(oeValue);

            if (!selectedFilterAvailable) {
                return datasetValueAvailable ? 0 : 2;
            }

            // Exact/generic match to original selected filter values.
            if (CompareCellValue(oeValue, oeLabelsFilter, true)) {
                return SIMILAR_SCORE_OE_LABELS_CONTAINS;
            }

            // Map long dataset value to the short filter index if possible.
            if (!datasetValueAvailable) {
                return 0;
            }

            if (LANNELIO.OemTireShortLabels.TryGetShortKey(oeValue, out string idxShort) &&
                oeLabelsFilter.Contains(idxShort, StringComparer.OrdinalIgnoreCase)) {
                return SIMILAR_SCORE_OE_LABELS_CONTAINS;
            }

            // Count dataset value OE entries that match any selected filter word
            string[] valueWords = oeValue.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            string[] selectedOe = oeLabelsFilter
                .Where(filter => !string.IsNullOrWhiteSpace(filter))
                .ToArray();

            // Counts selected entries that share a word with the row, where either word may
            // contain the other, ignoring case. For filter ["X1", "Y2"] against "X1, Z3", one of
            // two entries matches, giving ceil(2×1/2) = 1.
            int matchCount = selectedOe.Count(entry =>
                entry.Split(separators, StringSplitOptions.RemoveEmptyEntries)
                    .Any(filterWord => valueWords.Any(v =>
                        v.Contains(filterWord, StringComparison.OrdinalIgnoreCase) ||
                        filterWord.Contains(v, StringComparison.OrdinalIgnoreCase)
                    ))
            );

            // No match, but selected filter active:
            if (matchCount == 0) return SIMILAR_SCORE_OE_LABELS_AVAILABLE;

            // All selected filters matched exactly:
            if (matchCount == selectedOe.Length) {
                // A partial score can also reach 2 through rounding: two of three entries gives
                // ceil(4/3) = 2.
                return SIMILAR_SCORE_OE_LABELS_CONTAINS;
            }

            // Partial match, proportional score,(0, MAX)
            return Math.Max(SIMILAR_SCORE_OE_LABELS_AVAILABLE, (int)Math.Ceiling(((double)SIMILAR_SCORE_OE_LABELS_CONTAINS * matchCount) / selectedOe.Length));
        }

        #region functions ////////////////////////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// The filter pass is started without awaiting, so this returns before the grid shows the
        /// unfiltered list; FilterListAsync logs its own errors.
        /// </summary>
        public void ClearFilters(bool updateList = true) {
            Filters = TireArticleFilters.Empty;
            if (updateList) {
                FilterListAsync();
            }
        }

        /// <summary>
        /// Finds the grid row bound to the same article object, by reference, and selects it; if no
        /// row holds it, the selection is cleared. It does nothing while rows are being rebuilt or
        /// the control has no live handle, and the flag stops re-entry through the selection events
        /// its own changes raise.
        /// </summary>
        private void UpdateSelection() {
            if (!selectionIsUpdating) {
                if (_listIsUpdating || IsDisposed || Disposing || !IsHandleCreated) {
                    return;
                }
                selectionIsUpdating = true;
                try {

                    var tireArticle = SelectedTireArticle;
                    if (tireArticle is not null) {
                        bool found = false;
                        foreach (DataGridViewRow row in Rows) {
                            if (GetTireArticleFromRow(row) == tireArticle) {
                                found = true;
                                // An already-selected row is left alone, so repeated calls do not
                                // reset the current cell or scroll position.
                                if (row.Selected) {
                                    break;
                                }
                                ClearSelection();
                                if (row.Index < 0 || row.Index >= Rows.Count || row.Cells.Count <= 0) {
                                    break;
                                }
                                // Uses the leftmost scrolled-in column so setting CurrentCell does
                                // not scroll the grid sideways; -1, meaning none, falls back to
                                // column 0.
                                int visibleColumn = FirstDisplayedScrollingColumnIndex;
                                if (visibleColumn < 0 || visibleColumn >= row.Cells.Count) {
                                    visibleColumn = 0;
                                }
                                var cell = row.Cells[visibleColumn];
                                // WinForms rejects an invisible cell as CurrentCell, so the
                                // current cell is only moved when that cell is visible; the row is
                                // selected either way.
                                if (cell.Visible) {
                                    CurrentCell = cell;
                                }
                                row.Selected = true;
                                break;
                            }
                        }
                        if (!found) {
                            ClearSelection();
                        }
                    } else {
                        ClearSelection();
                    }
                } catch (Exception ex) {
                    Logger.Log(ex);
                } finally {
                    selectionIsUpdating = false;
                }
            }
        }

        /// <summary>
        /// Scrolls only when the selected row is off-screen, putting it at the top of the visible
        /// area.
        /// </summary>
        public void DisplaySelectedRow() {
            if (SelectedRows.Count > 0) {
                DataGridViewRow row = SelectedRows[0];
                if (row.Selected && !row.Displayed) {
                    FirstDisplayedScrollingRowIndex = row.Index;
                }
            }
        }

        #endregion /////////////////////////////////////////////////////////////////////////////////////////////////////////

        #region events ////////////////////////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// The flag is set before the early return, so OnCellClick knows a click changed the
        /// selection even during a rebuild. The article comes from the hidden object column, with
        /// an ID lookup as fallback. With the select button shown, a row click that picks a
        /// different article is undone by re-selecting SelectedTireArticle, and the base event is
        /// not raised.
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e) {
            selectionChanged = true;
            if (_listIsUpdating) {
                return;
            }
            try {
                TireArticle article = null;
                if (SelectedRows.Count > 0) {
                    var row = SelectedRows[0];
                    if (row is not null) {
                        article = GetTireArticleFromRow(row);
                        if (article == null) {
                            article = GetArticleFromId(row.Cells[colId.Index].Value as string);
                        }
                    }
                }
                if (ShowSelectButton && article != SelectedTireArticle) {
                    UpdateSelection();
                } else {
                    base.OnSelectionChanged(e);
                    SelectedTireArticle = article;
                }
            } catch (Exception ex) {
                FormMessageHandler.HandleError(ex);
            }
        }

        #region --- article search ---

        /// <summary>
        /// Looks up by article ID. When several articles share the ID, it picks the one with the
        /// most equal fields among manufacturer, model, size, load and speed index, using ordinal
        /// comparison. Ties go to the earlier article, and if none matches a field the first one is
        /// returned. Example: one candidate equal in manufacturer and size (2) beats one equal only
        /// in model (1).
        /// </summary>
        public TireArticle FindTireArticle(TireMap tire) {
            if (tire is null) {
                return null;
            }
            TireArticle result = null;
            var results = TireArticles?.Where(article => article.ID == tire.ArticleId);
            if (results is not null && results.Any()) {
                if (results.Count() > 1) {
                    int maxMatchCount = 0;
                    foreach (var article in results) {
                        var matchCount = 0;
                        if (!string.IsNullOrEmpty(article.Manufacturer) && article.Manufacturer.Equals(tire.Manufacturer)) {
                            matchCount++;
                        }
                        if (!string.IsNullOrEmpty(article.Model) && article.Model.Equals(tire.Model)) {
                            matchCount++;
                        }
                        if (!string.IsNullOrEmpty(article.TireSize) && article.TireSize.Equals(tire.TireSize)) {
                            matchCount++;
                        }
                        if (!string.IsNullOrEmpty(article.LoadIndex) && article.LoadIndex.Equals(tire.LoadIndex)) {
                            matchCount++;
                        }
                        if (!string.IsNullOrEmpty(article.SpeedIndex) && article.SpeedIndex.Equals(tire.SpeedIndex)) {
                            matchCount++;
                        }

                        if (matchCount > maxMatchCount) {
                            result = article;
                            maxMatchCount = matchCount;
                        }
                    }
                }
                if (result is null) {
                    result = results.First();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null for rows not bound to a DataRowView or when the object column index was
        /// never set.
        /// </summary>
        public TireArticle GetTireArticleFromRow(DataGridViewRow row) {
            TireArticle article = null;
            if (row.DataBoundItem is DataRowView dataRow && _colIndexArticleObject > -1) {
                article = dataRow[_colIndexArticleObject] as TireArticle;
            }
            return article;
        }

        /// <summary>
        /// The ID must match exactly, with case, and the first article found wins.
        /// </summary>
        public TireArticle GetArticleFromId(string articleId) {
            if (string.IsNullOrWhiteSpace(articleId)) {
                return null;
            }
            return TireArticles?.FirstOrDefault(article => article.ID.Equals(articleId));
        }

        #endregion ////////////////////////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Widths are only re-measured once a list is assigned, so an empty grid is not frozen at
        /// empty widths.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);
            if (TireArticles is not null) {
                AutoAdjustColumnWidths();
            }
        }

        /// <summary>
        /// A click that itself changed the selection has already set selectionChanged, so only a
        /// click on the row that was already selected unselects it. Resetting the flag after every
        /// click makes it apply to one click only.
        /// </summary>
        protected override void OnCellClick(DataGridViewCellEventArgs e) {
            try {
                if (AllowUnselectByClick && e.RowIndex > -1 && !selectionChanged) {
                    //deselect the clicked row:
                    foreach (DataGridViewRow selectedRow in SelectedRows) {
                        if (e.RowIndex == selectedRow.Index) {
                            selectedRow.Selected = false;
                        }
                    }
                }
                selectionChanged = false;
            } catch (Exception ex) {
                FormMessageHandler.HandleError(ex);
            }
            base.OnCellClick(e);
        }

        /// <summary>
        /// Double-clicking an unselected data row selects its article through the property, so the
        /// selection event fires just as for a button click; header rows are excluded by the index
        /// checks.
        /// </summary>
        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e) {
            if (e.RowIndex > -1 && e.RowIndex != NewRowIndex && e.ColumnIndex > -1) {
                try {
                    var row = Rows[e.RowIndex];
                    if (!row.Selected) {
                        SelectedTireArticle = GetTireArticleFromRow(row);
                    }
                } catch (Exception ex) {
                    FormMessageHandler.HandleError(ex);
                }
            }
            base.OnCellDoubleClick(e);
        }

        /// <summary>
        /// Only clicks on the select button column act. Clicking the selected article's button
        /// clears the selection, and clicking any other row's button selects that row.
        /// </summary>
        protected override void OnCellContentClick(DataGridViewCellEventArgs e) {
            try {
                if (e.RowIndex > -1 && e.RowIndex != NewRowIndex && e.ColumnIndex == colSelect.Index) {

                    var article = GetTireArticleFromRow(Rows[e.RowIndex]);
                    if (article != SelectedTireArticle) {
                        SelectedTireArticle = article;
                    } else {
                        SelectedTireArticle = null;
                    }
                }
            } catch (Exception ex) {
                FormMessageHandler.HandleError(ex);
            }
            base.OnCellContentClick(e);
        }

        /// <summary>
        /// Cells with no value get a light gray background. The select column shows Select or
        /// Deselect depending on selection. Flag columns map the stored "True"/"False" to the check
        /// signs, or to blank when unset. Label columns show blank for a null list and
        /// UNCHECKED_SIGN for an empty one.
        /// </summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e) {
            if (e.RowIndex > -1 && e.RowIndex != NewRowIndex) {
                var cell = Rows[e.RowIndex].Cells[e.ColumnIndex];

                if (cell.Value == DBNull.Value) {
                    cell.Style.BackColor = Color.WhiteSmoke;
                }

                if (e.ColumnIndex == colSelect.Index) {
                    if (cell.Selected) {
                        cell.Value = Strings.Deselect;
                    } else if (!Strings.Select.Equals(cell.Value)) {
                        cell.Value = Strings.Select;
                    }
                } else if (e.ColumnIndex == ColumnRunFlat.Index ||
                          e.ColumnIndex == ColumnSealInside.Index ||
                          e.ColumnIndex == ColumnStuds.Index ||
                          e.ColumnIndex == ColumnNoiseCancelling.Index) {
                    var value = e.Value == DBNull.Value ? null : e.Value?.ToString();

                    e.Value = value switch {
                        "True" => CHECKED_SIGN,
                        "False" => UNCHECKED_SIGN,
                        _ => string.Empty
                    };
                    e.FormattingApplied = true;
                } else if (e.ColumnIndex == ColumnOeLabels.Index || e.ColumnIndex == ColumnAdditionalLabels.Index) {
                    var value = e.Value == DBNull.Value ? null : e.Value?.ToString();
                    if (value == null) {
                        e.Value = string.Empty;
                        e.FormattingApplied = true;
                    } else if (string.IsNullOrEmpty(value)) {
                        e.Value = UNCHECKED_SIGN;
                        e.FormattingApplied = true;
                    }
                }
            }
            base.OnCellFormatting(e);
        }

        /// <summary>
        /// Runs after each rebind. It restores the selection in the new rows, and if the selected
        /// article did not survive the filter it clears the property, which raises
        /// TireArticleSelectionChanged with null.
        /// </summary>
        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e) {
            try {
                UpdateSelection();
                if (SelectedTireArticle is not null && SelectedRows.Count == 0) {
                    SelectedTireArticle = null;
                }
                base.OnDataBindingComplete(e);
            } catch (Exception ex) {
                Logger.Log(ex);
            }
        }

        #endregion ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Disposes the designer's component container, when one exists, before the base grid.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the sixteen grid columns and the grid defaults. The AddRange order is the
        /// display order and also the order the constructor walks to build the DataTable schema.
        /// The MultiSelect assignment here goes to this class's discarding setter; the constructor
        /// sets base.MultiSelect afterwards.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TireArticleDataGridView));
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            colSelect = new DataGridViewButtonColumn();
            colId = new DataGridViewTextBoxColumn();
            colManufacturer = new DataGridViewTextBoxColumn();
            colModel = new DataGridViewTextBoxColumn();
            colTireSize = new DataGridViewTextBoxColumn();
            colLoadIndex = new DataGridViewTextBoxColumn();
            colSpeedIndex = new DataGridViewTextBoxColumn();
            colSearchPattern = new DataGridViewTextBoxColumn();
            colOriginalEquipmentLabels = new DataGridViewTextBoxColumn();
            colRunFlat = new DataGridViewTextBoxColumn();
            colSealInside = new DataGridViewTextBoxColumn();
            colHasStuds = new DataGridViewTextBoxColumn();
            colNoiseCancelling = new DataGridViewTextBoxColumn();
            colAdditionalLabels = new DataGridViewTextBoxColumn();
            colSeason = new DataGridViewTextBoxColumn();
            colScore = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            //
            // colSelect
            //
            colSelect.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            resources.ApplyResources(colSelect, "colSelect");
            colSelect.Name = "colSelect";
            colSelect.ReadOnly = true;
            colSelect.Resizable = DataGridViewTriState.False;
            colSelect.Text = "";
            //
            // colId
            //
            colId.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            colId.FillWeight = 60F;
            resources.ApplyResources(colId, "colId");
            colId.Name = "colId";
            colId.ReadOnly = true;
            //
            // colManufacturer
            //
            resources.ApplyResources(colManufacturer, "colManufacturer");
            colManufacturer.Name = "colManufacturer";
            colManufacturer.ReadOnly = true;
            //
            // colModel
            //
            colModel.FillWeight = 130F;
            resources.ApplyResources(colModel, "colModel");
            colModel.Name = "colModel";
            colModel.ReadOnly = true;
            //
            // colTireSize
            //
            colTireSize.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colTireSize.FillWeight = 180F;
            resources.ApplyResources(colTireSize, "colTireSize");
            colTireSize.Name = "colTireSize";
            colTireSize.ReadOnly = true;
            //
            // colLoadIndex
            //
            colLoadIndex.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            colLoadIndex.FillWeight = 30F;
            resources.ApplyResources(colLoadIndex, "colLoadIndex");
            colLoadIndex.Name = "colLoadIndex";
            colLoadIndex.ReadOnly = true;
            //
            // colSpeedIndex
            //
            colSpeedIndex.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            colSpeedIndex.FillWeight = 30F;
            resources.ApplyResources(colSpeedIndex, "colSpeedIndex");
            colSpeedIndex.Name = "colSpeedIndex";
            colSpeedIndex.ReadOnly = true;
            //
            // colSearchPattern
            //
            resources.ApplyResources(colSearchPattern, "colSearchPattern");
            colSearchPattern.Name = "colSearchPattern";
            colSearchPattern.ReadOnly = true;
            //
            // colOriginalEquipmentLabels
            //
            resources.ApplyResources(colOriginalEquipmentLabels, "colOriginalEquipmentLabels");
            colOriginalEquipmentLabels.Name = "colOriginalEquipmentLabels";
            colOriginalEquipmentLabels.ReadOnly = true;
            //
            // colRunFlat
            //
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            colRunFlat.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(colRunFlat, "colRunFlat");
            colRunFlat.Name = "colRunFlat";
            colRunFlat.ReadOnly = true;
            //
            // colSealInside
            //
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            colSealInside.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(colSealInside, "colSealInside");
            colSealInside.Name = "colSealInside";
            colSealInside.ReadOnly = true;
            //
            // colHasStuds
            //
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleCenter;
            colHasStuds.DefaultCellStyle = dataGridViewCellStyle7;
            resources.ApplyResources(colHasStuds, "colHasStuds");
            colHasStuds.Name = "colHasStuds";
            colHasStuds.ReadOnly = true;
            //
            // colNoiseCancelling
            //
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleCenter;
            colNoiseCancelling.DefaultCellStyle = dataGridViewCellStyle8;
            resources.ApplyResources(colNoiseCancelling, "colNoiseCancelling");
            colNoiseCancelling.Name = "colNoiseCancelling";
            colNoiseCancelling.ReadOnly = true;
            //
            // colAdditionalLabels
            //
            resources.ApplyResources(colAdditionalLabels, "colAdditionalLabels");
            colAdditionalLabels.Name = "colAdditionalLabels";
            colAdditionalLabels.ReadOnly = true;
            //
            // colSeason
            //
            colSeason.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            colSeason.FillWeight = 30F;
            resources.ApplyResources(colSeason, "colSeason");
            colSeason.Name = "colSeason";
            colSeason.ReadOnly = true;
            //
            // colScore
            //
            colScore.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            colScore.FillWeight = 60F;
            resources.ApplyResources(colScore, "colScore");
            colScore.Name = "colScore";
            colScore.ReadOnly = true;
            //
            // TireArticleDataGridView
            //
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            BackgroundColor = Color.White;
            BorderStyle = BorderStyle.None;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            Columns.AddRange(new DataGridViewColumn[] { colSelect, colId, colManufacturer, colModel, colTireSize, colLoadIndex, colSpeedIndex, colSearchPattern, colOriginalEquipmentLabels, colRunFlat, colSealInside, colHasStuds, colNoiseCancelling, colAdditionalLabels, colSeason, colScore });
            GridColor = Color.Gainsboro;
            MultiSelect = false;
            ReadOnly = true;
            RowTemplate.Height = 30;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            ShowCellToolTips = false;

            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }
    }
}
