using Tirescan.Forms;

namespace Tirescan.Gui
{
    partial class TireInfoControl
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TireInfoControl));
            tableInfoArea = new TableLayoutPanel();
            groupCustomProperties = new GroupBox();
            listCustomProperties = new CustomPropertyListCtl();
            lblRimDesignation = new Label();
            cboRimType = new ComboBox();
            lblRimType = new Label();
            txtRimSize = new TsTextBox();
            txtAdditionalLabels = new TsTextBox();
            lblAdditionalLabels = new Label();
            txtLoadIndex = new AutocompleteTextBox();
            txtTireComment = new TextBox();
            txtManufacturer = new AutocompleteTextBox();
            label16 = new Label();
            lblTireManufacturer = new Label();
            lblTireModel = new Label();
            txtModel = new AutocompleteTextBox();
            lblTireSize = new Label();
            txtTireSize = new AutocompleteTextBox();
            lblSpeedIndex = new Label();
            lblScrollTarget = new Label();
            lblPressure = new Label();
            panel6 = new FlowLayoutPanel();
            numAirPressure = new NumericTextBox();
            lblPressureUnit = new Label();
            lblLoadIndex = new Label();
            lblArticleIdDesc = new Label();
            panelArticleId = new FlowLayoutPanel();
            txtArticleId = new TsTextBox();
            btnRemoveArticle = new Button();
            txtSpeedIndex = new AutocompleteTextBox();
            lblSeason = new Label();
            flowLayoutPanel1 = new FlowLayoutPanel();
            radioSeasonNone = new RadioButton();
            radioSeasonSummer = new RadioButton();
            radioSeasonWinter = new RadioButton();
            radioSeasonAllseason = new RadioButton();
            panelAdditionalFeatures = new Panel();
            groupAdditionalFeatures = new CollapseGroupBox();
            tableLayoutPanel2 = new TableLayoutPanel();
            label4 = new Label();
            lblOemLabels = new Label();
            flowLayoutPanel2 = new FlowLayoutPanel();
            checkRunFlat = new CheckBox();
            checkSealInside = new CheckBox();
            checkStuds = new CheckBox();
            checkNcs = new CheckBox();
            txtRdksId = new TsTextBox();
            panelOemLabels = new FlowLayoutPanel();
            panelAddOemLabel = new Panel();
            btnAddOemLabel = new Button();
            cboOeTireList = new AutocompleteTextBox();
            lblDot = new Label();
            txtDot = new TsTextBox();
            tableToolbarBottom = new TableLayoutPanel();
            btnCorrectOcr = new Button();
            btnApplyToAllOnAxle = new Button();
            btnApplyToAllTires = new Button();
            btnSearchTire = new Button();
            toolTip = new ToolTip(components);
            panelInfoArea = new Panel();
            tableToolbarLeft = new TableLayoutPanel();
            bindSrcTire = new BindingSource(components);
            badgeOcr = new Badge(components);
            errorProvider = new ErrorProvider(components);
            tableInfoArea.SuspendLayout();
            groupCustomProperties.SuspendLayout();
            panel6.SuspendLayout();
            panelArticleId.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            panelAdditionalFeatures.SuspendLayout();
            groupAdditionalFeatures.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            panelOemLabels.SuspendLayout();
            panelAddOemLabel.SuspendLayout();
            tableToolbarBottom.SuspendLayout();
            panelInfoArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)bindSrcTire).BeginInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            SuspendLayout();
            // 
            // tableInfoArea
            // 
            resources.ApplyResources(tableInfoArea, "tableInfoArea");
            tableInfoArea.Controls.Add(groupCustomProperties, 0, 1);
            tableInfoArea.Controls.Add(lblRimDesignation, 2, 8);
            tableInfoArea.Controls.Add(cboRimType, 1, 8);
            tableInfoArea.Controls.Add(lblRimType, 0, 8);
            tableInfoArea.Controls.Add(txtRimSize, 3, 8);
            tableInfoArea.Controls.Add(txtAdditionalLabels, 3, 5);
            tableInfoArea.Controls.Add(lblAdditionalLabels, 2, 5);
            tableInfoArea.Controls.Add(txtLoadIndex, 1, 6);
            tableInfoArea.Controls.Add(txtTireComment, 1, 9);
            tableInfoArea.Controls.Add(txtManufacturer, 1, 4);
            tableInfoArea.Controls.Add(label16, 0, 9);
            tableInfoArea.Controls.Add(lblTireManufacturer, 0, 4);
            tableInfoArea.Controls.Add(lblTireModel, 2, 4);
            tableInfoArea.Controls.Add(txtModel, 3, 4);
            tableInfoArea.Controls.Add(lblTireSize, 0, 5);
            tableInfoArea.Controls.Add(txtTireSize, 1, 5);
            tableInfoArea.Controls.Add(lblSpeedIndex, 2, 6);
            tableInfoArea.Controls.Add(lblScrollTarget, 1, 10);
            tableInfoArea.Controls.Add(lblPressure, 0, 7);
            tableInfoArea.Controls.Add(panel6, 1, 7);
            tableInfoArea.Controls.Add(lblLoadIndex, 0, 6);
            tableInfoArea.Controls.Add(lblArticleIdDesc, 0, 2);
            tableInfoArea.Controls.Add(panelArticleId, 1, 2);
            tableInfoArea.Controls.Add(txtSpeedIndex, 3, 6);
            tableInfoArea.Controls.Add(lblSeason, 0, 3);
            tableInfoArea.Controls.Add(flowLayoutPanel1, 1, 3);
            tableInfoArea.Controls.Add(panelAdditionalFeatures, 0, 11);
            tableInfoArea.Controls.Add(lblDot, 2, 7);
            tableInfoArea.Controls.Add(txtDot, 3, 7);
            tableInfoArea.Name = "tableInfoArea";
            // 
            // groupCustomProperties
            // 
            resources.ApplyResources(groupCustomProperties, "groupCustomProperties");
            tableInfoArea.SetColumnSpan(groupCustomProperties, 4);
            groupCustomProperties.Controls.Add(listCustomProperties);
            groupCustomProperties.Name = "groupCustomProperties";
            groupCustomProperties.TabStop = false;
            // 
            // listCustomProperties
            // 
            resources.ApplyResources(listCustomProperties, "listCustomProperties");
            listCustomProperties.CustomPropertyProvider = null;
            listCustomProperties.ItemMargin = new Padding(2);
            listCustomProperties.Name = "listCustomProperties";
            // 
            // lblRimDesignation
            // 
            resources.ApplyResources(lblRimDesignation, "lblRimDesignation");
            lblRimDesignation.AutoEllipsis = true;
            lblRimDesignation.ForeColor = SystemColors.ControlText;
            lblRimDesignation.Name = "lblRimDesignation";
            toolTip.SetToolTip(lblRimDesignation, resources.GetString("lblRimDesignation.ToolTip"));
            // 
            // cboRimType
            // 
            resources.ApplyResources(cboRimType, "cboRimType");
            cboRimType.DropDownStyle = ComboBoxStyle.DropDownList;
            cboRimType.DropDownWidth = 280;
            cboRimType.FormattingEnabled = true;
            cboRimType.Name = "cboRimType";
            cboRimType.SelectionChangeCommitted += cboRimType_SelectionChangeCommitted;
            // 
            // lblRimType
            // 
            resources.ApplyResources(lblRimType, "lblRimType");
            lblRimType.ForeColor = SystemColors.ControlText;
            lblRimType.Name = "lblRimType";
            // 
            // txtRimSize
            // 
            resources.ApplyResources(txtRimSize, "txtRimSize");
            txtRimSize.Name = "txtRimSize";
            // 
            // txtAdditionalLabels
            // 
            resources.ApplyResources(txtAdditionalLabels, "txtAdditionalLabels");
            txtAdditionalLabels.Name = "txtAdditionalLabels";
            // 
            // lblAdditionalLabels
            // 
            resources.ApplyResources(lblAdditionalLabels, "lblAdditionalLabels");
            lblAdditionalLabels.AutoEllipsis = true;
            lblAdditionalLabels.ForeColor = SystemColors.ControlText;
            lblAdditionalLabels.Name = "lblAdditionalLabels";
            toolTip.SetToolTip(lblAdditionalLabels, resources.GetString("lblAdditionalLabels.ToolTip"));
            // 
            // txtLoadIndex
            // 
            resources.ApplyResources(txtLoadIndex, "txtLoadIndex");
            txtLoadIndex.Name = "txtLoadIndex";
            txtLoadIndex.OpenDropDownBackColor = SystemColors.Window;
            txtLoadIndex.OpenDropDownForeColor = Color.FromArgb(64, 64, 64);
            txtLoadIndex.ToUpperCase = true;
            txtLoadIndex.Enter += txtLoadIndex_Enter;
            // 
            // txtTireComment
            // 
            resources.ApplyResources(txtTireComment, "txtTireComment");
            tableInfoArea.SetColumnSpan(txtTireComment, 3);
            txtTireComment.Name = "txtTireComment";
            txtTireComment.TextChanged += txtTireComment_TextChanged;
            // 
            // txtManufacturer
            // 
            resources.ApplyResources(txtManufacturer, "txtManufacturer");
            txtManufacturer.Name = "txtManufacturer";
            txtManufacturer.OpenDropDownBackColor = SystemColors.Window;
            txtManufacturer.OpenDropDownForeColor = Color.FromArgb(64, 64, 64);
            txtManufacturer.Enter += txtManufacturer_Enter;
            // 
            // label16
            // 
            resources.ApplyResources(label16, "label16");
            label16.Name = "label16";
            // 
            // lblTireManufacturer
            // 
            resources.ApplyResources(lblTireManufacturer, "lblTireManufacturer");
            lblTireManufacturer.ForeColor = SystemColors.ControlText;
            lblTireManufacturer.Name = "lblTireManufacturer";
            // 
            // lblTireModel
            // 
            resources.ApplyResources(lblTireModel, "lblTireModel");
            lblTireModel.ForeColor = SystemColors.ControlText;
            lblTireModel.Name = "lblTireModel";
            // 
            // txtModel
            // 
            resources.ApplyResources(txtModel, "txtModel");
            txtModel.Name = "txtModel";
            txtModel.OpenDropDownBackColor = SystemColors.Window;
            txtModel.OpenDropDownForeColor = Color.FromArgb(64, 64, 64);
            txtModel.Enter += txtModel_Enter;
            txtModel.Validated += txtModel_Validated;
            // 
            // lblTireSize
            // 
            resources.ApplyResources(lblTireSize, "lblTireSize");
            lblTireSize.ForeColor = SystemColors.ControlText;
            lblTireSize.Name = "lblTireSize";
            // 
            // txtTireSize
            // 
            resources.ApplyResources(txtTireSize, "txtTireSize");
            txtTireSize.Name = "txtTireSize";
            txtTireSize.OpenDropDownBackColor = SystemColors.Window;
            txtTireSize.OpenDropDownForeColor = Color.FromArgb(64, 64, 64);
            txtTireSize.ToUpperCase = true;
            txtTireSize.Enter += txtTireSize_Enter;
            // 
            // lblSpeedIndex
            // 
            resources.ApplyResources(lblSpeedIndex, "lblSpeedIndex");
            lblSpeedIndex.ForeColor = SystemColors.ControlText;
            lblSpeedIndex.Name = "lblSpeedIndex";
            // 
            // lblScrollTarget
            // 
            resources.ApplyResources(lblScrollTarget, "lblScrollTarget");
            lblScrollTarget.Name = "lblScrollTarget";
            // 
            // lblPressure
            // 
            resources.ApplyResources(lblPressure, "lblPressure");
            lblPressure.Name = "lblPressure";
            // 
            // panel6
            // 
            resources.ApplyResources(panel6, "panel6");
            panel6.Controls.Add(numAirPressure);
            panel6.Controls.Add(lblPressureUnit);
            panel6.Name = "panel6";
            // 
            // numAirPressure
            // 
            resources.ApplyResources(numAirPressure, "numAirPressure");
            numAirPressure.Maximum = 999D;
            numAirPressure.Minimum = 0D;
            numAirPressure.Name = "numAirPressure";
            numAirPressure.Value = double.NaN;
            // 
            // lblPressureUnit
            // 
            resources.ApplyResources(lblPressureUnit, "lblPressureUnit");
            lblPressureUnit.Name = "lblPressureUnit";
            // 
            // lblLoadIndex
            // 
            resources.ApplyResources(lblLoadIndex, "lblLoadIndex");
            lblLoadIndex.ForeColor = SystemColors.ControlText;
            lblLoadIndex.Name = "lblLoadIndex";
            // 
            // lblArticleIdDesc
            // 
            resources.ApplyResources(lblArticleIdDesc, "lblArticleIdDesc");
            lblArticleIdDesc.ForeColor = SystemColors.ControlDarkDark;
            lblArticleIdDesc.Name = "lblArticleIdDesc";
            // 
            // panelArticleId
            // 
            resources.ApplyResources(panelArticleId, "panelArticleId");
            tableInfoArea.SetColumnSpan(panelArticleId, 3);
            panelArticleId.Controls.Add(txtArticleId);
            panelArticleId.Controls.Add(btnRemoveArticle);
            panelArticleId.Name = "panelArticleId";
            // 
            // txtArticleId
            // 
            resources.ApplyResources(txtArticleId, "txtArticleId");
            txtArticleId.AutoSizeByText = true;
            txtArticleId.BorderStyle = BorderStyle.None;
            txtArticleId.Name = "txtArticleId";
            txtArticleId.ReadOnly = true;
            // 
            // btnRemoveArticle
            // 
            resources.ApplyResources(btnRemoveArticle, "btnRemoveArticle");
            btnRemoveArticle.Image = Properties.Resources.Close_16x16;
            btnRemoveArticle.Name = "btnRemoveArticle";
            btnRemoveArticle.UseVisualStyleBackColor = true;
            btnRemoveArticle.Click += btnRemoveArtikel_Click;
            // 
            // txtSpeedIndex
            // 
            resources.ApplyResources(txtSpeedIndex, "txtSpeedIndex");
            txtSpeedIndex.Name = "txtSpeedIndex";
            txtSpeedIndex.OpenDropDownBackColor = SystemColors.Window;
            txtSpeedIndex.OpenDropDownForeColor = Color.FromArgb(64, 64, 64);
            txtSpeedIndex.ToUpperCase = true;
            txtSpeedIndex.Enter += txtSpeedIndex_Enter;
            // 
            // lblSeason
            // 
            resources.ApplyResources(lblSeason, "lblSeason");
            lblSeason.ForeColor = SystemColors.ControlText;
            lblSeason.Name = "lblSeason";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            tableInfoArea.SetColumnSpan(flowLayoutPanel1, 3);
            flowLayoutPanel1.Controls.Add(radioSeasonNone);
            flowLayoutPanel1.Controls.Add(radioSeasonSummer);
            flowLayoutPanel1.Controls.Add(radioSeasonWinter);
            flowLayoutPanel1.Controls.Add(radioSeasonAllseason);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // radioSeasonNone
            // 
            resources.ApplyResources(radioSeasonNone, "radioSeasonNone");
            radioSeasonNone.Name = "radioSeasonNone";
            radioSeasonNone.TabStop = true;
            radioSeasonNone.UseVisualStyleBackColor = true;
            radioSeasonNone.CheckedChanged += radioSeason_CheckedChanged;
            // 
            // radioSeasonSummer
            // 
            resources.ApplyResources(radioSeasonSummer, "radioSeasonSummer");
            radioSeasonSummer.Name = "radioSeasonSummer";
            radioSeasonSummer.TabStop = true;
            radioSeasonSummer.UseVisualStyleBackColor = true;
            radioSeasonSummer.CheckedChanged += radioSeason_CheckedChanged;
            // 
            // radioSeasonWinter
            // 
            resources.ApplyResources(radioSeasonWinter, "radioSeasonWinter");
            radioSeasonWinter.Name = "radioSeasonWinter";
            radioSeasonWinter.TabStop = true;
            radioSeasonWinter.UseVisualStyleBackColor = true;
            radioSeasonWinter.CheckedChanged += radioSeason_CheckedChanged;
            // 
            // radioSeasonAllseason
            // 
            resources.ApplyResources(radioSeasonAllseason, "radioSeasonAllseason");
            radioSeasonAllseason.Name = "radioSeasonAllseason";
            radioSeasonAllseason.TabStop = true;
            radioSeasonAllseason.UseVisualStyleBackColor = true;
            radioSeasonAllseason.CheckedChanged += radioSeason_CheckedChanged;
            // 
            // panelAdditionalFeatures
            // 
            resources.ApplyResources(panelAdditionalFeatures, "panelAdditionalFeatures");
            tableInfoArea.SetColumnSpan(panelAdditionalFeatures, 4);
            panelAdditionalFeatures.Controls.Add(groupAdditionalFeatures);
            panelAdditionalFeatures.Name = "panelAdditionalFeatures";
            // 
            // groupAdditionalFeatures
            // 
            resources.ApplyResources(groupAdditionalFeatures, "groupAdditionalFeatures");
            groupAdditionalFeatures.Controls.Add(tableLayoutPanel2);
            groupAdditionalFeatures.Name = "groupAdditionalFeatures";
            groupAdditionalFeatures.TabStop = false;
            groupAdditionalFeatures.CollapsedChanged += GroupAdditionalFeatures_CollapsedChanged;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(label4, 0, 2);
            tableLayoutPanel2.Controls.Add(lblOemLabels, 0, 1);
            tableLayoutPanel2.Controls.Add(flowLayoutPanel2, 0, 0);
            tableLayoutPanel2.Controls.Add(txtRdksId, 1, 2);
            tableLayoutPanel2.Controls.Add(panelOemLabels, 1, 1);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // lblOemLabels
            // 
            resources.ApplyResources(lblOemLabels, "lblOemLabels");
            lblOemLabels.ForeColor = SystemColors.ControlText;
            lblOemLabels.Name = "lblOemLabels";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(flowLayoutPanel2, "flowLayoutPanel2");
            tableLayoutPanel2.SetColumnSpan(flowLayoutPanel2, 2);
            flowLayoutPanel2.Controls.Add(checkRunFlat);
            flowLayoutPanel2.Controls.Add(checkSealInside);
            flowLayoutPanel2.Controls.Add(checkStuds);
            flowLayoutPanel2.Controls.Add(checkNcs);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // checkRunFlat
            // 
            resources.ApplyResources(checkRunFlat, "checkRunFlat");
            checkRunFlat.Name = "checkRunFlat";
            checkRunFlat.UseVisualStyleBackColor = true;
            // 
            // checkSealInside
            // 
            resources.ApplyResources(checkSealInside, "checkSealInside");
            checkSealInside.Name = "checkSealInside";
            checkSealInside.UseVisualStyleBackColor = true;
            // 
            // checkStuds
            // 
            resources.ApplyResources(checkStuds, "checkStuds");
            checkStuds.Name = "checkStuds";
            checkStuds.UseVisualStyleBackColor = true;
            // 
            // checkNcs
            // 
            resources.ApplyResources(checkNcs, "checkNcs");
            checkNcs.Name = "checkNcs";
            toolTip.SetToolTip(checkNcs, resources.GetString("checkNcs.ToolTip"));
            checkNcs.UseVisualStyleBackColor = true;
            // 
            // txtRdksId
            // 
            resources.ApplyResources(txtRdksId, "txtRdksId");
            txtRdksId.CharacterCasing = CharacterCasing.Upper;
            txtRdksId.Name = "txtRdksId";
            // 
            // panelOemLabels
            // 
            resources.ApplyResources(panelOemLabels, "panelOemLabels");
            panelOemLabels.Controls.Add(panelAddOemLabel);
            panelOemLabels.Name = "panelOemLabels";
            // 
            // panelAddOemLabel
            // 
            resources.ApplyResources(panelAddOemLabel, "panelAddOemLabel");
            panelAddOemLabel.Controls.Add(btnAddOemLabel);
            panelAddOemLabel.Controls.Add(cboOeTireList);
            panelAddOemLabel.Name = "panelAddOemLabel";
            // 
            // btnAddOemLabel
            // 
            btnAddOemLabel.Image = Properties.Resources.Add_16x16_dark;
            resources.ApplyResources(btnAddOemLabel, "btnAddOemLabel");
            btnAddOemLabel.Name = "btnAddOemLabel";
            btnAddOemLabel.UseVisualStyleBackColor = true;
            btnAddOemLabel.Click += btnAddOemLabel_Click;
            // 
            // cboOeTireList
            // 
            cboOeTireList.CausesValidation = false;
            cboOeTireList.KeepFocusOnEnter = true;
            resources.ApplyResources(cboOeTireList, "cboOeTireList");
            cboOeTireList.Name = "cboOeTireList";
            cboOeTireList.OpenDropDownBackColor = SystemColors.Window;
            cboOeTireList.OpenDropDownForeColor = Color.FromArgb(64, 64, 64);
            cboOeTireList.EnterPressed += cboOeTireList_EnterPressed;
            cboOeTireList.AutocompletionSelected += cboOeTireList_AutocompletionSelected;
            cboOeTireList.Validated += cboOeTireList_Validated;
            // 
            // lblDot
            // 
            resources.ApplyResources(lblDot, "lblDot");
            lblDot.Name = "lblDot";
            // 
            // txtDot
            // 
            resources.ApplyResources(txtDot, "txtDot");
            txtDot.CharacterCasing = CharacterCasing.Upper;
            txtDot.Name = "txtDot";
            txtDot.KeyPress += txtDot_KeyPress;
            txtDot.TextChanged += txtDot_TextChanged;
            txtDot.Validating += txtDot_Validating;
            // 
            // tableToolbarBottom
            // 
            resources.ApplyResources(tableToolbarBottom, "tableToolbarBottom");
            tableToolbarBottom.Controls.Add(btnCorrectOcr, 1, 0);
            tableToolbarBottom.Controls.Add(btnApplyToAllOnAxle, 3, 0);
            tableToolbarBottom.Controls.Add(btnApplyToAllTires, 2, 0);
            tableToolbarBottom.Controls.Add(btnSearchTire, 0, 0);
            tableToolbarBottom.Name = "tableToolbarBottom";
            // 
            // btnCorrectOcr
            // 
            btnCorrectOcr.AutoEllipsis = true;
            badgeOcr.SetBadgeArea(btnCorrectOcr, new Rectangle(3, 3, 17, 17));
            badgeOcr.SetBadgeEnabled(btnCorrectOcr, true);
            resources.ApplyResources(btnCorrectOcr, "btnCorrectOcr");
            btnCorrectOcr.Image = Properties.Resources.OCR_24x24;
            btnCorrectOcr.Name = "btnCorrectOcr";
            btnCorrectOcr.UseCompatibleTextRendering = true;
            btnCorrectOcr.UseVisualStyleBackColor = true;
            btnCorrectOcr.Click += btnCorrectOcr_Click;
            // 
            // btnApplyToAllOnAxle
            // 
            btnApplyToAllOnAxle.AutoEllipsis = true;
            resources.ApplyResources(btnApplyToAllOnAxle, "btnApplyToAllOnAxle");
            btnApplyToAllOnAxle.ForeColor = SystemColors.ControlText;
            btnApplyToAllOnAxle.Image = Properties.Resources.ApplyAxle_24x24;
            btnApplyToAllOnAxle.Name = "btnApplyToAllOnAxle";
            toolTip.SetToolTip(btnApplyToAllOnAxle, resources.GetString("btnApplyToAllOnAxle.ToolTip"));
            btnApplyToAllOnAxle.UseCompatibleTextRendering = true;
            btnApplyToAllOnAxle.UseVisualStyleBackColor = true;
            btnApplyToAllOnAxle.Click += btnApplyToAllOnAxle_Click;
            // 
            // btnApplyToAllTires
            // 
            btnApplyToAllTires.AutoEllipsis = true;
            resources.ApplyResources(btnApplyToAllTires, "btnApplyToAllTires");
            btnApplyToAllTires.ForeColor = SystemColors.ControlText;
            btnApplyToAllTires.Image = Properties.Resources.ApplyAllTires_24x24;
            btnApplyToAllTires.Name = "btnApplyToAllTires";
            toolTip.SetToolTip(btnApplyToAllTires, resources.GetString("btnApplyToAllTires.ToolTip"));
            btnApplyToAllTires.UseCompatibleTextRendering = true;
            btnApplyToAllTires.UseVisualStyleBackColor = true;
            btnApplyToAllTires.Click += btnApplyToAllTires_Click;
            // 
            // btnSearchTire
            // 
            btnSearchTire.AutoEllipsis = true;
            resources.ApplyResources(btnSearchTire, "btnSearchTire");
            btnSearchTire.Image = Properties.Resources.Search_24x24;
            btnSearchTire.Name = "btnSearchTire";
            btnSearchTire.UseCompatibleTextRendering = true;
            btnSearchTire.UseVisualStyleBackColor = true;
            btnSearchTire.Click += btnSearchTire_Click;
            // 
            // panelInfoArea
            // 
            resources.ApplyResources(panelInfoArea, "panelInfoArea");
            panelInfoArea.Controls.Add(tableInfoArea);
            panelInfoArea.Name = "panelInfoArea";
            // 
            // tableToolbarLeft
            // 
            resources.ApplyResources(tableToolbarLeft, "tableToolbarLeft");
            tableToolbarLeft.Name = "tableToolbarLeft";
            // 
            // errorProvider
            // 
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            errorProvider.ContainerControl = this;
            // 
            // TireInfoControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelInfoArea);
            Controls.Add(tableToolbarLeft);
            Controls.Add(tableToolbarBottom);
            ForeColor = Color.FromArgb(64, 64, 64);
            Name = "TireInfoControl";
            tableInfoArea.ResumeLayout(false);
            tableInfoArea.PerformLayout();
            groupCustomProperties.ResumeLayout(false);
            groupCustomProperties.PerformLayout();
            panel6.ResumeLayout(false);
            panel6.PerformLayout();
            panelArticleId.ResumeLayout(false);
            panelArticleId.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            panelAdditionalFeatures.ResumeLayout(false);
            panelAdditionalFeatures.PerformLayout();
            groupAdditionalFeatures.ResumeLayout(false);
            groupAdditionalFeatures.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel2.PerformLayout();
            panelOemLabels.ResumeLayout(false);
            panelAddOemLabel.ResumeLayout(false);
            tableToolbarBottom.ResumeLayout(false);
            panelInfoArea.ResumeLayout(false);
            panelInfoArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)bindSrcTire).EndInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            ResumeLayout(false);
        }

        private TableLayoutPanel tableInfoArea;
        private FlowLayoutPanel panel6;
        private NumericTextBox numAirPressure;
        private TsTextBox txtRimSize;
        private Label lblTireModel;
        private AutocompleteTextBox txtModel;
        private AutocompleteTextBox txtManufacturer;
        private Label lblRimDesignation;
        private Label lblPressure;
        private Label lblTireManufacturer;
        private BindingSource bindSrcTire;
        private Label lblTireSize;
        private Button btnApplyToAllTires;
        private AutocompleteTextBox txtTireSize;
        private FlowLayoutPanel flowLayoutPanel1;
        private RadioButton radioSeasonNone;
        private RadioButton radioSeasonSummer;
        private RadioButton radioSeasonWinter;
        private RadioButton radioSeasonAllseason;
        private AutocompleteTextBox txtSpeedIndex;
        private TsTextBox txtDot;
        private Label lblDot;
        private Label lblLoadIndex;
        private AutocompleteTextBox txtLoadIndex;
        private TsTextBox txtRdksId;
        private Label label4;
        private Label lblSeason;
        private TextBox txtTireComment;
        private Label label16;
        private Label lblPressureUnit;
        private Button btnSearchTire;
        private TableLayoutPanel tableToolbarBottom;
        private Button btnApplyToAllOnAxle;
        private ToolTip toolTip;
        private Panel panelInfoArea;
        private Label lblScrollTarget;
        private Label lblArticleIdDesc;
        private FlowLayoutPanel panelArticleId;
        private Button btnRemoveArticle;
        private Button btnCorrectOcr;
        private Panel panelAdditionalFeatures;
        private TableLayoutPanel tableLayoutPanel2;
        private CheckBox checkSealInside;
        private Label lblOemLabels;
        private AutocompleteTextBox cboOeTireList;
        private CheckBox checkRunFlat;
        private CollapseGroupBox groupAdditionalFeatures;
        private FlowLayoutPanel flowLayoutPanel2;
        private Label lblAdditionalLabels;
        private TsTextBox txtAdditionalLabels;
        private Label lblRimType;
        private ComboBox cboRimType;
        private Label lblSpeedIndex;
        private TableLayoutPanel tableToolbarLeft;
        private Badge badgeOcr;
        private FlowLayoutPanel panelOemLabels;
        private Panel panelAddOemLabel;
        private Button btnAddOemLabel;
        private CustomPropertyListCtl listCustomProperties;
        private GroupBox groupCustomProperties;
        private TsTextBox txtArticleId;
        private ErrorProvider errorProvider;
        private CheckBox checkStuds;
        private CheckBox checkNcs;
    }
}
