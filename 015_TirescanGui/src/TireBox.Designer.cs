namespace Tirescan.Gui
{
    partial class TireBox
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TireBox));
            this.imglistSkipBtn = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuExport = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnExportAllToStl = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnExportAllRawData = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnExportAllEnvelope = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnExportAllTreadDepthImage = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnExportAllFalseColorImage = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnExportAllMeasurePoints = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnExportToMap = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnExportToStl = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnExportRawData = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnExportEnvelope = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnExportTreadDepthImage = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnExportFalseColorImage = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnExportMeasurePoints = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuExtended = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnShowImages = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnRotateTire = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnRevaluateTire = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cbtnCorrectOcr = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnDeleteOcr = new System.Windows.Forms.ToolStripMenuItem();
            this.sepOcr = new System.Windows.Forms.ToolStripSeparator();
            this.btnDeleteMeasureData = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDeletePhotoes = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRemoveTireInfos = new System.Windows.Forms.ToolStripMenuItem();
            this.seperatorDebug = new System.Windows.Forms.ToolStripSeparator();
            this.tbtnDebug = new System.Windows.Forms.ToolStripMenuItem();
            this.runSeparationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnRotate90 = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnRotate270 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnCollapseSide = new System.Windows.Forms.Button();
            this.btnRescan = new System.Windows.Forms.Button();
            this.btnScanNewSegment = new System.Windows.Forms.Button();
            this.btnCapturePhoto = new System.Windows.Forms.Button();
            this.btnEditMap = new System.Windows.Forms.Button();
            this.btnExport = new Tirescan.Forms.DropDownMenuButton();
            this.btnOpenTireAnalayis = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnExtended = new Tirescan.Forms.DropDownMenuButton();
            this.btnExecuteOcr = new System.Windows.Forms.Button();
            this.btnCorrectOcr = new System.Windows.Forms.Button();
            this.panelToolButtons = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.dropShadowPanel2 = new Tirescan.Forms.DropShadowPanel();
            this.panelPanelTireView = new System.Windows.Forms.Panel();
            this.panelContent = new System.Windows.Forms.Panel();
            this.pageTireView = new System.Windows.Forms.Panel();
            this.panelProgress = new System.Windows.Forms.Panel();
            this.btnCancelMeasuring = new System.Windows.Forms.Button();
            this.progressCircle1 = new Tirescan.Forms.ProgressCircle();
            this.panelMapArea = new System.Windows.Forms.Panel();
            this.pbPictures = new System.Windows.Forms.PictureBox();
            this.tableMapImageButtons = new System.Windows.Forms.TableLayoutPanel();
            this.checkbtnSkip = new System.Windows.Forms.CheckBox();
            this.btnScan = new System.Windows.Forms.Button();
            this.panelMapImage = new System.Windows.Forms.Panel();
            this.panelMapBoxLeftText = new System.Windows.Forms.Panel();
            this.panelMapBoxRightText = new System.Windows.Forms.Panel();
            this.tpanelDefectInfo = new System.Windows.Forms.TableLayoutPanel();
            this.linkExistingDefects = new System.Windows.Forms.LinkLabel();
            this.pbDefectsWarnIcon = new System.Windows.Forms.PictureBox();
            this.panelSide = new System.Windows.Forms.Panel();
            this.visualInspectionListControl1 = new Tirescan.Gui.VisualInspectionListControl();
            this.panelCollapseSide = new System.Windows.Forms.Panel();
            this.panelBottom = new Tirescan.Forms.DropShadowPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelWear = new System.Windows.Forms.TableLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.panelWearButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnWornLeft = new System.Windows.Forms.CheckBox();
            this.btnWornCenter = new System.Windows.Forms.CheckBox();
            this.btnWornBoth = new System.Windows.Forms.CheckBox();
            this.btnWornRight = new System.Windows.Forms.CheckBox();
            this.panelBottomRight = new System.Windows.Forms.Panel();
            this.panelRdksButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.radioRdksNotOk = new System.Windows.Forms.RadioButton();
            this.radioRdksOk = new System.Windows.Forms.RadioButton();
            this.radioNoRdks = new System.Windows.Forms.RadioButton();
            this.lblRdksStatus = new System.Windows.Forms.Label();
            this.dropShadowPanel3 = new Tirescan.Forms.DropShadowPanel();
            this.panelTopShadow = new System.Windows.Forms.Panel();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.tableHeader = new System.Windows.Forms.TableLayoutPanel();
            this.checkTabDepthLine = new Tirescan.Forms.TsCheckBox();
            this.checkTabTread = new Tirescan.Forms.TsCheckBox();
            this.lblLocation = new System.Windows.Forms.Label();
            this.lblHasPassed = new System.Windows.Forms.Label();
            this.checkTabTireSegments = new Tirescan.Forms.TsCheckBox();
            this.checkTabTireInfo = new Tirescan.Forms.TsCheckBox();
            this.checkTabRatings = new Tirescan.Forms.TsCheckBox();
            this.timerToolButtonsHighlighter = new System.Windows.Forms.Timer(this.components);
            this.badgeCheck = new Tirescan.Forms.Badge(this.components);
            this.badgeCount = new Tirescan.Forms.Badge(this.components);
            this.badgeOcr = new Tirescan.Forms.Badge(this.components);
            this.contextMenuExport.SuspendLayout();
            this.contextMenuExtended.SuspendLayout();
            this.panelToolButtons.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panel2.SuspendLayout();
            this.dropShadowPanel2.SuspendLayout();
            this.panelPanelTireView.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.pageTireView.SuspendLayout();
            this.panelProgress.SuspendLayout();
            this.panelMapArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPictures)).BeginInit();
            this.tableMapImageButtons.SuspendLayout();
            this.tpanelDefectInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDefectsWarnIcon)).BeginInit();
            this.panelSide.SuspendLayout();
            this.panelCollapseSide.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelWear.SuspendLayout();
            this.panelWearButtons.SuspendLayout();
            this.panelBottomRight.SuspendLayout();
            this.panelRdksButtons.SuspendLayout();
            this.dropShadowPanel3.SuspendLayout();
            this.panelHeader.SuspendLayout();
            this.tableHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // imglistSkipBtn
            // 
            this.imglistSkipBtn.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imglistSkipBtn.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglistSkipBtn.ImageStream")));
            this.imglistSkipBtn.TransparentColor = System.Drawing.Color.Transparent;
            this.imglistSkipBtn.Images.SetKeyName(0, "Skip_48x48_dark.png");
            this.imglistSkipBtn.Images.SetKeyName(1, "Skip_48x48_light.png");
            // 
            // contextMenuExport
            // 
            this.contextMenuExport.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuExport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.cbtnExportAllToStl,
            this.cbtnExportAllRawData,
            this.cbtnExportAllEnvelope,
            this.cbtnExportAllTreadDepthImage,
            this.cbtnExportAllFalseColorImage,
            this.cbtnExportAllMeasurePoints,
            this.toolStripSeparator1,
            this.toolStripMenuItem2,
            this.cbtnExportToMap,
            this.cbtnExportToStl,
            this.cbtnExportRawData,
            this.cbtnExportEnvelope,
            this.cbtnExportTreadDepthImage,
            this.cbtnExportFalseColorImage,
            this.cbtnExportMeasurePoints});
            this.contextMenuExport.Name = "contextMenuExpander";
            resources.ApplyResources(this.contextMenuExport, "contextMenuExport");
            this.contextMenuExport.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuExport_Opening);
            // 
            // toolStripMenuItem1
            // 
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // cbtnExportAllToStl
            // 
            this.cbtnExportAllToStl.Name = "cbtnExportAllToStl";
            resources.ApplyResources(this.cbtnExportAllToStl, "cbtnExportAllToStl");
            this.cbtnExportAllToStl.Click += new System.EventHandler(this.cbtnExportAllToStl_Click);
            // 
            // cbtnExportAllRawData
            // 
            this.cbtnExportAllRawData.Name = "cbtnExportAllRawData";
            resources.ApplyResources(this.cbtnExportAllRawData, "cbtnExportAllRawData");
            this.cbtnExportAllRawData.Click += new System.EventHandler(this.cbtnExportAllRawData_Click);
            // 
            // cbtnExportAllEnvelope
            // 
            this.cbtnExportAllEnvelope.Name = "cbtnExportAllEnvelope";
            resources.ApplyResources(this.cbtnExportAllEnvelope, "cbtnExportAllEnvelope");
            this.cbtnExportAllEnvelope.Click += new System.EventHandler(this.cbtnExportAllEnvelope_Click);
            // 
            // cbtnExportAllTreadDepthImage
            // 
            this.cbtnExportAllTreadDepthImage.Name = "cbtnExportAllTreadDepthImage";
            resources.ApplyResources(this.cbtnExportAllTreadDepthImage, "cbtnExportAllTreadDepthImage");
            this.cbtnExportAllTreadDepthImage.Click += new System.EventHandler(this.cbtnExportAllTreadDepthImage_Click);
            // 
            // cbtnExportAllFalseColorImage
            // 
            this.cbtnExportAllFalseColorImage.Name = "cbtnExportAllFalseColorImage";
            resources.ApplyResources(this.cbtnExportAllFalseColorImage, "cbtnExportAllFalseColorImage");
            this.cbtnExportAllFalseColorImage.Click += new System.EventHandler(this.cbtnExportAllFalseColorImage_Click);
            // 
            // cbtnExportAllMeasurePoints
            // 
            this.cbtnExportAllMeasurePoints.Name = "cbtnExportAllMeasurePoints";
            resources.ApplyResources(this.cbtnExportAllMeasurePoints, "cbtnExportAllMeasurePoints");
            this.cbtnExportAllMeasurePoints.Click += new System.EventHandler(this.cbtnExportAllMeasurePoints_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripMenuItem2
            // 
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // 
            // cbtnExportToMap
            // 
            this.cbtnExportToMap.Image = global::Tirescan.Gui.Properties.Resources.TriScanTire_Logo_24x24;
            this.cbtnExportToMap.Name = "cbtnExportToMap";
            resources.ApplyResources(this.cbtnExportToMap, "cbtnExportToMap");
            this.cbtnExportToMap.Click += new System.EventHandler(this.CbtnExportToTstMap_Click);
            // 
            // cbtnExportToStl
            // 
            this.cbtnExportToStl.Name = "cbtnExportToStl";
            resources.ApplyResources(this.cbtnExportToStl, "cbtnExportToStl");
            this.cbtnExportToStl.Click += new System.EventHandler(this.CbtnExportToStl_Click);
            // 
            // cbtnExportRawData
            // 
            this.cbtnExportRawData.Name = "cbtnExportRawData";
            resources.ApplyResources(this.cbtnExportRawData, "cbtnExportRawData");
            this.cbtnExportRawData.Click += new System.EventHandler(this.CbtnExportRawData_Click);
            // 
            // cbtnExportEnvelope
            // 
            this.cbtnExportEnvelope.Name = "cbtnExportEnvelope";
            resources.ApplyResources(this.cbtnExportEnvelope, "cbtnExportEnvelope");
            this.cbtnExportEnvelope.Click += new System.EventHandler(this.CbtnExportEnvelope_Click);
            // 
            // cbtnExportTreadDepthImage
            // 
            this.cbtnExportTreadDepthImage.Name = "cbtnExportTreadDepthImage";
            resources.ApplyResources(this.cbtnExportTreadDepthImage, "cbtnExportTreadDepthImage");
            this.cbtnExportTreadDepthImage.Click += new System.EventHandler(this.cbtnExportTreadDepthImage_Click);
            // 
            // cbtnExportFalseColorImage
            // 
            this.cbtnExportFalseColorImage.Name = "cbtnExportFalseColorImage";
            resources.ApplyResources(this.cbtnExportFalseColorImage, "cbtnExportFalseColorImage");
            this.cbtnExportFalseColorImage.Click += new System.EventHandler(this.CbtnExportFalseColorImage_Click);
            // 
            // cbtnExportMeasurePoints
            // 
            this.cbtnExportMeasurePoints.Name = "cbtnExportMeasurePoints";
            resources.ApplyResources(this.cbtnExportMeasurePoints, "cbtnExportMeasurePoints");
            this.cbtnExportMeasurePoints.Click += new System.EventHandler(this.cbtnExportMeasurePoints_Click);
            // 
            // contextMenuExtended
            // 
            this.contextMenuExtended.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuExtended.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnShowImages,
            this.toolStripSeparator3,
            this.btnRotateTire,
            this.cbtnRevaluateTire,
            this.toolStripSeparator2,
            this.cbtnCorrectOcr,
            this.cbtnDeleteOcr,
            this.sepOcr,
            this.btnDeleteMeasureData,
            this.btnDeletePhotoes,
            this.btnRemoveTireInfos,
            this.seperatorDebug,
            this.tbtnDebug});
            this.contextMenuExtended.Name = "contextMenuExtended";
            resources.ApplyResources(this.contextMenuExtended, "contextMenuExtended");
            this.contextMenuExtended.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuExtended_Opening);
            // 
            // btnShowImages
            // 
            this.btnShowImages.Image = global::Tirescan.Gui.Properties.Resources.Gallery_24x24_dark;
            this.btnShowImages.Name = "btnShowImages";
            resources.ApplyResources(this.btnShowImages, "btnShowImages");
            this.btnShowImages.Click += new System.EventHandler(this.btnShowImages_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // btnRotateTire
            // 
            this.btnRotateTire.Image = global::Tirescan.Gui.Properties.Resources.Rotate_24x24_dark;
            this.btnRotateTire.Name = "btnRotateTire";
            resources.ApplyResources(this.btnRotateTire, "btnRotateTire");
            this.btnRotateTire.Click += new System.EventHandler(this.btnRotateTire_Click);
            // 
            // cbtnRevaluateTire
            // 
            this.cbtnRevaluateTire.Image = global::Tirescan.Gui.Properties.Resources.Refresh_24x24;
            this.cbtnRevaluateTire.Name = "cbtnRevaluateTire";
            resources.ApplyResources(this.cbtnRevaluateTire, "cbtnRevaluateTire");
            this.cbtnRevaluateTire.Click += new System.EventHandler(this.CbtnRevaluateTire_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // cbtnCorrectOcr
            // 
            this.cbtnCorrectOcr.Image = global::Tirescan.Gui.Properties.Resources.OCR_Edit_24x24;
            this.cbtnCorrectOcr.Name = "cbtnCorrectOcr";
            resources.ApplyResources(this.cbtnCorrectOcr, "cbtnCorrectOcr");
            this.cbtnCorrectOcr.Click += new System.EventHandler(this.btnCorrectOcr_Click);
            // 
            // cbtnDeleteOcr
            // 
            this.cbtnDeleteOcr.Name = "cbtnDeleteOcr";
            resources.ApplyResources(this.cbtnDeleteOcr, "cbtnDeleteOcr");
            this.cbtnDeleteOcr.Click += new System.EventHandler(this.cbtnDeleteOcr_Click);
            // 
            // sepOcr
            // 
            this.sepOcr.Name = "sepOcr";
            resources.ApplyResources(this.sepOcr, "sepOcr");
            // 
            // btnDeleteMeasureData
            // 
            this.btnDeleteMeasureData.Image = global::Tirescan.Gui.Properties.Resources.Remove_24x24;
            this.btnDeleteMeasureData.Name = "btnDeleteMeasureData";
            resources.ApplyResources(this.btnDeleteMeasureData, "btnDeleteMeasureData");
            this.btnDeleteMeasureData.Click += new System.EventHandler(this.btnDeleteMeasureData_Click);
            // 
            // btnDeletePhotoes
            // 
            this.btnDeletePhotoes.Image = global::Tirescan.Gui.Properties.Resources.DeleteImage_24x24_dark;
            this.btnDeletePhotoes.Name = "btnDeletePhotoes";
            resources.ApplyResources(this.btnDeletePhotoes, "btnDeletePhotoes");
            this.btnDeletePhotoes.Click += new System.EventHandler(this.btnDeletePhotoes_Click);
            // 
            // btnRemoveTireInfos
            // 
            this.btnRemoveTireInfos.Image = global::Tirescan.Gui.Properties.Resources.Delete_24x24;
            this.btnRemoveTireInfos.Name = "btnRemoveTireInfos";
            resources.ApplyResources(this.btnRemoveTireInfos, "btnRemoveTireInfos");
            this.btnRemoveTireInfos.Click += new System.EventHandler(this.btnRemoveTireInfos_Click);
            // 
            // seperatorDebug
            // 
            this.seperatorDebug.Name = "seperatorDebug";
            resources.ApplyResources(this.seperatorDebug, "seperatorDebug");
            // 
            // tbtnDebug
            // 
            this.tbtnDebug.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.runSeparationToolStripMenuItem,
            this.cbtnRotate90,
            this.cbtnRotate270});
            this.tbtnDebug.Name = "tbtnDebug";
            resources.ApplyResources(this.tbtnDebug, "tbtnDebug");
            // 
            // runSeparationToolStripMenuItem
            // 
            this.runSeparationToolStripMenuItem.Name = "runSeparationToolStripMenuItem";
            resources.ApplyResources(this.runSeparationToolStripMenuItem, "runSeparationToolStripMenuItem");
            this.runSeparationToolStripMenuItem.Click += new System.EventHandler(this.TbtnDebugRunSeparation_Click);
            // 
            // cbtnRotate90
            // 
            this.cbtnRotate90.Name = "cbtnRotate90";
            resources.ApplyResources(this.cbtnRotate90, "cbtnRotate90");
            this.cbtnRotate90.Click += new System.EventHandler(this.btnRotate90_Click);
            // 
            // cbtnRotate270
            // 
            this.cbtnRotate270.Name = "cbtnRotate270";
            resources.ApplyResources(this.cbtnRotate270, "cbtnRotate270");
            this.cbtnRotate270.Click += new System.EventHandler(this.cbtnRotate270_Click);
            // 
            // btnCollapseSide
            // 
            resources.ApplyResources(this.btnCollapseSide, "btnCollapseSide");
            this.btnCollapseSide.FlatAppearance.BorderSize = 0;
            this.btnCollapseSide.Image = global::Tirescan.Gui.Properties.Resources.Right_16x16;
            this.btnCollapseSide.Name = "btnCollapseSide";
            this.toolTip1.SetToolTip(this.btnCollapseSide, resources.GetString("btnCollapseSide.ToolTip"));
            this.btnCollapseSide.Click += new System.EventHandler(this.lblCollapseRight_Click);
            // 
            // btnRescan
            // 
            resources.ApplyResources(this.btnRescan, "btnRescan");
            this.btnRescan.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnRescan.FlatAppearance.BorderSize = 0;
            this.btnRescan.Image = global::Tirescan.Gui.Properties.Resources.Scan_16x16_dark;
            this.btnRescan.Name = "btnRescan";
            this.toolTip1.SetToolTip(this.btnRescan, resources.GetString("btnRescan.ToolTip"));
            this.btnRescan.UseVisualStyleBackColor = true;
            this.btnRescan.Click += new System.EventHandler(this.BtnScan_Click);
            // 
            // btnScanNewSegment
            // 
            resources.ApplyResources(this.btnScanNewSegment, "btnScanNewSegment");
            this.btnScanNewSegment.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnScanNewSegment.FlatAppearance.BorderSize = 0;
            this.btnScanNewSegment.Image = global::Tirescan.Gui.Properties.Resources.AddScan_16x16_dark;
            this.btnScanNewSegment.Name = "btnScanNewSegment";
            this.toolTip1.SetToolTip(this.btnScanNewSegment, resources.GetString("btnScanNewSegment.ToolTip"));
            this.btnScanNewSegment.UseVisualStyleBackColor = true;
            this.btnScanNewSegment.Click += new System.EventHandler(this.btnScanNewSegment_Click);
            // 
            // btnCapturePhoto
            // 
            resources.ApplyResources(this.btnCapturePhoto, "btnCapturePhoto");
            this.btnCapturePhoto.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnCapturePhoto.FlatAppearance.BorderSize = 0;
            this.btnCapturePhoto.Image = global::Tirescan.Gui.Properties.Resources.Photo_16x16;
            this.btnCapturePhoto.Name = "btnCapturePhoto";
            this.toolTip1.SetToolTip(this.btnCapturePhoto, resources.GetString("btnCapturePhoto.ToolTip"));
            this.btnCapturePhoto.UseVisualStyleBackColor = true;
            this.btnCapturePhoto.Click += new System.EventHandler(this.BtnCapturePhoto_Click);
            // 
            // btnEditMap
            // 
            resources.ApplyResources(this.btnEditMap, "btnEditMap");
            this.btnEditMap.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnEditMap.FlatAppearance.BorderSize = 0;
            this.btnEditMap.Image = global::Tirescan.Gui.Properties.Resources.Edit_16x16_dark;
            this.btnEditMap.Name = "btnEditMap";
            this.toolTip1.SetToolTip(this.btnEditMap, resources.GetString("btnEditMap.ToolTip"));
            this.btnEditMap.UseVisualStyleBackColor = true;
            this.btnEditMap.Click += new System.EventHandler(this.BtnEditMap_Click);
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.DropDownMenu = this.contextMenuExport;
            this.btnExport.DropDownOpenDirection = System.Windows.Forms.ToolStripDropDownDirection.AboveRight;
            this.btnExport.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnExport.FlatAppearance.BorderSize = 0;
            this.btnExport.Image = global::Tirescan.Gui.Properties.Resources.Export_16x16;
            this.btnExport.Name = "btnExport";
            this.toolTip1.SetToolTip(this.btnExport, resources.GetString("btnExport.ToolTip"));
            this.btnExport.UseVisualStyleBackColor = true;
            // 
            // btnOpenTireAnalayis
            // 
            resources.ApplyResources(this.btnOpenTireAnalayis, "btnOpenTireAnalayis");
            this.btnOpenTireAnalayis.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnOpenTireAnalayis.FlatAppearance.BorderSize = 0;
            this.btnOpenTireAnalayis.Image = global::Tirescan.Gui.Properties.Resources.Anayse_24x24_dark;
            this.btnOpenTireAnalayis.Name = "btnOpenTireAnalayis";
            this.toolTip1.SetToolTip(this.btnOpenTireAnalayis, resources.GetString("btnOpenTireAnalayis.ToolTip"));
            this.btnOpenTireAnalayis.UseVisualStyleBackColor = true;
            this.btnOpenTireAnalayis.Click += new System.EventHandler(this.btnShowAnalysisPage_Click);
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnClear.FlatAppearance.BorderSize = 0;
            this.btnClear.Image = global::Tirescan.Gui.Properties.Resources.Close_16x16;
            this.btnClear.Name = "btnClear";
            this.toolTip1.SetToolTip(this.btnClear, resources.GetString("btnClear.ToolTip"));
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.BtnClear_Click);
            // 
            // btnExtended
            // 
            resources.ApplyResources(this.btnExtended, "btnExtended");
            this.btnExtended.DropDownMenu = this.contextMenuExtended;
            this.btnExtended.DropDownOpenDirection = System.Windows.Forms.ToolStripDropDownDirection.AboveRight;
            this.btnExtended.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnExtended.FlatAppearance.BorderSize = 0;
            this.btnExtended.Image = global::Tirescan.Gui.Properties.Resources.Expand_16x16;
            this.btnExtended.Name = "btnExtended";
            this.toolTip1.SetToolTip(this.btnExtended, resources.GetString("btnExtended.ToolTip"));
            this.btnExtended.UseVisualStyleBackColor = false;
            // 
            // btnExecuteOcr
            // 
            resources.ApplyResources(this.btnExecuteOcr, "btnExecuteOcr");
            this.btnExecuteOcr.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnExecuteOcr.FlatAppearance.BorderSize = 0;
            this.btnExecuteOcr.Image = global::Tirescan.Gui.Properties.Resources.OCR_16x16;
            this.btnExecuteOcr.Name = "btnExecuteOcr";
            this.toolTip1.SetToolTip(this.btnExecuteOcr, resources.GetString("btnExecuteOcr.ToolTip"));
            this.btnExecuteOcr.UseVisualStyleBackColor = true;
            this.btnExecuteOcr.Click += new System.EventHandler(this.btnExecuteOcr_Click);
            // 
            // btnCorrectOcr
            // 
            resources.ApplyResources(this.btnCorrectOcr, "btnCorrectOcr");
            this.btnCorrectOcr.BackColor = System.Drawing.Color.White;
            this.badgeOcr.SetBadgeArea(this.btnCorrectOcr, new System.Drawing.Rectangle(17, 1, 18, 18));
            this.badgeOcr.SetBadgeEnabled(this.btnCorrectOcr, true);
            this.btnCorrectOcr.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnCorrectOcr.FlatAppearance.BorderSize = 0;
            this.btnCorrectOcr.Image = global::Tirescan.Gui.Properties.Resources.OCR_Edit_24x24;
            this.btnCorrectOcr.Name = "btnCorrectOcr";
            this.toolTip1.SetToolTip(this.btnCorrectOcr, resources.GetString("btnCorrectOcr.ToolTip"));
            this.btnCorrectOcr.UseVisualStyleBackColor = false;
            this.btnCorrectOcr.Click += new System.EventHandler(this.btnCorrectOcr_Click);
            // 
            // panelToolButtons
            // 
            resources.ApplyResources(this.panelToolButtons, "panelToolButtons");
            this.panelToolButtons.Controls.Add(this.panelButtons);
            this.panelToolButtons.Name = "panelToolButtons";
            this.panelToolButtons.SizeChanged += new System.EventHandler(this.panelToolButtons_SizeChanged);
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.btnRescan);
            this.panelButtons.Controls.Add(this.btnScanNewSegment);
            this.panelButtons.Controls.Add(this.btnEditMap);
            this.panelButtons.Controls.Add(this.btnCapturePhoto);
            this.panelButtons.Controls.Add(this.btnExecuteOcr);
            this.panelButtons.Controls.Add(this.btnExport);
            this.panelButtons.Controls.Add(this.btnOpenTireAnalayis);
            this.panelButtons.Controls.Add(this.btnClear);
            this.panelButtons.Controls.Add(this.btnExtended);
            this.panelButtons.Name = "panelButtons";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.panelToolButtons);
            this.panel2.Name = "panel2";
            // 
            // dropShadowPanel2
            // 
            this.dropShadowPanel2.Controls.Add(this.panelPanelTireView);
            resources.ApplyResources(this.dropShadowPanel2, "dropShadowPanel2");
            this.dropShadowPanel2.Name = "dropShadowPanel2";
            // 
            // panelPanelTireView
            // 
            resources.ApplyResources(this.panelPanelTireView, "panelPanelTireView");
            this.panelPanelTireView.Controls.Add(this.panelContent);
            this.panelPanelTireView.Controls.Add(this.panelHeader);
            this.dropShadowPanel2.SetEnableShadow(this.panelPanelTireView, true);
            this.panelPanelTireView.Name = "panelPanelTireView";
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.pageTireView);
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Name = "panelContent";
            // 
            // pageTireView
            // 
            this.pageTireView.Controls.Add(this.panelProgress);
            this.pageTireView.Controls.Add(this.panelMapArea);
            this.pageTireView.Controls.Add(this.panelSide);
            this.pageTireView.Controls.Add(this.panelCollapseSide);
            this.pageTireView.Controls.Add(this.panelBottom);
            resources.ApplyResources(this.pageTireView, "pageTireView");
            this.pageTireView.Name = "pageTireView";
            // 
            // panelProgress
            // 
            this.panelProgress.Controls.Add(this.btnCancelMeasuring);
            this.panelProgress.Controls.Add(this.progressCircle1);
            resources.ApplyResources(this.panelProgress, "panelProgress");
            this.panelProgress.Name = "panelProgress";
            // 
            // btnCancelMeasuring
            // 
            resources.ApplyResources(this.btnCancelMeasuring, "btnCancelMeasuring");
            this.btnCancelMeasuring.FlatAppearance.BorderSize = 0;
            this.btnCancelMeasuring.Name = "btnCancelMeasuring";
            this.btnCancelMeasuring.UseVisualStyleBackColor = true;
            this.btnCancelMeasuring.Click += new System.EventHandler(this.BtnCancelMeasuring_Click);
            // 
            // progressCircle1
            // 
            this.progressCircle1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.progressCircle1, "progressCircle1");
            this.progressCircle1.Name = "progressCircle1";
            // 
            // panelMapArea
            // 
            this.panelMapArea.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelMapArea.Controls.Add(this.btnCorrectOcr);
            this.panelMapArea.Controls.Add(this.pbPictures);
            this.panelMapArea.Controls.Add(this.tableMapImageButtons);
            this.panelMapArea.Controls.Add(this.panelMapImage);
            this.panelMapArea.Controls.Add(this.panelMapBoxLeftText);
            this.panelMapArea.Controls.Add(this.panelMapBoxRightText);
            this.panelMapArea.Controls.Add(this.tpanelDefectInfo);
            resources.ApplyResources(this.panelMapArea, "panelMapArea");
            this.panelMapArea.Name = "panelMapArea";
            // 
            // pbPictures
            // 
            resources.ApplyResources(this.pbPictures, "pbPictures");
            this.pbPictures.BackColor = System.Drawing.Color.White;
            this.badgeCount.SetBadgeArea(this.pbPictures, new System.Drawing.Rectangle(1, 1, 20, 20));
            this.badgeCount.SetBadgeEnabled(this.pbPictures, true);
            this.pbPictures.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbPictures.Image = global::Tirescan.Gui.Properties.Resources.Cancel_dark_64x64;
            this.pbPictures.Name = "pbPictures";
            this.pbPictures.TabStop = false;
            this.pbPictures.Click += new System.EventHandler(this.pbPictures_Click);
            // 
            // tableMapImageButtons
            // 
            resources.ApplyResources(this.tableMapImageButtons, "tableMapImageButtons");
            this.tableMapImageButtons.Controls.Add(this.checkbtnSkip, 1, 0);
            this.tableMapImageButtons.Controls.Add(this.btnScan, 0, 0);
            this.tableMapImageButtons.ForeColor = System.Drawing.Color.DimGray;
            this.tableMapImageButtons.Name = "tableMapImageButtons";
            // 
            // checkbtnSkip
            // 
            resources.ApplyResources(this.checkbtnSkip, "checkbtnSkip");
            this.checkbtnSkip.AutoEllipsis = true;
            this.checkbtnSkip.FlatAppearance.BorderSize = 0;
            this.checkbtnSkip.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.MenuHighlight;
            this.checkbtnSkip.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.checkbtnSkip.ImageList = this.imglistSkipBtn;
            this.checkbtnSkip.Name = "checkbtnSkip";
            this.checkbtnSkip.UseVisualStyleBackColor = false;
            this.checkbtnSkip.CheckedChanged += new System.EventHandler(this.CheckbtnSkip_CheckedChanged);
            this.checkbtnSkip.Click += new System.EventHandler(this.CheckbtnSkip_Click);
            // 
            // btnScan
            // 
            resources.ApplyResources(this.btnScan, "btnScan");
            this.btnScan.AutoEllipsis = true;
            this.btnScan.FlatAppearance.BorderSize = 0;
            this.btnScan.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.btnScan.Image = global::Tirescan.Gui.Properties.Resources.Scan_48x48_dark;
            this.btnScan.Name = "btnScan";
            this.btnScan.UseVisualStyleBackColor = true;
            this.btnScan.Click += new System.EventHandler(this.BtnScan_Click);
            // 
            // panelMapImage
            // 
            resources.ApplyResources(this.panelMapImage, "panelMapImage");
            this.panelMapImage.Name = "panelMapImage";
            // 
            // panelMapBoxLeftText
            // 
            resources.ApplyResources(this.panelMapBoxLeftText, "panelMapBoxLeftText");
            this.panelMapBoxLeftText.Name = "panelMapBoxLeftText";
            this.panelMapBoxLeftText.Paint += new System.Windows.Forms.PaintEventHandler(this.panelMapBoxLeftText_Paint);
            // 
            // panelMapBoxRightText
            // 
            resources.ApplyResources(this.panelMapBoxRightText, "panelMapBoxRightText");
            this.panelMapBoxRightText.Name = "panelMapBoxRightText";
            this.panelMapBoxRightText.Paint += new System.Windows.Forms.PaintEventHandler(this.panelMapBoxRightText_Paint);
            // 
            // tpanelDefectInfo
            // 
            resources.ApplyResources(this.tpanelDefectInfo, "tpanelDefectInfo");
            this.tpanelDefectInfo.Controls.Add(this.linkExistingDefects, 1, 0);
            this.tpanelDefectInfo.Controls.Add(this.pbDefectsWarnIcon, 0, 0);
            this.tpanelDefectInfo.Name = "tpanelDefectInfo";
            // 
            // linkExistingDefects
            // 
            this.linkExistingDefects.ActiveLinkColor = System.Drawing.SystemColors.ActiveCaption;
            resources.ApplyResources(this.linkExistingDefects, "linkExistingDefects");
            this.linkExistingDefects.LinkColor = System.Drawing.SystemColors.GrayText;
            this.linkExistingDefects.Name = "linkExistingDefects";
            this.linkExistingDefects.TabStop = true;
            this.linkExistingDefects.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkExistingDefects_LinkClicked);
            this.linkExistingDefects.BackColorChanged += new System.EventHandler(this.linkExistingDefects_BackColorChanged);
            // 
            // pbDefectsWarnIcon
            // 
            resources.ApplyResources(this.pbDefectsWarnIcon, "pbDefectsWarnIcon");
            this.pbDefectsWarnIcon.Name = "pbDefectsWarnIcon";
            this.pbDefectsWarnIcon.TabStop = false;
            // 
            // panelSide
            // 
            resources.ApplyResources(this.panelSide, "panelSide");
            this.panelSide.BackColor = System.Drawing.Color.White;
            this.panelSide.Controls.Add(this.visualInspectionListControl1);
            this.panelSide.Name = "panelSide";
            // 
            // visualInspectionListControl1
            // 
            resources.ApplyResources(this.visualInspectionListControl1, "visualInspectionListControl1");
            this.visualInspectionListControl1.Name = "visualInspectionListControl1";
            this.visualInspectionListControl1.Tire = null;
            // 
            // panelCollapseSide
            // 
            this.panelCollapseSide.Controls.Add(this.btnCollapseSide);
            resources.ApplyResources(this.panelCollapseSide, "panelCollapseSide");
            this.panelCollapseSide.Name = "panelCollapseSide";
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.Color.White;
            this.panelBottom.Controls.Add(this.panel1);
            this.panelBottom.Controls.Add(this.dropShadowPanel3);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panelWear);
            this.panel1.Controls.Add(this.panelBottomRight);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panelWear
            // 
            resources.ApplyResources(this.panelWear, "panelWear");
            this.panelWear.Controls.Add(this.label4, 0, 0);
            this.panelWear.Controls.Add(this.panelWearButtons, 1, 0);
            this.panelWear.Name = "panelWear";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.label4.Name = "label4";
            // 
            // panelWearButtons
            // 
            resources.ApplyResources(this.panelWearButtons, "panelWearButtons");
            this.panelWearButtons.Controls.Add(this.btnWornLeft);
            this.panelWearButtons.Controls.Add(this.btnWornCenter);
            this.panelWearButtons.Controls.Add(this.btnWornBoth);
            this.panelWearButtons.Controls.Add(this.btnWornRight);
            this.panelWearButtons.Name = "panelWearButtons";
            // 
            // btnWornLeft
            // 
            resources.ApplyResources(this.btnWornLeft, "btnWornLeft");
            this.btnWornLeft.FlatAppearance.BorderSize = 0;
            this.btnWornLeft.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gray;
            this.btnWornLeft.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.btnWornLeft.Image = global::Tirescan.Gui.Properties.Resources.UsePatternLeft_32x32_dark;
            this.btnWornLeft.Name = "btnWornLeft";
            this.btnWornLeft.UseVisualStyleBackColor = true;
            this.btnWornLeft.Click += new System.EventHandler(this.WearButton_Click);
            // 
            // btnWornCenter
            // 
            resources.ApplyResources(this.btnWornCenter, "btnWornCenter");
            this.btnWornCenter.FlatAppearance.BorderSize = 0;
            this.btnWornCenter.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gray;
            this.btnWornCenter.Image = global::Tirescan.Gui.Properties.Resources.UsePatternMiddle_32x32_dark;
            this.btnWornCenter.Name = "btnWornCenter";
            this.btnWornCenter.UseVisualStyleBackColor = true;
            this.btnWornCenter.Click += new System.EventHandler(this.WearButton_Click);
            // 
            // btnWornBoth
            // 
            resources.ApplyResources(this.btnWornBoth, "btnWornBoth");
            this.btnWornBoth.FlatAppearance.BorderSize = 0;
            this.btnWornBoth.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gray;
            this.btnWornBoth.Image = global::Tirescan.Gui.Properties.Resources.UsePatternOuter_32x32_dark;
            this.btnWornBoth.Name = "btnWornBoth";
            this.btnWornBoth.UseVisualStyleBackColor = true;
            this.btnWornBoth.Click += new System.EventHandler(this.WearButton_Click);
            // 
            // btnWornRight
            // 
            resources.ApplyResources(this.btnWornRight, "btnWornRight");
            this.btnWornRight.FlatAppearance.BorderSize = 0;
            this.btnWornRight.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gray;
            this.btnWornRight.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.btnWornRight.Image = global::Tirescan.Gui.Properties.Resources.UsePatternRight_32x32_dark;
            this.btnWornRight.Name = "btnWornRight";
            this.btnWornRight.UseVisualStyleBackColor = true;
            this.btnWornRight.Click += new System.EventHandler(this.WearButton_Click);
            // 
            // panelBottomRight
            // 
            this.panelBottomRight.Controls.Add(this.panelRdksButtons);
            resources.ApplyResources(this.panelBottomRight, "panelBottomRight");
            this.panelBottomRight.Name = "panelBottomRight";
            // 
            // panelRdksButtons
            // 
            resources.ApplyResources(this.panelRdksButtons, "panelRdksButtons");
            this.panelRdksButtons.Controls.Add(this.radioRdksNotOk);
            this.panelRdksButtons.Controls.Add(this.radioRdksOk);
            this.panelRdksButtons.Controls.Add(this.radioNoRdks);
            this.panelRdksButtons.Controls.Add(this.lblRdksStatus);
            this.panelRdksButtons.Name = "panelRdksButtons";
            // 
            // radioRdksNotOk
            // 
            resources.ApplyResources(this.radioRdksNotOk, "radioRdksNotOk");
            this.radioRdksNotOk.BackColor = System.Drawing.Color.White;
            this.radioRdksNotOk.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.radioRdksNotOk.FlatAppearance.BorderSize = 0;
            this.radioRdksNotOk.Name = "radioRdksNotOk";
            this.radioRdksNotOk.UseVisualStyleBackColor = false;
            this.radioRdksNotOk.CheckedChanged += new System.EventHandler(this.radioRdks_CheckedChanged);
            // 
            // radioRdksOk
            // 
            resources.ApplyResources(this.radioRdksOk, "radioRdksOk");
            this.radioRdksOk.BackColor = System.Drawing.Color.White;
            this.radioRdksOk.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.radioRdksOk.FlatAppearance.BorderSize = 0;
            this.radioRdksOk.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(120, 182, 120);
            this.radioRdksOk.Name = "radioRdksOk";
            this.radioRdksOk.UseVisualStyleBackColor = false;
            this.radioRdksOk.CheckedChanged += new System.EventHandler(this.radioRdks_CheckedChanged);
            // 
            // radioNoRdks
            // 
            resources.ApplyResources(this.radioNoRdks, "radioNoRdks");
            this.radioNoRdks.BackColor = System.Drawing.Color.White;
            this.radioNoRdks.Checked = true;
            this.radioNoRdks.FlatAppearance.BorderColor = System.Drawing.SystemColors.ControlLight;
            this.radioNoRdks.FlatAppearance.BorderSize = 0;
            this.radioNoRdks.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ControlLight;
            this.radioNoRdks.Name = "radioNoRdks";
            this.radioNoRdks.TabStop = true;
            this.radioNoRdks.UseVisualStyleBackColor = false;
            this.radioNoRdks.CheckedChanged += new System.EventHandler(this.radioRdks_CheckedChanged);
            // 
            // lblRdksStatus
            // 
            resources.ApplyResources(this.lblRdksStatus, "lblRdksStatus");
            this.lblRdksStatus.AutoEllipsis = true;
            this.lblRdksStatus.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.lblRdksStatus.Name = "lblRdksStatus";
            // 
            // dropShadowPanel3
            // 
            this.dropShadowPanel3.Controls.Add(this.panelTopShadow);
            resources.ApplyResources(this.dropShadowPanel3, "dropShadowPanel3");
            this.dropShadowPanel3.Name = "dropShadowPanel3";
            // 
            // panelTopShadow
            // 
            resources.ApplyResources(this.panelTopShadow, "panelTopShadow");
            this.dropShadowPanel3.SetEnableShadow(this.panelTopShadow, true);
            this.panelTopShadow.Name = "panelTopShadow";
            this.dropShadowPanel3.SetShadowWidth(this.panelTopShadow, 4);
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelHeader.Controls.Add(this.tableHeader);
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.ForeColor = System.Drawing.Color.White;
            this.panelHeader.Name = "panelHeader";
            // 
            // tableHeader
            // 
            resources.ApplyResources(this.tableHeader, "tableHeader");
            this.tableHeader.Controls.Add(this.checkTabDepthLine, 2, 0);
            this.tableHeader.Controls.Add(this.checkTabTread, 6, 0);
            this.tableHeader.Controls.Add(this.lblLocation, 0, 0);
            this.tableHeader.Controls.Add(this.lblHasPassed, 1, 0);
            this.tableHeader.Controls.Add(this.checkTabTireSegments, 3, 0);
            this.tableHeader.Controls.Add(this.checkTabTireInfo, 5, 0);
            this.tableHeader.Controls.Add(this.checkTabRatings, 4, 0);
            this.tableHeader.Name = "tableHeader";
            this.tableHeader.SizeChanged += new System.EventHandler(this.tableHeader_SizeChanged);
            // 
            // checkTabDepthLine
            // 
            resources.ApplyResources(this.checkTabDepthLine, "checkTabDepthLine");
            this.checkTabDepthLine.DefaultImage = LANNELIO.EBrightness.Dark;
            this.checkTabDepthLine.FlatAppearance.BorderSize = 0;
            this.checkTabDepthLine.Image = global::Tirescan.Gui.Properties.Resources.DepthLine_24x24_dark;
            this.checkTabDepthLine.ImageDark = global::Tirescan.Gui.Properties.Resources.DepthLine_24x24_dark;
            this.checkTabDepthLine.ImageLight = global::Tirescan.Gui.Properties.Resources.DepthLine_24x24_light;
            this.checkTabDepthLine.Name = "checkTabDepthLine";
            this.checkTabDepthLine.UseVisualStyleBackColor = false;
            this.checkTabDepthLine.CheckedChanged += new System.EventHandler(this.TopButtons_CheckedChanged);
            // 
            // checkTabTread
            // 
            resources.ApplyResources(this.checkTabTread, "checkTabTread");
            this.checkTabTread.Checked = true;
            this.checkTabTread.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkTabTread.DefaultImage = LANNELIO.EBrightness.Dark;
            this.checkTabTread.FlatAppearance.BorderSize = 0;
            this.checkTabTread.Image = global::Tirescan.Gui.Properties.Resources.Tread_24x24_dark;
            this.checkTabTread.ImageDark = global::Tirescan.Gui.Properties.Resources.Tread_24x24_dark;
            this.checkTabTread.ImageLight = global::Tirescan.Gui.Properties.Resources.Tread_24x24_light;
            this.checkTabTread.Name = "checkTabTread";
            this.checkTabTread.UseVisualStyleBackColor = false;
            this.checkTabTread.CheckedChanged += new System.EventHandler(this.TopButtons_CheckedChanged);
            // 
            // lblLocation
            // 
            resources.ApplyResources(this.lblLocation, "lblLocation");
            this.lblLocation.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.TextChanged += new System.EventHandler(this.lblLocation_TextChanged);
            this.lblLocation.Click += new System.EventHandler(this.Header_Click);
            // 
            // lblHasPassed
            // 
            this.lblHasPassed.AutoEllipsis = true;
            this.lblHasPassed.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.lblHasPassed, "lblHasPassed");
            this.lblHasPassed.Name = "lblHasPassed";
            this.lblHasPassed.Click += new System.EventHandler(this.Header_Click);
            // 
            // checkTabTireSegments
            // 
            resources.ApplyResources(this.checkTabTireSegments, "checkTabTireSegments");
            this.badgeCount.SetBadgeArea(this.checkTabTireSegments, new System.Drawing.Rectangle(28, 3, 20, 20));
            this.badgeCount.SetBadgeEnabled(this.checkTabTireSegments, true);
            this.checkTabTireSegments.DefaultImage = LANNELIO.EBrightness.Dark;
            this.checkTabTireSegments.FlatAppearance.BorderSize = 0;
            this.checkTabTireSegments.Image = global::Tirescan.Gui.Properties.Resources.TireParts_24x24_dark;
            this.checkTabTireSegments.ImageDark = global::Tirescan.Gui.Properties.Resources.TireParts_24x24_dark;
            this.checkTabTireSegments.ImageLight = global::Tirescan.Gui.Properties.Resources.TireParts_24x24_light;
            this.checkTabTireSegments.Name = "checkTabTireSegments";
            this.checkTabTireSegments.UseVisualStyleBackColor = false;
            this.checkTabTireSegments.CheckedChanged += new System.EventHandler(this.TopButtons_CheckedChanged);
            // 
            // checkTabTireInfo
            // 
            resources.ApplyResources(this.checkTabTireInfo, "checkTabTireInfo");
            this.badgeCheck.SetBadgeArea(this.checkTabTireInfo, new System.Drawing.Rectangle(29, 6, 12, 12));
            this.badgeCheck.SetBadgeEnabled(this.checkTabTireInfo, true);
            this.checkTabTireInfo.DefaultImage = LANNELIO.EBrightness.Dark;
            this.checkTabTireInfo.FlatAppearance.BorderSize = 0;
            this.checkTabTireInfo.Image = global::Tirescan.Gui.Properties.Resources.Infos_24x24_dark;
            this.checkTabTireInfo.ImageDark = global::Tirescan.Gui.Properties.Resources.Infos_24x24_dark;
            this.checkTabTireInfo.ImageLight = global::Tirescan.Gui.Properties.Resources.Infos_24x24_light;
            this.checkTabTireInfo.Name = "checkTabTireInfo";
            this.checkTabTireInfo.UseVisualStyleBackColor = false;
            this.checkTabTireInfo.CheckedChanged += new System.EventHandler(this.TopButtons_CheckedChanged);
            // 
            // checkTabRatings
            // 
            resources.ApplyResources(this.checkTabRatings, "checkTabRatings");
            this.checkTabRatings.DefaultImage = LANNELIO.EBrightness.Dark;
            this.checkTabRatings.FlatAppearance.BorderSize = 0;
            this.checkTabRatings.Image = global::Tirescan.Gui.Properties.Resources.Result_24x24_dark;
            this.checkTabRatings.ImageDark = global::Tirescan.Gui.Properties.Resources.Result_24x24_dark;
            this.checkTabRatings.ImageLight = global::Tirescan.Gui.Properties.Resources.Result_24x24_light;
            this.checkTabRatings.Name = "checkTabRatings";
            this.checkTabRatings.UseVisualStyleBackColor = false;
            this.checkTabRatings.CheckedChanged += new System.EventHandler(this.TopButtons_CheckedChanged);
            // 
            // timerToolButtonsHighlighter
            // 
            this.timerToolButtonsHighlighter.Interval = 10;
            this.timerToolButtonsHighlighter.Tick += new System.EventHandler(this.timerToolButtonsHighlighter_Tick);
            // 
            // badgeCheck
            // 
            this.badgeCheck.BackColor = System.Drawing.Color.DimGray;
            this.badgeCheck.Font = new System.Drawing.Font("Segoe UI Symbol", 10F);
            this.badgeCheck.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            // 
            // badgeCount
            // 
            this.badgeCount.BackColor = System.Drawing.Color.FromArgb(210, 255, 255, 255);
            this.badgeCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            // 
            // badgeOcr
            // 
            this.badgeOcr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            // 
            // TireBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.dropShadowPanel2);
            this.Controls.Add(this.panel2);
            resources.ApplyResources(this, "$this");
            this.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.Name = "TireBox";
            this.Load += new System.EventHandler(this.OnLoad);
            this.contextMenuExport.ResumeLayout(false);
            this.contextMenuExtended.ResumeLayout(false);
            this.panelToolButtons.ResumeLayout(false);
            this.panelToolButtons.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.dropShadowPanel2.ResumeLayout(false);
            this.panelPanelTireView.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.pageTireView.ResumeLayout(false);
            this.panelProgress.ResumeLayout(false);
            this.panelMapArea.ResumeLayout(false);
            this.panelMapArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPictures)).EndInit();
            this.tableMapImageButtons.ResumeLayout(false);
            this.tpanelDefectInfo.ResumeLayout(false);
            this.tpanelDefectInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDefectsWarnIcon)).EndInit();
            this.panelSide.ResumeLayout(false);
            this.panelCollapseSide.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelWear.ResumeLayout(false);
            this.panelWear.PerformLayout();
            this.panelWearButtons.ResumeLayout(false);
            this.panelBottomRight.ResumeLayout(false);
            this.panelBottomRight.PerformLayout();
            this.panelRdksButtons.ResumeLayout(false);
            this.panelRdksButtons.PerformLayout();
            this.dropShadowPanel3.ResumeLayout(false);
            this.panelHeader.ResumeLayout(false);
            this.tableHeader.ResumeLayout(false);
            this.tableHeader.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Tirescan.Forms.DropShadowPanel dropShadowPanel2;
        private System.Windows.Forms.Panel panelPanelTireView;
        private System.Windows.Forms.Panel panelMapArea;
        private System.Windows.Forms.Panel panelMapImage;
        private Tirescan.Forms.DropShadowPanel panelBottom;
        protected System.Windows.Forms.Label lblHasPassed;
        protected System.Windows.Forms.Panel panelToolButtons;
        protected System.Windows.Forms.FlowLayoutPanel panelButtons;
        protected System.Windows.Forms.Button btnRescan;
        protected System.Windows.Forms.Button btnEditMap;
        protected System.Windows.Forms.Button btnCapturePhoto;
        protected Tirescan.Forms.DropDownMenuButton btnExport;
        protected System.Windows.Forms.Button btnClear;
        protected Tirescan.Forms.DropDownMenuButton btnExtended;
        private System.Windows.Forms.ContextMenuStrip contextMenuExport;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportToMap;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportToStl;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportRawData;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportEnvelope;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportFalseColorImage;
        private System.Windows.Forms.ContextMenuStrip contextMenuExtended;
        private System.Windows.Forms.ToolStripMenuItem cbtnRevaluateTire;
        private Tirescan.Forms.TsCheckBox checkTabTireInfo;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.CheckBox checkbtnSkip;
        private System.Windows.Forms.TableLayoutPanel tableMapImageButtons;
        private System.Windows.Forms.Button btnScan;
        private System.Windows.Forms.ImageList imglistSkipBtn;
        private System.Windows.Forms.ToolStripMenuItem tbtnDebug;
        private System.Windows.Forms.Panel panelProgress;
        private System.Windows.Forms.Button btnCancelMeasuring;
        private System.Windows.Forms.ToolTip toolTip1;
        private Tirescan.Forms.TsCheckBox checkTabDepthLine;
        private Tirescan.Forms.ProgressCircle progressCircle1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panelTopShadow;
        private System.Windows.Forms.RadioButton radioNoRdks;
        private System.Windows.Forms.RadioButton radioRdksNotOk;
        private System.Windows.Forms.RadioButton radioRdksOk;
        private Tirescan.Forms.DropShadowPanel dropShadowPanel3;
        protected System.Windows.Forms.Button btnOpenTireAnalayis;
        private System.Windows.Forms.ToolStripMenuItem btnRotateTire;
        private Tirescan.Forms.TsCheckBox checkTabTread;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStripMenuItem runSeparationToolStripMenuItem;
        private System.Windows.Forms.TableLayoutPanel tableHeader;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.Label lblRdksStatus;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox btnWornLeft;
        private System.Windows.Forms.CheckBox btnWornRight;
        private System.Windows.Forms.CheckBox btnWornBoth;
        private System.Windows.Forms.CheckBox btnWornCenter;
        private System.Windows.Forms.FlowLayoutPanel panelWearButtons;
        private System.Windows.Forms.FlowLayoutPanel panelRdksButtons;
        private Tirescan.Forms.TsCheckBox checkTabRatings;
        private System.Windows.Forms.Button btnCollapseSide;
        private System.Windows.Forms.Panel panelBottomRight;
        private System.Windows.Forms.PictureBox pbPictures;
        private System.Windows.Forms.LinkLabel linkExistingDefects;
        private System.Windows.Forms.TableLayoutPanel tpanelDefectInfo;
        private System.Windows.Forms.PictureBox pbDefectsWarnIcon;
        private System.Windows.Forms.Panel panelSide;
        protected System.Windows.Forms.Button btnScanNewSegment;
        private Tirescan.Forms.TsCheckBox checkTabTireSegments;
        private System.Windows.Forms.Panel pageTireView;
        private System.Windows.Forms.Timer timerToolButtonsHighlighter;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportMeasurePoints;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportAllToStl;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportAllRawData;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportAllEnvelope;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportAllFalseColorImage;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportAllMeasurePoints;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportTreadDepthImage;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportAllTreadDepthImage;
        protected System.Windows.Forms.Button btnCorrectOcr;
        private System.Windows.Forms.ToolStripMenuItem cbtnCorrectOcr;
        private System.Windows.Forms.ToolStripSeparator sepOcr;
        private System.Windows.Forms.ToolStripSeparator seperatorDebug;
        private System.Windows.Forms.ToolStripMenuItem btnDeleteMeasureData;
        private System.Windows.Forms.ToolStripMenuItem btnDeletePhotoes;
        protected System.Windows.Forms.Button btnExecuteOcr;
        private System.Windows.Forms.Panel panelMapBoxRightText;
        private System.Windows.Forms.Panel panelMapBoxLeftText;
        private Tirescan.Forms.Badge badgeCheck;
        private Tirescan.Forms.Badge badgeCount;
        private System.Windows.Forms.ToolStripMenuItem btnRemoveTireInfos;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem btnShowImages;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private Tirescan.Gui.VisualInspectionListControl visualInspectionListControl1;
        private System.Windows.Forms.ToolStripMenuItem cbtnRotate90;
        private System.Windows.Forms.ToolStripMenuItem cbtnRotate270;
        private Tirescan.Forms.Badge badgeOcr;
        private System.Windows.Forms.ToolStripMenuItem cbtnDeleteOcr;
        private System.Windows.Forms.Panel panelCollapseSide;
        private System.Windows.Forms.TableLayoutPanel panelWear;
    }
}
