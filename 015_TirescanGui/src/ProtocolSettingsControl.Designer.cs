namespace Tirescan.Gui
{
    partial class ProtocolSettingsControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtocolSettingsControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupProtocolBody = new System.Windows.Forms.GroupBox();
            this.checkShowInfoRatingsOnProtocol = new System.Windows.Forms.CheckBox();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel12 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkProtocolTireManufacturer = new System.Windows.Forms.CheckBox();
            this.checkProtocolTireModel = new System.Windows.Forms.CheckBox();
            this.checkProtocolTireSize = new System.Windows.Forms.CheckBox();
            this.checkProtocolSeason = new System.Windows.Forms.CheckBox();
            this.checkProtocolDot = new System.Windows.Forms.CheckBox();
            this.checkProtocolRimDesignation = new System.Windows.Forms.CheckBox();
            this.checkProtocolTireOtherMarks = new System.Windows.Forms.CheckBox();
            this.checkProtocolTireComment = new System.Windows.Forms.CheckBox();
            this.groupProtocolHeader = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel11 = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.btnDeleteCompanyLogo = new System.Windows.Forms.Button();
            this.btnBrowseCustomerLogo = new System.Windows.Forms.Button();
            this.pbPrintoutCustomerLogo = new System.Windows.Forms.PictureBox();
            this.txtCustomerInfo = new System.Windows.Forms.TextBox();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.panelAddCustomInputsToList = new System.Windows.Forms.FlowLayoutPanel();
            this.checkRemoveEntriesWithEmptyValues = new System.Windows.Forms.CheckBox();
            this.checkAddCustomInfosToProtocol = new System.Windows.Forms.CheckBox();
            this.btnPrintoutEntryDown = new System.Windows.Forms.Button();
            this.btnPrintoutEntryUp = new System.Windows.Forms.Button();
            this.btnAddPrintoutEntry = new System.Windows.Forms.Button();
            this.btnDeletePrintoutEntry = new System.Windows.Forms.Button();
            this.gridPrintoutEntries = new System.Windows.Forms.DataGridView();
            this.colEntryType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colUserAlias = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupGeneral = new System.Windows.Forms.GroupBox();
            this.flowOverlayPanel2 = new Tirescan.Forms.FlowOverlayPanel();
            this.btnOpenPrintSettings = new System.Windows.Forms.Button();
            this.checkProtocolUseFullPhotoResolution = new System.Windows.Forms.CheckBox();
            this.helpProtocolUseFullPhotoResolution = new Tirescan.Forms.HelpButton();
            this.bindSourcePrintOutEntries = new System.Windows.Forms.BindingSource(this.components);
            this.groupProtocolBody.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.flowLayoutPanel12.SuspendLayout();
            this.groupProtocolHeader.SuspendLayout();
            this.flowLayoutPanel11.SuspendLayout();
            this.groupBox14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPrintoutCustomerLogo)).BeginInit();
            this.groupBox16.SuspendLayout();
            this.panelAddCustomInputsToList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridPrintoutEntries)).BeginInit();
            this.groupGeneral.SuspendLayout();
            this.flowOverlayPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindSourcePrintOutEntries)).BeginInit();
            this.SuspendLayout();
            // 
            // groupProtocolBody
            // 
            resources.ApplyResources(this.groupProtocolBody, "groupProtocolBody");
            this.groupProtocolBody.Controls.Add(this.checkShowInfoRatingsOnProtocol);
            this.groupProtocolBody.Controls.Add(this.groupBox12);
            this.groupProtocolBody.Name = "groupProtocolBody";
            this.groupProtocolBody.TabStop = false;
            // 
            // checkShowInfoRatingsOnProtocol
            // 
            resources.ApplyResources(this.checkShowInfoRatingsOnProtocol, "checkShowInfoRatingsOnProtocol");
            this.checkShowInfoRatingsOnProtocol.Name = "checkShowInfoRatingsOnProtocol";
            this.checkShowInfoRatingsOnProtocol.UseVisualStyleBackColor = true;
            // 
            // groupBox12
            // 
            resources.ApplyResources(this.groupBox12, "groupBox12");
            this.groupBox12.Controls.Add(this.flowLayoutPanel12);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.TabStop = false;
            // 
            // flowLayoutPanel12
            // 
            resources.ApplyResources(this.flowLayoutPanel12, "flowLayoutPanel12");
            this.flowLayoutPanel12.Controls.Add(this.checkProtocolTireManufacturer);
            this.flowLayoutPanel12.Controls.Add(this.checkProtocolTireModel);
            this.flowLayoutPanel12.Controls.Add(this.checkProtocolTireSize);
            this.flowLayoutPanel12.Controls.Add(this.checkProtocolSeason);
            this.flowLayoutPanel12.Controls.Add(this.checkProtocolDot);
            this.flowLayoutPanel12.Controls.Add(this.checkProtocolRimDesignation);
            this.flowLayoutPanel12.Controls.Add(this.checkProtocolTireOtherMarks);
            this.flowLayoutPanel12.Controls.Add(this.checkProtocolTireComment);
            this.flowLayoutPanel12.Name = "flowLayoutPanel12";
            // 
            // checkProtocolTireManufacturer
            // 
            resources.ApplyResources(this.checkProtocolTireManufacturer, "checkProtocolTireManufacturer");
            this.checkProtocolTireManufacturer.Name = "checkProtocolTireManufacturer";
            this.checkProtocolTireManufacturer.UseVisualStyleBackColor = true;
            // 
            // checkProtocolTireModel
            // 
            resources.ApplyResources(this.checkProtocolTireModel, "checkProtocolTireModel");
            this.checkProtocolTireModel.Name = "checkProtocolTireModel";
            this.checkProtocolTireModel.UseVisualStyleBackColor = true;
            // 
            // checkProtocolTireSize
            // 
            resources.ApplyResources(this.checkProtocolTireSize, "checkProtocolTireSize");
            this.checkProtocolTireSize.Name = "checkProtocolTireSize";
            this.checkProtocolTireSize.UseVisualStyleBackColor = true;
            // 
            // checkProtocolSeason
            // 
            resources.ApplyResources(this.checkProtocolSeason, "checkProtocolSeason");
            this.checkProtocolSeason.Name = "checkProtocolSeason";
            this.checkProtocolSeason.UseVisualStyleBackColor = true;
            // 
            // checkProtocolDot
            // 
            resources.ApplyResources(this.checkProtocolDot, "checkProtocolDot");
            this.checkProtocolDot.Name = "checkProtocolDot";
            this.checkProtocolDot.UseVisualStyleBackColor = true;
            // 
            // checkProtocolRimDesignation
            // 
            resources.ApplyResources(this.checkProtocolRimDesignation, "checkProtocolRimDesignation");
            this.checkProtocolRimDesignation.Name = "checkProtocolRimDesignation";
            this.checkProtocolRimDesignation.UseVisualStyleBackColor = true;
            // 
            // checkProtocolTireOtherMarks
            // 
            resources.ApplyResources(this.checkProtocolTireOtherMarks, "checkProtocolTireOtherMarks");
            this.checkProtocolTireOtherMarks.Name = "checkProtocolTireOtherMarks";
            this.checkProtocolTireOtherMarks.UseVisualStyleBackColor = true;
            // 
            // checkProtocolTireComment
            // 
            resources.ApplyResources(this.checkProtocolTireComment, "checkProtocolTireComment");
            this.checkProtocolTireComment.Name = "checkProtocolTireComment";
            this.checkProtocolTireComment.UseVisualStyleBackColor = true;
            // 
            // groupProtocolHeader
            // 
            resources.ApplyResources(this.groupProtocolHeader, "groupProtocolHeader");
            this.groupProtocolHeader.Controls.Add(this.flowLayoutPanel11);
            this.groupProtocolHeader.Name = "groupProtocolHeader";
            this.groupProtocolHeader.TabStop = false;
            // 
            // flowLayoutPanel11
            // 
            resources.ApplyResources(this.flowLayoutPanel11, "flowLayoutPanel11");
            this.flowLayoutPanel11.Controls.Add(this.groupBox14);
            this.flowLayoutPanel11.Controls.Add(this.groupBox16);
            this.flowLayoutPanel11.Name = "flowLayoutPanel11";
            // 
            // groupBox14
            // 
            resources.ApplyResources(this.groupBox14, "groupBox14");
            this.groupBox14.Controls.Add(this.label14);
            this.groupBox14.Controls.Add(this.label13);
            this.groupBox14.Controls.Add(this.btnDeleteCompanyLogo);
            this.groupBox14.Controls.Add(this.btnBrowseCustomerLogo);
            this.groupBox14.Controls.Add(this.pbPrintoutCustomerLogo);
            this.groupBox14.Controls.Add(this.txtCustomerInfo);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.TabStop = false;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // btnDeleteCompanyLogo
            // 
            resources.ApplyResources(this.btnDeleteCompanyLogo, "btnDeleteCompanyLogo");
            this.btnDeleteCompanyLogo.Name = "btnDeleteCompanyLogo";
            this.btnDeleteCompanyLogo.UseVisualStyleBackColor = false;
            this.btnDeleteCompanyLogo.Click += new System.EventHandler(this.btnPrintoutDeleteCompanyLogo_Click);
            // 
            // btnBrowseCustomerLogo
            // 
            resources.ApplyResources(this.btnBrowseCustomerLogo, "btnBrowseCustomerLogo");
            this.btnBrowseCustomerLogo.Name = "btnBrowseCustomerLogo";
            this.btnBrowseCustomerLogo.UseVisualStyleBackColor = false;
            this.btnBrowseCustomerLogo.Click += new System.EventHandler(this.btnPrintoutBrowseCustomerLogo_Click);
            // 
            // pbPrintoutCustomerLogo
            // 
            this.pbPrintoutCustomerLogo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pbPrintoutCustomerLogo, "pbPrintoutCustomerLogo");
            this.pbPrintoutCustomerLogo.Name = "pbPrintoutCustomerLogo";
            this.pbPrintoutCustomerLogo.TabStop = false;
            this.pbPrintoutCustomerLogo.Tag = "CustomerLogo";
            // 
            // txtCustomerInfo
            // 
            this.txtCustomerInfo.AcceptsReturn = true;
            resources.ApplyResources(this.txtCustomerInfo, "txtCustomerInfo");
            this.txtCustomerInfo.Name = "txtCustomerInfo";
            // 
            // groupBox16
            // 
            resources.ApplyResources(this.groupBox16, "groupBox16");
            this.groupBox16.Controls.Add(this.panelAddCustomInputsToList);
            this.groupBox16.Controls.Add(this.btnPrintoutEntryDown);
            this.groupBox16.Controls.Add(this.btnPrintoutEntryUp);
            this.groupBox16.Controls.Add(this.btnAddPrintoutEntry);
            this.groupBox16.Controls.Add(this.btnDeletePrintoutEntry);
            this.groupBox16.Controls.Add(this.gridPrintoutEntries);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.TabStop = false;
            // 
            // panelAddCustomInputsToList
            // 
            resources.ApplyResources(this.panelAddCustomInputsToList, "panelAddCustomInputsToList");
            this.panelAddCustomInputsToList.Controls.Add(this.checkRemoveEntriesWithEmptyValues);
            this.panelAddCustomInputsToList.Controls.Add(this.checkAddCustomInfosToProtocol);
            this.panelAddCustomInputsToList.Name = "panelAddCustomInputsToList";
            // 
            // checkRemoveEntriesWithEmptyValues
            // 
            resources.ApplyResources(this.checkRemoveEntriesWithEmptyValues, "checkRemoveEntriesWithEmptyValues");
            this.checkRemoveEntriesWithEmptyValues.Name = "checkRemoveEntriesWithEmptyValues";
            this.checkRemoveEntriesWithEmptyValues.UseVisualStyleBackColor = true;
            // 
            // checkAddCustomInfosToProtocol
            // 
            resources.ApplyResources(this.checkAddCustomInfosToProtocol, "checkAddCustomInfosToProtocol");
            this.checkAddCustomInfosToProtocol.Name = "checkAddCustomInfosToProtocol";
            this.checkAddCustomInfosToProtocol.UseVisualStyleBackColor = true;
            // 
            // btnPrintoutEntryDown
            // 
            resources.ApplyResources(this.btnPrintoutEntryDown, "btnPrintoutEntryDown");
            this.btnPrintoutEntryDown.Name = "btnPrintoutEntryDown";
            this.btnPrintoutEntryDown.UseVisualStyleBackColor = false;
            this.btnPrintoutEntryDown.Click += new System.EventHandler(this.BtnPrintoutEntryDown_Click);
            // 
            // btnPrintoutEntryUp
            // 
            resources.ApplyResources(this.btnPrintoutEntryUp, "btnPrintoutEntryUp");
            this.btnPrintoutEntryUp.Name = "btnPrintoutEntryUp";
            this.btnPrintoutEntryUp.UseVisualStyleBackColor = false;
            this.btnPrintoutEntryUp.Click += new System.EventHandler(this.BtnPrintoutEntryUp_Click);
            // 
            // btnAddPrintoutEntry
            // 
            this.btnAddPrintoutEntry.Image = global::Tirescan.Gui.Properties.Resources.Add_16x16_dark;
            resources.ApplyResources(this.btnAddPrintoutEntry, "btnAddPrintoutEntry");
            this.btnAddPrintoutEntry.Name = "btnAddPrintoutEntry";
            this.btnAddPrintoutEntry.UseVisualStyleBackColor = false;
            this.btnAddPrintoutEntry.Click += new System.EventHandler(this.BtnAddPrintoutEntry_Click);
            // 
            // btnDeletePrintoutEntry
            // 
            this.btnDeletePrintoutEntry.Image = Tirescan.Gui.Properties.Resources.Remove_16x16;
            resources.ApplyResources(this.btnDeletePrintoutEntry, "btnDeletePrintoutEntry");
            this.btnDeletePrintoutEntry.Name = "btnDeletePrintoutEntry";
            this.btnDeletePrintoutEntry.UseVisualStyleBackColor = false;
            this.btnDeletePrintoutEntry.Click += new System.EventHandler(this.BtnDeletePrintoutEntry_Click);
            // 
            // gridPrintoutEntries
            // 
            this.gridPrintoutEntries.AllowUserToAddRows = false;
            this.gridPrintoutEntries.AllowUserToResizeRows = false;
            this.gridPrintoutEntries.BackgroundColor = System.Drawing.SystemColors.Control;
            this.gridPrintoutEntries.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridPrintoutEntries.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gridPrintoutEntries.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colEntryType,
            this.colUserAlias});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridPrintoutEntries.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.gridPrintoutEntries, "gridPrintoutEntries");
            this.gridPrintoutEntries.MultiSelect = false;
            this.gridPrintoutEntries.Name = "gridPrintoutEntries";
            this.gridPrintoutEntries.RowHeadersVisible = false;
            this.gridPrintoutEntries.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridPrintoutEntries.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // colEntryType
            // 
            this.colEntryType.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            resources.ApplyResources(this.colEntryType, "colEntryType");
            this.colEntryType.Name = "colEntryType";
            this.colEntryType.ReadOnly = true;
            // 
            // colUserAlias
            // 
            this.colUserAlias.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colUserAlias, "colUserAlias");
            this.colUserAlias.Name = "colUserAlias";
            // 
            // groupGeneral
            // 
            resources.ApplyResources(this.groupGeneral, "groupGeneral");
            this.groupGeneral.Controls.Add(this.flowOverlayPanel2);
            this.groupGeneral.Name = "groupGeneral";
            this.groupGeneral.TabStop = false;
            // 
            // flowOverlayPanel2
            // 
            resources.ApplyResources(this.flowOverlayPanel2, "flowOverlayPanel2");
            this.flowOverlayPanel2.Controls.Add(this.btnOpenPrintSettings);
            this.flowOverlayPanel2.Controls.Add(this.checkProtocolUseFullPhotoResolution);
            this.flowOverlayPanel2.Controls.Add(this.helpProtocolUseFullPhotoResolution);
            this.flowOverlayPanel2.Name = "flowOverlayPanel2";
            // 
            // btnOpenPrintSettings
            // 
            resources.ApplyResources(this.btnOpenPrintSettings, "btnOpenPrintSettings");
            this.flowOverlayPanel2.SetFlowBreak(this.btnOpenPrintSettings, true);
            this.btnOpenPrintSettings.Image = global::Tirescan.Gui.Properties.Resources.Print_16x;
            this.btnOpenPrintSettings.Name = "btnOpenPrintSettings";
            this.btnOpenPrintSettings.UseVisualStyleBackColor = true;
            this.btnOpenPrintSettings.Click += new System.EventHandler(this.BtnOpenPrintSettings_Click);
            // 
            // checkProtocolUseFullPhotoResolution
            // 
            resources.ApplyResources(this.checkProtocolUseFullPhotoResolution, "checkProtocolUseFullPhotoResolution");
            this.checkProtocolUseFullPhotoResolution.Name = "checkProtocolUseFullPhotoResolution";
            this.checkProtocolUseFullPhotoResolution.UseVisualStyleBackColor = true;
            // 
            // helpProtocolUseFullPhotoResolution
            // 
            resources.ApplyResources(this.helpProtocolUseFullPhotoResolution, "helpProtocolUseFullPhotoResolution");
            this.helpProtocolUseFullPhotoResolution.FlatAppearance.BorderSize = 0;
            this.helpProtocolUseFullPhotoResolution.Name = "helpProtocolUseFullPhotoResolution";
            this.helpProtocolUseFullPhotoResolution.UseVisualStyleBackColor = true;
            // 
            // ProtocolSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupProtocolBody);
            this.Controls.Add(this.groupProtocolHeader);
            this.Controls.Add(this.groupGeneral);
            this.Name = "ProtocolSettingsControl";
            this.groupProtocolBody.ResumeLayout(false);
            this.groupProtocolBody.PerformLayout();
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            this.flowLayoutPanel12.ResumeLayout(false);
            this.flowLayoutPanel12.PerformLayout();
            this.groupProtocolHeader.ResumeLayout(false);
            this.groupProtocolHeader.PerformLayout();
            this.flowLayoutPanel11.ResumeLayout(false);
            this.flowLayoutPanel11.PerformLayout();
            this.groupBox14.ResumeLayout(false);
            this.groupBox14.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPrintoutCustomerLogo)).EndInit();
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            this.panelAddCustomInputsToList.ResumeLayout(false);
            this.panelAddCustomInputsToList.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridPrintoutEntries)).EndInit();
            this.groupGeneral.ResumeLayout(false);
            this.groupGeneral.PerformLayout();
            this.flowOverlayPanel2.ResumeLayout(false);
            this.flowOverlayPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindSourcePrintOutEntries)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupProtocolBody;
        private System.Windows.Forms.CheckBox checkShowInfoRatingsOnProtocol;
        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel12;
        private System.Windows.Forms.CheckBox checkProtocolTireManufacturer;
        private System.Windows.Forms.CheckBox checkProtocolTireModel;
        private System.Windows.Forms.CheckBox checkProtocolTireSize;
        private System.Windows.Forms.CheckBox checkProtocolDot;
        private System.Windows.Forms.CheckBox checkProtocolRimDesignation;
        private System.Windows.Forms.CheckBox checkProtocolTireOtherMarks;
        private System.Windows.Forms.CheckBox checkProtocolTireComment;
        private System.Windows.Forms.GroupBox groupProtocolHeader;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel11;
        private System.Windows.Forms.GroupBox groupBox14;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button btnDeleteCompanyLogo;
        private System.Windows.Forms.PictureBox pbPrintoutCustomerLogo;
        private System.Windows.Forms.TextBox txtCustomerInfo;
        private System.Windows.Forms.GroupBox groupBox16;
        private System.Windows.Forms.CheckBox checkAddCustomInfosToProtocol;
        private System.Windows.Forms.LinkLabel linkGotoCustomInfoFields;
        private System.Windows.Forms.Button btnPrintoutEntryDown;
        private System.Windows.Forms.Button btnPrintoutEntryUp;
        private System.Windows.Forms.Button btnAddPrintoutEntry;
        private System.Windows.Forms.Button btnDeletePrintoutEntry;
        private System.Windows.Forms.DataGridView gridPrintoutEntries;
        private System.Windows.Forms.DataGridViewComboBoxColumn colEntryType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUserAlias;
        private System.Windows.Forms.GroupBox groupGeneral;
        private Tirescan.Forms.FlowOverlayPanel flowOverlayPanel2;
        private System.Windows.Forms.Button btnOpenPrintSettings;
        private System.Windows.Forms.CheckBox checkProtocolUseFullPhotoResolution;
        private Tirescan.Forms.HelpButton helpProtocolUseFullPhotoResolution;
        private System.Windows.Forms.BindingSource bindSourcePrintOutEntries;
        private System.Windows.Forms.Button btnBrowseCustomerLogo;
        public System.Windows.Forms.FlowLayoutPanel panelAddCustomInputsToList;
        private System.Windows.Forms.CheckBox checkProtocolSeason;
        private System.Windows.Forms.CheckBox checkRemoveEntriesWithEmptyValues;
    }
}
