namespace Tirescan.Gui
{
	partial class DetailedTireBox
	{
		private System.ComponentModel.IContainer components;

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetailedTireBox));
			this.panelTireMeasureAndPhoto = new System.Windows.Forms.Panel();
			this.panelPhotoArea = new System.Windows.Forms.Panel();
			this.panelPhoto = new Tirescan.Forms.DropShadowPanel();
			this.pbTireImage = new System.Windows.Forms.PictureBox();
			this.panelMenuPhoto = new System.Windows.Forms.Panel();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.btnCapturePhoto = new System.Windows.Forms.Button();
			this.btnOcr = new System.Windows.Forms.Button();
			this.btnGallery = new System.Windows.Forms.Button();
			this.btnOpenImageContext = new Tirescan.Forms.DropDownMenuButton();
			this.contextImageMenuExtended = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cbtnCorrectOcr = new System.Windows.Forms.ToolStripMenuItem();
			this.btnDeletePhotoes = new System.Windows.Forms.ToolStripMenuItem();
			this.panelMeasurementArea = new System.Windows.Forms.Panel();
			this.panelMeasurement = new Tirescan.Forms.DropShadowPanel();
			this.panelMeasurementImage = new System.Windows.Forms.Panel();
			this.panelRatingArea = new System.Windows.Forms.Panel();
			this.panelMapImageButtons = new System.Windows.Forms.Panel();
			this.button1 = new System.Windows.Forms.Button();
			this.checkbtnSkip = new System.Windows.Forms.CheckBox();
			this.imglistSkipBtn = new System.Windows.Forms.ImageList(this.components);
			this.pbMeasurement = new System.Windows.Forms.PictureBox();
			this.contextMeasurement = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cbtnDeleteMeasurementData = new System.Windows.Forms.ToolStripMenuItem();
			this.panelMapBoxLeftText = new System.Windows.Forms.Panel();
			this.panelMapBoxRightText = new System.Windows.Forms.Panel();
			this.panelMainMenu = new System.Windows.Forms.Panel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.btnOpenMeasurementContext = new Tirescan.Forms.DropDownMenuButton();
			this.contextMain = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cbtnRotateTire = new System.Windows.Forms.ToolStripMenuItem();
			this.cbtnRevaluateTire = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.btnClear = new System.Windows.Forms.ToolStripMenuItem();
			this.mcbtnDeleteMeasureData = new System.Windows.Forms.ToolStripMenuItem();
			this.cbtnRemoveTire = new System.Windows.Forms.ToolStripMenuItem();
			this.btnScan = new System.Windows.Forms.Button();
			this.btnEditMap = new System.Windows.Forms.Button();
			this.btnOpenTireAnalysis = new System.Windows.Forms.Button();
			this.btnExport = new Tirescan.Forms.DropDownMenuButton();
			this.contextMenuExport = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cbtnExportToMap = new System.Windows.Forms.ToolStripMenuItem();
			this.cbtnExportToStl = new System.Windows.Forms.ToolStripMenuItem();
			this.cbtnExportRawData = new System.Windows.Forms.ToolStripMenuItem();
			this.cbtnExportEnvelope = new System.Windows.Forms.ToolStripMenuItem();
			this.cbtnExportTreadDepthImage = new System.Windows.Forms.ToolStripMenuItem();
			this.cbtnExportFalseColorImage = new System.Windows.Forms.ToolStripMenuItem();
			this.cbtnExportMeasurePoints = new System.Windows.Forms.ToolStripMenuItem();
			this.panelTireLocation = new System.Windows.Forms.Panel();
			this.panelTireLocationView = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.btnPosNumber = new System.Windows.Forms.Button();
			this.vehicleLayoutCtl = new VehicleLayoutCtl();
			this.panelTabs = new System.Windows.Forms.Panel();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabOverview = new System.Windows.Forms.TabPage();
			this.tabInfo = new System.Windows.Forms.TabPage();
			this.tireInfoControl = new TireInfoControl();
			this.tabVisualInspections = new System.Windows.Forms.TabPage();
			this.visualInspectionListControl1 = new VisualInspectionListControl();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnOpenVisualInspectionSettings = new System.Windows.Forms.Button();
			this.tabRating = new System.Windows.Forms.TabPage();
			this.tireRatingView = new TireRatingView();
			this.imageListTabs = new System.Windows.Forms.ImageList(this.components);
			this.badgePhotoCount = new Tirescan.Forms.Badge(this.components);
			this.panelExtendedView = new System.Windows.Forms.Panel();
			this.dropShadowPanelAll = new Tirescan.Forms.DropShadowPanel();
			this.panelAll = new System.Windows.Forms.Panel();
			this.panelTireMeasureAndPhoto.SuspendLayout();
			this.panelPhotoArea.SuspendLayout();
			this.panelPhoto.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbTireImage)).BeginInit();
			this.panelMenuPhoto.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.contextImageMenuExtended.SuspendLayout();
			this.panelMeasurementArea.SuspendLayout();
			this.panelMeasurement.SuspendLayout();
			this.panelMeasurementImage.SuspendLayout();
			this.panelMapImageButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbMeasurement)).BeginInit();
			this.contextMeasurement.SuspendLayout();
			this.panelMainMenu.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.contextMain.SuspendLayout();
			this.contextMenuExport.SuspendLayout();
			this.panelTireLocation.SuspendLayout();
			this.panelTireLocationView.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panelTabs.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabInfo.SuspendLayout();
			this.tabVisualInspections.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tabRating.SuspendLayout();
			this.panelExtendedView.SuspendLayout();
			this.dropShadowPanelAll.SuspendLayout();
			this.panelAll.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTireMeasureAndPhoto
			// 
			resources.ApplyResources(this.panelTireMeasureAndPhoto, "panelTireMeasureAndPhoto");
			this.panelTireMeasureAndPhoto.Controls.Add(this.panelPhotoArea);
			this.panelTireMeasureAndPhoto.Controls.Add(this.panelMeasurementArea);
			this.panelTireMeasureAndPhoto.Name = "panelTireMeasureAndPhoto";
			this.panelTireMeasureAndPhoto.SizeChanged += new System.EventHandler(this.panelTireMeasureAndPhoto_SizeChanged);
			// 
			// panelPhotoArea
			// 
			resources.ApplyResources(this.panelPhotoArea, "panelPhotoArea");
			this.panelPhotoArea.Controls.Add(this.panelPhoto);
			this.panelPhotoArea.Controls.Add(this.panelMenuPhoto);
			this.panelPhotoArea.Name = "panelPhotoArea";
			// 
			// panelPhoto
			// 
			resources.ApplyResources(this.panelPhoto, "panelPhoto");
			this.panelPhoto.Controls.Add(this.pbTireImage);
			this.panelPhoto.Cursor = System.Windows.Forms.Cursors.Hand;
			this.panelPhoto.Name = "panelPhoto";
			// 
			// pbTireImage
			// 
			this.pbTireImage.BackColor = System.Drawing.Color.White;
			this.badgePhotoCount.SetBadgeArea(this.pbTireImage, new System.Drawing.Rectangle(5, 5, 20, 20));
			resources.ApplyResources(this.pbTireImage, "pbTireImage");
			this.panelPhoto.SetEnableShadow(this.pbTireImage, true);
			this.pbTireImage.Name = "pbTireImage";
			this.panelPhoto.SetShadowColor(this.pbTireImage, System.Drawing.Color.FromArgb(215, 215, 215));
			this.panelPhoto.SetShadowWidth(this.pbTireImage, 4);
			this.pbTireImage.TabStop = false;
			this.pbTireImage.SizeChanged += new System.EventHandler(this.pbTireImage_SizeChanged);
			this.pbTireImage.Click += new System.EventHandler(this.pbTireImage_Click);
			// 
			// panelMenuPhoto
			// 
			this.panelMenuPhoto.Controls.Add(this.flowLayoutPanel2);
			resources.ApplyResources(this.panelMenuPhoto, "panelMenuPhoto");
			this.panelMenuPhoto.Name = "panelMenuPhoto";
			// 
			// flowLayoutPanel2
			// 
			this.flowLayoutPanel2.Controls.Add(this.btnCapturePhoto);
			this.flowLayoutPanel2.Controls.Add(this.btnOcr);
			this.flowLayoutPanel2.Controls.Add(this.btnGallery);
			this.flowLayoutPanel2.Controls.Add(this.btnOpenImageContext);
			resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			// 
			// btnCapturePhoto
			// 
			resources.ApplyResources(this.btnCapturePhoto, "btnCapturePhoto");
			this.btnCapturePhoto.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.btnCapturePhoto.FlatAppearance.BorderSize = 0;
			this.btnCapturePhoto.Image = global::Tirescan.Gui.Properties.Resources.Photo_16x16;
			this.btnCapturePhoto.Name = "btnCapturePhoto";
			this.btnCapturePhoto.UseVisualStyleBackColor = true;
			this.btnCapturePhoto.Click += new System.EventHandler(this.btnCapturePhoto_Click);
			// 
			// btnOcr
			// 
			resources.ApplyResources(this.btnOcr, "btnOcr");
			this.btnOcr.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.btnOcr.FlatAppearance.BorderSize = 0;
			this.btnOcr.Image = global::Tirescan.Gui.Properties.Resources.OCR_16x16;
			this.btnOcr.Name = "btnOcr";
			this.btnOcr.UseVisualStyleBackColor = true;
			this.btnOcr.Click += new System.EventHandler(this.btnOcr_Click);
			// 
			// btnGallery
			// 
			resources.ApplyResources(this.btnGallery, "btnGallery");
			this.btnGallery.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.btnGallery.FlatAppearance.BorderSize = 0;
			this.btnGallery.Image = global::Tirescan.Gui.Properties.Resources.Gallery_24x24_dark;
			this.btnGallery.Name = "btnGallery";
			this.btnGallery.UseVisualStyleBackColor = true;
			this.btnGallery.Click += new System.EventHandler(this.btnGallery_Click);
			// 
			// btnOpenImageContext
			// 
			resources.ApplyResources(this.btnOpenImageContext, "btnOpenImageContext");
			this.btnOpenImageContext.DropDownMenu = this.contextImageMenuExtended;
			this.btnOpenImageContext.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.btnOpenImageContext.FlatAppearance.BorderSize = 0;
			this.btnOpenImageContext.Image = global::Tirescan.Gui.Properties.Resources.Expand_16x16;
			this.btnOpenImageContext.Name = "btnOpenImageContext";
			this.btnOpenImageContext.UseVisualStyleBackColor = false;
			// 
			// contextImageMenuExtended
			// 
			this.contextImageMenuExtended.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.contextImageMenuExtended.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.cbtnCorrectOcr,
			this.btnDeletePhotoes});
			this.contextImageMenuExtended.Name = "contextMenuExtended";
			resources.ApplyResources(this.contextImageMenuExtended, "contextImageMenuExtended");
			// 
			// cbtnCorrectOcr
			// 
			this.cbtnCorrectOcr.Image = global::Tirescan.Gui.Properties.Resources.OCR_Edit_24x24;
			this.cbtnCorrectOcr.Name = "cbtnCorrectOcr";
			resources.ApplyResources(this.cbtnCorrectOcr, "cbtnCorrectOcr");
			this.cbtnCorrectOcr.Click += new System.EventHandler(this.cbtnCorrectOcr_Click);
			// 
			// btnDeletePhotoes
			// 
			this.btnDeletePhotoes.Image = global::Tirescan.Gui.Properties.Resources.DeleteImage_24x24_dark;
			this.btnDeletePhotoes.Name = "btnDeletePhotoes";
			resources.ApplyResources(this.btnDeletePhotoes, "btnDeletePhotoes");
			this.btnDeletePhotoes.Click += new System.EventHandler(this.btnDeletePhotoes_Click);
			// 
			// panelMeasurementArea
			// 
			this.panelMeasurementArea.Controls.Add(this.panelMeasurement);
			resources.ApplyResources(this.panelMeasurementArea, "panelMeasurementArea");
			this.panelMeasurementArea.Name = "panelMeasurementArea";
			// 
			// panelMeasurement
			// 
			this.panelMeasurement.Controls.Add(this.panelMeasurementImage);
			resources.ApplyResources(this.panelMeasurement, "panelMeasurement");
			this.panelMeasurement.Name = "panelMeasurement";
			// 
			// panelMeasurementImage
			// 
			this.panelMeasurementImage.BackColor = System.Drawing.Color.White;
			this.panelMeasurementImage.Controls.Add(this.panelRatingArea);
			this.panelMeasurementImage.Controls.Add(this.panelMapImageButtons);
			this.panelMeasurementImage.Controls.Add(this.pbMeasurement);
			this.panelMeasurementImage.Controls.Add(this.panelMapBoxLeftText);
			this.panelMeasurementImage.Controls.Add(this.panelMapBoxRightText);
			resources.ApplyResources(this.panelMeasurementImage, "panelMeasurementImage");
			this.panelMeasurement.SetEnableShadow(this.panelMeasurementImage, true);
			this.panelMeasurementImage.Name = "panelMeasurementImage";
			this.panelMeasurement.SetShadowColor(this.panelMeasurementImage, System.Drawing.Color.FromArgb(215, 215, 215));
			this.panelMeasurement.SetShadowWidth(this.panelMeasurementImage, 4);
			// 
			// panelRatingArea
			// 
			resources.ApplyResources(this.panelRatingArea, "panelRatingArea");
			this.panelRatingArea.Cursor = System.Windows.Forms.Cursors.Hand;
			this.panelRatingArea.Name = "panelRatingArea";
			this.panelRatingArea.Paint += new System.Windows.Forms.PaintEventHandler(this.panelRatingArea_Paint);
			this.panelRatingArea.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panelRatingArea_MouseClick);
			// 
			// panelMapImageButtons
			// 
			resources.ApplyResources(this.panelMapImageButtons, "panelMapImageButtons");
			this.panelMapImageButtons.Controls.Add(this.button1);
			this.panelMapImageButtons.Controls.Add(this.checkbtnSkip);
			this.panelMapImageButtons.Name = "panelMapImageButtons";
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.FlatAppearance.BorderSize = 0;
			this.button1.ForeColor = System.Drawing.SystemColors.WindowFrame;
			this.button1.Image = global::Tirescan.Gui.Properties.Resources.Scan_48x48_dark;
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new System.EventHandler(this.btnScan_Click);
			// 
			// checkbtnSkip
			// 
			resources.ApplyResources(this.checkbtnSkip, "checkbtnSkip");
			this.checkbtnSkip.FlatAppearance.BorderSize = 0;
			this.checkbtnSkip.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.MenuHighlight;
			this.checkbtnSkip.ForeColor = System.Drawing.SystemColors.WindowFrame;
			this.checkbtnSkip.ImageList = this.imglistSkipBtn;
			this.checkbtnSkip.Name = "checkbtnSkip";
			this.checkbtnSkip.UseVisualStyleBackColor = false;
			this.checkbtnSkip.CheckedChanged += new System.EventHandler(this.checkbtnSkip_CheckedChanged);
			this.checkbtnSkip.Click += new System.EventHandler(this.checkbtnSkip_Click);
			// 
			// imglistSkipBtn
			// 
			this.imglistSkipBtn.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imglistSkipBtn.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglistSkipBtn.ImageStream")));
			this.imglistSkipBtn.TransparentColor = System.Drawing.Color.Transparent;
			this.imglistSkipBtn.Images.SetKeyName(0, "Skip_48x48_dark.png");
			this.imglistSkipBtn.Images.SetKeyName(1, "Skip_48x48_light.png");
			// 
			// pbMeasurement
			// 
			this.pbMeasurement.ContextMenuStrip = this.contextMeasurement;
			resources.ApplyResources(this.pbMeasurement, "pbMeasurement");
			this.pbMeasurement.Name = "pbMeasurement";
			this.pbMeasurement.TabStop = false;
			this.pbMeasurement.SizeChanged += new System.EventHandler(this.pbMeasurement_SizeChanged);
			this.pbMeasurement.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbMeasurement_MouseClick);
			// 
			// contextMeasurement
			// 
			this.contextMeasurement.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.contextMeasurement.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.cbtnDeleteMeasurementData});
			this.contextMeasurement.Name = "contextMeasurement";
			resources.ApplyResources(this.contextMeasurement, "contextMeasurement");
			// 
			// cbtnDeleteMeasurementData
			// 
			this.cbtnDeleteMeasurementData.Image = global::Tirescan.Gui.Properties.Resources.Remove_24x24;
			this.cbtnDeleteMeasurementData.Name = "cbtnDeleteMeasurementData";
			resources.ApplyResources(this.cbtnDeleteMeasurementData, "cbtnDeleteMeasurementData");
			this.cbtnDeleteMeasurementData.Click += new System.EventHandler(this.cbtnDeleteMeasurementData_Click);
			// 
			// panelMapBoxLeftText
			// 
			this.panelMapBoxLeftText.ContextMenuStrip = this.contextMeasurement;
			resources.ApplyResources(this.panelMapBoxLeftText, "panelMapBoxLeftText");
			this.panelMapBoxLeftText.Name = "panelMapBoxLeftText";
			this.panelMapBoxLeftText.Paint += new System.Windows.Forms.PaintEventHandler(this.panelMapBoxLeftText_Paint);
			this.panelMapBoxLeftText.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbMeasurement_MouseClick);
			// 
			// panelMapBoxRightText
			// 
			this.panelMapBoxRightText.ContextMenuStrip = this.contextMeasurement;
			resources.ApplyResources(this.panelMapBoxRightText, "panelMapBoxRightText");
			this.panelMapBoxRightText.Name = "panelMapBoxRightText";
			this.panelMapBoxRightText.Paint += new System.Windows.Forms.PaintEventHandler(this.panelMapBoxRightText_Paint);
			this.panelMapBoxRightText.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbMeasurement_MouseClick);
			// 
			// panelMainMenu
			// 
			this.panelMainMenu.Controls.Add(this.flowLayoutPanel1);
			resources.ApplyResources(this.panelMainMenu, "panelMainMenu");
			this.panelMainMenu.Name = "panelMainMenu";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this.btnOpenMeasurementContext);
			this.flowLayoutPanel1.Controls.Add(this.btnScan);
			this.flowLayoutPanel1.Controls.Add(this.btnEditMap);
			this.flowLayoutPanel1.Controls.Add(this.btnOpenTireAnalysis);
			this.flowLayoutPanel1.Controls.Add(this.btnExport);
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// btnOpenMeasurementContext
			// 
			resources.ApplyResources(this.btnOpenMeasurementContext, "btnOpenMeasurementContext");
			this.btnOpenMeasurementContext.DropDownMenu = this.contextMain;
			this.btnOpenMeasurementContext.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.btnOpenMeasurementContext.FlatAppearance.BorderSize = 0;
			this.btnOpenMeasurementContext.Image = global::Tirescan.Forms.Properties.Resources.Hamburger_24x24_dark;
			this.btnOpenMeasurementContext.Name = "btnOpenMeasurementContext";
			this.btnOpenMeasurementContext.UseVisualStyleBackColor = false;
			// 
			// contextMain
			// 
			this.contextMain.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.contextMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.cbtnRotateTire,
			this.cbtnRevaluateTire,
			this.toolStripSeparator1,
			this.btnClear,
			this.mcbtnDeleteMeasureData,
			this.cbtnRemoveTire});
			this.contextMain.Name = "contextMain";
			resources.ApplyResources(this.contextMain, "contextMain");
			// 
			// cbtnRotateTire
			// 
			this.cbtnRotateTire.Image = global::Tirescan.Gui.Properties.Resources.Rotate_24x24_dark;
			this.cbtnRotateTire.Name = "cbtnRotateTire";
			resources.ApplyResources(this.cbtnRotateTire, "cbtnRotateTire");
			this.cbtnRotateTire.Click += new System.EventHandler(this.cbtnRotateTire_Click);
			// 
			// cbtnRevaluateTire
			// 
			this.cbtnRevaluateTire.Image = global::Tirescan.Gui.Properties.Resources.Refresh_24x24;
			this.cbtnRevaluateTire.Name = "cbtnRevaluateTire";
			resources.ApplyResources(this.cbtnRevaluateTire, "cbtnRevaluateTire");
			this.cbtnRevaluateTire.Click += new System.EventHandler(this.cbtnRevaluateTire_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// btnClear
			// 
			this.btnClear.Image = global::Tirescan.Gui.Properties.Resources.Close_24x24;
			this.btnClear.Name = "btnClear";
			resources.ApplyResources(this.btnClear, "btnClear");
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// mcbtnDeleteMeasureData
			// 
			this.mcbtnDeleteMeasureData.Name = "mcbtnDeleteMeasureData";
			resources.ApplyResources(this.mcbtnDeleteMeasureData, "mcbtnDeleteMeasureData");
			this.mcbtnDeleteMeasureData.Click += new System.EventHandler(this.cbtnDeleteMeasurementData_Click);
			// 
			// cbtnRemoveTire
			// 
			this.cbtnRemoveTire.Image = global::Tirescan.Gui.Properties.Resources.Remove_24x24;
			this.cbtnRemoveTire.Name = "cbtnRemoveTire";
			resources.ApplyResources(this.cbtnRemoveTire, "cbtnRemoveTire");
			this.cbtnRemoveTire.Click += new System.EventHandler(this.cbtnRemoveTire_Click);
			// 
			// btnScan
			// 
			resources.ApplyResources(this.btnScan, "btnScan");
			this.btnScan.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.btnScan.FlatAppearance.BorderSize = 0;
			this.btnScan.Image = global::Tirescan.Gui.Properties.Resources.Scan_16x16_dark;
			this.btnScan.Name = "btnScan";
			this.btnScan.UseVisualStyleBackColor = true;
			this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
			// 
			// btnEditMap
			// 
			resources.ApplyResources(this.btnEditMap, "btnEditMap");
			this.btnEditMap.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.btnEditMap.FlatAppearance.BorderSize = 0;
			this.btnEditMap.Image = global::Tirescan.Gui.Properties.Resources.Edit_16x16_dark;
			this.btnEditMap.Name = "btnEditMap";
			this.btnEditMap.UseVisualStyleBackColor = true;
			this.btnEditMap.Click += new System.EventHandler(this.btnEditMap_Click);
			// 
			// btnOpenTireAnalysis
			// 
			resources.ApplyResources(this.btnOpenTireAnalysis, "btnOpenTireAnalysis");
			this.btnOpenTireAnalysis.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.btnOpenTireAnalysis.FlatAppearance.BorderSize = 0;
			this.btnOpenTireAnalysis.Image = global::Tirescan.Gui.Properties.Resources.Anayse_24x24_dark;
			this.btnOpenTireAnalysis.Name = "btnOpenTireAnalysis";
			this.btnOpenTireAnalysis.UseVisualStyleBackColor = true;
			this.btnOpenTireAnalysis.Click += new System.EventHandler(this.btnOpenTireAnalysis_Click);
			// 
			// btnExport
			// 
			resources.ApplyResources(this.btnExport, "btnExport");
			this.btnExport.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.btnExport.DropDownMenu = this.contextMenuExport;
			this.btnExport.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.btnExport.FlatAppearance.BorderSize = 0;
			this.btnExport.Image = global::Tirescan.Gui.Properties.Resources.Export_24x24_dark;
			this.btnExport.Name = "btnExport";
			this.btnExport.UseVisualStyleBackColor = false;
			// 
			// contextMenuExport
			// 
			this.contextMenuExport.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.contextMenuExport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.cbtnExportToMap,
			this.cbtnExportToStl,
			this.cbtnExportRawData,
			this.cbtnExportEnvelope,
			this.cbtnExportTreadDepthImage,
			this.cbtnExportFalseColorImage,
			this.cbtnExportMeasurePoints});
			this.contextMenuExport.Name = "contextMenuExpander";
			resources.ApplyResources(this.contextMenuExport, "contextMenuExport");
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
			// panelTireLocation
			// 
			this.panelTireLocation.Controls.Add(this.panelTireLocationView);
			resources.ApplyResources(this.panelTireLocation, "panelTireLocation");
			this.panelTireLocation.Name = "panelTireLocation";
			// 
			// panelTireLocationView
			// 
			this.panelTireLocationView.Controls.Add(this.panel2);
			this.panelTireLocationView.Controls.Add(this.vehicleLayoutCtl);
			resources.ApplyResources(this.panelTireLocationView, "panelTireLocationView");
			this.panelTireLocationView.Name = "panelTireLocationView";
			this.panelTireLocationView.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTireLocationView_Paint);
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Controls.Add(this.label1);
			this.panel2.Controls.Add(this.btnPosNumber);
			this.panel2.Name = "panel2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.label1.Name = "label1";
			// 
			// btnPosNumber
			// 
			resources.ApplyResources(this.btnPosNumber, "btnPosNumber");
			this.btnPosNumber.Name = "btnPosNumber";
			this.btnPosNumber.UseVisualStyleBackColor = true;
			this.btnPosNumber.Click += new System.EventHandler(this.btnPosNumber_Click);
			// 
			// vehicleLayoutCtl
			// 
			this.vehicleLayoutCtl.CustomSequenceSignColor = System.Drawing.Color.FromArgb(200, 200, 200);
			resources.ApplyResources(this.vehicleLayoutCtl, "vehicleLayoutCtl");
			this.vehicleLayoutCtl.HighlightNextOrder = false;
			this.vehicleLayoutCtl.IgnoreMeasurementStatus = false;
			this.vehicleLayoutCtl.Name = "vehicleLayoutCtl";
			this.vehicleLayoutCtl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.vehicleLayoutCtl_MouseClick);
			// 
			// panelTabs
			// 
			this.panelTabs.Controls.Add(this.tabControl);
			resources.ApplyResources(this.panelTabs, "panelTabs");
			this.panelTabs.Name = "panelTabs";
			// 
			// tabControl
			// 
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Controls.Add(this.tabOverview);
			this.tabControl.Controls.Add(this.tabInfo);
			this.tabControl.Controls.Add(this.tabVisualInspections);
			this.tabControl.Controls.Add(this.tabRating);
			this.tabControl.ImageList = this.imageListTabs;
			this.tabControl.Multiline = true;
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
			this.tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Selected);
			// 
			// tabOverview
			// 
			this.tabOverview.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.tabOverview, "tabOverview");
			this.tabOverview.Name = "tabOverview";
			// 
			// tabInfo
			// 
			resources.ApplyResources(this.tabInfo, "tabInfo");
			this.tabInfo.BackColor = System.Drawing.Color.White;
			this.tabInfo.Controls.Add(this.tireInfoControl);
			this.tabInfo.Name = "tabInfo";
			// 
			// tireInfoControl
			// 
			resources.ApplyResources(this.tireInfoControl, "tireInfoControl");
			this.tireInfoControl.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.tireInfoControl.Name = "tireInfoControl";
			this.tireInfoControl.ToolbarPosition = TireInfoControl.ToolBarPosition.Left;
			// 
			// tabVisualInspections
			// 
			this.tabVisualInspections.BackColor = System.Drawing.Color.White;
			this.tabVisualInspections.Controls.Add(this.visualInspectionListControl1);
			this.tabVisualInspections.Controls.Add(this.panel1);
			resources.ApplyResources(this.tabVisualInspections, "tabVisualInspections");
			this.tabVisualInspections.Name = "tabVisualInspections";
			// 
			// visualInspectionListControl1
			// 
			resources.ApplyResources(this.visualInspectionListControl1, "visualInspectionListControl1");
			this.visualInspectionListControl1.Name = "visualInspectionListControl1";
			this.visualInspectionListControl1.Tire = null;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnOpenVisualInspectionSettings);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// btnOpenVisualInspectionSettings
			// 
			this.btnOpenVisualInspectionSettings.Image = global::Tirescan.Gui.Properties.Resources.Settings_16x16;
			resources.ApplyResources(this.btnOpenVisualInspectionSettings, "btnOpenVisualInspectionSettings");
			this.btnOpenVisualInspectionSettings.Name = "btnOpenVisualInspectionSettings";
			this.btnOpenVisualInspectionSettings.UseVisualStyleBackColor = true;
			this.btnOpenVisualInspectionSettings.Click += new System.EventHandler(this.btnOpenVisualInspectionSettings_Click);
			// 
			// tabRating
			// 
			this.tabRating.BackColor = System.Drawing.Color.White;
			this.tabRating.Controls.Add(this.tireRatingView);
			resources.ApplyResources(this.tabRating, "tabRating");
			this.tabRating.Name = "tabRating";
			// 
			// tireRatingView
			// 
			resources.ApplyResources(this.tireRatingView, "tireRatingView");
			this.tireRatingView.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.tireRatingView.Name = "tireRatingView";
			this.tireRatingView.Tire = null;
			// 
			// imageListTabs
			// 
			this.imageListTabs.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListTabs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTabs.ImageStream")));
			this.imageListTabs.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListTabs.Images.SetKeyName(0, "Tread_24x24_dark.png");
			this.imageListTabs.Images.SetKeyName(1, "Infos_24x24_dark.png");
			this.imageListTabs.Images.SetKeyName(2, "Result_24x24_dark.png");
			this.imageListTabs.Images.SetKeyName(3, "SignInfo_24x24.png");
			this.imageListTabs.Images.SetKeyName(4, "SignOk_24x24.png");
			this.imageListTabs.Images.SetKeyName(5, "SignYellow_24x24.png");
			this.imageListTabs.Images.SetKeyName(6, "SignRed_24x24.png");
			// 
			// badgePhotoCount
			// 
			this.badgePhotoCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			// 
			// panelExtendedView
			// 
			resources.ApplyResources(this.panelExtendedView, "panelExtendedView");
			this.panelExtendedView.Controls.Add(this.panelTireMeasureAndPhoto);
			this.panelExtendedView.Name = "panelExtendedView";
			// 
			// dropShadowPanelAll
			// 
			this.dropShadowPanelAll.Controls.Add(this.panelAll);
			resources.ApplyResources(this.dropShadowPanelAll, "dropShadowPanelAll");
			this.dropShadowPanelAll.Name = "dropShadowPanelAll";
			// 
			// panelAll
			// 
			this.panelAll.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.panelAll.Controls.Add(this.panelTabs);
			this.panelAll.Controls.Add(this.panelExtendedView);
			this.panelAll.Controls.Add(this.panelMainMenu);
			resources.ApplyResources(this.panelAll, "panelAll");
			this.dropShadowPanelAll.SetEnableShadow(this.panelAll, true);
			this.panelAll.Name = "panelAll";
			this.dropShadowPanelAll.SetShadowColor(this.panelAll, System.Drawing.Color.FromArgb(215, 215, 215));
			this.dropShadowPanelAll.SetShadowWidth(this.panelAll, 5);
			// 
			// DetailedTireBox
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dropShadowPanelAll);
			this.Controls.Add(this.panelTireLocation);
			this.Name = "DetailedTireBox";
			this.panelTireMeasureAndPhoto.ResumeLayout(false);
			this.panelTireMeasureAndPhoto.PerformLayout();
			this.panelPhotoArea.ResumeLayout(false);
			this.panelPhotoArea.PerformLayout();
			this.panelPhoto.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbTireImage)).EndInit();
			this.panelMenuPhoto.ResumeLayout(false);
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel2.PerformLayout();
			this.contextImageMenuExtended.ResumeLayout(false);
			this.panelMeasurementArea.ResumeLayout(false);
			this.panelMeasurement.ResumeLayout(false);
			this.panelMeasurementImage.ResumeLayout(false);
			this.panelMeasurementImage.PerformLayout();
			this.panelMapImageButtons.ResumeLayout(false);
			this.panelMapImageButtons.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbMeasurement)).EndInit();
			this.contextMeasurement.ResumeLayout(false);
			this.panelMainMenu.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.contextMain.ResumeLayout(false);
			this.contextMenuExport.ResumeLayout(false);
			this.panelTireLocation.ResumeLayout(false);
			this.panelTireLocationView.ResumeLayout(false);
			this.panelTireLocationView.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panelTabs.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.tabInfo.ResumeLayout(false);
			this.tabVisualInspections.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.tabRating.ResumeLayout(false);
			this.panelExtendedView.ResumeLayout(false);
			this.panelExtendedView.PerformLayout();
			this.dropShadowPanelAll.ResumeLayout(false);
			this.panelAll.ResumeLayout(false);
			this.panelAll.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Panel panelTireLocation;
		private System.Windows.Forms.Panel panelTabs;
		private System.Windows.Forms.Panel panelMeasurementArea;
		private System.Windows.Forms.PictureBox pbMeasurement;
		private System.Windows.Forms.Panel panelMainMenu;
		private System.Windows.Forms.Panel panelPhotoArea;
		private System.Windows.Forms.PictureBox pbTireImage;
		private System.Windows.Forms.Panel panelMenuPhoto;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabOverview;
		private System.Windows.Forms.TabPage tabInfo;
		private TireInfoControl tireInfoControl;
		private System.Windows.Forms.Panel panelTireLocationView;
		private VehicleLayoutCtl vehicleLayoutCtl;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		protected System.Windows.Forms.Button btnScan;
		protected Tirescan.Forms.DropDownMenuButton btnOpenMeasurementContext;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
		protected System.Windows.Forms.Button btnCapturePhoto;
		protected System.Windows.Forms.Button btnOcr;
		protected System.Windows.Forms.Button btnGallery;
		private System.Windows.Forms.ImageList imageListTabs;
		private System.Windows.Forms.TabPage tabRating;
		private TireRatingView tireRatingView;
		private Tirescan.Forms.Badge badgePhotoCount;
		private Tirescan.Forms.DropShadowPanel panelMeasurement;
		private Tirescan.Forms.DropShadowPanel panelPhoto;
		private System.Windows.Forms.Panel panelRatingArea;
		private System.Windows.Forms.CheckBox checkbtnSkip;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.ToolStripMenuItem cbtnRemoveTire;
		private System.Windows.Forms.Panel panelMapImageButtons;
		private System.Windows.Forms.ContextMenuStrip contextMain;
		private System.Windows.Forms.ToolStripMenuItem cbtnDeleteMeasurementData;
		private System.Windows.Forms.ToolStripMenuItem cbtnRotateTire;
		private System.Windows.Forms.ToolStripMenuItem cbtnRevaluateTire;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.Panel panelExtendedView;
		private System.Windows.Forms.Panel panelTireMeasureAndPhoto;
		private System.Windows.Forms.ImageList imglistSkipBtn;
		private System.Windows.Forms.TabPage tabVisualInspections;
		private VisualInspectionListControl visualInspectionListControl1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnOpenVisualInspectionSettings;
		private System.Windows.Forms.Button btnPosNumber;
		private System.Windows.Forms.Panel panelMapBoxLeftText;
		private System.Windows.Forms.Panel panelMapBoxRightText;
		protected System.Windows.Forms.Button btnOpenTireAnalysis;
		private System.Windows.Forms.Panel panelMeasurementImage;
		protected Tirescan.Forms.DropDownMenuButton btnExport;
		private System.Windows.Forms.ContextMenuStrip contextMenuExport;
		private System.Windows.Forms.ToolStripMenuItem cbtnExportToMap;
		private System.Windows.Forms.ToolStripMenuItem cbtnExportToStl;
		private System.Windows.Forms.ToolStripMenuItem cbtnExportRawData;
		private System.Windows.Forms.ToolStripMenuItem cbtnExportEnvelope;
		private System.Windows.Forms.ToolStripMenuItem cbtnExportTreadDepthImage;
		private System.Windows.Forms.ToolStripMenuItem cbtnExportFalseColorImage;
		private System.Windows.Forms.ToolStripMenuItem cbtnExportMeasurePoints;
		private System.Windows.Forms.ContextMenuStrip contextImageMenuExtended;
		private System.Windows.Forms.ToolStripMenuItem cbtnCorrectOcr;
		private System.Windows.Forms.ToolStripMenuItem btnDeletePhotoes;
		protected System.Windows.Forms.Button btnEditMap;
		private System.Windows.Forms.ToolStripMenuItem btnClear;
		protected Tirescan.Forms.DropDownMenuButton btnOpenImageContext;
		private System.Windows.Forms.ContextMenuStrip contextMeasurement;
		private Tirescan.Forms.DropShadowPanel dropShadowPanelAll;
		private System.Windows.Forms.Panel panelAll;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ToolStripMenuItem mcbtnDeleteMeasureData;
	}
}
