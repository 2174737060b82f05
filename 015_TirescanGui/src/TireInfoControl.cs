/*
 * Edits one tire's data in a WinForms user control: text boxes, radios, checkboxes and a rim combo
 * are bound through bindSrcTire to the TireMap in Tire, or to TireMap.Empty when there is none.
 * The Tire setter swaps the tire's event subscriptions. OnLoad creates the bindings and hooks
 * GuiController and Controller events, which Dispose unhooks again, so the fields are bound only
 * after the control has loaded. Handlers that can be raised on other threads move to the GUI
 * thread with Invoke or BeginInvoke before they touch controls. Autocomplete lists load lazily on
 * Enter and are marked stale through each box's Tag, and the toolbar buttons can move between a
 * bottom and a left strip.
 */
using LANNELIO;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Xml.Serialization;
using Tirescan.Core;
using Tirescan.Ocr;

namespace Tirescan.Gui
{
    public partial class TireInfoControl : UserControl
    {
        /// <summary>
        /// Controls where ToolbarPosition puts the button strip. Hide hides both strips without
        /// moving any button; buttons change tables only on a direct switch between Bottom and
        /// Left.
        /// </summary>
        public enum ToolBarPosition
        {
            /// <summary>
            /// Symbol hide
            /// </summary>
            Hide = 0,
            /// <summary>
            /// Symbolleiste am unteren Rand anzeigen
            /// </summary>
            Bottom = 1,
            /// <summary>
            /// Symbolleiste am linken Rand anzeigen
            /// </summary>
            Left = 2,
        }

        /// <summary>
        /// Set once in the constructor. When it is true, OnLoad returns early, so the designer gets
        /// no controller hooks, bindings or autocomplete lists.
        /// </summary>
        private bool isInDesignMode;

        /// <summary>
        /// Zeigt an, ob Änderungen am DOT vorgenommen worden sind
        /// </summary>
        private bool dotChanged = false;

        /// <summary>
        /// Starts at Bottom because the designer places every toolbar button in tableToolbarBottom.
        /// The setter relies on this value to know which table currently holds the buttons.
        /// </summary>
        private ToolBarPosition _toolbarPosition = ToolBarPosition.Bottom; 
        /// <summary>
        /// Written only by the Tire setter, which keeps the event subscriptions paired with the
        /// tire held here.
        /// </summary>
        private TireMap _tire;

        /// <summary>
        /// Setting a tire moves the event subscriptions from the previous tire to the new one,
        /// rebuilds the custom property provider and refreshes bindings, season radios, OCR badge
        /// and apply buttons. Null is allowed and leaves the fields bound to TireMap.Empty.
        /// </summary>
        [DefaultValue(null)]
        public TireMap Tire
        {
            get => _tire; 
            set
            {
                // The getter is read before _tire is overwritten, so these are the previous tire's
                // handlers being removed; otherwise the old tire would keep calling into this
                // control.
                if (Tire != null)
                {
                    Tire.OriginalEquipmentLabelsChanged -= Tire_OriginalEquipmentLabelsChanged;
                    Tire.PropertyChanged -= Tire_PropertyChanged;
                }
                _tire = value;

                if (value != null)
                {
                    value.OriginalEquipmentLabelsChanged += Tire_OriginalEquipmentLabelsChanged;
                    value.PropertyChanged += Tire_PropertyChanged;
                }

                // Each tire gets a new provider wrapping it, and with no tire the list gets none.
                // ColumnCount is set again after every swap.
                listCustomProperties.CustomPropertyProvider = value != null ? new CustomPropertyProvider(value) : null;
                listCustomProperties.ColumnCount = 2;

                // The binding is updated first so that UpdateGui and UpdateAcceptButtons work on
                // the new tire. The field values are refreshed by ResetBindingSource inside
                // UpdateTireBinding.
                UpdateTireBinding();
                UpdateGui();
                UpdateAcceptButtons();
            }
        }

