/*
 * Applies localized resources, value ranges and event handlers to the settings dialog's controls,
 * and nests the controls into their panels and tabs.
 */
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using ColorBarControl;
using LANNELIO;
using LANNELIO.Database;
using LANNELIO.Devices;
using LANNELIO.Print;
using DORVEZA.Devices;
using Tirescan.Extension;
using Tirescan.Gui.Properties;
using Tirescan.Ocr;

namespace Tirescan.Gui
{
    public partial class SettingsForm : DefaultDialogForm
    {
        /// <summary>
        /// Each decimal int array holds low, mid and high bits plus a flags word; 65536 sets scale
        /// 1, so {1,0,0,65536} is 0.1, and the sign bit makes {10,0,0,-2147483648} equal -10.
        /// </summary>
        private void InitializeComponentPart2()
        {
            
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SettingsForm));
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            this.toolTip1.SetToolTip(this.label22, resources.GetString("label22.ToolTip"));
            // 
            // numShoulderOffset
            // 
            resources.ApplyResources(this.numShoulderOffset, "numShoulderOffset");
            this.numShoulderOffset.DecimalPlaces = 1;
            this.numShoulderOffset.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numShoulderOffset.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numShoulderOffset.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            -2147483648});
            this.numShoulderOffset.Name = "numShoulderOffset";
            this.numShoulderOffset.Tag = "";
            this.toolTip1.SetToolTip(this.numShoulderOffset, resources.GetString("numShoulderOffset.ToolTip"));
            // 
            // label52
            // 
            resources.ApplyResources(this.label52, "label52");
            this.flowLayoutPanel11.SetFlowBreak(this.label52, true);
            this.label52.Name = "label52";
            // 
            // checkEnablePlausibilityShoulderCheck
            // 
            resources.ApplyResources(this.checkEnablePlausibilityShoulderCheck, "checkEnablePlausibilityShoulderCheck");
            this.flowLayoutPanel11.SetFlowBreak(this.checkEnablePlausibilityShoulderCheck, true);
            this.checkEnablePlausibilityShoulderCheck.Name = "checkEnablePlausibilityShoulderCheck";
            this.checkEnablePlausibilityShoulderCheck.UseVisualStyleBackColor = true;
            // 
            // checkEnableShoulderAreaLimiting
            // 
            resources.ApplyResources(this.checkEnableShoulderAreaLimiting, "checkEnableShoulderAreaLimiting");
            this.checkEnableShoulderAreaLimiting.Name = "checkEnableShoulderAreaLimiting";
            this.checkEnableShoulderAreaLimiting.UseVisualStyleBackColor = true;
            // 
            // numSectorBegin
            // 
            resources.ApplyResources(this.numSectorBegin, "numSectorBegin");
            this.numSectorBegin.Name = "numSectorBegin";
            this.numSectorBegin.Tag = "";
            this.numSectorBegin.ValueChanged += new System.EventHandler(this.numSectorBegin_ValueChanged);
            // 
            // label60
            // 
            resources.ApplyResources(this.label60, "label60");
            this.label60.Name = "label60";
            // 
            // numSectorEnd
            // 
            resources.ApplyResources(this.numSectorEnd, "numSectorEnd");
            this.numSectorEnd.Name = "numSectorEnd";
            this.numSectorEnd.Tag = "";
            this.numSectorEnd.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numSectorEnd.ValueChanged += new System.EventHandler(this.numSectorEnd_ValueChanged);
            // 
            // label61
            // 
            resources.ApplyResources(this.label61, "label61");
            this.label61.Name = "label61";
            // 
            // helpLimitShoulderArea
            // 
            this.helpLimitShoulderArea.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.helpLimitShoulderArea, "helpLimitShoulderArea");
            this.flowLayoutPanel11.SetFlowBreak(this.helpLimitShoulderArea, true);
            this.helpLimitShoulderArea.Name = "helpLimitShoulderArea";
            this.helpLimitShoulderArea.UseVisualStyleBackColor = true;
            // 
            // groupBox14
            // 
            resources.ApplyResources(this.groupBox14, "groupBox14");
            this.groupBox14.Controls.Add(this.flowLayoutPanel24);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.TabStop = false;
            // 
            // flowLayoutPanel24
            // 
            resources.ApplyResources(this.flowLayoutPanel24, "flowLayoutPanel24");
            this.flowLayoutPanel24.Controls.Add(this.radioUnplausibleValuesNoNotify);
            this.flowLayoutPanel24.Controls.Add(this.radioUnplausibleValuesOnlyNotify);
            this.flowLayoutPanel24.Controls.Add(this.radioUnplausibleValuesVerify);
            this.flowLayoutPanel24.Name = "flowLayoutPanel24";
            // 
            // radioUnplausibleValuesNoNotify
            // 
            resources.ApplyResources(this.radioUnplausibleValuesNoNotify, "radioUnplausibleValuesNoNotify");
            this.radioUnplausibleValuesNoNotify.Name = "radioUnplausibleValuesNoNotify";
            this.radioUnplausibleValuesNoNotify.TabStop = true;
            this.radioUnplausibleValuesNoNotify.UseVisualStyleBackColor = true;
            this.radioUnplausibleValuesNoNotify.CheckedChanged += new System.EventHandler(this.radioUnplausibleValuesNotifications_CheckedChanged);
            // 
            // radioUnplausibleValuesOnlyNotify
            // 
            resources.ApplyResources(this.radioUnplausibleValuesOnlyNotify, "radioUnplausibleValuesOnlyNotify");
            this.radioUnplausibleValuesOnlyNotify.Name = "radioUnplausibleValuesOnlyNotify";
            this.radioUnplausibleValuesOnlyNotify.TabStop = true;
            this.radioUnplausibleValuesOnlyNotify.UseVisualStyleBackColor = true;
            this.radioUnplausibleValuesOnlyNotify.CheckedChanged += new System.EventHandler(this.radioUnplausibleValuesNotifications_CheckedChanged);
            // 
            // radioUnplausibleValuesVerify
            // 
            resources.ApplyResources(this.radioUnplausibleValuesVerify, "radioUnplausibleValuesVerify");
            this.radioUnplausibleValuesVerify.Name = "radioUnplausibleValuesVerify";
            this.radioUnplausibleValuesVerify.TabStop = true;
            this.radioUnplausibleValuesVerify.UseVisualStyleBackColor = true;
            this.radioUnplausibleValuesVerify.CheckedChanged += new System.EventHandler(this.radioUnplausibleValuesNotifications_CheckedChanged);
            // 
            // flowOverlayPanel1
            // 
            resources.ApplyResources(this.flowOverlayPanel1, "flowOverlayPanel1");
            this.tableLayoutPanel6.SetColumnSpan(this.flowOverlayPanel1, 2);
            this.flowOverlayPanel1.Controls.Add(this.label44);
            this.flowOverlayPanel1.Controls.Add(this.radioRoundNormal);
            this.flowOverlayPanel1.Controls.Add(this.radioRoundHalfSteps);
            this.flowOverlayPanel1.Name = "flowOverlayPanel1";
            // 
            // label44
            // 
            resources.ApplyResources(this.label44, "label44");
            this.label44.Name = "label44";
            this.toolTip1.SetToolTip(this.label44, resources.GetString("label44.ToolTip"));
            // 
            // radioRoundNormal
            // 
            resources.ApplyResources(this.radioRoundNormal, "radioRoundNormal");
            this.radioRoundNormal.Name = "radioRoundNormal";
            this.radioRoundNormal.TabStop = true;
            this.radioRoundNormal.UseVisualStyleBackColor = true;
            this.radioRoundNormal.CheckedChanged += new System.EventHandler(this.RadioRound_CheckedChanged);
            // 
            // radioRoundHalfSteps
            // 
            resources.ApplyResources(this.radioRoundHalfSteps, "radioRoundHalfSteps");
            this.radioRoundHalfSteps.Name = "radioRoundHalfSteps";
            this.radioRoundHalfSteps.TabStop = true;
            this.radioRoundHalfSteps.UseVisualStyleBackColor = true;
            this.radioRoundHalfSteps.CheckedChanged += new System.EventHandler(this.RadioRound_CheckedChanged);
            // 
            // checkAllowVehicleRecommendations
            // 
            resources.ApplyResources(this.checkAllowVehicleRecommendations, "checkAllowVehicleRecommendations");
            this.tableLayoutPanel6.SetColumnSpan(this.checkAllowVehicleRecommendations, 3);
            this.checkAllowVehicleRecommendations.Name = "checkAllowVehicleRecommendations";
            this.checkAllowVehicleRecommendations.UseVisualStyleBackColor = true;
            // 
            // checkAllowDisableSectors
            // 
            resources.ApplyResources(this.checkAllowDisableSectors, "checkAllowDisableSectors");
            this.tableLayoutPanel6.SetColumnSpan(this.checkAllowDisableSectors, 3);
            this.checkAllowDisableSectors.Name = "checkAllowDisableSectors";
            this.checkAllowDisableSectors.UseVisualStyleBackColor = true;
            // 
            // checkDotAgeCheckEnabled
            // 
            resources.ApplyResources(this.checkDotAgeCheckEnabled, "checkDotAgeCheckEnabled");
            this.checkDotAgeCheckEnabled.Controls.Add(this.flowLayoutPanel25);
            this.checkDotAgeCheckEnabled.Name = "checkDotAgeCheckEnabled";
            this.checkDotAgeCheckEnabled.TabStop = false;
            // 
            // flowLayoutPanel25
            // 
            resources.ApplyResources(this.flowLayoutPanel25, "flowLayoutPanel25");
            this.flowLayoutPanel25.Controls.Add(this.lblDotAgeMarginal);
            this.flowLayoutPanel25.Controls.Add(this.numDotAgeMarginal);
            this.flowLayoutPanel25.Controls.Add(this.label80);
            this.flowLayoutPanel25.Controls.Add(this.lblDotAgeCritical);
            this.flowLayoutPanel25.Controls.Add(this.numDotAgeCritical);
            this.flowLayoutPanel25.Controls.Add(this.label82);
            this.flowLayoutPanel25.Name = "flowLayoutPanel25";
            // 
            // lblDotAgeMarginal
            // 
            resources.ApplyResources(this.lblDotAgeMarginal, "lblDotAgeMarginal");
            this.lblDotAgeMarginal.Name = "lblDotAgeMarginal";
            // 
            // numDotAgeMarginal
            // 
            resources.ApplyResources(this.numDotAgeMarginal, "numDotAgeMarginal");
            this.numDotAgeMarginal.DecimalPlaces = 0;
            this.numDotAgeMarginal.Maximum = 100;
            this.numDotAgeMarginal.Minimum = 0;
            this.numDotAgeMarginal.Name = "numDotAgeMarginal";
            this.numDotAgeMarginal.Value = 0;
            // 
            // label80
            // 
            resources.ApplyResources(this.label80, "label80");
            this.flowLayoutPanel25.SetFlowBreak(this.label80, true);
            this.label80.Name = "label80";
            // 
            // lblDotAgeCritical
            // 
            resources.ApplyResources(this.lblDotAgeCritical, "lblDotAgeCritical");
            this.lblDotAgeCritical.Name = "lblDotAgeCritical";
            // 
            // numDotAgeCritical
            // 
            resources.ApplyResources(this.numDotAgeCritical, "numDotAgeCritical");
            this.numDotAgeCritical.DecimalPlaces = 0;
            this.numDotAgeCritical.Maximum = 100;
            this.numDotAgeCritical.Minimum = 0;
            this.numDotAgeCritical.Name = "numDotAgeCritical";
            this.numDotAgeCritical.Value = 0;
            // 
            // label82
            // 
            resources.ApplyResources(this.label82, "label82");
            this.flowLayoutPanel25.SetFlowBreak(this.label82, true);
            this.label82.Name = "label82";
            // 
            // checkShowMixedTireSetup
            // 
            resources.ApplyResources(this.checkShowMixedTireSetup, "checkShowMixedTireSetup");
            this.checkShowMixedTireSetup.Controls.Add(this.flowLayoutPanel30);
            this.checkShowMixedTireSetup.Name = "checkShowMixedTireSetup";
            this.checkShowMixedTireSetup.TabStop = false;
            // 
            // flowLayoutPanel30
            // 
            resources.ApplyResources(this.flowLayoutPanel30, "flowLayoutPanel30");
            this.flowLayoutPanel30.Controls.Add(this.label81);
            this.flowLayoutPanel30.Controls.Add(this.checkMixedTireSetupByTireSizes);
            this.flowLayoutPanel30.Controls.Add(this.checkMixedTireSetupBySeasons);
            this.flowLayoutPanel30.Controls.Add(this.checkMixedTireSetupByCalcTireWidth);
            this.flowLayoutPanel30.Controls.Add(this.label83);
            this.flowLayoutPanel30.Controls.Add(this.numMixedTireSetupTireWidthDeviation);
            this.flowLayoutPanel30.Controls.Add(this.label84);
            this.flowLayoutPanel30.Controls.Add(this.checkShowTreadWidths);
            this.flowLayoutPanel30.Name = "flowLayoutPanel30";
            // 
            // label81
            // 
            resources.ApplyResources(this.label81, "label81");
            this.flowLayoutPanel30.SetFlowBreak(this.label81, true);
            this.label81.Name = "label81";
            // 
            // checkMixedTireSetupByTireSizes
            // 
            resources.ApplyResources(this.checkMixedTireSetupByTireSizes, "checkMixedTireSetupByTireSizes");
            this.flowLayoutPanel30.SetFlowBreak(this.checkMixedTireSetupByTireSizes, true);
            this.checkMixedTireSetupByTireSizes.Name = "checkMixedTireSetupByTireSizes";
            this.checkMixedTireSetupByTireSizes.UseVisualStyleBackColor = true;
            // 
            // checkMixedTireSetupBySeasons
            // 
            resources.ApplyResources(this.checkMixedTireSetupBySeasons, "checkMixedTireSetupBySeasons");
            this.flowLayoutPanel30.SetFlowBreak(this.checkMixedTireSetupBySeasons, true);
            this.checkMixedTireSetupBySeasons.Name = "checkMixedTireSetupBySeasons";
            this.checkMixedTireSetupBySeasons.UseVisualStyleBackColor = true;
            // 
            // checkMixedTireSetupByCalcTireWidth
            // 
            resources.ApplyResources(this.checkMixedTireSetupByCalcTireWidth, "checkMixedTireSetupByCalcTireWidth");
            this.flowLayoutPanel30.SetFlowBreak(this.checkMixedTireSetupByCalcTireWidth, true);
            this.checkMixedTireSetupByCalcTireWidth.Name = "checkMixedTireSetupByCalcTireWidth";
            this.checkMixedTireSetupByCalcTireWidth.UseVisualStyleBackColor = true;
            // 
            // label83
            // 
            resources.ApplyResources(this.label83, "label83");
            this.label83.Name = "label83";
            // 
            // numMixedTireSetupTireWidthDeviation
            // 
            resources.ApplyResources(this.numMixedTireSetupTireWidthDeviation, "numMixedTireSetupTireWidthDeviation");
            this.numMixedTireSetupTireWidthDeviation.DecimalPlaces = 0;
            this.numMixedTireSetupTireWidthDeviation.Maximum = 300;
            this.numMixedTireSetupTireWidthDeviation.Name = "numMixedTireSetupTireWidthDeviation";
            // 
            // label84
            // 
            resources.ApplyResources(this.label84, "label84");
            this.flowLayoutPanel30.SetFlowBreak(this.label84, true);
            this.label84.Name = "label84";
            // 
            // checkShowTreadWidths
            // 
            resources.ApplyResources(this.checkShowTreadWidths, "checkShowTreadWidths");
            this.checkShowTreadWidths.Name = "checkShowTreadWidths";
            this.checkShowTreadWidths.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel13
            // 
            resources.ApplyResources(this.flowLayoutPanel13, "flowLayoutPanel13");
            this.flowLayoutPanel13.Controls.Add(this.btnEditParametersets);
            this.flowLayoutPanel13.Name = "flowLayoutPanel13";
            // 
            // btnEditParametersets
            // 
            resources.ApplyResources(this.btnEditParametersets, "btnEditParametersets");
            this.btnEditParametersets.Image = global::Tirescan.Gui.Properties.Resources.Edit_grey_16x;
            this.btnEditParametersets.Name = "btnEditParametersets";
            this.toolTip1.SetToolTip(this.btnEditParametersets, resources.GetString("btnEditParametersets.ToolTip"));
            this.btnEditParametersets.UseVisualStyleBackColor = true;
            this.btnEditParametersets.Click += new System.EventHandler(this.btnEditParametersets_Click);
            // 
            // groupOcr
            // 
            resources.ApplyResources(this.groupOcr, "groupOcr");
            this.groupOcr.Controls.Add(this.groupBox4);
            this.groupOcr.Controls.Add(this.flowLayoutPanel8);
            this.groupOcr.Name = "groupOcr";
            this.groupOcr.TabStop = false;
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.flowLayoutPanel10);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // flowLayoutPanel10
            // 
            resources.ApplyResources(this.flowLayoutPanel10, "flowLayoutPanel10");
            this.flowLayoutPanel10.Controls.Add(this.radioOcrNotShowResult);
            this.flowLayoutPanel10.Controls.Add(this.radioOcrShowResultByLowPlausi);
            this.flowLayoutPanel10.Controls.Add(this.radioOcrAlwaysShowResult);
            this.flowLayoutPanel10.Controls.Add(this.radioOcrVerifyResult);
            this.flowLayoutPanel10.Controls.Add(this.flowLayoutPanel20);
            this.flowLayoutPanel10.Name = "flowLayoutPanel10";
            // 
            // radioOcrNotShowResult
            // 
            resources.ApplyResources(this.radioOcrNotShowResult, "radioOcrNotShowResult");
            this.radioOcrNotShowResult.Name = "radioOcrNotShowResult";
            this.radioOcrNotShowResult.TabStop = true;
            this.radioOcrNotShowResult.UseVisualStyleBackColor = true;
            this.radioOcrNotShowResult.CheckedChanged += new System.EventHandler(this.radioOcrVerification_CheckedChanged);
            // 
            // radioOcrShowResultByLowPlausi
            // 
            resources.ApplyResources(this.radioOcrShowResultByLowPlausi, "radioOcrShowResultByLowPlausi");
            this.radioOcrShowResultByLowPlausi.Name = "radioOcrShowResultByLowPlausi";
            this.radioOcrShowResultByLowPlausi.TabStop = true;
            this.radioOcrShowResultByLowPlausi.UseVisualStyleBackColor = true;
            this.radioOcrShowResultByLowPlausi.CheckedChanged += new System.EventHandler(this.radioOcrVerification_CheckedChanged);
            // 
            // radioOcrAlwaysShowResult
            // 
            resources.ApplyResources(this.radioOcrAlwaysShowResult, "radioOcrAlwaysShowResult");
            this.radioOcrAlwaysShowResult.Name = "radioOcrAlwaysShowResult";
            this.radioOcrAlwaysShowResult.TabStop = true;
            this.radioOcrAlwaysShowResult.UseVisualStyleBackColor = true;
            this.radioOcrAlwaysShowResult.CheckedChanged += new System.EventHandler(this.radioOcrVerification_CheckedChanged);
            // 
            // radioOcrVerifyResult
            // 
            resources.ApplyResources(this.radioOcrVerifyResult, "radioOcrVerifyResult");
            this.radioOcrVerifyResult.Name = "radioOcrVerifyResult";
            this.radioOcrVerifyResult.TabStop = true;
            this.radioOcrVerifyResult.UseVisualStyleBackColor = true;
            this.radioOcrVerifyResult.CheckedChanged += new System.EventHandler(this.radioOcrVerification_CheckedChanged);
            // 
            // flowLayoutPanel20
            // 
            resources.ApplyResources(this.flowLayoutPanel20, "flowLayoutPanel20");
            this.flowLayoutPanel20.Controls.Add(this.label35);
            this.flowLayoutPanel20.Controls.Add(this.numMinPlausibility);
            this.flowLayoutPanel20.Controls.Add(this.label73);
            this.flowLayoutPanel20.Name = "flowLayoutPanel20";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            resources.ApplyResources(this.numMinPlausibility, "numMinPlausibility");
            this.numMinPlausibility.Maximum = 100;
            this.numMinPlausibility.Minimum = 10;
            this.numMinPlausibility.Name = "numMinPlausibility";
            this.numMinPlausibility.Value = 0;
            // 
            // label73
            // 
            resources.ApplyResources(this.label73, "label73");
            this.label73.Name = "label73";
            // 
            // flowLayoutPanel8
            // 
            resources.ApplyResources(this.flowLayoutPanel8, "flowLayoutPanel8");
            this.flowLayoutPanel8.Controls.Add(this.label23);
            this.flowLayoutPanel8.Controls.Add(this.lblQcrUseCounter);
            this.flowLayoutPanel8.Controls.Add(this.label75);
            this.flowLayoutPanel8.Controls.Add(this.btnSaveOcrLabelList);
            this.flowLayoutPanel8.Controls.Add(this.checkConfirmEveryOcrPicture);
            this.flowLayoutPanel8.Controls.Add(this.checkDelayMeasureByOcr);
            this.flowLayoutPanel8.Controls.Add(this.helpDelayMeasureByOcr);
            this.flowLayoutPanel8.Controls.Add(this.checkOcrAllowApplyAxlewise);
            this.flowLayoutPanel8.Controls.Add(this.checkOcrAllowApplyToAll);
            this.flowLayoutPanel8.Controls.Add(this.lblFlowBreakBug);
            this.flowLayoutPanel8.Controls.Add(this.checkAutoOcrEnabled);
            this.flowLayoutPanel8.Controls.Add(this.radioAutoOcrAxlewise);
            this.flowLayoutPanel8.Controls.Add(this.radioAutoOcrOnlyOneTire);
            this.flowLayoutPanel8.Controls.Add(this.radioAutoOcrEveryTire);
            this.flowLayoutPanel8.Controls.Add(this.checkSetWinterSuitableToWinter);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // lblQcrUseCounter
            // 
            resources.ApplyResources(this.lblQcrUseCounter, "lblQcrUseCounter");
            this.flowLayoutPanel8.SetFlowBreak(this.lblQcrUseCounter, true);
            this.lblQcrUseCounter.Name = "lblQcrUseCounter";
            // 
            // label75
            // 
            resources.ApplyResources(this.label75, "label75");
            this.label75.Name = "label75";
            this.toolTip1.SetToolTip(this.label75, resources.GetString("label75.ToolTip"));
            // 
            // btnSaveOcrLabelList
            // 
            resources.ApplyResources(this.btnSaveOcrLabelList, "btnSaveOcrLabelList");
            this.btnSaveOcrLabelList.Image = global::Tirescan.Gui.Properties.Resources.Export_16x16;
            this.flowLayoutPanel8.SetFlowBreak(this.btnSaveOcrLabelList, true);
            this.btnSaveOcrLabelList.Name = "btnSaveOcrLabelList";
            this.toolTip1.SetToolTip(this.btnSaveOcrLabelList, resources.GetString("btnSaveOcrLabelList.ToolTip"));
            this.btnSaveOcrLabelList.UseVisualStyleBackColor = true;
            this.btnSaveOcrLabelList.Click += new System.EventHandler(this.btnSaveOcrLabelings_Click);
            // 
            // checkConfirmEveryOcrPicture
            // 
            resources.ApplyResources(this.checkConfirmEveryOcrPicture, "checkConfirmEveryOcrPicture");
            this.flowLayoutPanel8.SetFlowBreak(this.checkConfirmEveryOcrPicture, true);
            this.checkConfirmEveryOcrPicture.Name = "checkConfirmEveryOcrPicture";
            this.checkConfirmEveryOcrPicture.UseVisualStyleBackColor = true;
            // 
            // checkDelayMeasureByOcr
            // 
            resources.ApplyResources(this.checkDelayMeasureByOcr, "checkDelayMeasureByOcr");
            this.checkDelayMeasureByOcr.Name = "checkDelayMeasureByOcr";
            this.checkDelayMeasureByOcr.UseVisualStyleBackColor = true;
            // 
            // helpDelayMeasureByOcr
            // 
            resources.ApplyResources(this.helpDelayMeasureByOcr, "helpDelayMeasureByOcr");
            this.helpDelayMeasureByOcr.FlatAppearance.BorderSize = 0;
            this.flowLayoutPanel8.SetFlowBreak(this.helpDelayMeasureByOcr, true);
            this.helpDelayMeasureByOcr.Name = "helpDelayMeasureByOcr";
            this.helpDelayMeasureByOcr.UseVisualStyleBackColor = true;
            // 
            // checkOcrAllowApplyAxlewise
            // 
            resources.ApplyResources(this.checkOcrAllowApplyAxlewise, "checkOcrAllowApplyAxlewise");
            this.flowLayoutPanel8.SetFlowBreak(this.checkOcrAllowApplyAxlewise, true);
            this.checkOcrAllowApplyAxlewise.Name = "checkOcrAllowApplyAxlewise";
            this.checkOcrAllowApplyAxlewise.UseVisualStyleBackColor = true;
            // 
            // checkOcrAllowApplyToAll
            // 
            resources.ApplyResources(this.checkOcrAllowApplyToAll, "checkOcrAllowApplyToAll");
            this.checkOcrAllowApplyToAll.Name = "checkOcrAllowApplyToAll";
            this.checkOcrAllowApplyToAll.UseVisualStyleBackColor = true;
            // 
            // lblFlowBreakBug
            // 
            this.flowLayoutPanel8.SetFlowBreak(this.lblFlowBreakBug, true);
            resources.ApplyResources(this.lblFlowBreakBug, "lblFlowBreakBug");
            this.lblFlowBreakBug.Name = "lblFlowBreakBug";
            // 
            // checkAutoOcrEnabled
            // 
            resources.ApplyResources(this.checkAutoOcrEnabled, "checkAutoOcrEnabled");
            this.flowLayoutPanel8.SetFlowBreak(this.checkAutoOcrEnabled, true);
            this.checkAutoOcrEnabled.Name = "checkAutoOcrEnabled";
            this.toolTip1.SetToolTip(this.checkAutoOcrEnabled, resources.GetString("checkAutoOcrEnabled.ToolTip"));
            this.checkAutoOcrEnabled.UseVisualStyleBackColor = true;
            this.checkAutoOcrEnabled.Click += new System.EventHandler(this.checkAutoOcrEnabled_Click);
            // 
            // radioAutoOcrAxlewise
            // 
            resources.ApplyResources(this.radioAutoOcrAxlewise, "radioAutoOcrAxlewise");
            this.flowLayoutPanel8.SetFlowBreak(this.radioAutoOcrAxlewise, true);
            this.radioAutoOcrAxlewise.Name = "radioAutoOcrAxlewise";
            this.radioAutoOcrAxlewise.TabStop = true;
            this.radioAutoOcrAxlewise.UseVisualStyleBackColor = true;
            this.radioAutoOcrAxlewise.CheckedChanged += new System.EventHandler(this.radioAutoOcr_CheckedChanged);
            // 
            // radioAutoOcrOnlyOneTire
            // 
            resources.ApplyResources(this.radioAutoOcrOnlyOneTire, "radioAutoOcrOnlyOneTire");
            this.flowLayoutPanel8.SetFlowBreak(this.radioAutoOcrOnlyOneTire, true);
            this.radioAutoOcrOnlyOneTire.Name = "radioAutoOcrOnlyOneTire";
            this.radioAutoOcrOnlyOneTire.TabStop = true;
            this.radioAutoOcrOnlyOneTire.UseVisualStyleBackColor = true;
            this.radioAutoOcrOnlyOneTire.CheckedChanged += new System.EventHandler(this.radioAutoOcr_CheckedChanged);
            // 
            // radioAutoOcrEveryTire
            // 
            resources.ApplyResources(this.radioAutoOcrEveryTire, "radioAutoOcrEveryTire");
            this.flowLayoutPanel8.SetFlowBreak(this.radioAutoOcrEveryTire, true);
            this.radioAutoOcrEveryTire.Name = "radioAutoOcrEveryTire";
            this.radioAutoOcrEveryTire.TabStop = true;
            this.radioAutoOcrEveryTire.UseVisualStyleBackColor = true;
            this.radioAutoOcrEveryTire.CheckedChanged += new System.EventHandler(this.radioAutoOcr_CheckedChanged);
            // 
            // checkSetWinterSuitableToWinter
            // 
            resources.ApplyResources(this.checkSetWinterSuitableToWinter, "checkSetWinterSuitableToWinter");
            this.checkSetWinterSuitableToWinter.Name = "checkSetWinterSuitableToWinter";
            this.checkSetWinterSuitableToWinter.UseVisualStyleBackColor = true;
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // btnAccept
            // 
            resources.ApplyResources(this.btnAccept, "btnAccept");
            this.btnAccept.AutoEllipsis = true;
            this.btnAccept.FlatAppearance.BorderSize = 0;
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.UseVisualStyleBackColor = false;
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnResetDefault);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnAccept);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnResetDefault
            // 
            resources.ApplyResources(this.btnResetDefault, "btnResetDefault");
            this.btnResetDefault.FlatAppearance.BorderSize = 0;
            this.btnResetDefault.Name = "btnResetDefault";
            this.toolTip1.SetToolTip(this.btnResetDefault, resources.GetString("btnResetDefault.ToolTip"));
            this.btnResetDefault.UseVisualStyleBackColor = false;
            this.btnResetDefault.Click += new System.EventHandler(this.btnResetDefault_Click);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.AutoEllipsis = true;
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.AutoEllipsis = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabView);
            this.tabControl.Controls.Add(this.tabExports);
            this.tabControl.Controls.Add(this.tabMeasurement);
            this.tabControl.Controls.Add(this.tabInputs);
            this.tabControl.Controls.Add(this.tabPrint);
            this.tabControl.Controls.Add(this.tabOcr);
            this.tabControl.Controls.Add(this.tabPhotoes);
            this.tabControl.Controls.Add(this.tabQrCode);
            this.tabControl.Controls.Add(this.tabPageInterface);
            this.tabControl.Controls.Add(this.tabParameter);
            this.tabControl.Controls.Add(this.tabService);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabView
            // 
            resources.ApplyResources(this.tabView, "tabView");
            this.tabView.Controls.Add(this.panel10);
            this.tabView.Controls.Add(this.panel3);
            this.tabView.Name = "tabView";
            this.tabView.UseVisualStyleBackColor = true;
            // 
            // panel10
            // 
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.Controls.Add(this.groupOrders);
            this.panel10.Controls.Add(this.groupStartButtonBehavior);
            this.panel10.Controls.Add(this.groupApplication);
            this.panel10.Name = "panel10";
            // 
            // groupOrders
            // 
            resources.ApplyResources(this.groupOrders, "groupOrders");
            this.groupOrders.Controls.Add(this.checkAutoShowUpOrderList);
            this.groupOrders.Name = "groupOrders";
            this.groupOrders.TabStop = false;
            // 
            // checkAutoShowUpOrderList
            // 
            resources.ApplyResources(this.checkAutoShowUpOrderList, "checkAutoShowUpOrderList");
            this.checkAutoShowUpOrderList.Name = "checkAutoShowUpOrderList";
            this.checkAutoShowUpOrderList.UseVisualStyleBackColor = true;
            // 
            // groupStartButtonBehavior
            // 
            resources.ApplyResources(this.groupStartButtonBehavior, "groupStartButtonBehavior");
            this.groupStartButtonBehavior.Controls.Add(this.radioStartBtnFinishCreateProjectMeasure);
            this.groupStartButtonBehavior.Controls.Add(this.radioStartBtnFinishProject);
            this.groupStartButtonBehavior.Controls.Add(this.radioStartBtnFinishCreateProject);
            this.groupStartButtonBehavior.Name = "groupStartButtonBehavior";
            this.groupStartButtonBehavior.TabStop = false;
            // 
            // radioStartBtnFinishCreateProjectMeasure
            // 
            resources.ApplyResources(this.radioStartBtnFinishCreateProjectMeasure, "radioStartBtnFinishCreateProjectMeasure");
            this.radioStartBtnFinishCreateProjectMeasure.Name = "radioStartBtnFinishCreateProjectMeasure";
            this.radioStartBtnFinishCreateProjectMeasure.TabStop = true;
            this.radioStartBtnFinishCreateProjectMeasure.UseVisualStyleBackColor = true;
            this.radioStartBtnFinishCreateProjectMeasure.Click += new System.EventHandler(this.StartBtnBehavior_RadioBtns_Click);
            // 
            // radioStartBtnFinishProject
            // 
            resources.ApplyResources(this.radioStartBtnFinishProject, "radioStartBtnFinishProject");
            this.radioStartBtnFinishProject.Name = "radioStartBtnFinishProject";
            this.radioStartBtnFinishProject.TabStop = true;
            this.radioStartBtnFinishProject.UseVisualStyleBackColor = true;
            this.radioStartBtnFinishProject.Click += new System.EventHandler(this.StartBtnBehavior_RadioBtns_Click);
            // 
            // radioStartBtnFinishCreateProject
            // 
            resources.ApplyResources(this.radioStartBtnFinishCreateProject, "radioStartBtnFinishCreateProject");
            this.radioStartBtnFinishCreateProject.Name = "radioStartBtnFinishCreateProject";
            this.radioStartBtnFinishCreateProject.TabStop = true;
            this.radioStartBtnFinishCreateProject.UseVisualStyleBackColor = true;
            this.radioStartBtnFinishCreateProject.Click += new System.EventHandler(this.StartBtnBehavior_RadioBtns_Click);
            // 
            // groupApplication
            // 
            resources.ApplyResources(this.groupApplication, "groupApplication");
            this.groupApplication.Controls.Add(this.groupCustomerLogo);
            this.groupApplication.Controls.Add(this.groupOperatorPassword);
            this.groupApplication.Controls.Add(this.flowLayoutPanel9);
            this.groupApplication.Controls.Add(this.groupBox19);
            this.groupApplication.Name = "groupApplication";
            this.groupApplication.TabStop = false;
            // 
            // groupCustomerLogo
            // 
            resources.ApplyResources(this.groupCustomerLogo, "groupCustomerLogo");
            this.groupCustomerLogo.Controls.Add(this.label46);
            this.groupCustomerLogo.Controls.Add(this.checkShowAppHeaderLogo);
            this.groupCustomerLogo.Controls.Add(this.pbAppCustomerLogo);
            this.groupCustomerLogo.Controls.Add(this.btnBrowseAppCustomerLogo);
            this.groupCustomerLogo.Controls.Add(this.btnRemoveAppCustomerLogo);
            this.groupCustomerLogo.Name = "groupCustomerLogo";
            this.groupCustomerLogo.TabStop = false;
            // 
            // label46
            // 
            resources.ApplyResources(this.label46, "label46");
            this.label46.Name = "label46";
            // 
            // checkShowAppHeaderLogo
            // 
            resources.ApplyResources(this.checkShowAppHeaderLogo, "checkShowAppHeaderLogo");
            this.checkShowAppHeaderLogo.Name = "checkShowAppHeaderLogo";
            this.checkShowAppHeaderLogo.UseVisualStyleBackColor = true;
            // 
            // pbAppCustomerLogo
            // 
            this.pbAppCustomerLogo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbAppCustomerLogo.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pbAppCustomerLogo, "pbAppCustomerLogo");
            this.pbAppCustomerLogo.Name = "pbAppCustomerLogo";
            this.pbAppCustomerLogo.TabStop = false;
            this.pbAppCustomerLogo.Tag = "CustomerLogo";
            this.pbAppCustomerLogo.Click += new System.EventHandler(this.BtnBrowseAppCustomerLogo_Click);
            // 
            // btnBrowseAppCustomerLogo
            // 
            resources.ApplyResources(this.btnBrowseAppCustomerLogo, "btnBrowseAppCustomerLogo");
            this.btnBrowseAppCustomerLogo.Name = "btnBrowseAppCustomerLogo";
            this.btnBrowseAppCustomerLogo.UseVisualStyleBackColor = false;
            this.btnBrowseAppCustomerLogo.Click += new System.EventHandler(this.BtnBrowseAppCustomerLogo_Click);
            // 
            // btnRemoveAppCustomerLogo
            // 
            resources.ApplyResources(this.btnRemoveAppCustomerLogo, "btnRemoveAppCustomerLogo");
            this.btnRemoveAppCustomerLogo.Name = "btnRemoveAppCustomerLogo";
            this.btnRemoveAppCustomerLogo.UseVisualStyleBackColor = false;
            this.btnRemoveAppCustomerLogo.Click += new System.EventHandler(this.BtnRemoveAppCustomerLogo_Click);
            // 
            // groupOperatorPassword
            // 
            resources.ApplyResources(this.groupOperatorPassword, "groupOperatorPassword");
            this.groupOperatorPassword.Controls.Add(this.flowLayoutPanel7);
            this.groupOperatorPassword.Name = "groupOperatorPassword";
            this.groupOperatorPassword.TabStop = false;
            // 
            // flowLayoutPanel7
            // 
            resources.ApplyResources(this.flowLayoutPanel7, "flowLayoutPanel7");
            this.flowLayoutPanel7.Controls.Add(this.label28);
            this.flowLayoutPanel7.Controls.Add(this.txtAppPassword);
            this.flowLayoutPanel7.Controls.Add(this.btnChangePassword);
            this.flowLayoutPanel7.Controls.Add(this.checkForbidMeasureMode);
            this.flowLayoutPanel7.Controls.Add(this.checkLoginToDeleteOrder);
            this.flowLayoutPanel7.Controls.Add(this.checkLoginToUpdateSoftware);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // txtAppPassword
            // 
            resources.ApplyResources(this.txtAppPassword, "txtAppPassword");
            this.txtAppPassword.Name = "txtAppPassword";
            // 
            // btnChangePassword
            // 
            resources.ApplyResources(this.btnChangePassword, "btnChangePassword");
            this.flowLayoutPanel7.SetFlowBreak(this.btnChangePassword, true);
            this.btnChangePassword.Name = "btnChangePassword";
            this.btnChangePassword.UseVisualStyleBackColor = true;
            this.btnChangePassword.Click += new System.EventHandler(this.btnChangePassword_Click);
            // 
            // checkForbidMeasureMode
            // 
            resources.ApplyResources(this.checkForbidMeasureMode, "checkForbidMeasureMode");
            this.flowLayoutPanel7.SetFlowBreak(this.checkForbidMeasureMode, true);
            this.checkForbidMeasureMode.Name = "checkForbidMeasureMode";
            this.checkForbidMeasureMode.UseVisualStyleBackColor = true;
            // 
            // checkLoginToDeleteOrder
            // 
            resources.ApplyResources(this.checkLoginToDeleteOrder, "checkLoginToDeleteOrder");
            this.flowLayoutPanel7.SetFlowBreak(this.checkLoginToDeleteOrder, true);
            this.checkLoginToDeleteOrder.Name = "checkLoginToDeleteOrder";
            this.checkLoginToDeleteOrder.UseVisualStyleBackColor = true;
            // 
            // checkLoginToUpdateSoftware
            // 
            resources.ApplyResources(this.checkLoginToUpdateSoftware, "checkLoginToUpdateSoftware");
            this.checkLoginToUpdateSoftware.Name = "checkLoginToUpdateSoftware";
            this.checkLoginToUpdateSoftware.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel9
            // 
            resources.ApplyResources(this.flowLayoutPanel9, "flowLayoutPanel9");
            this.flowLayoutPanel9.Controls.Add(this.label34);
            this.flowLayoutPanel9.Controls.Add(this.cboAirPressureUnit);
            this.flowLayoutPanel9.Controls.Add(this.checkFullScreen);
            this.flowLayoutPanel9.Controls.Add(this.checkAutoStart);
            this.flowLayoutPanel9.Controls.Add(this.checkAutoUpdateSearchEnabled);
            this.flowLayoutPanel9.Name = "flowLayoutPanel9";
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            this.cboAirPressureUnit.DisplayMember = "bar";
            this.cboAirPressureUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.flowLayoutPanel9.SetFlowBreak(this.cboAirPressureUnit, true);
            resources.ApplyResources(this.cboAirPressureUnit, "cboAirPressureUnit");
            this.cboAirPressureUnit.FormattingEnabled = true;
            this.cboAirPressureUnit.Name = "cboAirPressureUnit";
            // 
            // checkFullScreen
            // 
            resources.ApplyResources(this.checkFullScreen, "checkFullScreen");
            this.flowLayoutPanel9.SetFlowBreak(this.checkFullScreen, true);
            this.checkFullScreen.Name = "checkFullScreen";
            this.checkFullScreen.UseVisualStyleBackColor = true;
            // 
            // checkAutoStart
            // 
            resources.ApplyResources(this.checkAutoStart, "checkAutoStart");
            this.flowLayoutPanel9.SetFlowBreak(this.checkAutoStart, true);
            this.checkAutoStart.Name = "checkAutoStart";
            this.checkAutoStart.UseVisualStyleBackColor = true;
            this.checkAutoStart.CheckedChanged += new System.EventHandler(this.CheckAutoStart_CheckedChanged);
            // 
            // checkAutoUpdateSearchEnabled
            // 
            resources.ApplyResources(this.checkAutoUpdateSearchEnabled, "checkAutoUpdateSearchEnabled");
            this.flowLayoutPanel9.SetFlowBreak(this.checkAutoUpdateSearchEnabled, true);
            this.checkAutoUpdateSearchEnabled.Name = "checkAutoUpdateSearchEnabled";
            this.checkAutoUpdateSearchEnabled.UseVisualStyleBackColor = true;
            // 
            // groupBox19
            // 
            resources.ApplyResources(this.groupBox19, "groupBox19");
            this.groupBox19.Controls.Add(this.flowLayoutPanel23);
            this.groupBox19.Name = "groupBox19";
            this.groupBox19.TabStop = false;
            // 
            // flowLayoutPanel23
            // 
            resources.ApplyResources(this.flowLayoutPanel23, "flowLayoutPanel23");
            this.flowLayoutPanel23.Controls.Add(this.lblLanguageIcon);
            this.flowLayoutPanel23.Controls.Add(this.label31);
            this.flowLayoutPanel23.Controls.Add(this.cboDisplayLanguage);
            this.flowLayoutPanel23.Controls.Add(this.helpDisplayLanguage);
            this.flowLayoutPanel23.Controls.Add(this.checkOutLanguageSameDisplayLanguage);
            this.flowLayoutPanel23.Controls.Add(this.iconOutputLanguage);
            this.flowLayoutPanel23.Controls.Add(this.lblOutputLanguage);
            this.flowLayoutPanel23.Controls.Add(this.cboOutputLanguage);
            this.flowLayoutPanel23.Controls.Add(this.helpOutputLanguage);
            this.flowLayoutPanel23.Controls.Add(this.btnOpenTranslationTable);
            this.flowLayoutPanel23.Name = "flowLayoutPanel23";
            // 
            // lblLanguageIcon
            // 
            resources.ApplyResources(this.lblLanguageIcon, "lblLanguageIcon");
            this.lblLanguageIcon.Image = global::Tirescan.Forms.Properties.Resources.Language_16x16_dark;
            this.lblLanguageIcon.Name = "lblLanguageIcon";
            // 
            // cboDisplayLanguage
            // 
            resources.ApplyResources(this.cboDisplayLanguage, "cboDisplayLanguage");
            this.cboDisplayLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDisplayLanguage.Name = "cboDisplayLanguage";
            // 
            // helpDisplayLanguage
            // 
            resources.ApplyResources(this.helpDisplayLanguage, "helpDisplayLanguage");
            this.helpDisplayLanguage.FlatAppearance.BorderSize = 0;
            this.flowLayoutPanel23.SetFlowBreak(this.helpDisplayLanguage, true);
            this.helpDisplayLanguage.Name = "helpDisplayLanguage";
            this.helpDisplayLanguage.UseVisualStyleBackColor = true;
            // 
            // checkOutLanguageSameDisplayLanguage
            // 
            resources.ApplyResources(this.checkOutLanguageSameDisplayLanguage, "checkOutLanguageSameDisplayLanguage");
            this.flowLayoutPanel23.SetFlowBreak(this.checkOutLanguageSameDisplayLanguage, true);
            this.checkOutLanguageSameDisplayLanguage.Name = "checkOutLanguageSameDisplayLanguage";
            this.checkOutLanguageSameDisplayLanguage.UseVisualStyleBackColor = true;
            // 
            // iconOutputLanguage
            // 
            resources.ApplyResources(this.iconOutputLanguage, "iconOutputLanguage");
            this.iconOutputLanguage.Image = global::Tirescan.Forms.Properties.Resources.Export_16x16;
            this.iconOutputLanguage.Name = "iconOutputLanguage";
            // 
            // lblOutputLanguage
            // 
            resources.ApplyResources(this.lblOutputLanguage, "lblOutputLanguage");
            this.lblOutputLanguage.Name = "lblOutputLanguage";
            // 
            // cboOutputLanguage
            // 
            resources.ApplyResources(this.cboOutputLanguage, "cboOutputLanguage");
            this.cboOutputLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOutputLanguage.Name = "cboOutputLanguage";
            // 
            // helpOutputLanguage
            // 
            resources.ApplyResources(this.helpOutputLanguage, "helpOutputLanguage");
            this.helpOutputLanguage.FlatAppearance.BorderSize = 0;
            this.flowLayoutPanel23.SetFlowBreak(this.helpOutputLanguage, true);
            this.helpOutputLanguage.Name = "helpOutputLanguage";
            this.helpOutputLanguage.UseVisualStyleBackColor = true;
            // 
            // btnOpenTranslationTable
            // 
            resources.ApplyResources(this.btnOpenTranslationTable, "btnOpenTranslationTable");
            this.flowLayoutPanel23.SetFlowBreak(this.btnOpenTranslationTable, true);
            this.btnOpenTranslationTable.Image = global::Tirescan.Forms.Properties.Resources.Language_Table_16x16_dark;
            this.btnOpenTranslationTable.Name = "btnOpenTranslationTable";
            this.btnOpenTranslationTable.UseVisualStyleBackColor = true;
            this.btnOpenTranslationTable.Click += new System.EventHandler(this.btnOpenTranslationTable_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.groupModules);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // groupModules
            // 
            resources.ApplyResources(this.groupModules, "groupModules");
            this.groupModules.Controls.Add(this.groupAdditionalModules);
            this.groupModules.Controls.Add(this.flowLayoutPanel6);
            this.groupModules.Controls.Add(this.flowLayoutPanel2);
            this.groupModules.Name = "groupModules";
            this.groupModules.TabStop = false;
            // 
            // groupAdditionalModules
            // 
            resources.ApplyResources(this.groupAdditionalModules, "groupAdditionalModules");
            this.groupAdditionalModules.Controls.Add(this.tableLayoutPanel12);
            this.groupAdditionalModules.Name = "groupAdditionalModules";
            this.groupAdditionalModules.TabStop = false;
            // 
            // tableLayoutPanel12
            // 
            resources.ApplyResources(this.tableLayoutPanel12, "tableLayoutPanel12");
            this.tableLayoutPanel12.Controls.Add(this.lblOcrModuleLicensed, 0, 4);
            this.tableLayoutPanel12.Controls.Add(this.pbAnalysisModule, 1, 3);
            this.tableLayoutPanel12.Controls.Add(this.pbTbrModule, 1, 2);
            this.tableLayoutPanel12.Controls.Add(this.pbMobileModule, 1, 1);
            this.tableLayoutPanel12.Controls.Add(this.lblExtendedModule, 0, 0);
            this.tableLayoutPanel12.Controls.Add(this.lblAnalyseModuleLicensed, 0, 3);
            this.tableLayoutPanel12.Controls.Add(this.lblTbrModule, 0, 2);
            this.tableLayoutPanel12.Controls.Add(this.lblMobileModule, 0, 1);
            this.tableLayoutPanel12.Controls.Add(this.pbExtendedModule, 1, 0);
            this.tableLayoutPanel12.Controls.Add(this.pbOcrModule, 1, 4);
            this.tableLayoutPanel12.Name = "tableLayoutPanel12";
            // 
            // lblOcrModuleLicensed
            // 
            resources.ApplyResources(this.lblOcrModuleLicensed, "lblOcrModuleLicensed");
            this.lblOcrModuleLicensed.Name = "lblOcrModuleLicensed";
            // 
            // pbAnalysisModule
            // 
            resources.ApplyResources(this.pbAnalysisModule, "pbAnalysisModule");
            this.pbAnalysisModule.Name = "pbAnalysisModule";
            this.pbAnalysisModule.TabStop = false;
            // 
            // pbTbrModule
            // 
            resources.ApplyResources(this.pbTbrModule, "pbTbrModule");
            this.pbTbrModule.Name = "pbTbrModule";
            this.pbTbrModule.TabStop = false;
            // 
            // pbMobileModule
            // 
            resources.ApplyResources(this.pbMobileModule, "pbMobileModule");
            this.pbMobileModule.Name = "pbMobileModule";
            this.pbMobileModule.TabStop = false;
            // 
            // lblExtendedModule
            // 
            resources.ApplyResources(this.lblExtendedModule, "lblExtendedModule");
            this.lblExtendedModule.Name = "lblExtendedModule";
            // 
            // lblAnalyseModuleLicensed
            // 
            resources.ApplyResources(this.lblAnalyseModuleLicensed, "lblAnalyseModuleLicensed");
            this.lblAnalyseModuleLicensed.Name = "lblAnalyseModuleLicensed";
            // 
            // lblTbrModule
            // 
            resources.ApplyResources(this.lblTbrModule, "lblTbrModule");
            this.lblTbrModule.Name = "lblTbrModule";
            // 
            // lblMobileModule
            // 
            resources.ApplyResources(this.lblMobileModule, "lblMobileModule");
            this.lblMobileModule.Name = "lblMobileModule";
            // 
            // pbExtendedModule
            // 
            resources.ApplyResources(this.pbExtendedModule, "pbExtendedModule");
            this.pbExtendedModule.Name = "pbExtendedModule";
            this.pbExtendedModule.TabStop = false;
            // 
            // pbOcrModule
            // 
            resources.ApplyResources(this.pbOcrModule, "pbOcrModule");
            this.pbOcrModule.Name = "pbOcrModule";
            this.pbOcrModule.TabStop = false;
            // 
            // flowLayoutPanel6
            // 
            resources.ApplyResources(this.flowLayoutPanel6, "flowLayoutPanel6");
            this.flowLayoutPanel6.Controls.Add(this.label43);
            this.flowLayoutPanel6.Controls.Add(this.lblLicenseState);
            this.flowLayoutPanel6.Controls.Add(this.linkCheckLicenseStatus);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            // 
            // label43
            // 
            resources.ApplyResources(this.label43, "label43");
            this.label43.Name = "label43";
            // 
            // lblLicenseState
            // 
            resources.ApplyResources(this.lblLicenseState, "lblLicenseState");
            this.lblLicenseState.ForeColor = System.Drawing.Color.DimGray;
            this.lblLicenseState.Name = "lblLicenseState";
            // 
            // linkCheckLicenseStatus
            // 
            resources.ApplyResources(this.linkCheckLicenseStatus, "linkCheckLicenseStatus");
            this.linkCheckLicenseStatus.Name = "linkCheckLicenseStatus";
            this.linkCheckLicenseStatus.TabStop = true;
            this.linkCheckLicenseStatus.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCheckLicenseStatus_LinkClicked);
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.btnAddLicense);
            this.flowLayoutPanel2.Controls.Add(this.btnDeactivateLicense);
            this.flowLayoutPanel2.Controls.Add(this.btnDeactivateLicenseOffline);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // btnAddLicense
            // 
            resources.ApplyResources(this.btnAddLicense, "btnAddLicense");
            this.btnAddLicense.Name = "btnAddLicense";
            this.btnAddLicense.UseVisualStyleBackColor = true;
            this.btnAddLicense.Click += new System.EventHandler(this.btnAddLicense_Click);
            // 
            // btnDeactivateLicense
            // 
            resources.ApplyResources(this.btnDeactivateLicense, "btnDeactivateLicense");
            this.btnDeactivateLicense.Name = "btnDeactivateLicense";
            this.btnDeactivateLicense.UseVisualStyleBackColor = true;
            this.btnDeactivateLicense.Click += new System.EventHandler(this.btnDeactivateLicense_Clicked);
            // 
            // btnDeactivateLicenseOffline
            // 
            resources.ApplyResources(this.btnDeactivateLicenseOffline, "btnDeactivateLicenseOffline");
            this.btnDeactivateLicenseOffline.Name = "btnDeactivateLicenseOffline";
            this.btnDeactivateLicenseOffline.TabStop = true;
            this.btnDeactivateLicenseOffline.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.btnDeactivateLicenseOffline_Clicked);
            // 
            // tabExports
            // 
            resources.ApplyResources(this.tabExports, "tabExports");
            this.tabExports.Controls.Add(this.checkgbAutoExport);
            this.tabExports.Controls.Add(this.groupBox6);
            this.tabExports.Name = "tabExports";
            this.tabExports.UseVisualStyleBackColor = true;
            // 
            // checkgbAutoExport
            // 
            resources.ApplyResources(this.checkgbAutoExport, "checkgbAutoExport");
            this.checkgbAutoExport.Controls.Add(this.groupBox8);
            this.checkgbAutoExport.Controls.Add(this.groupTemporaryExport);
            this.checkgbAutoExport.Controls.Add(this.groupExportDirectory);
            this.checkgbAutoExport.Controls.Add(this.tableLayoutPanel18);
            this.checkgbAutoExport.Controls.Add(this.panel12);
            this.checkgbAutoExport.Name = "checkgbAutoExport";
            this.checkgbAutoExport.TabStop = false;
            this.toolTip1.SetToolTip(this.checkgbAutoExport, resources.GetString("checkgbAutoExport.ToolTip"));
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.tableLayoutPanel11);
            resources.ApplyResources(this.groupBox8, "groupBox8");
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.TabStop = false;
            // 
            // tableLayoutPanel11
            // 
            resources.ApplyResources(this.tableLayoutPanel11, "tableLayoutPanel11");
            this.tableLayoutPanel11.Controls.Add(this.label76, 0, 1);
            this.tableLayoutPanel11.Controls.Add(this.txtPostProcessingDirectory, 1, 1);
            this.tableLayoutPanel11.Controls.Add(this.btnBrowsePostProcessingDir, 2, 1);
            this.tableLayoutPanel11.Controls.Add(this.linkOpenPostProcessingDir, 3, 1);
            this.tableLayoutPanel11.Controls.Add(this.checkPostProcessingEnabled, 0, 0);
            this.tableLayoutPanel11.Name = "tableLayoutPanel11";
            // 
            // label76
            // 
            resources.ApplyResources(this.label76, "label76");
            this.label76.Name = "label76";
            // 
            // txtPostProcessingDirectory
            // 
            resources.ApplyResources(this.txtPostProcessingDirectory, "txtPostProcessingDirectory");
            this.txtPostProcessingDirectory.Name = "txtPostProcessingDirectory";
            this.txtPostProcessingDirectory.TextChanged += new System.EventHandler(this.txtPostProcessingDirectory_TextChanged);
            // 
            // btnBrowsePostProcessingDir
            // 
            resources.ApplyResources(this.btnBrowsePostProcessingDir, "btnBrowsePostProcessingDir");
            this.btnBrowsePostProcessingDir.Name = "btnBrowsePostProcessingDir";
            this.btnBrowsePostProcessingDir.UseVisualStyleBackColor = true;
            this.btnBrowsePostProcessingDir.Click += new System.EventHandler(this.btnBrowsePostProcessingDir_Click);
            // 
            // linkOpenPostProcessingDir
            // 
            resources.ApplyResources(this.linkOpenPostProcessingDir, "linkOpenPostProcessingDir");
            this.linkOpenPostProcessingDir.Name = "linkOpenPostProcessingDir";
            this.linkOpenPostProcessingDir.TabStop = true;
            this.linkOpenPostProcessingDir.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkOpenPostProcessingDir_LinkClicked);
            // 
            // checkPostProcessingEnabled
            // 
            resources.ApplyResources(this.checkPostProcessingEnabled, "checkPostProcessingEnabled");
            this.tableLayoutPanel11.SetColumnSpan(this.checkPostProcessingEnabled, 4);
        }
    }
}
