namespace Tirescan.Gui
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.panelContent = new System.Windows.Forms.Panel();
            this.panelAll = new System.Windows.Forms.Panel();
            this.shadowpanelControlBtns = new Tirescan.Forms.DropShadowPanel();
            this.panelMainButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnOpen = new Tirescan.Forms.TsButton();
            this.btnExport = new Tirescan.Forms.DropDownMenuButton();
            this.contextExport = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cbtnExportXml = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnExportPrintout = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnExportPrintoutHtml = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.cbtnCustomExport = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnAutoExport = new System.Windows.Forms.ToolStripMenuItem();
            this.bt_orderlist = new Tirescan.Forms.TsButton();
            this.btnOpenPostProcessingList = new Tirescan.Forms.TsButton();
            this.btnPrint = new Tirescan.Forms.TsButton();
            this.btnDevices = new Tirescan.Forms.TsButton();
            this.btnSettings = new Tirescan.Forms.TsButton();
            this.btnSupport = new Tirescan.Forms.TsButton();
            this.btnShutdown = new Tirescan.Forms.TsButton();
            this.btnReboot = new Tirescan.Forms.TsButton();
            this.btnServiceLogout = new Tirescan.Forms.TsButton();
            this.btnExpand = new Tirescan.Forms.DropDownMenuButton();
            this.contextExtended = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnSaveProject = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSaveProjectTo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.btnStartMultiProjectExport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.ctxNextPostProcessing = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.btnOpenExportFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.btnOpenLocalExportFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.btnOpenPostProcessFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cbtnExportToMilanix = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cbtnSearchForUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDebug = new System.Windows.Forms.ToolStripMenuItem();
            this.btnDebugSendFile = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMinimize = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCloseApp = new System.Windows.Forms.ToolStripMenuItem();
            this.tbtnUpdateAvailable = new Tirescan.Forms.DropDownMenuButton();
            this.panelControlBarHolder = new Tirescan.Forms.DropShadowPanel();
            this.shadowpanelControlBtnsBottom = new Tirescan.Forms.DropShadowPanel();
            this.panelControlBarShadow = new System.Windows.Forms.Panel();
            this.panelControlBar = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelHeader = new Tirescan.Forms.DropShadowPanel();
            this.touchUiHeader1 = new Tirescan.Gui.TouchUiHeader();
            this.shadowHeaderOnToolbarLeft = new Tirescan.Forms.DropShadowPanel();
            this.panelHeaderShadowOnToolStrip = new System.Windows.Forms.Panel();
            this.shortcutMenuStrip = new System.Windows.Forms.MenuStrip();
            this.bindSrcProject = new System.Windows.Forms.BindingSource(this.components);
            this.badgePostProcessingCount = new Tirescan.Forms.Badge(this.components);
            this.badgeOrderListCount = new Tirescan.Forms.Badge(this.components);
            this.panelAll.SuspendLayout();
            this.shadowpanelControlBtns.SuspendLayout();
            this.panelMainButtons.SuspendLayout();
            this.contextExport.SuspendLayout();
            this.contextExtended.SuspendLayout();
            this.panelControlBarHolder.SuspendLayout();
            this.shadowpanelControlBtnsBottom.SuspendLayout();
            this.panelHeader.SuspendLayout();
            this.shadowHeaderOnToolbarLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindSrcProject)).BeginInit();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Name = "panelContent";
            // 
            // panelAll
            // 
            this.panelAll.Controls.Add(this.panelContent);
            this.panelAll.Controls.Add(this.shadowpanelControlBtns);
            this.panelAll.Controls.Add(this.panelControlBarHolder);
            resources.ApplyResources(this.panelAll, "panelAll");
            this.panelAll.Name = "panelAll";
            // 
            // shadowpanelControlBtns
            // 
            this.shadowpanelControlBtns.Controls.Add(this.panelMainButtons);
            resources.ApplyResources(this.shadowpanelControlBtns, "shadowpanelControlBtns");
            this.shadowpanelControlBtns.Name = "shadowpanelControlBtns";
            // 
            // panelMainButtons
            // 
            this.panelMainButtons.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelMainButtons.Controls.Add(this.btnOpen);
            this.panelMainButtons.Controls.Add(this.btnExport);
            this.panelMainButtons.Controls.Add(this.bt_orderlist);
            this.panelMainButtons.Controls.Add(this.btnOpenPostProcessingList);
            this.panelMainButtons.Controls.Add(this.btnPrint);
            this.panelMainButtons.Controls.Add(this.btnDevices);
            this.panelMainButtons.Controls.Add(this.btnSettings);
            this.panelMainButtons.Controls.Add(this.btnSupport);
            this.panelMainButtons.Controls.Add(this.btnShutdown);
            this.panelMainButtons.Controls.Add(this.btnReboot);
            this.panelMainButtons.Controls.Add(this.btnServiceLogout);
            this.panelMainButtons.Controls.Add(this.btnExpand);
            this.panelMainButtons.Controls.Add(this.tbtnUpdateAvailable);
            resources.ApplyResources(this.panelMainButtons, "panelMainButtons");
            this.shadowpanelControlBtns.SetEnableShadow(this.panelMainButtons, true);
            this.panelMainButtons.ForeColor = System.Drawing.Color.Gray;
            this.panelMainButtons.Name = "panelMainButtons";
            // 
            // btnOpen
            // 
            this.btnOpen.AutoEllipsis = true;
            this.btnOpen.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.btnOpen.Image = global::Tirescan.Gui.Properties.Resources.Open_32x32_dark;
            this.btnOpen.Name = "btnOpen";
            this.toolTip1.SetToolTip(this.btnOpen, resources.GetString("btnOpen.ToolTip"));
            this.btnOpen.UseVisualStyleBackColor = false;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnExport
            // 
            this.btnExport.AutoEllipsis = true;
            this.btnExport.DropDownMenu = this.contextExport;
            this.btnExport.DropDownOpenDirection = System.Windows.Forms.ToolStripDropDownDirection.Right;
            this.btnExport.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Image = global::Tirescan.Gui.Properties.Resources.Export_32x32_dark;
            this.btnExport.Name = "btnExport";
            this.toolTip1.SetToolTip(this.btnExport, resources.GetString("btnExport.ToolTip"));
            this.btnExport.UseVisualStyleBackColor = false;
            // 
            // contextExport
            // 
            this.contextExport.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextExport.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cbtnExportXml,
            this.cbtnExportPrintout,
            this.cbtnExportPrintoutHtml,
            this.toolStripSeparator3,
            this.cbtnCustomExport,
            this.cbtnAutoExport});
            this.contextExport.Name = "contextExport";
            resources.ApplyResources(this.contextExport, "contextExport");
            // 
            // cbtnExportXml
            // 
            this.cbtnExportXml.Name = "cbtnExportXml";
            resources.ApplyResources(this.cbtnExportXml, "cbtnExportXml");
            this.cbtnExportXml.Click += new System.EventHandler(this.cbtnExportXml_Click);
            // 
            // cbtnExportPrintout
            // 
            this.cbtnExportPrintout.Image = global::Tirescan.Gui.Properties.Resources.PDF_24x24;
            this.cbtnExportPrintout.Name = "cbtnExportPrintout";
            resources.ApplyResources(this.cbtnExportPrintout, "cbtnExportPrintout");
            this.cbtnExportPrintout.Click += new System.EventHandler(this.cbtnExportPrintout_Click);
            // 
            // cbtnExportPrintoutHtml
            // 
            this.cbtnExportPrintoutHtml.Name = "cbtnExportPrintoutHtml";
            resources.ApplyResources(this.cbtnExportPrintoutHtml, "cbtnExportPrintoutHtml");
            this.cbtnExportPrintoutHtml.Click += new System.EventHandler(this.cbtnExportPrintoutHtml_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // cbtnCustomExport
            // 
            this.cbtnCustomExport.Name = "cbtnCustomExport";
            resources.ApplyResources(this.cbtnCustomExport, "cbtnCustomExport");
            this.cbtnCustomExport.Click += new System.EventHandler(this.btnCustomExport_Click);
            // 
            // cbtnAutoExport
            // 
            this.cbtnAutoExport.Name = "cbtnAutoExport";
            resources.ApplyResources(this.cbtnAutoExport, "cbtnAutoExport");
            this.cbtnAutoExport.Click += new System.EventHandler(this.cbtnAutoExport_Click);
            // 
            // bt_orderlist
            // 
            this.bt_orderlist.AutoEllipsis = true;
            this.badgeOrderListCount.SetBadgeArea(this.bt_orderlist, new System.Drawing.Rectangle(62, 2, 21, 21));
            this.badgeOrderListCount.SetBadgeEnabled(this.bt_orderlist, true);
            this.bt_orderlist.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.bt_orderlist, "bt_orderlist");
            this.bt_orderlist.Image = global::Tirescan.Gui.Properties.Resources.OrderList_32x32_dark;
            this.bt_orderlist.Name = "bt_orderlist";
            this.toolTip1.SetToolTip(this.bt_orderlist, resources.GetString("bt_orderlist.ToolTip"));
            this.bt_orderlist.UseVisualStyleBackColor = false;
            this.bt_orderlist.Click += new System.EventHandler(this.bt_orderlist_Click);
            // 
            // btnOpenPostProcessingList
            // 
            this.btnOpenPostProcessingList.AutoEllipsis = true;
            this.badgePostProcessingCount.SetBadgeArea(this.btnOpenPostProcessingList, new System.Drawing.Rectangle(62, 2, 21, 21));
            this.badgePostProcessingCount.SetBadgeEnabled(this.btnOpenPostProcessingList, true);
            this.btnOpenPostProcessingList.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnOpenPostProcessingList, "btnOpenPostProcessingList");
            this.btnOpenPostProcessingList.Image = global::Tirescan.Gui.Properties.Resources.PostProcess_32x32_dark;
            this.btnOpenPostProcessingList.Name = "btnOpenPostProcessingList";
            this.toolTip1.SetToolTip(this.btnOpenPostProcessingList, resources.GetString("btnOpenPostProcessingList.ToolTip"));
            this.btnOpenPostProcessingList.UseVisualStyleBackColor = false;
            this.btnOpenPostProcessingList.Click += new System.EventHandler(this.btnPostProcessing_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.AutoEllipsis = true;
            this.btnPrint.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnPrint, "btnPrint");
            this.btnPrint.Image = global::Tirescan.Gui.Properties.Resources.Print_32x32_dark;
            this.btnPrint.Name = "btnPrint";
            this.toolTip1.SetToolTip(this.btnPrint, resources.GetString("btnPrint.ToolTip"));
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnDevices
            // 
            this.btnDevices.AutoEllipsis = true;
            this.btnDevices.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnDevices, "btnDevices");
            this.btnDevices.Image = global::Tirescan.Gui.Properties.Resources.Device_32x32_dark;
            this.btnDevices.Name = "btnDevices";
            this.toolTip1.SetToolTip(this.btnDevices, resources.GetString("btnDevices.ToolTip"));
            this.btnDevices.UseVisualStyleBackColor = false;
            this.btnDevices.Click += new System.EventHandler(this.tbtnOpenDevicePage_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.AutoEllipsis = true;
            this.btnSettings.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnSettings, "btnSettings");
            this.btnSettings.Image = global::Tirescan.Gui.Properties.Resources.Settings_32x32_dark;
            this.btnSettings.Name = "btnSettings";
            this.toolTip1.SetToolTip(this.btnSettings, resources.GetString("btnSettings.ToolTip"));
            this.btnSettings.UseVisualStyleBackColor = false;
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // btnSupport
            // 
            this.btnSupport.AutoEllipsis = true;
            this.btnSupport.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnSupport, "btnSupport");
            this.btnSupport.Image = global::Tirescan.Gui.Properties.Resources.Help_32x32_dark;
            this.btnSupport.Name = "btnSupport";
            this.toolTip1.SetToolTip(this.btnSupport, resources.GetString("btnSupport.ToolTip"));
            this.btnSupport.UseVisualStyleBackColor = false;
            this.btnSupport.Click += new System.EventHandler(this.BtnSupport_Click);
            // 
            // btnShutdown
            // 
            this.btnShutdown.AutoEllipsis = true;
            this.btnShutdown.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnShutdown, "btnShutdown");
            this.btnShutdown.Image = global::Tirescan.Gui.Properties.Resources.Shutdown_32x32_dark;
            this.btnShutdown.Name = "btnShutdown";
            this.toolTip1.SetToolTip(this.btnShutdown, resources.GetString("btnShutdown.ToolTip"));
            this.btnShutdown.UseVisualStyleBackColor = false;
            this.btnShutdown.Click += new System.EventHandler(this.OnShutdownSystem_Click);
            // 
            // btnReboot
            // 
            this.btnReboot.AutoEllipsis = true;
            this.btnReboot.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnReboot, "btnReboot");
            this.btnReboot.Image = global::Tirescan.Gui.Properties.Resources.Refresh_32x32;
            this.btnReboot.Name = "btnReboot";
            this.toolTip1.SetToolTip(this.btnReboot, resources.GetString("btnReboot.ToolTip"));
            this.btnReboot.UseVisualStyleBackColor = false;
            this.btnReboot.Click += new System.EventHandler(this.OnRestartSystem_Click);
            // 
            // btnServiceLogout
            // 
            this.btnServiceLogout.BackColor = System.Drawing.Color.Red;
            this.btnServiceLogout.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnServiceLogout, "btnServiceLogout");
            this.btnServiceLogout.ForeColor = System.Drawing.Color.White;
            this.btnServiceLogout.Name = "btnServiceLogout";
            this.btnServiceLogout.UseVisualStyleBackColor = false;
            this.btnServiceLogout.Click += new System.EventHandler(this.btnServiceLogout_Click);
            // 
            // btnExpand
            // 
            this.btnExpand.AutoEllipsis = true;
            this.btnExpand.DropDownMenu = this.contextExtended;
            this.btnExpand.DropDownOpenDirection = System.Windows.Forms.ToolStripDropDownDirection.Right;
            this.btnExpand.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnExpand, "btnExpand");
            this.btnExpand.Image = global::Tirescan.Gui.Properties.Resources.Expand_32x32_dark;
            this.btnExpand.Name = "btnExpand";
            this.btnExpand.UseVisualStyleBackColor = false;
            // 
            // contextExtended
            // 
            this.contextExtended.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextExtended.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSaveProject,
            this.btnSaveProjectTo,
            this.toolStripSeparator6,
            this.btnStartMultiProjectExport,
            this.toolStripSeparator4,
            this.ctxNextPostProcessing,
            this.toolStripSeparator5,
            this.btnOpenExportFolder,
            this.btnOpenLocalExportFolder,
            this.btnOpenPostProcessFolder,
            this.toolStripSeparator2,
            this.cbtnExportToMilanix,
            this.toolStripSeparator1,
            this.cbtnSearchForUpdates,
            this.toolStripSeparator7,
            this.btnDebug,
            this.btnMinimize,
            this.btnCloseApp});
            this.contextExtended.Name = "contextExtended";
            resources.ApplyResources(this.contextExtended, "contextExtended");
            this.contextExtended.Opening += new System.ComponentModel.CancelEventHandler(this.contextExtended_Opening);
            // 
            // btnSaveProject
            // 
            this.btnSaveProject.Image = global::Tirescan.Gui.Properties.Resources.Save_24x24;
            this.btnSaveProject.Name = "btnSaveProject";
            resources.ApplyResources(this.btnSaveProject, "btnSaveProject");
            this.btnSaveProject.Click += new System.EventHandler(this.btnSaveProject_Click);
            // 
            // btnSaveProjectTo
            // 
            this.btnSaveProjectTo.Name = "btnSaveProjectTo";
            resources.ApplyResources(this.btnSaveProjectTo, "btnSaveProjectTo");
            this.btnSaveProjectTo.Click += new System.EventHandler(this.btnSaveProjectTo_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // btnStartMultiProjectExport
            // 
            this.btnStartMultiProjectExport.Name = "btnStartMultiProjectExport";
            resources.ApplyResources(this.btnStartMultiProjectExport, "btnStartMultiProjectExport");
            this.btnStartMultiProjectExport.Click += new System.EventHandler(this.cbtnStartMultiProjectExport_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // ctxNextPostProcessing
            // 
            this.ctxNextPostProcessing.Image = global::Tirescan.Gui.Properties.Resources.Transfer_24x24;
            this.ctxNextPostProcessing.Name = "ctxNextPostProcessing";
            resources.ApplyResources(this.ctxNextPostProcessing, "ctxNextPostProcessing");
            this.ctxNextPostProcessing.Click += new System.EventHandler(this.ctxNextPostProcessing_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // btnOpenExportFolder
            // 
            this.btnOpenExportFolder.Name = "btnOpenExportFolder";
            resources.ApplyResources(this.btnOpenExportFolder, "btnOpenExportFolder");
            this.btnOpenExportFolder.Click += new System.EventHandler(this.btnOpenExportFolder_Click);
            // 
            // btnOpenLocalExportFolder
            // 
            this.btnOpenLocalExportFolder.Name = "btnOpenLocalExportFolder";
            resources.ApplyResources(this.btnOpenLocalExportFolder, "btnOpenLocalExportFolder");
            this.btnOpenLocalExportFolder.Click += new System.EventHandler(this.btnOpenLocalExportFolder_Click);
            // 
            // btnOpenPostProcessFolder
            // 
            this.btnOpenPostProcessFolder.Name = "btnOpenPostProcessFolder";
            resources.ApplyResources(this.btnOpenPostProcessFolder, "btnOpenPostProcessFolder");
            this.btnOpenPostProcessFolder.Click += new System.EventHandler(this.btnOpenPostProcessFolder_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // cbtnExportToMilanix
            // 
            this.cbtnExportToMilanix.Image = global::Tirescan.Gui.Properties.Resources.ASA_Symbol_blau_24x24;
            this.cbtnExportToMilanix.Name = "cbtnExportToMilanix";
            resources.ApplyResources(this.cbtnExportToMilanix, "cbtnExportToMilanix");
            this.cbtnExportToMilanix.Click += new System.EventHandler(this.cbtnExportToMilanix_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // cbtnSearchForUpdates
            // 
            this.cbtnSearchForUpdates.Image = global::Tirescan.Forms.Properties.Resources.Archive_24x24_dark;
            this.cbtnSearchForUpdates.Name = "cbtnSearchForUpdates";
            resources.ApplyResources(this.cbtnSearchForUpdates, "cbtnSearchForUpdates");
            this.cbtnSearchForUpdates.Click += new System.EventHandler(this.cbtnSearchForUpdates_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // btnDebug
            // 
            this.btnDebug.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnDebugSendFile});
            this.btnDebug.Name = "btnDebug";
            resources.ApplyResources(this.btnDebug, "btnDebug");
            // 
            // btnDebugSendFile
            // 
            this.btnDebugSendFile.Name = "btnDebugSendFile";
            resources.ApplyResources(this.btnDebugSendFile, "btnDebugSendFile");
            this.btnDebugSendFile.Click += new System.EventHandler(this.btnDebugSendFile_Click);
            // 
            // btnMinimize
            // 
            this.btnMinimize.Image = global::Tirescan.Gui.Properties.Resources.Minimize_32x32_dark;
            this.btnMinimize.Name = "btnMinimize";
            resources.ApplyResources(this.btnMinimize, "btnMinimize");
            this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
            // 
            // btnCloseApp
            // 
            this.btnCloseApp.Image = global::Tirescan.Gui.Properties.Resources.Close_24x24;
            this.btnCloseApp.Name = "btnCloseApp";
            resources.ApplyResources(this.btnCloseApp, "btnCloseApp");
            this.btnCloseApp.Click += new System.EventHandler(this.btnCloseApp_Click);
            // 
            // tbtnUpdateAvailable
            // 
            this.tbtnUpdateAvailable.AutoEllipsis = true;
            this.tbtnUpdateAvailable.BackColor = System.Drawing.Color.FromArgb(73, 204, 144);
            this.tbtnUpdateAvailable.DropDownOpenDirection = System.Windows.Forms.ToolStripDropDownDirection.Default;
            this.tbtnUpdateAvailable.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.tbtnUpdateAvailable, "tbtnUpdateAvailable");
            this.tbtnUpdateAvailable.ForeColor = System.Drawing.Color.White;
            this.tbtnUpdateAvailable.Name = "tbtnUpdateAvailable";
            this.toolTip1.SetToolTip(this.tbtnUpdateAvailable, resources.GetString("tbtnUpdateAvailable.ToolTip"));
            this.tbtnUpdateAvailable.UseVisualStyleBackColor = false;
            this.tbtnUpdateAvailable.Click += new System.EventHandler(this.tbtnUpdateAvailable_Click);
            // 
            // panelControlBarHolder
            // 
            this.panelControlBarHolder.Controls.Add(this.shadowpanelControlBtnsBottom);
            this.panelControlBarHolder.Controls.Add(this.panelControlBar);
            resources.ApplyResources(this.panelControlBarHolder, "panelControlBarHolder");
            this.panelControlBarHolder.Name = "panelControlBarHolder";
            // 
            // shadowpanelControlBtnsBottom
            // 
            this.shadowpanelControlBtnsBottom.BackColor = System.Drawing.SystemColors.ControlLight;
            this.shadowpanelControlBtnsBottom.Controls.Add(this.panelControlBarShadow);
            resources.ApplyResources(this.shadowpanelControlBtnsBottom, "shadowpanelControlBtnsBottom");
            this.panelControlBarHolder.SetEnableShadow(this.shadowpanelControlBtnsBottom, true);
            this.shadowpanelControlBtnsBottom.Name = "shadowpanelControlBtnsBottom";
            // 
            // panelControlBarShadow
            // 
            resources.ApplyResources(this.panelControlBarShadow, "panelControlBarShadow");
            this.shadowpanelControlBtnsBottom.SetEnableShadow(this.panelControlBarShadow, true);
            this.panelControlBarShadow.Name = "panelControlBarShadow";
            this.shadowpanelControlBtnsBottom.SetShadowColor(this.panelControlBarShadow, System.Drawing.Color.FromArgb(210, 210, 210));
            this.shadowpanelControlBtnsBottom.SetShadowWidth(this.panelControlBarShadow, 8);
            // 
            // panelControlBar
            // 
            resources.ApplyResources(this.panelControlBar, "panelControlBar");
            this.panelControlBarHolder.SetEnableShadow(this.panelControlBar, true);
            this.panelControlBar.Name = "panelControlBar";
            this.panelControlBarHolder.SetShadowColor(this.panelControlBar, System.Drawing.Color.FromArgb(205, 205, 205));
            this.panelControlBarHolder.SetShadowWidth(this.panelControlBar, 10);
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.touchUiHeader1);
            this.panelHeader.Controls.Add(this.shadowHeaderOnToolbarLeft);
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.Name = "panelHeader";
            // 
            // touchUiHeader1
            // 
            resources.ApplyResources(this.touchUiHeader1, "touchUiHeader1");
            this.touchUiHeader1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelHeader.SetEnableShadow(this.touchUiHeader1, true);
            this.touchUiHeader1.ForeColor = System.Drawing.Color.Gray;
            this.touchUiHeader1.Name = "touchUiHeader1";
            this.panelHeader.SetShadowWidth(this.touchUiHeader1, 8);
            // 
            // shadowHeaderOnToolbarLeft
            // 
            this.shadowHeaderOnToolbarLeft.BackColor = System.Drawing.SystemColors.ControlLight;
            this.shadowHeaderOnToolbarLeft.Controls.Add(this.panelHeaderShadowOnToolStrip);
            this.panelHeader.SetEnableShadow(this.shadowHeaderOnToolbarLeft, true);
            resources.ApplyResources(this.shadowHeaderOnToolbarLeft, "shadowHeaderOnToolbarLeft");
            this.shadowHeaderOnToolbarLeft.Name = "shadowHeaderOnToolbarLeft";
            // 
            // panelHeaderShadowOnToolStrip
            // 
            this.panelHeaderShadowOnToolStrip.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.panelHeaderShadowOnToolStrip, "panelHeaderShadowOnToolStrip");
            this.shadowHeaderOnToolbarLeft.SetEnableShadow(this.panelHeaderShadowOnToolStrip, true);
            this.panelHeaderShadowOnToolStrip.Name = "panelHeaderShadowOnToolStrip";
            this.shadowHeaderOnToolbarLeft.SetShadowColor(this.panelHeaderShadowOnToolStrip, System.Drawing.Color.FromArgb(210, 210, 210));
            // 
            // shortcutMenuStrip
            // 
            this.shortcutMenuStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            resources.ApplyResources(this.shortcutMenuStrip, "shortcutMenuStrip");
            this.shortcutMenuStrip.Name = "shortcutMenuStrip";
            // 
            // badgePostProcessingCount
            // 
            this.badgePostProcessingCount.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            // 
            // badgeOrderListCount
            // 
            this.badgeOrderListCount.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.shortcutMenuStrip);
            this.Controls.Add(this.panelAll);
            this.Controls.Add(this.panelHeader);
            this.ForeColor = System.Drawing.Color.FromArgb(80, 80, 80);
            this.MainMenuStrip = this.shortcutMenuStrip;
            this.Name = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.panelAll.ResumeLayout(false);
            this.shadowpanelControlBtns.ResumeLayout(false);
            this.panelMainButtons.ResumeLayout(false);
            this.contextExport.ResumeLayout(false);
            this.contextExtended.ResumeLayout(false);
            this.panelControlBarHolder.ResumeLayout(false);
            this.shadowpanelControlBtnsBottom.ResumeLayout(false);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            this.shadowHeaderOnToolbarLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindSrcProject)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Panel panelAll;
        private System.Windows.Forms.BindingSource bindSrcProject;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.Panel panelControlBar;
        private Tirescan.Forms.DropShadowPanel panelHeader;
        private TouchUiHeader touchUiHeader1;
        private System.Windows.Forms.FlowLayoutPanel panelMainButtons;
        private Tirescan.Forms.TsButton btnOpen;
        private Tirescan.Forms.DropDownMenuButton btnExport;
        private Tirescan.Forms.TsButton btnDevices;
        private Tirescan.Forms.TsButton btnSettings;
        private Tirescan.Forms.TsButton btnSupport;
        private Tirescan.Forms.TsButton btnShutdown;
        private Tirescan.Forms.TsButton btnReboot;
        private Tirescan.Forms.DropShadowPanel panelControlBarHolder;
        private Tirescan.Forms.DropDownMenuButton btnExpand;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip contextExtended;
        private System.Windows.Forms.ToolStripMenuItem btnCloseApp;
        private Tirescan.Forms.TsButton btnPrint;
        private Tirescan.Forms.DropShadowPanel shadowpanelControlBtns;
        private System.Windows.Forms.Panel panelHeaderShadowOnToolStrip;
        private Tirescan.Forms.DropShadowPanel shadowHeaderOnToolbarLeft;
        private Tirescan.Forms.DropShadowPanel shadowpanelControlBtnsBottom;
        private System.Windows.Forms.Panel panelControlBarShadow;
        private System.Windows.Forms.ToolStripMenuItem btnDebug;
        private System.Windows.Forms.ToolStripMenuItem btnDebugSendFile;
        private System.Windows.Forms.ToolStripMenuItem btnMinimize;
        private System.Windows.Forms.ToolStripMenuItem btnSaveProject;
        private System.Windows.Forms.ToolStripMenuItem btnSaveProjectTo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private Tirescan.Forms.TsButton btnServiceLogout;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem btnOpenExportFolder;
        private System.Windows.Forms.ContextMenuStrip contextExport;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportXml;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportPrintout;
        private System.Windows.Forms.ToolStripMenuItem cbtnCustomExport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem cbtnAutoExport;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportToMilanix;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem cbtnExportPrintoutHtml;
        private Tirescan.Forms.TsButton bt_orderlist;
        private System.Windows.Forms.ToolStripMenuItem btnOpenLocalExportFolder;
        private System.Windows.Forms.MenuStrip shortcutMenuStrip;
        private Tirescan.Forms.TsButton btnOpenPostProcessingList;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem ctxNextPostProcessing;
        private Tirescan.Forms.Badge badgePostProcessingCount;
        private Tirescan.Forms.Badge badgeOrderListCount;
        private System.Windows.Forms.ToolStripMenuItem btnOpenPostProcessFolder;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem btnStartMultiProjectExport;
        private System.Windows.Forms.ToolStripMenuItem cbtnSearchForUpdates;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private Tirescan.Forms.DropDownMenuButton tbtnUpdateAvailable;
    }
}