        [DefaultValue(ToolBarPosition.Bottom)]
        public ToolBarPosition ToolbarPosition
        {
            get
            {
                return _toolbarPosition;
            }
            set
            {
                // Assigning the current value does nothing, so buttons are never moved twice for
                // the same position.
                if (value != _toolbarPosition)
                {
                    ToolBarPosition oldPos = _toolbarPosition;
                    _toolbarPosition = value;

                    switch (value)
                    {
                        // Hide only hides both tables; the buttons stay in whichever table holds
                        // them at that moment.
                        case ToolBarPosition.Hide:
                            tableToolbarBottom.Visible = false;
                            tableToolbarLeft.Visible = false;
                            break;
                        case ToolBarPosition.Bottom:
                            tableToolbarLeft.Visible = false;

                            // Buttons move back only when coming straight from Left. Each button's
                            // row becomes its column again, so the OCR button at row 1 returns to
                            // column 1.
                            if (oldPos == ToolBarPosition.Left)
                            {
                                // The controls are copied into an array first. Adding a control to
                                // tableToolbarBottom takes it out of tableToolbarLeft's
                                // collection, which would change the collection being looped over.
                                Control[] ctls = new Control[tableToolbarLeft.Controls.Count];
                                tableToolbarLeft.Controls.CopyTo(ctls, 0);

                                foreach (Control ctl in ctls)
                                {
                                    if (ctl is Button btn)
                                    {
                                        // Restores the caption that was parked in Tag when the
                                        // button moved to the left strip, then clears Tag.
                                        btn.Text = btn.Tag as string;
                                        btn.Tag = null;
                                    }

                                    // GetRow returns -1 for a control that has no cell position;
                                    // such a control is left where it is.
                                    int row = tableToolbarLeft.GetRow(ctl);
                                    if (row > -1)
                                    {
                                        tableToolbarBottom.Controls.Add(ctl, row, 0);
                                    }
                                }
                            }
                            tableToolbarBottom.Visible = true;
                            break;
                        case ToolBarPosition.Left:
                            tableToolbarBottom.Visible = false;

                            // Moving to the left strip turns each button's column into its row:
                            // search in column 0 becomes row 0 and apply-to-axle in column 3
                            // becomes row 3.
                            if (oldPos == ToolBarPosition.Bottom)
                            {
                                Control[] ctls = new Control[tableToolbarBottom.Controls.Count];
                                tableToolbarBottom.Controls.CopyTo(ctls, 0);

                                foreach (Control ctl in ctls)
                                {
                                    if (ctl is Button btn)
                                    {
                                        // The caption is parked in Tag and then cleared, so the
                                        // narrow left strip shows only the icons. The Bottom
                                        // branch reads the caption back from Tag.
                                        btn.Tag = btn.Text;
                                        btn.Text = string.Empty;
                                    }

                                    int col = tableToolbarBottom.GetColumn(ctl);
                                    if (col > -1)
                                    {
                                        tableToolbarLeft.Controls.Add(ctl, 0, col);
                                    }
                                }
                            }
                            tableToolbarLeft.Visible = true;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public TireInfoControl()
        {
            InitializeComponent();

            // GuiController.Instance is read here in the constructor, whereas OnLoad first checks
            // GuiController.IsInitialised.
            listCustomProperties.DefaultInputFieldFont = GuiController.Instance.DefaultInputFieldFont;
            // The designer caption is copied into both the collapsed and the expanded text, and
            // Text is cleared. The header then shows only what those two properties hold.
            groupAdditionalFeatures.CollapseText = groupAdditionalFeatures.Text;
            groupAdditionalFeatures.ExpandText = groupAdditionalFeatures.Text;
            groupAdditionalFeatures.Text = string.Empty;

            // Hooked in code rather than in the designer. Dispose unhooks it together with
            // SelectionChangeCommitted.
            cboRimType.MouseWheel += CboRimType_MouseWheel;

            // Double buffering, with all painting done in WM_PAINT, keeps the many cells of the
            // table from flickering as they repaint.
            tableInfoArea.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            tableInfoArea.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // Startup
            isInDesignMode = this.IsDesignMode();

            // The helper raises TextIsAdding before it inserts a character on its own. DontAddChar
            // follows the AllowTireSizeInputHelper setting, which is read on every event, so a
            // changed setting takes effect at once.
            TireSizeInputHelper.AddInputHelper(txtTireSize).TextIsAdding += (object? sender, TextAddingEventArgs args) =>
            {
                args.DontAddChar = !Settings.Default.AllowTireSizeInputHelper;
            };

            // Lets the info area scroll by touch. The comment box and the collapse group call
            // ScrollControlIntoView on this same panel.
            TouchScrollableMaker.MakeTouchScrollable(panelInfoArea);
        }

        //-----------------------------------------------
        public TireInfoControl(TireMap tireMap)
            : this()
        {
            // Goes through the Tire setter, so subscriptions and binding are set up exactly as for
            // any later assignment.
            Tire = tireMap;
        }

        #region Control-Events

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // In the designer nothing below runs: no event hooks, no bindings and no list setup.
            if (isInDesignMode)
            {
                return;
            }

            // Handlers are hooked only when GuiController is initialised. Dispose checks the same
            // flag before unhooking, so hooks and unhooks stay matched.
            if (GuiController.IsInitialised)
            {
                GuiController.SettingsPropertyChanged += OnSettingsPropertyChanged;
                GuiController.Instance.AutocompleteSourcesChanged += OnAutocompleteSourcesChanged;
                GuiController.Instance.MandatoryInputsChanged += OnMandatoryInputsChanged;
                GuiController.Instance.InputFieldPlausibilityChanged += OnInputMismatchCheckedChanged;

                Controller.Instance.MapCountChanged += OnMapCountChanged;
                Controller.Instance.OcrResultsChanged += OnOcrResultsChanged;
                Controller.Instance.TireDataSpecifiedChanged += OnTireDataSpecifiedChanged;
                Controller.Instance.TireSeasonChanged += OnTireSeasonChanged;
            }

            // Makes sure bindSrcTire has a data source before the bindings below are created
            // against it.
            UpdateTireBinding();

            // The group shows only while the list reports custom properties.
            // DataSourceUpdateMode.Never keeps this binding one-way.
            groupCustomProperties.DataBindings.Add("Visible", listCustomProperties, nameof(CustomPropertyListCtl.HasCustomProperties), false, DataSourceUpdateMode.Never);

            // The OEM autocomplete offers the user-friendly names sorted alphabetically.
            // AddCurrentOemLabel passes whatever text is typed or chosen straight to the tire.
            List<string> convertedLabels = new List<string>();
            foreach (var shortName in OemTireShortLabels.GetAllLabels())
            {
                convertedLabels.Add(OemTireShortLabels.GetUserFriendlyName(shortName));
            }
            cboOeTireList.AutocompleteList = convertedLabels.OrderBy(l => l);

            // Key holds the enum and Value the translated name. NO_INFO shows as an empty entry,
            // so a tire without a rim type still has a matching item. Binding SelectedValue to
            // RimType needs ValueMember to be Key.
            var rimTypeSource = new Dictionary<ERimType, string>
            {
                { ERimType.NO_INFO, string.Empty },
                { ERimType.WHEEL_STEEL, Tirescan.Data.Translator.TranlateRimType(ERimType.WHEEL_STEEL) },
                { ERimType.WHEEL_ALUMINUM, Tirescan.Data.Translator.TranlateRimType(ERimType.WHEEL_ALUMINUM) },
                { ERimType.TRUCK_FLANGE_DISC, Tirescan.Data.Translator.TranlateRimType(ERimType.TRUCK_FLANGE_DISC) },
                { ERimType.TRUCK_FLANGE_SPOKE, Tirescan.Data.Translator.TranlateRimType(ERimType.TRUCK_FLANGE_SPOKE) },
                { ERimType.TRUCK_DOUBLE_FLANGE_DISC, Tirescan.Data.Translator.TranlateRimType(ERimType.TRUCK_DOUBLE_FLANGE_DISC) },
                { ERimType.TRUCK_DOUBLE_FLANGE_SPOKE, Tirescan.Data.Translator.TranlateRimType(ERimType.TRUCK_DOUBLE_FLANGE_SPOKE) },
            };
            cboRimType.DisplayMember = "Value";
            cboRimType.ValueMember = "Key";
            cboRimType.DataSource = new BindingSource(rimTypeSource, null);

            // The unit label follows the Core setting. OnSettingsPropertyChanged resets the
            // bindings when that same setting changes, so the pressure number is converted again.
            lblPressureUnit.DataBindings.Add("Text", Core.Properties.Settings.Default, nameof(Core.Properties.Settings.UnitPressure));

            // float.NaN is the null value, so a missing pressure shows as an empty NumericTextBox
            // rather than as zero.
            Binding b = numAirPressure.DataBindings.Add("Value", bindSrcTire, nameof(Tire.Pressure), false, DataSourceUpdateMode.OnPropertyChanged, float.NaN);
            // Format turns the stored float into the displayed double. BAR multiplies by 100, PSI
            // by 14.50377 and any other unit by 1, so a stored 2.5 shows as 250 in BAR and about
            // 36.26 in PSI. DBNull and NaN both show as NaN.
            b.Format += (object? sende, ConvertEventArgs ea) =>
            {
                if (ea.Value == null || ea.DesiredType != typeof(double))
                {
                    return;
                }

                if (ea.Value == DBNull.Value || float.IsNaN((float)ea.Value))
                {
                    ea.Value = float.NaN;
                    return;
                }

                float m = 1;
                switch (Controller.Instance.UnitPressure)
                {
                    case EPressureUnits.BAR: m = 100; break;
                    case EPressureUnits.PSI: m = 14.50377f; break;
                }

                ea.Value = Convert.ToDouble((float)ea.Value * m);
            };
            // Parse divides by the same factors, so 250 typed in BAR is stored as 2.5, and 36.26
            // in PSI comes back as about 2.5. A NaN entry leaves the value untouched.
            b.Parse += (object? sende, ConvertEventArgs ea) =>
            {
                if (ea.Value == null || ea.DesiredType != typeof(float))
                {
                    return;
                }

                if (double.IsNaN((double)ea.Value))
                {
                    return;
                }

                double m = 1;
                switch (Controller.Instance.UnitPressure)
                {
                    case EPressureUnits.BAR: m = 100; break;
                    case EPressureUnits.PSI: m = 14.503769874572754; break;
                }

                ea.Value = Convert.ToSingle((double)ea.Value / m);
            };

            // Data-Binding 
            txtArticleId.DataBindings.Add("Text", bindSrcTire, nameof(TireMap.ArticleId), true, DataSourceUpdateMode.OnPropertyChanged, string.Empty);

            // DataBindings für Controls setzen
            txtModel.DataBindings.Add("Text", bindSrcTire, nameof(TireMap.Model), true, DataSourceUpdateMode.OnValidation, string.Empty);
            // Most text fields write to the tire only on validation, so typing alone does not
            // change the tire. The checkboxes, the rim type and the article ID use
            // OnPropertyChanged and write at once. txtTireSize and txtRimSize have formatting
            // turned off.
            txtTireSize.DataBindings.Add("Text", bindSrcTire, nameof(TireMap.TireSize), false, DataSourceUpdateMode.OnValidation);
            txtManufacturer.DataBindings.Add("Text", bindSrcTire, nameof(TireMap.Manufacturer), false, DataSourceUpdateMode.OnValidation, string.Empty);
            txtDot.DataBindings.Add("Text", bindSrcTire, nameof(TireMap.Dot), true, DataSourceUpdateMode.OnValidation, string.Empty);
            txtSpeedIndex.DataBindings.Add("Text", bindSrcTire, nameof(TireMap.SpeedIndex), true, DataSourceUpdateMode.OnValidation, string.Empty);
            txtLoadIndex.DataBindings.Add("Text", bindSrcTire, nameof(TireMap.LoadIndex), true, DataSourceUpdateMode.OnValidation, string.Empty);
            txtRdksId.DataBindings.Add("Text", bindSrcTire, nameof(TireMap.RdksId), true, DataSourceUpdateMode.OnValidation, string.Empty);
            txtRimSize.DataBindings.Add("Text", bindSrcTire, nameof(TireMap.RimDesignation), false, DataSourceUpdateMode.OnValidation, string.Empty);
            txtTireComment.DataBindings.Add("Text", bindSrcTire, nameof(TireMap.Comment), true, DataSourceUpdateMode.OnValidation, string.Empty);

            // The CollapsedChanged handler is detached while the Collapsed binding applies the
            // saved setting, so restoring the stored state does not scroll the panel.
            groupAdditionalFeatures.CollapsedChanged -= GroupAdditionalFeatures_CollapsedChanged;
            groupAdditionalFeatures.DataBindings.Add("Collapsed", Settings.Default, nameof(Settings.Default.AdditionalFeaturesCollapsed), false, DataSourceUpdateMode.OnPropertyChanged);
            groupAdditionalFeatures.CollapsedChanged += GroupAdditionalFeatures_CollapsedChanged;

            // Checkbox changes reach the tire immediately, unlike the text fields, which wait for
            // validation.
            checkRunFlat.DataBindings.Add("Checked", bindSrcTire, nameof(TireMap.HasRunFlat), true, DataSourceUpdateMode.OnPropertyChanged);
            checkSealInside.DataBindings.Add("Checked", bindSrcTire, nameof(TireMap.HasSealInside), true, DataSourceUpdateMode.OnPropertyChanged);
            checkStuds.DataBindings.Add("Checked", bindSrcTire, nameof(TireMap.HasStuds), true, DataSourceUpdateMode.OnPropertyChanged);
            checkNcs.DataBindings.Add("Checked", bindSrcTire, nameof(TireMap.HasNoiseCancelling), true, DataSourceUpdateMode.OnPropertyChanged);

            // btnAddOemLabel is enabled only while cboOeTireList holds text.
            // ConvertEmptyStringToFalse maps that text to a bool.
            Binding b2 = new Binding("Enabled", cboOeTireList, "Text", false, DataSourceUpdateMode.OnPropertyChanged);
            b2.Format += BindingConverters.ConvertEmptyStringToFalse;
            btnAddOemLabel.DataBindings.Add(b2);

            // A user pick in cboRimType is written to the tire at once by this binding.
            // cboRimType_SelectionChangeCommitted then decides whether to copy the pick to the
            // other tires.
            cboRimType.DataBindings.Add("SelectedValue", bindSrcTire, nameof(TireMap.RimType), true, DataSourceUpdateMode.OnPropertyChanged);
            txtAdditionalLabels.DataBindings.Add("Text", bindSrcTire, nameof(TireMap.AdditionalLabels), false, DataSourceUpdateMode.OnValidation, string.Empty);
            // An empty field is written back as null, as the bindings' NullValue asks; Mono writes "",
            // which changed each tire field without a value when the fields were validated.
            foreach (Binding binding in bindSrcTire.CurrencyManager.Bindings)
            {
                // Only the exact string "" is replaced; non-string values such as the pressure
                // float or the checkbox bools pass through unchanged. The loop covers only the
                // bindings on bindSrcTire added up to this point.
                binding.Parse += (object? sende, ConvertEventArgs ea) => ea.Value = "".Equals(ea.Value) ? null : ea.Value;
            }

            // The description label mirrors the panel's visibility, and the panel is visible only
            // while the article ID text is non-empty. Both therefore disappear together when the
            // tire has no article ID.
            lblArticleIdDesc.DataBindings.Add("Visible", panelArticleId, nameof(panelArticleId.Visible));
            Binding b3 = new Binding("Visible", txtArticleId, nameof(txtArticleId.Text));
            b3.Format += BindingConverters.ConvertEmptyStringToFalse;
            panelArticleId.DataBindings.Add(b3);

            // Events to show gui changes
            txtManufacturer.TextChanged += AllTextBox_TextChanged;
            // These eight fields drop their mismatch colour as soon as the user types into them;
            // see AllTextBox_TextChanged.
            txtModel.TextChanged += AllTextBox_TextChanged;
            txtTireSize.TextChanged += AllTextBox_TextChanged;
            txtDot.TextChanged += AllTextBox_TextChanged;
            txtLoadIndex.TextChanged += AllTextBox_TextChanged;
            txtSpeedIndex.TextChanged += AllTextBox_TextChanged;
            numAirPressure.TextChanged += AllTextBox_TextChanged;
            txtRimSize.TextChanged += AllTextBox_TextChanged;

            // Filling the fields through bindings does not count as typing, so the flag starts
            // false. The first Validating of txtDot then rates the tire only after a real
            // keystroke.
            dotChanged = false;

            UpdateGui();
            UpdateAcceptButtons();
            UpdateManufacturerAutocompleteList();
            UpdateMandatoryFieldMarks();
            UpdateOemLabels();
            UpdateInputMismatchMarks();
        }

        private void OnSettingsPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only the pressure unit matters here. Resetting the bindings reruns the pressure
            // Format, so switching from BAR to PSI turns the displayed 250 into about 36.26 for a
            // stored 2.5.
            if (sender == Core.Properties.Settings.Default && e.PropertyName == nameof(Core.Properties.Settings.UnitPressure))
            {
                ResetBindingSource();
            }
        }

        public void UpdateTireBinding()
        {
            // Rebinds when the tire differs from the current source or when no source is set yet.
            // A null tire is replaced by TireMap.Empty so every binding has an object to read.
            // Because Empty never equals a null Tire, each later call without a tire rebinds
            // again.
            if (Tire != bindSrcTire.DataSource || bindSrcTire.DataSource == null)
            {
                bindSrcTire.DataSource = Tire ?? TireMap.Empty;
                ResetBindingSource();
            }
        }

        private void ResetBindingSource()
        {
            // Uses Invoke, so a caller on another thread waits until the bindings have been reset
            // on the GUI thread.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)ResetBindingSource);
                return;
            }

            // false means the tire's set of properties is unchanged; only their values are read
            // again.
            bindSrcTire.ResetBindings(false);
        }

        private void BeginUpdateGui()
        {
            // Unlike UpdateGui, which blocks through Invoke, this posts the refresh and returns at
            // once. OnOcrResultsChanged uses it so the thread raising the event is not held up.
            if (InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)BeginUpdateGui);
                return;
            }

