/*
 * Builds part of the settings dialog's nested controls: export, cleanup, custom-field grids and
 * required inputs, with localized resources and event handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;
using Tirescan.Core;
using Tirescan.Forms;

namespace Tirescan.Gui
{
    public partial class SettingsForm : DefaultDialogForm
    {
        /// <summary>
        /// The literal strings here are control and font names, not text shown to users.
        /// </summary>
        [SuppressMessage("ReSharper", "LocalizableElement")]
        private void InitializeComponentPart3()
        {
            ComponentResourceManager resources =
                new ComponentResourceManager(typeof(SettingsForm));
            DataGridViewCellStyle resource = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle resource1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            
            checkPostProcessingEnabled.Name = "checkPostProcessingEnabled";
            checkPostProcessingEnabled.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.groupTemporaryExport, "groupTemporaryExport");
            this.groupTemporaryExport.Controls.Add(this.tableLayoutPanel19);
            this.groupTemporaryExport.Name = "groupTemporaryExport";
            this.groupTemporaryExport.TabStop = false;

            resources.ApplyResources(this.tableLayoutPanel19, "tableLayoutPanel19");
            this.tableLayoutPanel19.Controls.Add(this.groupBox9, 0, 1);
            this.tableLayoutPanel19.Controls.Add(this.label56, 0, 0);
            this.tableLayoutPanel19.Controls.Add(this.linkOpenExportTempDirectory, 3, 0);
            this.tableLayoutPanel19.Controls.Add(this.btnBrowseTempExportPath, 2, 0);
            this.tableLayoutPanel19.Controls.Add(this.txtExportTempDirectory, 1, 0);
            this.tableLayoutPanel19.Name = "tableLayoutPanel19";

            resources.ApplyResources(this.groupBox9, "groupBox9");
            this.tableLayoutPanel19.SetColumnSpan(this.groupBox9, 4);
            this.groupBox9.Controls.Add(this.flowLayoutPanel4);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.TabStop = false;
            
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Controls.Add(this.checkTempDirCleanUpEnabled);
            this.flowLayoutPanel4.Controls.Add(this.btnTempDirCleanUp);
            this.flowLayoutPanel4.Controls.Add(this.label69);
            this.flowLayoutPanel4.Controls.Add(this.numTempDirCleanUpDuration);
            this.flowLayoutPanel4.Controls.Add(this.label49);
            this.flowLayoutPanel4.Controls.Add(this.label48);
            this.flowLayoutPanel4.Controls.Add(this.radioTempDirDeleteWayRecycleBin);
            this.flowLayoutPanel4.Controls.Add(this.radioTempDirDeleteWayFinally);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            
            resources.ApplyResources(this.checkTempDirCleanUpEnabled, "checkTempDirCleanUpEnabled");
            this.checkTempDirCleanUpEnabled.Name = "checkTempDirCleanUpEnabled";
            this.checkTempDirCleanUpEnabled.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.btnTempDirCleanUp, "btnTempDirCleanUp");
            this.flowLayoutPanel4.SetFlowBreak(this.btnTempDirCleanUp, true);
            this.btnTempDirCleanUp.Image = global::Tirescan.Gui.Properties.Resources.Remove_16x16;
            this.btnTempDirCleanUp.Name = "btnTempDirCleanUp";
            this.btnTempDirCleanUp.UseVisualStyleBackColor = true;
            this.btnTempDirCleanUp.Click += new EventHandler(this.btnTempDirCleanUp_Click);

            resources.ApplyResources(this.label69, "label69");
            this.label69.Name = "label69";
            
            resources.ApplyResources(this.numTempDirCleanUpDuration, "numTempDirCleanUpDuration");
            this.numTempDirCleanUpDuration.Maximum = (double)new decimal(new int[] { 99999, 0, 0, 0 });
            this.numTempDirCleanUpDuration.Minimum = (double)new decimal(new int[] { 1, 0, 0, 0 });
            this.numTempDirCleanUpDuration.Name = "numTempDirCleanUpDuration";
            this.numTempDirCleanUpDuration.Value = (double)new decimal(new int[] { 0, 0, 0, 0 });

            resources.ApplyResources(this.label49, "label49");
            this.flowLayoutPanel4.SetFlowBreak(this.label49, true);
            this.label49.Name = "label49";

            resources.ApplyResources(this.label48, "label48");
            this.label48.Name = "label48";
            
            resources.ApplyResources(this.radioTempDirDeleteWayRecycleBin, "radioTempDirDeleteWayRecycleBin");
            this.radioTempDirDeleteWayRecycleBin.Name = "radioTempDirDeleteWayRecycleBin";
            this.radioTempDirDeleteWayRecycleBin.TabStop = true;
            this.radioTempDirDeleteWayRecycleBin.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.radioTempDirDeleteWayFinally, "radioTempDirDeleteWayFinally");
            this.radioTempDirDeleteWayFinally.Name = "radioTempDirDeleteWayFinally";
            this.radioTempDirDeleteWayFinally.TabStop = true;
            this.radioTempDirDeleteWayFinally.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.label56, "label56");
            this.label56.Name = "label56";

            resources.ApplyResources(this.linkOpenExportTempDirectory, "linkOpenExportTempDirectory");
            this.linkOpenExportTempDirectory.Name = "linkOpenExportTempDirectory";
            this.linkOpenExportTempDirectory.TabStop = true;
            this.linkOpenExportTempDirectory.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkOpenExportTempDirectory_LinkClicked);

            resources.ApplyResources(this.btnBrowseTempExportPath, "btnBrowseTempExportPath");
            this.btnBrowseTempExportPath.Name = "btnBrowseTempExportPath";
            this.btnBrowseTempExportPath.UseVisualStyleBackColor = true;
            this.btnBrowseTempExportPath.Click += new EventHandler(this.btnBrowseTempExportPath_Click);

            resources.ApplyResources(this.txtExportTempDirectory, "txtExportTempDirectory");
            this.txtExportTempDirectory.Name = "txtExportTempDirectory";
            
            resources.ApplyResources(this.groupExportDirectory, "groupExportDirectory");
            this.groupExportDirectory.Controls.Add(this.tableLayoutPanel8);
            this.groupExportDirectory.Name = "groupExportDirectory";
            this.groupExportDirectory.TabStop = false;

            resources.ApplyResources(this.tableLayoutPanel8, "tableLayoutPanel8");
            this.tableLayoutPanel8.Controls.Add(this.label42, 0, 0);
            this.tableLayoutPanel8.Controls.Add(this.lblExportPassword, 0, 3);
            this.tableLayoutPanel8.Controls.Add(this.lblExportUsername, 0, 2);
            this.tableLayoutPanel8.Controls.Add(this.label32, 0, 1);
            this.tableLayoutPanel8.Controls.Add(this.btnBrowseExportPath, 3, 1);
            this.tableLayoutPanel8.Controls.Add(this.txtDefaultSavePath, 1, 1);
            this.tableLayoutPanel8.Controls.Add(this.txtExportPassword, 1, 3);
            this.tableLayoutPanel8.Controls.Add(this.txtExportUsername, 1, 2);
            this.tableLayoutPanel8.Controls.Add(this.cboExportDestType, 1, 0);
            this.tableLayoutPanel8.Controls.Add(this.linkOpenExportDirectory, 4, 1);
            this.tableLayoutPanel8.Controls.Add(this.btnTestFtpConnection, 2, 3);
            this.tableLayoutPanel8.Controls.Add(this.checkCloseConnectionAfterExport, 0, 4);
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            
            resources.ApplyResources(this.label42, "label42");
            this.label42.Name = "label42";
            
            resources.ApplyResources(this.lblExportPassword, "lblExportPassword");
            this.lblExportPassword.Name = "lblExportPassword";

            resources.ApplyResources(this.lblExportUsername, "lblExportUsername");
            this.lblExportUsername.Name = "lblExportUsername";
            
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            
            resources.ApplyResources(this.btnBrowseExportPath, "btnBrowseExportPath");
            this.btnBrowseExportPath.Name = "btnBrowseExportPath";
            this.btnBrowseExportPath.UseVisualStyleBackColor = true;
            this.btnBrowseExportPath.Click += new EventHandler(this.btnBrowseExportPath_Click);

            resources.ApplyResources(this.txtDefaultSavePath, "txtDefaultSavePath");
            this.tableLayoutPanel8.SetColumnSpan(this.txtDefaultSavePath, 2);
            this.txtDefaultSavePath.Name = "txtDefaultSavePath";
            this.txtDefaultSavePath.TextChanged += new EventHandler(this.txtDefaultSavePath_TextChanged);

            resources.ApplyResources(this.txtExportPassword, "txtExportPassword");
            this.txtExportPassword.Name = "txtExportPassword";
            resources.ApplyResources(this.txtExportUsername, "txtExportUsername");
            this.txtExportUsername.Name = "txtExportUsername";

            resources.ApplyResources(this.cboExportDestType, "cboExportDestType");
            this.cboExportDestType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboExportDestType.FormattingEnabled = true;
            this.cboExportDestType.Items.AddRange(new object[] {resources.GetString("cboExportDestType.Items"), resources.GetString("cboExportDestType.Items1"), resources.GetString("cboExportDestType.Items2")});
            this.cboExportDestType.Name = "cboExportDestType";
            this.cboExportDestType.SelectedIndexChanged += new EventHandler(this.cboExportDestType_SelectedIndexChanged);
            
            resources.ApplyResources(this.linkOpenExportDirectory, "linkOpenExportDirectory");
            this.linkOpenExportDirectory.Name = "linkOpenExportDirectory";
            this.linkOpenExportDirectory.TabStop = true;
            this.linkOpenExportDirectory.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkOpenExportDirectory_LinkClicked);

            resources.ApplyResources(this.btnTestFtpConnection, "btnTestFtpConnection");
            this.btnTestFtpConnection.Name = "btnTestFtpConnection";
            this.btnTestFtpConnection.UseVisualStyleBackColor = true;
            this.btnTestFtpConnection.Click += new EventHandler(this.btnTestFtpConnection_Click);

            resources.ApplyResources(this.checkCloseConnectionAfterExport, "checkCloseConnectionAfterExport");
            this.tableLayoutPanel8.SetColumnSpan(this.checkCloseConnectionAfterExport, 3);
            this.checkCloseConnectionAfterExport.Name = "checkCloseConnectionAfterExport";
            this.checkCloseConnectionAfterExport.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.tableLayoutPanel18, "tableLayoutPanel18");
            this.tableLayoutPanel18.Controls.Add(this.checkExportXml, 1, 4);
            this.tableLayoutPanel18.Controls.Add(this.checkExportTreadDepthImage, 1, 3);
            this.tableLayoutPanel18.Controls.Add(this.checkExportFalsecolor, 1, 2);
            this.tableLayoutPanel18.Controls.Add(this.label62, 2, 0);
            this.tableLayoutPanel18.Controls.Add(this.label59, 1, 0);
            this.tableLayoutPanel18.Controls.Add(this.checkExportTempProjectFile, 2, 1);
            this.tableLayoutPanel18.Controls.Add(this.checkExportProjectFile, 1, 1);
            this.tableLayoutPanel18.Controls.Add(this.label57, 0, 1);
            this.tableLayoutPanel18.Controls.Add(this.label58, 0, 0);
            this.tableLayoutPanel18.Controls.Add(this.checkExportTempFalsecolor, 2, 2);
            this.tableLayoutPanel18.Controls.Add(this.label63, 0, 2);
            this.tableLayoutPanel18.Controls.Add(this.checkExportTempTreadDepthImage, 2, 3);
            this.tableLayoutPanel18.Controls.Add(this.label64, 0, 3);
            this.tableLayoutPanel18.Controls.Add(this.checkExportTempXml, 2, 4);
            this.tableLayoutPanel18.Controls.Add(this.label65, 0, 4);
            this.tableLayoutPanel18.Controls.Add(this.label66, 0, 5);
            this.tableLayoutPanel18.Controls.Add(this.label67, 0, 6);
            this.tableLayoutPanel18.Controls.Add(this.checkExportVehiclePhotoes, 1, 6);
            this.tableLayoutPanel18.Controls.Add(this.checkExportTempVehiclePhotoes, 2, 6);
            this.tableLayoutPanel18.Controls.Add(this.label68, 0, 7);
            this.tableLayoutPanel18.Controls.Add(this.checkExportTirePhotoes, 1, 7);
            this.tableLayoutPanel18.Controls.Add(this.checkExportTempTirePhotoes, 2, 7);
            this.tableLayoutPanel18.Controls.Add(this.btnOpenXmlSettings, 3, 4);
            this.tableLayoutPanel18.Controls.Add(this.checkExportProtocol, 1, 5);
            this.tableLayoutPanel18.Controls.Add(this.checkExportTempProtocol, 2, 5);
            this.tableLayoutPanel18.Name = "tableLayoutPanel18";

            resources.ApplyResources(this.checkExportXml, "checkExportXml");
            this.checkExportXml.Name = "checkExportXml";
            this.checkExportXml.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.checkExportTreadDepthImage, "checkExportTreadDepthImage");
            this.checkExportTreadDepthImage.Name = "checkExportTreadDepthImage";
            this.checkExportTreadDepthImage.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.checkExportFalsecolor, "checkExportFalsecolor");
            this.checkExportFalsecolor.Name = "checkExportFalsecolor";
            this.checkExportFalsecolor.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.label62, "label62");
            this.label62.Name = "label62";
            
            resources.ApplyResources(this.label59, "label59");
            this.label59.Name = "label59";
            
            resources.ApplyResources(this.checkExportTempProjectFile, "checkExportTempProjectFile");
            this.checkExportTempProjectFile.Name = "checkExportTempProjectFile";
            this.checkExportTempProjectFile.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.checkExportProjectFile, "checkExportProjectFile");
            this.checkExportProjectFile.Name = "checkExportProjectFile";
            this.checkExportProjectFile.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.label57, "label57");
            this.label57.Name = "label57";
            
            resources.ApplyResources(this.label58, "label58");
            this.label58.Name = "label58";

            resources.ApplyResources(this.checkExportTempFalsecolor, "checkExportTempFalsecolor");
            this.checkExportTempFalsecolor.Name = "checkExportTempFalsecolor";
            this.checkExportTempFalsecolor.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.label63, "label63");
            this.label63.Name = "label63";

            resources.ApplyResources(this.checkExportTempTreadDepthImage, "checkExportTempTreadDepthImage");
            this.checkExportTempTreadDepthImage.Name = "checkExportTempTreadDepthImage";
            this.checkExportTempTreadDepthImage.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.label64, "label64");
            this.label64.Name = "label64";

            resources.ApplyResources(this.checkExportTempXml, "checkExportTempXml");
            this.checkExportTempXml.Name = "checkExportTempXml";
            this.checkExportTempXml.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.label65, "label65");
            this.label65.Name = "label65";

            resources.ApplyResources(this.label66, "label66");
            this.label66.Name = "label66";
            
            resources.ApplyResources(this.label67, "label67");
            this.label67.Name = "label67";

            resources.ApplyResources(this.checkExportVehiclePhotoes, "checkExportVehiclePhotoes");
            this.checkExportVehiclePhotoes.Name = "checkExportVehiclePhotoes";
            this.checkExportVehiclePhotoes.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.checkExportTempVehiclePhotoes, "checkExportTempVehiclePhotoes");
            this.checkExportTempVehiclePhotoes.Name = "checkExportTempVehiclePhotoes";
            this.checkExportTempVehiclePhotoes.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.label68, "label68");
            this.label68.Name = "label68";

            resources.ApplyResources(this.checkExportTirePhotoes, "checkExportTirePhotoes");
            this.checkExportTirePhotoes.Name = "checkExportTirePhotoes";
            this.checkExportTirePhotoes.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.checkExportTempTirePhotoes, "checkExportTempTirePhotoes");
            this.checkExportTempTirePhotoes.Name = "checkExportTempTirePhotoes";
            this.checkExportTempTirePhotoes.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.btnOpenXmlSettings, "btnOpenXmlSettings");
            this.btnOpenXmlSettings.Name = "btnOpenXmlSettings";
            this.btnOpenXmlSettings.UseVisualStyleBackColor = true;
            this.btnOpenXmlSettings.Click += new EventHandler(this.btnOpenXmlSettings_Click);

            resources.ApplyResources(this.checkExportProtocol, "checkExportProtocol");
            this.checkExportProtocol.Name = "checkExportProtocol";
            this.checkExportProtocol.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.checkExportTempProtocol, "checkExportTempProtocol");
            this.checkExportTempProtocol.Name = "checkExportTempProtocol";
            this.checkExportTempProtocol.UseVisualStyleBackColor = true;

            this.panel12.Controls.Add(this.checkCheckFilesAfterExport);
            this.panel12.Controls.Add(this.checkInsertTimestampForMissingID);
            this.panel12.Controls.Add(this.checkExportAfterAllMeasured);
            this.panel12.Controls.Add(this.checkAutoPrintPrintout);
            this.panel12.Controls.Add(this.linkMilanixSettings);
            this.panel12.Controls.Add(this.checkAsaExport);
            resources.ApplyResources(this.panel12, "panel12");
            this.panel12.Name = "panel12";

            resources.ApplyResources(this.checkCheckFilesAfterExport, "checkCheckFilesAfterExport");
            this.checkCheckFilesAfterExport.Name = "checkCheckFilesAfterExport";
            this.toolTip1.SetToolTip(this.checkCheckFilesAfterExport, resources.GetString("checkCheckFilesAfterExport.ToolTip"));
            this.checkCheckFilesAfterExport.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.checkInsertTimestampForMissingID, "checkInsertTimestampForMissingID");
            this.checkInsertTimestampForMissingID.Name = "checkInsertTimestampForMissingID";
            this.checkInsertTimestampForMissingID.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.checkExportAfterAllMeasured, "checkExportAfterAllMeasured");
            this.checkExportAfterAllMeasured.Name = "checkExportAfterAllMeasured";
            this.checkExportAfterAllMeasured.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.checkAutoPrintPrintout, "checkAutoPrintPrintout");
            this.checkAutoPrintPrintout.Name = "checkAutoPrintPrintout";
            this.checkAutoPrintPrintout.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.linkMilanixSettings, "linkMilanixSettings");
            this.linkMilanixSettings.Name = "linkMilanixSettings";
            this.linkMilanixSettings.TabStop = true;
            this.linkMilanixSettings.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkMilanixSettings_LinkClicked);

            resources.ApplyResources(this.checkAsaExport, "checkAsaExport");
            this.checkAsaExport.Name = "checkAsaExport";
            this.checkAsaExport.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Controls.Add(this.panel11);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;

            resources.ApplyResources(this.panel11, "panel11");
            this.panel11.Controls.Add(this.checkUseCompressedGuf);
            this.panel11.Controls.Add(this.tableLayoutPanel5);
            this.panel11.Controls.Add(this.label21);
            this.panel11.Name = "panel11";
            
            resources.ApplyResources(this.checkUseCompressedGuf, "checkUseCompressedGuf");
            this.checkUseCompressedGuf.Name = "checkUseCompressedGuf";
            this.checkUseCompressedGuf.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
            this.tableLayoutPanel5.Controls.Add(this.label11, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.cboExportVersion, 1, 0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            
            resources.ApplyResources(this.cboExportVersion, "cboExportVersion");
            this.cboExportVersion.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboExportVersion.FormattingEnabled = true;
            this.cboExportVersion.Name = "cboExportVersion";
            
            resources.ApplyResources(this.label21, "label21");
            this.label21.ForeColor = System.Drawing.Color.DarkGray;
            this.label21.Name = "label21";
            
            resources.ApplyResources(this.tabInputs, "tabInputs");
            this.tabInputs.Controls.Add(this.groupDefaultCustomInfos);
            this.tabInputs.Controls.Add(this.groupTireAutocompleteList);
            this.tabInputs.Controls.Add(this.groupBox5);
            this.tabInputs.Controls.Add(this.groupBox17);
            this.tabInputs.Name = "tabInputs";
            this.tabInputs.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.groupDefaultCustomInfos, "groupDefaultCustomInfos");
            this.groupDefaultCustomInfos.Controls.Add(this.flowLayoutPanel21);
            this.groupDefaultCustomInfos.Name = "groupDefaultCustomInfos";
            this.groupDefaultCustomInfos.TabStop = false;

            resources.ApplyResources(this.flowLayoutPanel21, "flowLayoutPanel21");
            this.flowLayoutPanel21.Controls.Add(this.groupCustomPropertiesProject);
            this.flowLayoutPanel21.Controls.Add(this.groupCustomPropertiesTire);
            this.flowLayoutPanel21.Name = "flowLayoutPanel21";

            resources.ApplyResources(this.groupCustomPropertiesProject, "groupCustomPropertiesProject");
            this.groupCustomPropertiesProject.Controls.Add(this.gridCustomProjectInfos);
            this.groupCustomPropertiesProject.Controls.Add(this.btnEditDefaultProjectCustomField);
            this.groupCustomPropertiesProject.Controls.Add(this.btnDeleteDefaultProjectCustomField);
            this.groupCustomPropertiesProject.Controls.Add(this.btnAddDefaultProjectCustomField);
            this.groupCustomPropertiesProject.Controls.Add(this.btnMoveUpDefaultProjectCustomField);
            this.groupCustomPropertiesProject.Controls.Add(this.btnMoveDownDefaultProjectCustomField);
            this.groupCustomPropertiesProject.Name = "groupCustomPropertiesProject";
            this.groupCustomPropertiesProject.TabStop = false;

            this.gridCustomProjectInfos.AllowUserToAddRows = false;
            this.gridCustomProjectInfos.AllowUserToDeleteRows = false;
            this.gridCustomProjectInfos.AllowUserToResizeColumns = false;
            this.gridCustomProjectInfos.AllowUserToResizeRows = false;
            this.gridCustomProjectInfos.BackgroundColor = Color.White;
            this.gridCustomProjectInfos.BorderStyle = BorderStyle.Fixed3D;
            this.gridCustomProjectInfos.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            resource.Alignment = DataGridViewContentAlignment.MiddleLeft;
            resource.BackColor = SystemColors.Control;
            resource.Font = new Font("Segoe UI", 9);
            resource.ForeColor = SystemColors.WindowText;
            resource.SelectionBackColor = SystemColors.Highlight;
            resource.SelectionForeColor = SystemColors.HighlightText;
            resource.WrapMode = DataGridViewTriState.True;
            this.gridCustomProjectInfos.ColumnHeadersDefaultCellStyle = resource;
            this.gridCustomProjectInfos.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridCustomProjectInfos.Columns.AddRange(new DataGridViewColumn[]
            {
                this.colCustomProjectInfoName,
                this.colCustomProjectInfoType,
                this.colCustomProjectInfoRequired
            });
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Window;
            dataGridViewCellStyle1.Font = new Font("Segoe UI", 9);
            dataGridViewCellStyle1.ForeColor = Color.FromArgb(32, 32, 32);
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.gridCustomProjectInfos.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.gridCustomProjectInfos, "gridCustomProjectInfos");
            this.gridCustomProjectInfos.MultiSelect = false;
            this.gridCustomProjectInfos.Name = "gridCustomProjectInfos";
            this.gridCustomProjectInfos.ReadOnly = true;
            this.gridCustomProjectInfos.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font("Segoe UI", 9);
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.gridCustomProjectInfos.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gridCustomProjectInfos.RowHeadersVisible = false;
            this.gridCustomProjectInfos.RowTemplate.Height = 25;
            this.gridCustomProjectInfos.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridCustomProjectInfos.ShowCellToolTips = false;
            this.gridCustomProjectInfos.CellDoubleClick += new DataGridViewCellEventHandler(this.gridCustomProjectInfos_CellDoubleClick);
            this.gridCustomProjectInfos.CellFormatting += new DataGridViewCellFormattingEventHandler(this.gridCustomProjectInfos_CellFormatting);
            this.gridCustomProjectInfos.SelectionChanged += new EventHandler(this.gridCustomProjectInfos_SelectionChanged);

            this.colCustomProjectInfoName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colCustomProjectInfoName, "colCustomProjectInfoName");
            this.colCustomProjectInfoName.Name = "colCustomProjectInfoName";
            this.colCustomProjectInfoName.ReadOnly = true;
            this.colCustomProjectInfoType.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            resources.ApplyResources(this.colCustomProjectInfoType, "colCustomProjectInfoType");
            this.colCustomProjectInfoType.Name = "colCustomProjectInfoType";
            this.colCustomProjectInfoType.ReadOnly = true;
            this.colCustomProjectInfoRequired.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.colCustomProjectInfoRequired, "colCustomProjectInfoRequired");
            this.colCustomProjectInfoRequired.Name = "colCustomProjectInfoRequired";
            this.colCustomProjectInfoRequired.ReadOnly = true;
            this.colCustomProjectInfoRequired.Resizable = DataGridViewTriState.False;
            this.colCustomProjectInfoRequired.SortMode = DataGridViewColumnSortMode.Automatic;

            resources.ApplyResources(this.btnEditDefaultProjectCustomField, "btnEditDefaultProjectCustomField");
            this.btnEditDefaultProjectCustomField.FlatAppearance.BorderSize = 0;
            this.btnEditDefaultProjectCustomField.Image = global::Tirescan.Gui.Properties.Resources.Edit_16x16_dark;
            this.btnEditDefaultProjectCustomField.Name = "btnEditDefaultProjectCustomField";
            this.toolTip1.SetToolTip(this.btnEditDefaultProjectCustomField, resources.GetString("btnEditDefaultProjectCustomField.ToolTip"));
            this.btnEditDefaultProjectCustomField.UseVisualStyleBackColor = true;
            this.btnEditDefaultProjectCustomField.Click += new EventHandler(this.btnEditDefaultProjectCustomField_Click);

            resources.ApplyResources(this.btnDeleteDefaultProjectCustomField, "btnDeleteDefaultProjectCustomField");
            this.btnDeleteDefaultProjectCustomField.FlatAppearance.BorderSize = 0;
            this.btnDeleteDefaultProjectCustomField.Image = global::Tirescan.Gui.Properties.Resources.Remove_24x24;
            this.btnDeleteDefaultProjectCustomField.Name = "btnDeleteDefaultProjectCustomField";
            this.toolTip1.SetToolTip(this.btnDeleteDefaultProjectCustomField, resources.GetString("btnDeleteDefaultProjectCustomField.ToolTip"));
            this.btnDeleteDefaultProjectCustomField.UseVisualStyleBackColor = true;
            this.btnDeleteDefaultProjectCustomField.Click += new EventHandler(this.btnDeleteDefaultCustomInfo_Click);

            this.btnAddDefaultProjectCustomField.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnAddDefaultProjectCustomField, "btnAddDefaultProjectCustomField");
            this.btnAddDefaultProjectCustomField.Image = global::Tirescan.Gui.Properties.Resources.Add_16x16_dark;
            this.btnAddDefaultProjectCustomField.Name = "btnAddDefaultProjectCustomField";
            this.toolTip1.SetToolTip(this.btnAddDefaultProjectCustomField, resources.GetString("btnAddDefaultProjectCustomField.ToolTip"));
            this.btnAddDefaultProjectCustomField.UseVisualStyleBackColor = true;
            this.btnAddDefaultProjectCustomField.Click += new EventHandler(this.btnAddDefaultProjectCustomField_Click);

            this.btnMoveUpDefaultProjectCustomField.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnMoveUpDefaultProjectCustomField, "btnMoveUpDefaultProjectCustomField");
            this.btnMoveUpDefaultProjectCustomField.Image = global::Tirescan.Gui.Properties.Resources.Up_16x16;
            this.btnMoveUpDefaultProjectCustomField.Name = "btnMoveUpDefaultProjectCustomField";
            this.toolTip1.SetToolTip(this.btnMoveUpDefaultProjectCustomField, resources.GetString("btnMoveUpDefaultProjectCustomField.ToolTip"));
            this.btnMoveUpDefaultProjectCustomField.UseVisualStyleBackColor = true;
            this.btnMoveUpDefaultProjectCustomField.Click += new EventHandler(this.btnMoveUpDefaultCustomInfo_Click);

            this.btnMoveDownDefaultProjectCustomField.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnMoveDownDefaultProjectCustomField, "btnMoveDownDefaultProjectCustomField");
            this.btnMoveDownDefaultProjectCustomField.Image = Tirescan.Gui.Properties.Resources.Down_16x161;
            this.btnMoveDownDefaultProjectCustomField.Name = "btnMoveDownDefaultProjectCustomField";
            this.toolTip1.SetToolTip(this.btnMoveDownDefaultProjectCustomField, resources.GetString("btnMoveDownDefaultProjectCustomField.ToolTip"));
            this.btnMoveDownDefaultProjectCustomField.UseVisualStyleBackColor = true;
            this.btnMoveDownDefaultProjectCustomField.Click += new EventHandler(this.btnMoveDownDefaultCustomInfo_Click);

            resources.ApplyResources(this.groupCustomPropertiesTire, "groupCustomPropertiesTire");
            this.groupCustomPropertiesTire.Controls.Add(this.gridCustomTireInfos);
            this.groupCustomPropertiesTire.Controls.Add(this.btnEditDefaultTireCustomField);
            this.groupCustomPropertiesTire.Controls.Add(this.btnDeleteDefaultTireCustomField);
            this.groupCustomPropertiesTire.Controls.Add(this.btnAddDefaultTireCustomField);
            this.groupCustomPropertiesTire.Controls.Add(this.btnMoveUpDefaultTireCustomField);
            this.groupCustomPropertiesTire.Controls.Add(this.btnMoveDownDefaultTireCustomField);
            this.groupCustomPropertiesTire.Name = "groupCustomPropertiesTire";
            this.groupCustomPropertiesTire.TabStop = false;

            this.gridCustomTireInfos.AllowUserToAddRows = false;
            this.gridCustomTireInfos.AllowUserToDeleteRows = false;
            this.gridCustomTireInfos.AllowUserToResizeColumns = false;
            this.gridCustomTireInfos.AllowUserToResizeRows = false;
            this.gridCustomTireInfos.BackgroundColor = Color.White;
            this.gridCustomTireInfos.BorderStyle = BorderStyle.Fixed3D;
            this.gridCustomTireInfos.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            dataGridViewCellStyle3.Font = new Font("Segoe UI", 9);
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.gridCustomTireInfos.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.gridCustomTireInfos.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridCustomTireInfos.Columns.AddRange(new DataGridViewColumn[]
            {
                this.colTireCustomPropertyName,
                this.colTireCustomPropertyType,
                this.colTireCustomPropertyMandatoryInput
            });
            resource1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            resource1.BackColor = SystemColors.Window;
            resource1.Font = new Font("Segoe UI", 9);
            resource1.ForeColor = Color.FromArgb(32, 32, 32);
            resource1.SelectionBackColor = SystemColors.Highlight;
            resource1.SelectionForeColor = SystemColors.HighlightText;
            resource1.WrapMode = DataGridViewTriState.False;
            this.gridCustomTireInfos.DefaultCellStyle = resource1;
            resources.ApplyResources(this.gridCustomTireInfos, "gridCustomTireInfos");
            this.gridCustomTireInfos.MultiSelect = false;
            this.gridCustomTireInfos.Name = "gridCustomTireInfos";
            this.gridCustomTireInfos.ReadOnly = true;
            this.gridCustomTireInfos.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = SystemColors.Control;
            dataGridViewCellStyle4.Font = new Font("Segoe UI", 9);
            dataGridViewCellStyle4.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            this.gridCustomTireInfos.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.gridCustomTireInfos.RowHeadersVisible = false;
            this.gridCustomTireInfos.RowTemplate.Height = 25;
            this.gridCustomTireInfos.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridCustomTireInfos.ShowCellToolTips = false;
            this.gridCustomTireInfos.CellDoubleClick += new DataGridViewCellEventHandler(this.gridCustomTireInfos_CellDoubleClick);
            this.gridCustomTireInfos.CellFormatting += new DataGridViewCellFormattingEventHandler(this.gridCustomTireInfos_CellFormatting);
            this.gridCustomTireInfos.SelectionChanged += new EventHandler(this.gridCustomTireInfos_SelectionChanged);

            this.colTireCustomPropertyName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.colTireCustomPropertyName, "colTireCustomPropertyName");
            this.colTireCustomPropertyName.Name = "colTireCustomPropertyName";
            this.colTireCustomPropertyName.ReadOnly = true;
            this.colTireCustomPropertyType.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            resources.ApplyResources(this.colTireCustomPropertyType, "colTireCustomPropertyType");
            this.colTireCustomPropertyType.Name = "colTireCustomPropertyType";
            this.colTireCustomPropertyType.ReadOnly = true;
            this.colTireCustomPropertyMandatoryInput.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.colTireCustomPropertyMandatoryInput, "colTireCustomPropertyMandatoryInput");
            this.colTireCustomPropertyMandatoryInput.Name = "colTireCustomPropertyMandatoryInput";
            this.colTireCustomPropertyMandatoryInput.ReadOnly = true;
            this.colTireCustomPropertyMandatoryInput.Resizable = DataGridViewTriState.False;
            this.colTireCustomPropertyMandatoryInput.SortMode = DataGridViewColumnSortMode.Automatic;

            resources.ApplyResources(this.btnEditDefaultTireCustomField, "btnEditDefaultTireCustomField");
            this.btnEditDefaultTireCustomField.FlatAppearance.BorderSize = 0;
            this.btnEditDefaultTireCustomField.Image = global::Tirescan.Gui.Properties.Resources.Edit_16x16_dark;
            this.btnEditDefaultTireCustomField.Name = "btnEditDefaultTireCustomField";
            this.toolTip1.SetToolTip(this.btnEditDefaultTireCustomField, resources.GetString("btnEditDefaultTireCustomField.ToolTip"));
            this.btnEditDefaultTireCustomField.UseVisualStyleBackColor = true;
            this.btnEditDefaultTireCustomField.Click += new EventHandler(this.btnEditDefaultTireCustomField_Click);

            resources.ApplyResources(this.btnDeleteDefaultTireCustomField, "btnDeleteDefaultTireCustomField");
            this.btnDeleteDefaultTireCustomField.FlatAppearance.BorderSize = 0;
            this.btnDeleteDefaultTireCustomField.Image = Tirescan.Forms.Properties.Resources.Remove_16x16;
            this.btnDeleteDefaultTireCustomField.Name = "btnDeleteDefaultTireCustomField";
            this.toolTip1.SetToolTip(this.btnDeleteDefaultTireCustomField, resources.GetString("btnDeleteDefaultTireCustomField.ToolTip"));
            this.btnDeleteDefaultTireCustomField.UseVisualStyleBackColor = true;
            this.btnDeleteDefaultTireCustomField.Click += new EventHandler(this.btnDeleteDefaultTireCustomField_Click);

            this.btnAddDefaultTireCustomField.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnAddDefaultTireCustomField, "btnAddDefaultTireCustomField");
            this.btnAddDefaultTireCustomField.Image = Tirescan.Forms.Properties.Resources.Add_16x16_dark;
            this.btnAddDefaultTireCustomField.Name = "btnAddDefaultTireCustomField";
            this.toolTip1.SetToolTip(this.btnAddDefaultTireCustomField, resources.GetString("btnAddDefaultTireCustomField.ToolTip"));
            this.btnAddDefaultTireCustomField.UseVisualStyleBackColor = true;
            this.btnAddDefaultTireCustomField.Click += new EventHandler(this.btnAddDefaultTireCustomField_Click);

            this.btnMoveUpDefaultTireCustomField.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnMoveUpDefaultTireCustomField, "btnMoveUpDefaultTireCustomField");
            this.btnMoveUpDefaultTireCustomField.Image = Tirescan.Forms.Properties.Resources.Up_16x16;
            this.btnMoveUpDefaultTireCustomField.Name = "btnMoveUpDefaultTireCustomField";
            this.toolTip1.SetToolTip(this.btnMoveUpDefaultTireCustomField, resources.GetString("btnMoveUpDefaultTireCustomField.ToolTip"));
            this.btnMoveUpDefaultTireCustomField.UseVisualStyleBackColor = true;
            this.btnMoveUpDefaultTireCustomField.Click += new EventHandler(this.btnMoveUpDefaultTireCustomField_Click);

            this.btnMoveDownDefaultTireCustomField.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnMoveDownDefaultTireCustomField, "btnMoveDownDefaultTireCustomField");
            this.btnMoveDownDefaultTireCustomField.Image = Tirescan.Forms.Properties.Resources.Down_16x16;
            this.btnMoveDownDefaultTireCustomField.Name = "btnMoveDownDefaultTireCustomField";
            this.toolTip1.SetToolTip(this.btnMoveDownDefaultTireCustomField, resources.GetString("btnMoveDownDefaultTireCustomField.ToolTip"));
            this.btnMoveDownDefaultTireCustomField.UseVisualStyleBackColor = true;
            this.btnMoveDownDefaultTireCustomField.Click += new EventHandler(this.btnMoveDownDefaultTireCustomField_Click);
            
            resources.ApplyResources(this.groupTireAutocompleteList, "groupTireAutocompleteList");
            this.groupTireAutocompleteList.Controls.Add(this.flowLayoutPanel17);
            this.groupTireAutocompleteList.Name = "groupTireAutocompleteList";
            this.groupTireAutocompleteList.TabStop = false;

            resources.ApplyResources(this.flowLayoutPanel17, "flowLayoutPanel17");
            this.flowLayoutPanel17.Controls.Add(this.label47);
            this.flowLayoutPanel17.Controls.Add(this.cboAutocompleteSource);
            this.flowLayoutPanel17.Controls.Add(this.btnOpenAutocompleteSourceFile);
            this.flowLayoutPanel17.Controls.Add(this.btnReloadTireAutocomplete);
            this.flowLayoutPanel17.Controls.Add(this.lblTireArticleListStatus);
            this.flowLayoutPanel17.Controls.Add(this.checkAutoUpdateAutocompleteList);
            this.flowLayoutPanel17.Controls.Add(this.helpAutocompleteAllowUpdate);
            this.flowLayoutPanel17.Name = "flowLayoutPanel17";
            
            resources.ApplyResources(this.label47, "label47");
            this.label47.Name = "label47";
            
            resources.ApplyResources(this.cboAutocompleteSource, "cboAutocompleteSource");
            this.cboAutocompleteSource.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboAutocompleteSource.FormattingEnabled = true;
            this.cboAutocompleteSource.Name = "cboAutocompleteSource";
            this.cboAutocompleteSource.SelectedIndexChanged += new EventHandler(this.cboAutocompleteSource_SelectedIndexChanged);
            
            resources.ApplyResources(this.btnOpenAutocompleteSourceFile, "btnOpenAutocompleteSourceFile");
            this.btnOpenAutocompleteSourceFile.Name = "btnOpenAutocompleteSourceFile";
            this.btnOpenAutocompleteSourceFile.UseVisualStyleBackColor = true;
            this.btnOpenAutocompleteSourceFile.Click += new EventHandler(this.btnOpenAutocompleteSourceFile_Click);

            resources.ApplyResources(this.btnReloadTireAutocomplete, "btnReloadTireAutocomplete");
            this.btnReloadTireAutocomplete.Image = global::Tirescan.Gui.Properties.Resources.Reload_16x16;
            this.btnReloadTireAutocomplete.Name = "btnReloadTireAutocomplete";
            this.btnReloadTireAutocomplete.UseVisualStyleBackColor = true;
            this.btnReloadTireAutocomplete.Click += new EventHandler(this.btnReloadTireAutocomplete_Click);
            
            resources.ApplyResources(this.lblTireArticleListStatus, "lblTireArticleListStatus");
            this.flowLayoutPanel17.SetFlowBreak(this.lblTireArticleListStatus, true);
            this.lblTireArticleListStatus.Name = "lblTireArticleListStatus";

            resources.ApplyResources(this.checkAutoUpdateAutocompleteList, "checkAutoUpdateAutocompleteList");
            this.checkAutoUpdateAutocompleteList.Name = "checkAutoUpdateAutocompleteList";
            this.checkAutoUpdateAutocompleteList.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.helpAutocompleteAllowUpdate, "helpAutocompleteAllowUpdate");
            this.helpAutocompleteAllowUpdate.FlatAppearance.BorderSize = 0;
            this.helpAutocompleteAllowUpdate.Name = "helpAutocompleteAllowUpdate";
            this.helpAutocompleteAllowUpdate.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.flowLayoutPanel14);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
             
            resources.ApplyResources(this.flowLayoutPanel14, "flowLayoutPanel14");
            this.flowLayoutPanel14.Controls.Add(this.groupBox13);
            this.flowLayoutPanel14.Controls.Add(this.groupBox15);
            this.flowLayoutPanel14.Controls.Add(this.lblInfoImageMandatoryFields);
            this.flowLayoutPanel14.Controls.Add(this.label17);
            this.flowLayoutPanel14.Controls.Add(this.linkGotoOperatorPassword);
            this.flowLayoutPanel14.Name = "flowLayoutPanel14";
            
            resources.ApplyResources(this.groupBox13, "groupBox13");
            this.groupBox13.Controls.Add(this.flowLayoutPanel15);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.TabStop = false;
            
            resources.ApplyResources(this.flowLayoutPanel15, "flowLayoutPanel15");
            this.flowLayoutPanel15.Controls.Add(this.checkReqTireArticle);
            this.flowLayoutPanel15.Controls.Add(this.linkGoToTireArticleList);
            this.flowLayoutPanel15.Controls.Add(this.checkReqTireManufacturer);
            this.flowLayoutPanel15.Controls.Add(this.checkReqTireModel);
            this.flowLayoutPanel15.Controls.Add(this.checkReqTireSize);
            this.flowLayoutPanel15.Controls.Add(this.checkReqSpeedIndex);
            this.flowLayoutPanel15.Controls.Add(this.checkReqTireLoadIndex);
            this.flowLayoutPanel15.Controls.Add(this.checkReqTireDot);
            this.flowLayoutPanel15.Controls.Add(this.checkReqTirePressure);
            this.flowLayoutPanel15.Controls.Add(this.checkReqTireRdks);
            this.flowLayoutPanel15.Controls.Add(this.checkReqTireRimType);
            this.flowLayoutPanel15.Controls.Add(this.checkReqTireRimDesignation);
            this.flowLayoutPanel15.Controls.Add(this.checkReqTireSeason);
            this.flowLayoutPanel15.Name = "flowLayoutPanel15";
            
            resources.ApplyResources(this.checkReqTireArticle, "checkReqTireArticle");
            this.flowLayoutPanel15.SetFlowBreak(this.checkReqTireArticle, true);
            this.checkReqTireArticle.Name = "checkReqTireArticle";
            this.checkReqTireArticle.UseVisualStyleBackColor = true;
            this.checkReqTireArticle.Click += new EventHandler(this.checkReqTireArticle_Click);

            resources.ApplyResources(this.linkGoToTireArticleList, "linkGoToTireArticleList");
            this.linkGoToTireArticleList.Name = "linkGoToTireArticleList";
            this.linkGoToTireArticleList.TabStop = true;
            this.linkGoToTireArticleList.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkGoToTireArticleList_LinkClicked);
            
            resources.ApplyResources(this.checkReqTireManufacturer, "checkReqTireManufacturer");
            this.checkReqTireManufacturer.Name = "checkReqTireManufacturer";
            this.checkReqTireManufacturer.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.checkReqTireModel, "checkReqTireModel");
            this.checkReqTireModel.Name = "checkReqTireModel";
            this.checkReqTireModel.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.checkReqTireSize, "checkReqTireSize");
            this.checkReqTireSize.Name = "checkReqTireSize";
            this.checkReqTireSize.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.checkReqSpeedIndex, "checkReqSpeedIndex");
            this.checkReqSpeedIndex.Name = "checkReqSpeedIndex";
            this.checkReqSpeedIndex.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.checkReqTireLoadIndex, "checkReqTireLoadIndex");
            this.checkReqTireLoadIndex.Name = "checkReqTireLoadIndex";
            this.checkReqTireLoadIndex.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.checkReqTireDot, "checkReqTireDot");
            this.checkReqTireDot.Name = "checkReqTireDot";
            this.checkReqTireDot.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.checkReqTirePressure, "checkReqTirePressure");
            this.checkReqTirePressure.Name = "checkReqTirePressure";
            this.checkReqTirePressure.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.checkReqTireRdks, "checkReqTireRdks");
            this.checkReqTireRdks.Name = "checkReqTireRdks";
            this.checkReqTireRdks.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.checkReqTireRimType, "checkReqTireRimType");
            this.checkReqTireRimType.Name = "checkReqTireRimType";
            this.checkReqTireRimType.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.checkReqTireRimDesignation, "checkReqTireRimDesignation");
            this.checkReqTireRimDesignation.Name = "checkReqTireRimDesignation";
            this.checkReqTireRimDesignation.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.checkReqTireSeason, "checkReqTireSeason");
            this.checkReqTireSeason.Name = "checkReqTireSeason";
            this.checkReqTireSeason.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.groupBox15, "groupBox15");
            this.groupBox15.Controls.Add(this.flowLayoutPanel16);
            this.flowLayoutPanel14.SetFlowBreak(this.groupBox15, true);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.TabStop = false;

            resources.ApplyResources(this.flowLayoutPanel16, "flowLayoutPanel16");
            this.flowLayoutPanel16.Controls.Add(this.checkReqVehicleId);
            this.flowLayoutPanel16.Controls.Add(this.checkReqVin);
            this.flowLayoutPanel16.Controls.Add(this.checkReqVehicleManufacturer);
            this.flowLayoutPanel16.Controls.Add(this.checkReqVehicleModel);
            this.flowLayoutPanel16.Controls.Add(this.checkReqVehicleLicensePlate);
            this.flowLayoutPanel16.Controls.Add(this.checkReqVehicleMileage);
            this.flowLayoutPanel16.Name = "flowLayoutPanel16";
            
            resources.ApplyResources(this.checkReqVehicleId, "checkReqVehicleId");
            this.checkReqVehicleId.Name = "checkReqVehicleId";
            this.checkReqVehicleId.UseVisualStyleBackColor = true;
            
            resources.ApplyResources(this.checkReqVin, "checkReqVin");
            this.checkReqVin.Name = "checkReqVin";
        }
    }
}
