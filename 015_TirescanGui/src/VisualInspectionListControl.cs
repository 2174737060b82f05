/*
 * Builds a scrollable list of rows, one per enabled visual inspection definition that has at least
 * one enabled rating level. Each row holds a name label and one toggle button per enabled level.
 * OnLoad subscribes to GuiController's list and rating events and builds the rows, and later list
 * changes rebuild them. Setting Tire, or a rating change on that tire, resyncs every button's
 * Checked state with the tire's recorded inspections. User toggles go the other way:
 * CheckedChanged writes or removes the inspection through Core.Controller, and Click then uses
 * changingVisualInspectionBtn to undo checks that CheckedChanged did not record.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LANNELIO;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Core.Properties;

namespace Tirescan.Gui
{
    public partial class VisualInspectionListControl : UserControl
    {
        /// <summary>
        /// Cached once in the constructor. When true, OnLoad skips event subscription and list
        /// building, so the designer never touches GuiController.
        /// </summary>
        protected bool isDesignMode;
        /// <summary>
        /// VisualInspectionBtn_CheckedChanged sets this to the button the user just checked.
        /// VisualInspectionBtn_Click runs afterwards for the same click, reads it and clears it
        /// again; a button that is checked in Click but is not this one gets unchecked.
        /// </summary>
        private Control changingVisualInspectionBtn;
        private TireMap _tire;
        /// <summary>
        /// Flat list of every level button across all rows, rebuilt together with the rows.
        /// UpdateVisualInspectionStates walks it to match the buttons against the tire's rating.
        /// </summary>
        private readonly List<VisualInspectionRadioBtn> visualInspectionButtons = new List<VisualInspectionRadioBtn>();


        public TireMap Tire
        {
            get => _tire;
            // Assigning a map resyncs the buttons to its rating. Assigning null leaves the current
            // check states as they are.
            set
            {
                _tire = value;
                UpdateVisualInspectionStates();
            }
        }

        public VisualInspectionListControl() 
        {
            InitializeComponent();
            isDesignMode = this.IsDesignMode();

            TouchScrollableMaker.MakeTouchScrollable(this);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (isDesignMode)
            {
                return;
            }

            // Without an initialised GuiController no events are wired and
            // UpdateVisualInspectionList builds nothing, so the panels keep their designer state.
            if (GuiController.IsInitialised)
            {
                GuiController.Instance.VisualInspectionListChanged += OnVisualInspectionListChanged;
                GuiController.Instance.TireRatingChanged += OnTireRatingChanged;
            }

            UpdateVisualInspectionList();
        }

        private void UpdateVisualInspectionList()
        {
            // GuiController events may be raised off the UI thread, so the call is re-run
            // synchronously on the UI thread before any control is touched.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateVisualInspectionList));
                return;
            }

            if (GuiController.IsInitialised)
            {
                // Only definitions that are enabled and have at least one enabled level are kept,
                // so every row gets at least one button. ToArray fixes the sequence, so Any, Count
                // and Reverse below all see the same items.
                SetVisualInspectionList(GuiController.Instance.VisualInspectionDefinitions.Where(vi => vi.Enabled &&
                    (vi.InfoEnabled || vi.MarginalEnabled || vi.CriticalEnabled)).ToArray());
            }
        }

        private void SetVisualInspectionList(IEnumerable<VisualInspectionDefinition> visualInspections)
        {
            // Old rows and buttons are dropped before rebuilding, so a repeated call replaces the
            // list instead of appending to it.
            panelVisualInspections.SuspendLayout();
            visualInspectionButtons.Clear();
            panelVisualInspections.Controls.Clear();

            int inspections = 0;
            if (visualInspections != null && visualInspections.Any())
            {
                inspections = visualInspections.Count();

                // Button height shrinks as the list grows so that more rows fit. Up to 5 rows use
                // 36 px, 6–7 use 34, 8–9 use 32 and 10 or more use 30; for example, 8 inspections
                // give 32.
                int height = 36;
                if (inspections > 9) height = 30;
                else if (inspections > 7) height = 32;
                else if (inspections > 5) height = 34;

                // Rows are added in reverse. For docked rows, WinForms docks the most recently
                // added control outermost, so the first definition ends up nearest the docking
                // edge.
                foreach (VisualInspectionDefinition visualInspection in visualInspections.Reverse())
                {
                    //create new inspection row
                    VisualInspectionRow newTableLine = new VisualInspectionRow();
                    newTableLine.SuspendLayout();
                    newTableLine.BackColor = SystemColors.ControlLightLight;
                    // Size, margin, dock and row styles are copied from the designer's template
                    // row, so changing the template changes every built row.
                    newTableLine.Size = tableVisualInspectionsLine.Size;
                    newTableLine.AutoSize = true;
                    newTableLine.Margin = tableVisualInspectionsLine.Margin;
                    newTableLine.Dock = tableVisualInspectionsLine.Dock;
                    // Column 0 takes all the remaining width for the name label. Each enabled
                    // level then adds an auto-size column, giving one to three button columns
                    // after it.
                    newTableLine.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
                    foreach (RowStyle rowStyle in tableVisualInspectionsLine.RowStyles)
                    {
                        newTableLine.RowStyles.Add(new RowStyle(rowStyle.SizeType, rowStyle.Height));
                    }

                    //add ViLabel
                    Label viLabel = new Label();
                    viLabel.SuspendLayout();
                    // The tooltip repeats the translated name, so a label clipped by the narrow
                    // column can still be read in full.
                    viLabel.Text = TranslationTableHandler.Default.Translate(visualInspection.GetUserFriendlyName());
                    toolTip1.SetToolTip(viLabel, TranslationTableHandler.Default.Translate(visualInspection.GetUserFriendlyName()));
                    viLabel.BorderStyle = txtInspectionTextTemplate.BorderStyle;
                    viLabel.Font = txtInspectionTextTemplate.Font;
                    viLabel.Margin = txtInspectionTextTemplate.Margin;
                    viLabel.Dock = DockStyle.Fill;
                    viLabel.TextAlign = ContentAlignment.MiddleLeft;
                    viLabel.ForeColor = txtInspectionTextTemplate.ForeColor;
                    // With UseMnemonic off, an ampersand in a name is shown literally instead of
                    // as an access-key underline.
                    viLabel.UseMnemonic = false;
                    viLabel.ResumeLayout(false);
                    newTableLine.Controls.Add(viLabel, 0, 0);

                    if (visualInspection.InfoEnabled)
                    {
                        // ColumnStyles.Add returns the new column's index, so each button lands in
                        // the column just created. Buttons therefore appear in Info, Marginal,
                        // Critical order for whichever levels are enabled.
                        int index = newTableLine.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize, 0F));
                        VisualInspectionRadioBtn infoBtn = CreateVisualInspectionsRadioBtn(visualInspection, TranslationTableHandler.Default.Translate(visualInspection.InfoBtnText?.GetText()), Resources.SignInfo_16x16, ERatingLevel.Info, Colors.InfoBlue, height, newTableLine);
                        visualInspectionButtons.Add(infoBtn);
                        newTableLine.Controls.Add(infoBtn, index, 0);
                    }

                    if (visualInspection.MarginalEnabled)
                    {
                        int index = newTableLine.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize, 0F));
                        VisualInspectionRadioBtn marginalBtn = CreateVisualInspectionsRadioBtn(visualInspection, TranslationTableHandler.Default.Translate(visualInspection.MarginalBtnText?.GetText()), Resources.SignYellow_16x16, ERatingLevel.Marginal, Colors.MarginalYellow, height, newTableLine);
                        visualInspectionButtons.Add(marginalBtn);
                        newTableLine.Controls.Add(marginalBtn, index, 0);
                    }

                    if (visualInspection.CriticalEnabled)
                    {
                        int index = newTableLine.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize, 0F));
                        VisualInspectionRadioBtn criticalBtn = CreateVisualInspectionsRadioBtn(visualInspection, TranslationTableHandler.Default.Translate(visualInspection.CriticalBtnText?.GetText()), Resources.SignRed_16x16, ERatingLevel.Critical, Colors.BadRed, height, newTableLine);
                        visualInspectionButtons.Add(criticalBtn);
                        newTableLine.Controls.Add(criticalBtn, index, 0);
                    }

                    // A one-pixel-high grey line in row 1, under the label and buttons. Its span
                    // uses the column count reached after the buttons; for example, a label plus
                    // three buttons spans 4 columns.
                    Label resizeEnablingLabel = new Label();
                    resizeEnablingLabel.SuspendLayout();
                    resizeEnablingLabel.AutoSize = false;
                    resizeEnablingLabel.Dock = DockStyle.Top;
                    resizeEnablingLabel.MaximumSize = new Size(0, 1);
                    resizeEnablingLabel.Margin = new Padding(0);
                    resizeEnablingLabel.BackColor = Color.FromArgb(220, 220, 220);
                    resizeEnablingLabel.ResumeLayout(false);
                    newTableLine.Controls.Add(resizeEnablingLabel, 0, 1);
                    newTableLine.SetColumnSpan(resizeEnablingLabel, newTableLine.ColumnStyles.Count);
                    newTableLine.ResumeLayout(false);
                    panelVisualInspections.Controls.Add(newTableLine);
                }
            }

            // The "no inspections" panel is shown only when no row was built.
            panelNoVisualInspectionInfo.Visible = inspections == 0;
            // The new buttons all start unchecked, so check states are restored for the current
            // Tire before layout resumes.
            UpdateVisualInspectionStates();
            panelVisualInspections.ResumeLayout(true);
        }

        private VisualInspectionRadioBtn CreateVisualInspectionsRadioBtn(VisualInspectionDefinition setting, string btnText, Image image, ERatingLevel ratingLevel, Color checkedBackColor, int height, VisualInspectionRow parentTable)
        {
            // A missing level text becomes empty, so measuring, trimming and the tooltip
            // comparison below never see null.
            btnText = btnText ?? string.Empty;
            VisualInspectionRadioBtn newItem = new VisualInspectionRadioBtn();
            newItem.SuspendLayout();
            newItem.RatingLevel = ratingLevel;
            newItem.VisualInspectionSetting = setting;
            newItem.FlatStyle = FlatStyle.Flat;
            newItem.FlatAppearance.BorderColor = SystemColors.ControlLight;
            // The checked colour is a brightness-shifted variant of the level colour. CheckedColor
            // later returns this same value when the row background is tinted.
            newItem.FlatAppearance.CheckedBackColor = Colors.ChangeColorBrightness(checkedBackColor, 0.3f);
            newItem.FlatAppearance.BorderSize = 0;
            newItem.Appearance = Appearance.Button; //Ensures that buttons do not contain additional spacing
            newItem.TextImageRelation = TextImageRelation.ImageBeforeText; //set  alignment of image and text
            // Width is held between 40 and 75 px, while height follows the row-count value chosen
            // in SetVisualInspectionList.
            newItem.MinimumSize = new Size(40, height); //Default Size of button
            newItem.MaximumSize = new Size(75, height); //Default Size of button
            newItem.Size = visualInspectionBtnTemplate.Size;
            newItem.Font = visualInspectionBtnTemplate.Font;
            newItem.TextAlign = visualInspectionBtnTemplate.TextAlign;
            newItem.Margin = visualInspectionBtnTemplate.Margin;
            newItem.UseMnemonic = false;
            newItem.CheckedChanged += VisualInspectionBtn_CheckedChanged;
            newItem.CheckStateChanged += VisualInspectionBtn_CheckStateChanged;
            newItem.Click += VisualInspectionBtn_Click;
            //Drawing.
            newItem.Size = new Size(TextRenderer.MeasureText(btnText, newItem.Font).Width + 8, height);
            newItem.Text = btnText.GetTrimmedText(newItem.MaximumSize.Width - 8, newItem.Font, "...");
            // Only a button whose text was trimmed gets a tooltip carrying the full text.
            if (newItem.Text != btnText)
            {
                toolTip1.SetToolTip(newItem, btnText);
            }
            // ButtonImage must be set after Text. Its setter is what picks the icon and shows one
            // only when Text is empty, and later Text changes do not re-evaluate it.
            newItem.ButtonImage = image;
            newItem.Row = parentTable;
            newItem.ResumeLayout(false);
            return newItem;
        }

        private void UpdateVisualInspectionStates()
        {
            // Called from the Tire setter, from SetVisualInspectionList and via BeginInvoke after
            // rating changes. An off-thread caller is marshalled to the UI thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateVisualInspectionStates));
                return;
            }

            TireMap map = Tire;
            if (map != null)
            {
                foreach (VisualInspectionRadioBtn inspectionBtn in visualInspectionButtons.ToArray())
                {
                    bool setChecked = false;
                    // A button counts as checked when the rating holds an inspection matching its
                    // definition at the same level. For example, a Marginal entry checks only that
                    // row's Marginal button.
                    foreach (VisualInspection inspection in map.Rating.VisualInspections)
                    {
                        if (VisualInspectionEqualsSetting(inspection, inspectionBtn.VisualInspectionSetting) && 
                            inspection.RatingLevel == inspectionBtn.RatingLevel)
                        {
                            setChecked = true;
                            break;
                        }
                    }
                    // CheckedChanged is detached while syncing, so setting Checked from the rating
                    // does not call Core.Controller and change the rating again. CheckStateChanged
                    // stays attached, so the colours still update.
                    inspectionBtn.CheckedChanged -= VisualInspectionBtn_CheckedChanged;
                    inspectionBtn.Checked = setChecked;
                    inspectionBtn.CheckedChanged += VisualInspectionBtn_CheckedChanged;
                }
            }
        }

        private bool VisualInspectionEqualsSetting(VisualInspection visualInspection, VisualInspectionDefinition setting)
        {
            if (visualInspection != null && setting != null)
            {
                // Matches first on the inspection's equality with the definition's InternID.
                // Otherwise it compares the inspection's created display name with the
                // definition's display name through the translation handler. Null on either side
                // gives false.
                if (visualInspection.Equals(setting.InternID))
                {
                    return true;
                }
                else
                {
                    return TranslationTableHandler.Default.Equals(visualInspection.CreateDisplayName(), (string)setting.DisplayName);
                }
            }
            return false;
        }

        private void VisualInspectionBtn_Click(object sender, EventArgs e)
        {
            // CheckBox toggles Checked before raising Click, so CheckedChanged has already run for
            // this click. A button that ends up checked without being recorded there, such as one
            // whose definition is null, is unchecked again; the recorded button instead clears the
            // marker.
            CheckBox btn = sender as CheckBox ?? throw new FormatException("Wrong format.");
            if (btn != changingVisualInspectionBtn)
            {
                if (btn.Checked)
                {
                    btn.Checked = false;
                }
            }
            else if (btn.Checked)
            {
                changingVisualInspectionBtn = null;
            }
        }

        private void VisualInspectionBtn_CheckedChanged(object sender, EventArgs e)
        {
            // Errors from the controller are reported through FormMessageHandler instead of
            // escaping the UI event.
            try
            {
                VisualInspectionRadioBtn btn = sender as VisualInspectionRadioBtn ?? throw new FormatException("Wrong format.");
                if (btn.VisualInspectionSetting != null)
                {
                    if (btn.Checked)
                    {
                        // Recorded so that VisualInspectionBtn_Click lets this check stand.
                        changingVisualInspectionBtn = btn;
                        // The new inspection carries the definition's id and name, the button's
                        // level and the text pair GetRatingNote picks for that level.
                        VisualInspection vi = new VisualInspection(btn.VisualInspectionSetting.InternID, btn.VisualInspectionSetting.DisplayName,
                                                                           btn.RatingLevel, btn.GetRatingNote(), true);
                        Core.Controller.Instance.SetVisualInspection(this.Tire, vi);
                    }
                    else
                    {
                        // Unchecking removes the tire's inspection by the definition's InternID
                        // only; no level is passed.
                        Core.Controller.Instance.RemoveVisualInspection(this.Tire, btn.VisualInspectionSetting.InternID);
                    }
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void VisualInspectionBtn_CheckStateChanged(object sender, EventArgs e)
        {
            VisualInspectionRadioBtn btn = sender as VisualInspectionRadioBtn ?? throw new FormatException("Wrong format.");
            if (btn.Checked)
            {
                // A checked button takes whichever colour GetContrastColor picks against the
                // checked background, from the control's ForeColor or white. An unchecked button
                // returns to the control's ForeColor.
                btn.ForeColor = Colors.GetContrastColor(btn.FlatAppearance.CheckedBackColor, ForeColor, Color.White);
            }
            else
            {
                btn.ForeColor = ForeColor;
            }

            // The row is tinted only once it sits in a parent. With a checked button it takes that
            // button's checked colour shifted by 0.55; otherwise it takes the parent's background.
            if (btn.Row != null && btn.Row.Parent != null)
            {
                VisualInspectionRadioBtn checkedButton = btn.Row.CheckedInspectionButton;
                btn.Row.BackColor = checkedButton != null ? checkedButton.CheckedColor.ChangeColorBrightness(0.55f) : btn.Row.Parent.BackColor;
            }
        }

        private void btnActivateVisualInspections_Click(object sender, EventArgs e)
        {
            GuiController.Instance.ShowSettingsDlg(ESettingsTabs.SettVisualInspections);
        }

        private void OnVisualInspectionListChanged(object sender, EventArgs e)
        {
            UpdateVisualInspectionList();
        }

        private void OnTireRatingChanged(object sender, MapEventArgs e)
        {
            // Only changes to the displayed tire matter. BeginInvoke queues the resync on the UI
            // thread without blocking the thread that raised the event.
            if (e.Map == Tire)
            {
                BeginInvoke(new MethodInvoker(UpdateVisualInspectionStates));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing stops the GuiController singleton's events from reaching this control
            // after disposal.
            if (GuiController.IsInitialised)
            {
                GuiController.Instance.VisualInspectionListChanged -= OnVisualInspectionListChanged;
                GuiController.Instance.TireRatingChanged -= OnTireRatingChanged;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