            UpdateGui();
        }

        private void UpdateGui()
        {
            if (InvokeRequired)
            {
                this.Invoke((MethodInvoker)UpdateGui);
                return;
            }

            // Read once into a local so the season and OCR checks both work on the same tire.
            TireMap? tireMap = Tire;
            ETireSeasons? season = tireMap?.Season;
            switch (season)
            {
                // Any season not listed below, and a null tire, check None. Checking a radio that
                // was not already checked raises radioSeason_CheckedChanged, which, when a tire is
                // present, writes NOT_RECOGNIZED back to it in this case.
                default:
                    radioSeasonNone.Checked = true;
                    break;
                case ETireSeasons.SUMMER:
                    radioSeasonSummer.Checked = true;
                    break;
                case ETireSeasons.WINTER:
                    radioSeasonWinter.Checked = true;
                    break;
                case ETireSeasons.ALL_SEASON:
                    radioSeasonAllseason.Checked = true;
                    break;
            }

            // The search dialog is offered only when some autocomplete source exists.
            // OnAutocompleteSourcesChanged calls UpdateGui so this is recomputed.
            btnSearchTire.Enabled = GuiController.Instance.AnyTireAutocompleteSourceAvailable;

            btnCorrectOcr.Enabled = tireMap != null;
            // Badge and tooltip depend on whether an OCR result exists. With a result the button
            // opens the check dialog, and without one it starts OCR, matching btnCorrectOcr_Click.
            TireMapOcrResult? ocrResult = Controller.Instance.GetTireOcrResult(tireMap, false);
            UpdateOcrBadgeByOcrResult(badgeOcr, btnCorrectOcr, ocrResult);
            if (ocrResult != null)
            {
                toolTip.SetToolTip(btnCorrectOcr, Strings.OcrCorrectionToolTip);
            }
            else
            {
                toolTip.SetToolTip(btnCorrectOcr, Strings.OcrStartToolTip);
            }
        }
        /// <summary>
        /// Static and public, so other controls can colour their own badges the same way. The badge
        /// is shown only for a non-null result.
        /// </summary>
        public static void UpdateOcrBadgeByOcrResult(Badge badge, Control parentControl, TireOcrResult? ocrResult)
        {
            ArgumentNullException.ThrowIfNull(badge, nameof(badge));
            ArgumentNullException.ThrowIfNull(parentControl, nameof(parentControl));

            badge.SetBadgeEnabled(parentControl, ocrResult != null);

            if (ocrResult != null)
            {
                RecognitionRate rate = GuiController.Instance.GetTotalRecognitionRate(ocrResult);
                Color backColor;
                string text;
                // Maps each rate to a look. GOOD is green with a check mark and OK is green and
                // blank. POOR is yellow with "!", BAD is red with "!", and NONE, EXCELLENT or any
                // other value is white and blank.
                switch (rate)
                {
                    case RecognitionRate.GOOD:
                        backColor = Colors.GoodGreen;
                        text = "✓";
                        break;
                    case RecognitionRate.OK:
                        backColor = Colors.GoodGreen;
                        text = string.Empty;
                        break;
                    case RecognitionRate.POOR:
                        backColor = Colors.MarginalYellow;
                        text = "!";
                        break;
                    case RecognitionRate.BAD:
                        backColor = Colors.BadRed;
                        text = "!";
                        break;
                    default:
                    case RecognitionRate.NONE:
                    case RecognitionRate.EXCELLENT:
                        backColor = Color.White;
                        text = string.Empty;
                        break;
                }
                // Alpha 210 of 255 lets the button show slightly through the badge. The text
                // colour is either the parent's fore colour or white, whichever GetContrastColor
                // picks against the background.
                badge.BackColor = Color.FromArgb(210, backColor);
                badge.ForeColor = Colors.GetContrastColor(backColor, parentControl.ForeColor, Color.White);
                badge.SetBadgeText(parentControl, text);
            }
        }

        private void UpdateAcceptButtons()
        {
            // Both apply buttons need a tire with data specified and a vehicle project holding
            // more than one tire. Four tires with data enable them; a single tire or no project
            // disables them.
            bool atLeastTwoTires = false;
            bool isTireDataSpecified = false;

            TireMap? tireMap = Tire;
            if (tireMap != null)
            {
                isTireDataSpecified = tireMap.IsTireDataSpecified;
                if (tireMap.VehicleProject != null)
                {
                    atLeastTwoTires = tireMap.VehicleProject.Tires.Length > 1;
                }
            }

            btnApplyToAllOnAxle.Enabled = btnApplyToAllTires.Enabled = atLeastTwoTires && isTireDataSpecified;
        }

        public bool HighlightElement(string elementName)
        {
            // Returns whether the name was known. Known field names flash their label and the
            // season name flashes the radios' container. Null or empty flashes the whole control,
            // and any other name returns false.
            switch (elementName)
            {
                case "TireSizeField":
                    ControlHighlighter.Highlight(lblTireSize);
                    return true;
                case "TireModelField":
                    ControlHighlighter.Highlight(lblTireModel);
                    return true;
                case "TireManufacturerField":
                    ControlHighlighter.Highlight(lblTireManufacturer);
                    return true;
                case "TireSeasonField":
                    ControlHighlighter.Highlight(radioSeasonNone.Parent);
                    return true;
            }

            if (string.IsNullOrEmpty(elementName))
            {
                ControlHighlighter.Highlight(this);
                return true;
            }

            return false;
        }

        public void UpdateMandatoryFieldMarks(bool removeAll = false)
        {
            // Each mark follows its own Mandatory setting, and removeAll turns every mark off
            // regardless, as Dispose does. Season and rim type get only a label mark because they
            // are radios and a combo box.
            GuiController.Instance.SetMandatoryLabelMark(lblSeason, Settings.Default.MandatoryInputTireSeason && !removeAll);

            GuiController.Instance.SetMandatoryLabelMark(lblTireManufacturer, Settings.Default.MandatoryInputTireManufacturer && !removeAll);
            GuiController.Instance.SetMandatoryTextFieldMarkByBackColor(txtManufacturer, Settings.Default.MandatoryInputTireManufacturer && !removeAll);

            GuiController.Instance.SetMandatoryLabelMark(lblTireModel, Settings.Default.MandatoryInputTireModel && !removeAll);
            GuiController.Instance.SetMandatoryTextFieldMarkByBackColor(txtModel, Settings.Default.MandatoryInputTireModel && !removeAll);

            GuiController.Instance.SetMandatoryLabelMark(lblTireSize, Settings.Default.MandatoryInputTireSize && !removeAll);
            GuiController.Instance.SetMandatoryTextFieldMarkByBackColor(txtTireSize, Settings.Default.MandatoryInputTireSize && !removeAll);

            GuiController.Instance.SetMandatoryLabelMark(lblDot, Settings.Default.MandatoryInputTireDot && !removeAll);
            GuiController.Instance.SetMandatoryTextFieldMarkByBackColor(txtDot, Settings.Default.MandatoryInputTireDot && !removeAll);

            GuiController.Instance.SetMandatoryLabelMark(lblLoadIndex, Settings.Default.MandatoryInputTireLoadIndex && !removeAll);
            GuiController.Instance.SetMandatoryTextFieldMarkByBackColor(txtLoadIndex, Settings.Default.MandatoryInputTireLoadIndex && !removeAll);

            GuiController.Instance.SetMandatoryLabelMark(lblSpeedIndex, Settings.Default.MandatoryInputTireSpeedIndex && !removeAll);
            GuiController.Instance.SetMandatoryTextFieldMarkByBackColor(txtSpeedIndex, Settings.Default.MandatoryInputTireSpeedIndex && !removeAll);

            GuiController.Instance.SetMandatoryLabelMark(lblPressure, Settings.Default.MandatoryInputTirePressure && !removeAll);
            GuiController.Instance.SetMandatoryTextFieldMarkByBackColor(numAirPressure, Settings.Default.MandatoryInputTirePressure && !removeAll);

            GuiController.Instance.SetMandatoryLabelMark(lblRimType, Settings.Default.MandatoryInputTireRimType && !removeAll);

            GuiController.Instance.SetMandatoryLabelMark(lblRimDesignation, Settings.Default.MandatoryInputTireRimDesignation && !removeAll);
            GuiController.Instance.SetMandatoryTextFieldMarkByBackColor(txtRimSize, Settings.Default.MandatoryInputTireRimDesignation && !removeAll);
        }

        private void OnMandatoryInputsChanged(object? sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                // BeginInvoke posts the update and returns, so the raising thread does not wait
                // for the repaint.
                BeginInvoke(() => OnMandatoryInputsChanged(sender, e));
                return;
            }

            UpdateMandatoryFieldMarks();    
        }

        private void OnMapCountChanged(object? sender, EventArgs e)
        {
            // A change in the number of maps can change the tire count that UpdateAcceptButtons
            // checks.
            GuiController.Instance.BeginInvokeOnGuiThread(UpdateAcceptButtons);
        }

        private void CboAirPressureUnit_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (Tire == null)
            {
                return;
            }
            Tire.Pressure = Tire.Pressure;
            ((ComboBox)sender).DataBindings["SelectedItem"].WriteValue();
        }
        private void btnApplyToAllTires_Click(object sender, EventArgs e)
        {
            try
            {
                // Copies this tire's data to every tire that GetAllTires returns for its vehicle
                // project. Without a tire nothing happens, and errors go to
                // GuiController.HandleErrors.
                if (Tire != null)
                {
                    GuiController.Instance.ApplyInfoToTires(Tire, Controller.Instance.GetAllTires(Tire.VehicleProject, true).OfType<TireMap>());
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void btnApplyToAllOnAxle_Click(object sender, EventArgs e)
        {
            try
            {
                // Works like applying to all tires, but limited to the tires on this tire's axle
                // as found through its location.
                if (Tire != null)
                {
                    GuiController.Instance.ApplyInfoToTires(Tire, Controller.Instance.GetTiresOnAxle(Tire.VehicleProject, Tire.GetLocation().Axle).OfType<TireMap>());
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void OnTireSeasonChanged(object? sender, MapEventArgs e)
        {
            // Events for other tires are dropped before any thread switch. Invoke then waits for
            // the refresh on the GUI thread.
            if (e.Map != Tire)
            {
                return;
            }

            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() => OnTireSeasonChanged(sender, e)));
                return;
            }

            UpdateGui();
        }

        public void UpdateInputMismatchMarks()
        {
            // Checked before the thread switch, because without a tire there is no position to
            // match.
            if (Tire == null)
            {
                return;
            }
            if (InvokeRequired)
            {
                this.Invoke(UpdateInputMismatchMarks);
                return;
            }

            // Colours a field yellow when the plausibility check lists a mismatch for that
            // property at this tire's position, and resets every other field. With no plausibility
            // data, all fields get their normal colour. isMandatory is false throughout, so the
            // red branch is not reached from here.
            var mismatches = GuiController.Instance.InputFieldsPlausibility?.TireAxleMismatches;
            TirePosition tirePos = Tire.GetLocation();

            UpdateInputFieldState(txtArticleId, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.ArticleId), tirePos)) ?? false, false);
            // Labels default to Transparent, but the season label is given its parent's colour
            // explicitly.
            UpdateInputFieldState(lblSeason, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.Season), tirePos)) ?? false, false, lblSeason.Parent.BackColor);
            UpdateInputFieldState(txtManufacturer, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.Manufacturer), tirePos)) ?? false, false);
            UpdateInputFieldState(txtModel, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.Model), tirePos)) ?? false, false);
            UpdateInputFieldState(txtTireSize, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.TireSize), tirePos)) ?? false, false);
            UpdateInputFieldState(txtDot, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.Dot), tirePos)) ?? false, false);
            UpdateInputFieldState(numAirPressure, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.Pressure), tirePos)) ?? false, false);
            UpdateInputFieldState(txtLoadIndex, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.LoadIndex), tirePos)) ?? false, false);
            UpdateInputFieldState(txtSpeedIndex, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.SpeedIndex), tirePos)) ?? false, false);
            UpdateInputFieldState(txtAdditionalLabels, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.AdditionalLabels), tirePos)) ?? false, false);
            UpdateInputFieldState(lblRimType, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.RimType), tirePos)) ?? false, false);
            UpdateInputFieldState(txtRimSize, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.RimDesignation), tirePos)) ?? false, false);

            UpdateInputFieldState(lblOemLabels, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.OriginalEquipmentLabels), tirePos)) ?? false, false);
            UpdateInputFieldState(checkRunFlat, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.HasRunFlat), tirePos)) ?? false, false);
            UpdateInputFieldState(checkSealInside, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.HasSealInside), tirePos)) ?? false, false);
            UpdateInputFieldState(checkStuds, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.HasStuds), tirePos)) ?? false, false);
            UpdateInputFieldState(checkNcs, mismatches?.Any(mismatch => mismatch.Equals(nameof(Tire.HasNoiseCancelling), tirePos)) ?? false, false);
        }
        /// <summary>
        /// The overloads choose the normal colour by static type: Transparent for plain controls
        /// and labels, White for text boxes and autocomplete boxes. Which overload runs depends on
        /// the declared type of the argument, not its runtime type.
        /// </summary>
        private void UpdateInputFieldState(Control control, bool isMismatch, bool isMandatory)
        {
            UpdateInputFieldState(control, isMismatch, isMandatory, Color.Transparent);
        }
        private void UpdateInputFieldState(TextBox textBox, bool isMismatch, bool isMandatory)
        {
            UpdateInputFieldState(textBox, isMismatch, isMandatory, Color.White);
        }
        private void UpdateInputFieldState(AutocompleteTextBox textBox, bool isMismatch, bool isMandatory)
        {
            UpdateInputFieldState(textBox, isMismatch, isMandatory, Color.White);
        }
        private void UpdateInputFieldState(Control? control, bool isMismatch, bool isMandatory, Color normalColor)
        {
            if (control == null)
            {
                return;
            }
            // Priority: an empty mandatory TextBox turns red, otherwise a mismatch turns yellow,
            // otherwise the normal colour applies. An empty mandatory field that also mismatches
            // stays red.
            if (isMandatory && control is TextBox textbox && textbox.Text.Length == 0)
            {
                control.BackColor = Colors.BadRed;
            }
            else if (isMismatch)
            {
                control.BackColor = Colors.MarginalYellow;
            }
            else
            {
                control.BackColor = normalColor;
            }
        }
        private void OnInputMismatchCheckedChanged(object? sender, InputPlausibilityEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(() => OnInputMismatchCheckedChanged(sender, e));
                return;
            }

            UpdateInputMismatchMarks();
        }

        private void AllTextBox_TextChanged(object? sender, EventArgs e)
        {
            // Only the focused box is reset, so text set by bindings or by code keeps its mismatch
            // colour until the user edits it.
            if (sender is TextBox txtBox && txtBox.Focused)
            {
                UpdateInputFieldState(txtBox, false, false);
            }
            else if (sender is AutocompleteTextBox txtAutocomp && txtAutocomp.Focused)
            {
                UpdateInputFieldState(txtAutocomp, false, false);
            }
        }
        private void radioSeason_CheckedChanged(object sender, EventArgs e)
        {
            if (Tire == null)
            {
                return;
            }
            // Shared by the four radios. The season comes from whichever radio is checked rather
            // than from sender, so the result is the same whichever radio raised the event.
            if (radioSeasonNone.Checked)
            {
                Tire.Season = ETireSeasons.NOT_RECOGNIZED;
            }
            else if (radioSeasonSummer.Checked)
            {
                Tire.Season = ETireSeasons.SUMMER;
            }
            else if (radioSeasonWinter.Checked)
            {
                Tire.Season = ETireSeasons.WINTER;
            }
            else if (radioSeasonAllseason.Checked)
            {
                Tire.Season = ETireSeasons.ALL_SEASON;
            }
        }

        private void UpdateManufacturerAutocompleteList()
        {
            // With no autocomplete source the list becomes null.
            txtManufacturer.AutocompleteList = GuiController.Instance.GetTireAutocompleteSource()?.Manufacturers;
        }

        private void UpdateOemLabels()
        {
            if (InvokeRequired)
            {
                this.Invoke((MethodInvoker)UpdateOemLabels);
                return;
            }

            TireMap? tireMap = Tire;
            if (tireMap != null)
            {
                var oemLabels = tireMap.OriginalEquipmentLabels;
                // Syncs the chips with the tire's labels instead of rebuilding them: labels [A, C]
                // with chips [A, B] dispose B, keep A and add C.
                var ctls = panelOemLabels.Controls.OfType<RemoveableItem>().ToList();

                bool layoutChanged = false;
                panelOemLabels.SuspendLayout();

                // Alle nicht mehr vorhandenen OEM-Labels entfernen
                foreach (var ctl in ctls.Where(control => !oemLabels.Contains(control.Text)).ToArray())
                {
                    ctls.Remove(ctl);
                    // Disposing the chip also removes it from panelOemLabels.
                    ctl.Dispose();

                    layoutChanged = true;
                }

                // Alle neuen OEM-Labels hinzufügen
                for (int i = 0; i < oemLabels.Length; ++i)
                {
                    if (!ctls.Any(ctl => ctl.Text == oemLabels[i]))
                    {
                        // Looked up for each new chip. Inserting at the add panel's index pushes
                        // the add panel one place on, so new chips keep the label order and the
                        // add panel stays last.
                        int addPanelIndex = panelOemLabels.Controls.GetChildIndex(panelAddOemLabel);

                        RemoveableItem newCtl = new RemoveableItem
                        {
                            Text = oemLabels[i],
                            BackColor = Colors.ChangeColorBrightness(panelOemLabels.BackColor, -0.05f),
                            Anchor = AnchorStyles.Left,
                            Margin = new Padding(0, 3, 5, 3),
                            Padding = new Padding(1)
                        };
                        newCtl.RemoveClicked += OnOemLabel_RemoveClicked;
                        panelOemLabels.Controls.Add(newCtl);
                        panelOemLabels.Controls.SetChildIndex(newCtl, addPanelIndex);

                        layoutChanged = true;
                    }
                }

                // Layout is performed only if a chip was removed or added.
                panelOemLabels.ResumeLayout(layoutChanged);
            }
        }

        private void OnOemLabel_RemoveClicked(object? sender, RemoveableItemEventArgs e)
        {
            try
            {
                // Focus moves to the panel first because the clicked chip is disposed when
                // UpdateOemLabels next runs and finds its label gone.
                panelOemLabels.Focus();
                Tire?.RemoveOriginalEquipmentLabel(e.Text);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void OnAutocompleteSourcesChanged(object? sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() => OnAutocompleteSourcesChanged(sender, e)));
                return;
            }

            // Marks each autocomplete box stale through Tag and clears its list, so the next Enter
            // reloads it from the new source. UpdateGui then re-evaluates the search button.
            txtManufacturer.Tag = true;
            txtModel.Tag = true;
            txtTireSize.Tag = true;
            txtLoadIndex.Tag = true;
            txtSpeedIndex.Tag = true;

            txtManufacturer.AutocompleteList = null;
            txtModel.AutocompleteList = null;
            txtTireSize.AutocompleteList = null;
            txtLoadIndex.AutocompleteList = null;
            txtSpeedIndex.AutocompleteList = null;

            UpdateGui();
        }

        private void txtManufacturer_Enter(object sender, EventArgs e)
        {
            var control = (AutocompleteTextBox)sender;
            // Tag rule shared by the Enter handlers: a box whose Tag is not a bool, as at start,
            // or is true reloads its list and sets Tag to false. A false Tag means the list is
            // current.
            if (control.Tag is not bool b || b)
            {
                control.Tag = false;
                UpdateManufacturerAutocompleteList();
            }
        }

        private async void txtModel_Enter(object sender, EventArgs e)
        {
            try
            {
                var control = (AutocompleteTextBox)sender;
                // Models are filtered by the trimmed manufacturer text. Tag is set to false before
                // the await, so a second Enter during loading does not start another load.
                if (control.Tag is not bool b || b)
                {
                    control.Tag = false;
                    string manufacturer = txtManufacturer.Text.Trim();
                    TireAutocompleteSource? source = GuiController.Instance.GetTireAutocompleteSource();
                    if (source != null)
                    {
                        control.AutocompleteList = await source.FilterModelsAsync(manufacturer);
                    }
                }

                // Once the list has arrived, a click on the drop-down button, rather than focus by
                // keyboard, opens it with the filtered entries.
                if (control.IsComboBoxDropDownButtonClicked())
                {
                    control.OpenDropDown();
                }
            }
            catch (Exception ex)
            {
                GuiController.Log(ex);
            }
        }

        private async void txtTireSize_Enter(object sender, EventArgs e)
        {
            try
            {
                var control = (AutocompleteTextBox)sender;
                // Tire sizes are narrowed by manufacturer and model, read at the moment the box
                // gains focus.
                if (control.Tag is not bool b || b)
                {
                    control.Tag = false;
                    string manufacturer = txtManufacturer.Text.Trim();
                    string model = txtModel.Text.Trim();
                    TireAutocompleteSource? source = GuiController.Instance.GetTireAutocompleteSource();
                    if (source != null)
                    {
                        control.AutocompleteList = await source.FilterTireSizes(manufacturer, model);
                    }
                }

                if (control.IsComboBoxDropDownButtonClicked())
                {
                    control.OpenDropDown();
                }
            }
            catch (Exception ex)
            {
                GuiController.Log(ex);
            }
        }

        private async void txtLoadIndex_Enter(object sender, EventArgs e)
        {
            try
            {
                var control = (AutocompleteTextBox)sender;
                // Load indices are narrowed by manufacturer, model and tire size.
                if (control.Tag is not bool b || b)
                {
                    control.Tag = false;
                    string manufacturer = txtManufacturer.Text.Trim();
                    string model = txtModel.Text.Trim();
                    string tireSize = txtTireSize.Text.Trim();
                    TireAutocompleteSource? source = GuiController.Instance.GetTireAutocompleteSource();
                    if (source != null)
                    {
                        control.AutocompleteList = await source.FilterLoadIndex(manufacturer, model, tireSize);
                    }
                }

                if (control.IsComboBoxDropDownButtonClicked())
                {
                    // Closing first makes a drop-down already opened by the click reopen with the
                    // freshly loaded list.
                    control.CloseDropDown();
                    control.OpenDropDown();
                }
            }
            catch (Exception ex)
            {
                GuiController.Log(ex);
            }
        }

        private async void txtSpeedIndex_Enter(object sender, EventArgs e)
        {
            try
            {
                var control = (AutocompleteTextBox)sender;
                // Speed indices are narrowed by all four fields before this one, including the
                // load index.
                if (control.Tag is not bool b || b)
                {
                    control.Tag = false;
                    string manufacturer = txtManufacturer.Text.Trim();
                    string model = txtModel.Text.Trim();
                    string tireSize = txtTireSize.Text.Trim();
                    string loadIndex = txtLoadIndex.Text.Trim();
                    TireAutocompleteSource? source = GuiController.Instance.GetTireAutocompleteSource();
                    if (source != null)
                    {
                        control.AutocompleteList = await source.FilterSpeedIndex(manufacturer, model, tireSize, loadIndex);
                    }
                }

                if (control.IsComboBoxDropDownButtonClicked())
                {
                    control.CloseDropDown();
                    control.OpenDropDown();
                }
            }
            catch (Exception ex)
            {
                GuiController.Log(ex);
            }
        }

        private void txtManufacturer_TextChanged(object sender, EventArgs e)
        {
            txtModel.Tag = true;
            txtTireSize.Tag = true;
            txtLoadIndex.Tag = true;
            txtSpeedIndex.Tag = true;
        }

        private void txtModel_TextChanged(object sender, EventArgs e)
        {
            txtTireSize.Tag = true;
            txtLoadIndex.Tag = true;
            txtSpeedIndex.Tag = true;
        }

        private void txtTireSize_TextChanged(object sender, EventArgs e)
        {
            txtLoadIndex.Tag = true;
            txtSpeedIndex.Tag = true;
        }

        private void txtLoadIndex_TextChanged(object sender, EventArgs e)
        {
            txtSpeedIndex.Tag = true;
        }


        private void btnSearchTire_Click(object sender, EventArgs e)
        {
            // The filters come from the field texts rather than from the tire, so values typed but
            // not yet validated are included.
            if (this.Tire == null)
            {
                return;
            }
            try
            {
                using (FindTireDlg dlg = new FindTireDlg())
                {
                    dlg.Text += $" - {Strings.Tire} {Tirescan.Data.Translator.TranslateTirePos(Tire)}";

                    dlg.ShowMultipleTireApply = Tire.VehicleProject != null && Tire.VehicleProject.Tires.Length > 1;
                    dlg.AssociatedTire = Tire;
                    dlg.FilterManufacturer = txtManufacturer.Text.Trim();
                    dlg.FilterModel = txtModel.Text.Trim();
                    dlg.FilterTireSize = txtTireSize.Text.Trim();
                    dlg.FilterLoadIndex = txtLoadIndex.Text.Trim();
                    dlg.FilterSpeedIndex = txtSpeedIndex.Text.Trim();

                    if (Tire.OriginalEquipmentLabels.Length > 0)
                    {
                        dlg.FilterOems = Tire.OriginalEquipmentLabels;
                    }
                    // A feature filter is set when the feature is on or the tire already has an
                    // article ID; with an article, false values filter too. HasRunFlat false
                    // without an article leaves FilterRunFlat unset, but with an article it is set
                    // to false.
                    if (Tire.HasRunFlat || !string.IsNullOrEmpty(Tire.ArticleId))
                    {
                        dlg.FilterRunFlat = Tire.HasRunFlat;
                    }
                    if (Tire.HasSealInside || !string.IsNullOrEmpty(Tire.ArticleId))
                    {
                        dlg.FilterSeal = Tire.HasSealInside;
                    }
                    if (Tire.HasNoiseCancelling || !string.IsNullOrEmpty(Tire.ArticleId))
                    {
                        dlg.FilterNoiseCancelling = Tire.HasNoiseCancelling;
                    }
                    if (!string.IsNullOrEmpty(Tire.AdditionalLabels) || !string.IsNullOrEmpty(Tire.ArticleId))
                    {
                        dlg.FilterAdditionalLabels = FindTireDlg.ConvertTextToArray(Tire.AdditionalLabels);
                    }

                    dlg.TireArticles = GuiController.Instance.GetTireAutocompleteSource()?.Articles;

                    if (GuiController.Instance.ShowDialog(dlg) == DialogResult.OK)
                    {
                        // AxleWise applies the article to every TireMap on this tire's axle and
                        // AllTires to every TireMap of a TireMapProject; anything else applies it
                        // only to this tire. AllTires with a Project that is not a TireMapProject
                        // also falls back to this tire.
                        if (dlg.SelectedApply == EApplySelection.AxleWise)
                        {
                            // Variante eine Achse
                            foreach (var t in Controller.Instance.GetTiresOnAxle(Tire.GetLocation().Axle))
                            {
                                if (t is TireMap tm)
                                {
                                    GuiController.Instance.SetArticleToTire(dlg.SelectedTireArticle, tm);
                                }
                            }

                        }
                        else if (dlg.SelectedApply == EApplySelection.AllTires && Tire.Project is TireMapProject project)
                        {
                            // Variante gesamtes Projekt
                            foreach (var t in Controller.Instance.GetAllTires(project, false))
                            {
                                if (t is TireMap tm)
                                {
                                    GuiController.Instance.SetArticleToTire(dlg.SelectedTireArticle, tm);
                                }
                            }
                        }
                        else
                        {
                            // Variante ein Reifen
                            GuiController.Instance.SetArticleToTire(dlg.SelectedTireArticle, Tire);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void txtTireComment_TextChanged(object sender, EventArgs e)
        {
            // Kommentarfenster ggf. vergrößern
            int h = (int)Math.Ceiling((TextRenderer.MeasureText(txtTireComment.Text, txtTireComment.Font, txtTireComment.ClientSize, TextFormatFlags.WordBreak).Height * .9f) + 5);

            if (h < txtTireComment.MinimumSize.Height)
            {
                h = txtTireComment.MinimumSize.Height;
            }
            if (h > txtTireComment.MaximumSize.Height)
            {
                h = txtTireComment.MaximumSize.Height;
            }

            txtTireComment.Height = h;
            // lblScrollTarget sits in the row below the comment, so scrolling to it keeps the
            // growing box fully in view.
            panelInfoArea.ScrollControlIntoView(lblScrollTarget);
        }

        private void txtModel_Validated(object sender, EventArgs e)
        {
            try
            {
                // Fills in the manufacturer only when a model is set, the manufacturer is empty
                // and articles exist. A model found under exactly one manufacturer, matched
                // case-insensitively, sets it; two or more manufacturers leave it empty.
                if (GuiController.Instance.AnyTireAutocompleteSourceAvailable && //sicherhstsweise als Erstes prüfen
                    !string.IsNullOrEmpty(txtModel.Text) &&
                    string.IsNullOrEmpty(txtManufacturer.Text))
                {
                    string model = txtModel.Text.Trim();
                    TireAutocompleteSource? source = GuiController.Instance.GetTireAutocompleteSource();
                    if (source != null && source.AnyArticleAvailable)
                    {
                        var brandsOfModel = source.Articles?.Where(item => item.Model.Equals(model, StringComparison.CurrentCultureIgnoreCase)).Select(item => item.Manufacturer).Distinct();
                        // Setting Text only changes the field. The OnValidation binding writes the
                        // value to the tire when that box is validated.
                        if (brandsOfModel != null && brandsOfModel.Count() == 1)
                        {
                            //Hersteller auf den einzigen bekannten Record setzen
                            txtManufacturer.Text = brandsOfModel.First();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GuiController.Log(ex);
            }
        }

        private void btnRemoveArtikel_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes null as the article for this tire. The article panel hides once the bound
                // article ID is empty.
                if (Tire != null)
                {
                    GuiController.Instance.SetArticleToTire(null, Tire);
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }
        private async void btnCorrectOcr_Click(object sender, EventArgs e)
        {
            try
            {
                // With an OCR result the check dialog opens; without one the start dialog is
                // awaited. The handler is async void, so errors are caught here and shown under
                // the OCR error title.
                TireMap? tm = this.Tire;
                if (tm != null)
                {
                    TireMapOcrResult? ocrResult = Controller.Instance.GetTireOcrResult(tm, false);
                    if (ocrResult != null)
                    {
                        GuiController.Instance.ShowOcrCheckDlg(ocrResult, true);
                    }
                    else
                    {
                        await GuiController.Instance.ShowStartOcrDlg(tm);
                    }
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex, $"{Strings.OcrErrorTitle}");
            }
        }

        /// <summary>
        /// Event um OCR-Button auf Gui darzustellen
        /// </summary>
        private void OnOcrResultsChanged(object? sender, MapEventArgs e)
        {
            // OCR changes for other tires are ignored.
            if (e.Map == Tire)
            {
                BeginUpdateGui();
            }
        }

        private void OnTireDataSpecifiedChanged(object? sender, MapEventArgs e)
        {
            // Data being specified for this tire can enable the apply buttons.
            if (e.Map == Tire)
            {
                UpdateAcceptButtons();
            }
        }

        /// <summary>
        /// Lässt das NCS-Feld in den sichtbaren Bereich scrollen falls es ausgeklappt wird
        /// </summary>
        private void GroupAdditionalFeatures_CollapsedChanged(object? sender, EventArgs e)
        {
            panelInfoArea.ScrollControlIntoView(groupAdditionalFeatures);
        }

        private void btnAddOemLabel_Click(object sender, EventArgs e)
        {
            try
            {
                AddCurrentOemLabel();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex, $"{Strings.OcrErrorTitle}");
            }
        }

        private void AddCurrentOemLabel()
        {
            TireMap? tireMap = Tire;
            // Blank or whitespace text adds nothing. Because the text is cleared after an add, a
            // second trigger from click, Enter, selection or validation for the same entry finds
            // it blank and returns.
            if (tireMap == null || string.IsNullOrWhiteSpace(cboOeTireList.Text))
            {
                return;
            }
            tireMap.AddOriginalEquipmentLabel(cboOeTireList.Text);

            // AutoOpenDropdown is off while the text is cleared, so clearing does not pop up the
            // list.
            cboOeTireList.AutoOpenDropdown = false;
            cboOeTireList.Text = string.Empty;
            cboOeTireList.AutoOpenDropdown = true;
        }

        private void Tire_OriginalEquipmentLabelsChanged(object? sender, EventArgs e)
        {
            // The tire can raise this on any thread; BeginInvoke posts the chip update to the GUI
            // thread.
            if (InvokeRequired)
            {
                BeginInvoke(() => Tire_OriginalEquipmentLabelsChanged(sender, e));
                return;
            }

            UpdateOemLabels();
        }

        /// <summary>
        /// Mono's bindings through a BindingSource don't follow the tire's PropertyChanged, so a
        /// value set from outside (a chosen article) is read into its field here.
        /// </summary>
        private void Tire_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new PropertyChangedEventHandler(Tire_PropertyChanged), sender, e);
                return;
            }

            // Each binding whose field name equals the changed property rereads its value. A null
            // or unknown property name matches nothing.
            foreach (Binding binding in bindSrcTire.CurrencyManager.Bindings)
            {
                if (binding.BindingMemberInfo.BindingField == e.PropertyName)
                {
                    binding.ReadValue();
                }
            }
        }

        private void cboOeTireList_EnterPressed(object? sender, KeyEventArgs e)
        {
            try
            {
                // The key is marked handled before adding, so the box does not process Enter any
                // further.
                e.Handled = true;
                AddCurrentOemLabel();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex, $"{Strings.OcrErrorTitle}");
            }
        }

        private void cboOeTireList_Validated(object sender, EventArgs e)
        {
            try
            {
                // Leaving the box also adds any pending text, so a typed label is not lost.
                AddCurrentOemLabel();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex, $"{Strings.OcrErrorTitle}");
            }
        }

        private void cboOeTireList_AutocompletionSelected(object? sender, EventArgs e)
        {
            try
            {
                AddCurrentOemLabel();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex, $"{Strings.OcrErrorTitle}");
            }
        }

        private void txtDot_KeyPress(object sender, KeyPressEventArgs e)
        {
            // With DotOnlyUseWeekCode on, only digits, whitespace and control keys pass, and
            // letters are swallowed. Every key that passes sets dotChanged, including Backspace.
            if (Settings.Default.DotOnlyUseWeekCode && !char.IsDigit(e.KeyChar) && !char.IsWhiteSpace(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true; // to cancel key event
            }

            if (!e.Handled)
            {
                dotChanged = true;
            }
        }

        /// <summary>
        /// Überprüft ob das DOT-Feld eine gültige DOT enthählt
        /// </summary>
        /// <param name="errorText">Ausgabestring im Fehlerfall. Im Erfolgsfall ist es leer</param>
        /// <returns>Ist true falls das DOT-Feld eine gültige DOT enthält, falls Settings.Default.VerifyDOT false ist oder wenn es leer ist; false falls ein Fehler aufgetreten ist</returns>
        private bool IsDotFieldValid(out string errorText)
        {
            errorText = string.Empty;
            if (!Settings.Default.VerifyDOT)
            {
                return true;
            }
            if (string.IsNullOrEmpty(this.txtDot.Text))
            {
                return true;
            }

            // Only InvalidDotException becomes an error text; any other exception reaches the
            // caller, txtDot_TextChanged.
            try
            {
                return Dot.ParseDot(this.txtDot.Text, Settings.Default.DotOnlyUseWeekCode).ValidateDot(true);
            }
            catch (InvalidDotException ex)
            {
                errorText = ex.Message;
                return false;
            }
        }

        private void txtDot_TextChanged(object sender, EventArgs e)
        {
            // Runs on every change. A negative icon padding of 24 places the error icon over the
            // box's right edge instead of beside it.
            if (!IsDotFieldValid(out string errorText))
            {
                errorProvider.SetError(this.txtDot, errorText);
                errorProvider.SetIconPadding(this.txtDot, -24);
            }
            else
            {
                errorProvider.SetError(this.txtDot, string.Empty);
            }
        }

        private async void txtDot_Validating(object sender, CancelEventArgs e)
        {
            // Trims and replaces each pair of spaces with one: "12  23" becomes "12 23", while
            // four spaces only become two because Replace runs once.
            string str = this.txtDot.Text.Trim();

            // Lässt sich gelegentlich per Doppelklick auf eine Zahl im Textfeld triggern; "Output" sollte mit einem einfachen Split-Space am besten ausgebessert werden
            str = str.Replace("  ", " "); 

            // Text is set only when it actually changed, so TextChanged and the DOT check do not
            // rerun for a no-op.
            if (str != this.txtDot.Text)
            {
                this.txtDot.Text = str;
            }

            // Reifenalter berechnen
            if (this.dotChanged)
            {
                // The entered DOT is written to the tire first, so the rating uses the new value.
                // Rating runs in the background. Failures are only logged, so a bad DOT does not
                // block leaving the field.
                this.txtDot.DataBindings["Text"]?.WriteValue();
                // The handler is async void, so Validating returns at this await. Focus can leave
                // before rating ends, and e.Cancel is never set.
                await Task.Run(() =>
                {
                    try
                    {
                        Controller.Instance.RateTire(this.Tire, true);
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex, "Failed to rate tire.", ELogType.Debug);
                    }
                });
                // Cleared after the rating completes, back on the GUI thread.
                this.dotChanged = false;
            }
        }

        private void CboRimType_MouseWheel(object? sender, MouseEventArgs e)
        {
            // Wheel turns over a closed combo box are marked handled, so scrolling the panel does
            // not change the rim type. An open list still scrolls.
            if (!cboRimType.DroppedDown && e is HandledMouseEventArgs h)
            {
                h.Handled = true;
            }
        }

        private void cboRimType_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                // Raised only for user picks, not for binding updates. Nothing happens unless
                // AutoTransferRimType is on, the choice is a real type other than NO_INFO and the
                // tire belongs to a vehicle project.
                if (!Settings.Default.AutoTransferRimType)
                {
                    return;
                }

                ERimType selectedRimType;
                if (cboRimType.SelectedValue is ERimType rimType)
                {
                    selectedRimType = rimType;
                    if (selectedRimType == ERimType.NO_INFO)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }

                TireMapProject? project = Tire?.VehicleProject;
                if (project == null)
                {
                    return;
                }

                var otherTires = project.Tires.Where(tire => tire != Tire);
                // The other tires take the type silently when none of them has a different known
                // type; otherwise the user is asked. With others at NO_INFO and WHEEL_STEEL,
                // choosing WHEEL_STEEL copies silently, while choosing WHEEL_ALUMINUM asks.
                // otherTires is lazy and is re-enumerated in each loop.
                bool applyToAll = otherTires.Any(tire => tire.RimType != ERimType.NO_INFO && tire.RimType != selectedRimType);
                if (!applyToAll)
                {
                    foreach (var tire in otherTires)
                    {
                        tire.RimType = selectedRimType;
                    }
                }
                else
                {
                    // Yes copies the type to all other tires, overwriting their differing types;
                    // No leaves them unchanged.
                    if (FormMessageHandler.ShowMessageBox(string.Format(
                        Strings.ApplyRimTypeToAllTires, Tirescan.Data.Translator.TranlateRimType(selectedRimType)),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        ButtonTexts.FromYesNo(Strings.ApplyToAll, null)) == DialogResult.Yes)
                    {
                        foreach (var tire in otherTires)
                        {
                            tire.RimType = selectedRimType;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Unhooks from the singletons and from the tire, which can outlive this control and
            // would otherwise keep it referenced through their event lists. It also turns all
            // mandatory marks off.
            if (GuiController.IsInitialised)
            {
                GuiController.SettingsPropertyChanged -= OnSettingsPropertyChanged;
                GuiController.Instance.AutocompleteSourcesChanged -= OnAutocompleteSourcesChanged;
                GuiController.Instance.MandatoryInputsChanged -= OnMandatoryInputsChanged;
                GuiController.Instance.InputFieldPlausibilityChanged -= OnInputMismatchCheckedChanged;

                Controller.Instance.MapCountChanged -= OnMapCountChanged;
                Controller.Instance.OcrResultsChanged -= OnOcrResultsChanged;
                Controller.Instance.TireDataSpecifiedChanged -= OnTireDataSpecifiedChanged;
                Controller.Instance.TireSeasonChanged -= OnTireSeasonChanged;

                UpdateMandatoryFieldMarks(true);
            }

            if (Tire != null)
            {
                Tire.OriginalEquipmentLabelsChanged -= Tire_OriginalEquipmentLabelsChanged;
                Tire.PropertyChanged -= Tire_PropertyChanged;
            }

            cboRimType.MouseWheel -= CboRimType_MouseWheel;
            cboRimType.SelectionChangeCommitted -= cboRimType_SelectionChangeCommitted;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
           }
}
