namespace Tirescan.Gui
{
    partial class VehicleView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableMain;
        private System.Windows.Forms.TableLayoutPanel tableTiresLeft;
        private System.Windows.Forms.TableLayoutPanel tableVehicleOverview;
        private System.Windows.Forms.Panel panelVehicleStatus;
        protected System.Windows.Forms.Panel panelToolButtons;
        protected System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        protected System.Windows.Forms.Button btnCaptureVehiclePhoto;
        protected System.Windows.Forms.Button btnChangeOrder;
        private System.Windows.Forms.ImageList imageListTwinTab;
        private System.Windows.Forms.Panel panelOverview;
        private System.Windows.Forms.Label lblMeasureOrder;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TableLayoutPanel tableTiresRight;
        private System.Windows.Forms.Button btnSeparateStackManually;
        protected Tirescan.Forms.DropDownMenuButton btnExtendedList;
        private System.Windows.Forms.ContextMenuStrip contextExtended;
        private System.Windows.Forms.ToolStripMenuItem cbtnResetMSequence;
        private System.Windows.Forms.ToolStripMenuItem cbtnRevaluteCompleteVehicle;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        protected System.Windows.Forms.Button btnShowVehicleImages;
        private Tirescan.Forms.Badge badgePictureCount;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button btnDeactivateShoulders;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem cbtnDeactivateShoulderSectors;
        private System.Windows.Forms.LinkLabel linkMixedTireSetupDetected;
        private System.Windows.Forms.Panel panelAdditionals;
        private System.Windows.Forms.Panel panelProjectsMenu;
        private System.Windows.Forms.Label lblMixedTireSetupReasons;
        private System.Windows.Forms.LinkLabel linkTireDataUnplausible;
        private System.Windows.Forms.Label lblSeparateStackManually;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VehicleView));
            this.tableMain = new System.Windows.Forms.TableLayoutPanel();
            this.tableTiresLeft = new System.Windows.Forms.TableLayoutPanel();
            this.tableVehicleOverview = new System.Windows.Forms.TableLayoutPanel();
            this.panelToolButtons = new System.Windows.Forms.Panel();
            this.panelAdditionals = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnDeactivateShoulders = new System.Windows.Forms.Button();
            this.linkMixedTireSetupDetected = new System.Windows.Forms.LinkLabel();
            this.btnSeparateStackManually = new System.Windows.Forms.Button();
            this.lblMixedTireSetupReasons = new System.Windows.Forms.Label();
            this.linkTireDataUnplausible = new System.Windows.Forms.LinkLabel();
            this.lblSeparateStackManually = new System.Windows.Forms.Label();
            this.panelProjectsMenu = new System.Windows.Forms.Panel();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnCaptureVehiclePhoto = new System.Windows.Forms.Button();
            this.btnShowVehicleImages = new System.Windows.Forms.Button();
            this.btnChangeOrder = new System.Windows.Forms.Button();
            this.btnExtendedList = new Tirescan.Forms.DropDownMenuButton();
            this.contextExtended = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cbtnRevaluteCompleteVehicle = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cbtnResetMSequence = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cbtnDeactivateShoulderSectors = new System.Windows.Forms.ToolStripMenuItem();
            this.panelOverview = new System.Windows.Forms.Panel();
            this.panelVehicleStatus = new System.Windows.Forms.Panel();
            this.lblMeasureOrder = new System.Windows.Forms.Label();
            this.tableTiresRight = new System.Windows.Forms.TableLayoutPanel();
            this.imageListTwinTab = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.badgePictureCount = new Tirescan.Forms.Badge(this.components);
            this.tableMain.SuspendLayout();
            this.tableVehicleOverview.SuspendLayout();
            this.panelToolButtons.SuspendLayout();
            this.panelAdditionals.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelProjectsMenu.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.contextExtended.SuspendLayout();
            this.panelOverview.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableMain
            // 
            resources.ApplyResources(this.tableMain, "tableMain");
            this.tableMain.Controls.Add(this.tableTiresLeft, 0, 0);
            this.tableMain.Controls.Add(this.tableVehicleOverview, 1, 0);
            this.tableMain.Controls.Add(this.tableTiresRight, 2, 0);
            this.tableMain.Name = "tableMain";
            // 
            // tableTiresLeft
            // 
            resources.ApplyResources(this.tableTiresLeft, "tableTiresLeft");
            this.tableTiresLeft.Name = "tableTiresLeft";
            this.tableTiresLeft.Scroll += new System.Windows.Forms.ScrollEventHandler(this.tableTiresLeft_Scroll);
            this.tableTiresLeft.Paint += new System.Windows.Forms.PaintEventHandler(this.tableTiresLeft_Paint);
            // 
            // tableVehicleOverview
            // 
            resources.ApplyResources(this.tableVehicleOverview, "tableVehicleOverview");
            this.tableVehicleOverview.Controls.Add(this.panelToolButtons, 0, 3);
            this.tableVehicleOverview.Controls.Add(this.panelOverview, 0, 1);
            this.tableVehicleOverview.Name = "tableVehicleOverview";
            // 
            // panelToolButtons
            // 
            resources.ApplyResources(this.panelToolButtons, "panelToolButtons");
            this.panelToolButtons.Controls.Add(this.panelAdditionals);
            this.panelToolButtons.Controls.Add(this.panelProjectsMenu);
            this.panelToolButtons.Name = "panelToolButtons";
            // 
            // panelAdditionals
            // 
            resources.ApplyResources(this.panelAdditionals, "panelAdditionals");
            this.panelAdditionals.Controls.Add(this.tableLayoutPanel1);
            this.panelAdditionals.Name = "panelAdditionals";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnDeactivateShoulders, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.linkMixedTireSetupDetected, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.btnSeparateStackManually, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblMixedTireSetupReasons, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.linkTireDataUnplausible, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblSeparateStackManually, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // btnDeactivateShoulders
            // 
            resources.ApplyResources(this.btnDeactivateShoulders, "btnDeactivateShoulders");
            this.btnDeactivateShoulders.Name = "btnDeactivateShoulders";
            this.toolTip1.SetToolTip(this.btnDeactivateShoulders, resources.GetString("btnDeactivateShoulders.ToolTip"));
            this.btnDeactivateShoulders.UseVisualStyleBackColor = true;
            this.btnDeactivateShoulders.Click += new System.EventHandler(this.btnDeactivateShoulderSectors_Click);
            // 
            // linkMixedTireSetupDetected
            // 
            resources.ApplyResources(this.linkMixedTireSetupDetected, "linkMixedTireSetupDetected");
            this.linkMixedTireSetupDetected.Image = global::Tirescan.Gui.Properties.Resources.Info_round_24x24_blue;
            this.linkMixedTireSetupDetected.LinkColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.linkMixedTireSetupDetected.Name = "linkMixedTireSetupDetected";
            this.linkMixedTireSetupDetected.TabStop = true;
            this.toolTip1.SetToolTip(this.linkMixedTireSetupDetected, resources.GetString("linkMixedTireSetupDetected.ToolTip"));
            this.linkMixedTireSetupDetected.VisitedLinkColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.linkMixedTireSetupDetected.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkMixedTireSetupDetected_LinkClicked);
            // 
            // btnSeparateStackManually
            // 
            resources.ApplyResources(this.btnSeparateStackManually, "btnSeparateStackManually");
            this.btnSeparateStackManually.Image = global::Tirescan.Gui.Properties.Resources.Separate_Tirestack_64x64;
            this.btnSeparateStackManually.Name = "btnSeparateStackManually";
            this.toolTip1.SetToolTip(this.btnSeparateStackManually, resources.GetString("btnSeparateStackManually.ToolTip"));
            this.btnSeparateStackManually.UseVisualStyleBackColor = true;
            this.btnSeparateStackManually.Click += new System.EventHandler(this.btnSeparateStackManually_Click);
            // 
            // lblMixedTireSetupReasons
            // 
            resources.ApplyResources(this.lblMixedTireSetupReasons, "lblMixedTireSetupReasons");
            this.lblMixedTireSetupReasons.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.lblMixedTireSetupReasons.Name = "lblMixedTireSetupReasons";
            // 
            // linkTireDataUnplausible
            // 
            resources.ApplyResources(this.linkTireDataUnplausible, "linkTireDataUnplausible");
            this.linkTireDataUnplausible.Image = global::Tirescan.Forms.Properties.Resources.SignYellow_24x24;
            this.linkTireDataUnplausible.LinkColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.linkTireDataUnplausible.Name = "linkTireDataUnplausible";
            this.linkTireDataUnplausible.TabStop = true;
            this.toolTip1.SetToolTip(this.linkTireDataUnplausible, resources.GetString("linkTireDataUnplausible.ToolTip"));
            this.linkTireDataUnplausible.VisitedLinkColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.linkTireDataUnplausible.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkTireDataUnplausible_LinkClicked);
            // 
            // lblSeparateStackManually
            // 
            resources.ApplyResources(this.lblSeparateStackManually, "lblSeparateStackManually");
            this.lblSeparateStackManually.ForeColor = System.Drawing.SystemColors.ActiveBorder;
            this.lblSeparateStackManually.Name = "lblSeparateStackManually";
            // 
            // panelProjectsMenu
            // 
            resources.ApplyResources(this.panelProjectsMenu, "panelProjectsMenu");
            this.panelProjectsMenu.Controls.Add(this.flowLayoutPanel4);
            this.panelProjectsMenu.Name = "panelProjectsMenu";
            // 
            // flowLayoutPanel4
            // 
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Controls.Add(this.btnCaptureVehiclePhoto);
            this.flowLayoutPanel4.Controls.Add(this.btnShowVehicleImages);
            this.flowLayoutPanel4.Controls.Add(this.btnChangeOrder);
            this.flowLayoutPanel4.Controls.Add(this.btnExtendedList);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // btnCaptureVehiclePhoto
            // 
            resources.ApplyResources(this.btnCaptureVehiclePhoto, "btnCaptureVehiclePhoto");
            this.btnCaptureVehiclePhoto.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnCaptureVehiclePhoto.FlatAppearance.BorderSize = 0;
            this.btnCaptureVehiclePhoto.Image = global::Tirescan.Gui.Properties.Resources.Photo_16x16;
            this.btnCaptureVehiclePhoto.Name = "btnCaptureVehiclePhoto";
            this.toolTip1.SetToolTip(this.btnCaptureVehiclePhoto, resources.GetString("btnCaptureVehiclePhoto.ToolTip"));
            this.btnCaptureVehiclePhoto.UseVisualStyleBackColor = true;
            this.btnCaptureVehiclePhoto.Click += new System.EventHandler(this.btnCaptureVehiclePhoto_Click);
            // 
            // btnShowVehicleImages
            // 
            resources.ApplyResources(this.btnShowVehicleImages, "btnShowVehicleImages");
            this.badgePictureCount.SetBadgeEnabled(this.btnShowVehicleImages, true);
            this.btnShowVehicleImages.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnShowVehicleImages.FlatAppearance.BorderSize = 0;
            this.btnShowVehicleImages.Image = global::Tirescan.Gui.Properties.Resources.Gallery_24x24_dark;
            this.btnShowVehicleImages.Name = "btnShowVehicleImages";
            this.btnShowVehicleImages.UseVisualStyleBackColor = true;
            this.btnShowVehicleImages.Click += new System.EventHandler(this.btnShowVehicleImages_Click);
            // 
            // btnChangeOrder
            // 
            resources.ApplyResources(this.btnChangeOrder, "btnChangeOrder");
            this.btnChangeOrder.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnChangeOrder.FlatAppearance.BorderSize = 0;
            this.btnChangeOrder.Image = global::Tirescan.Gui.Properties.Resources.ChangeOrder_16x16_dark;
            this.btnChangeOrder.Name = "btnChangeOrder";
            this.toolTip1.SetToolTip(this.btnChangeOrder, resources.GetString("btnChangeOrder.ToolTip"));
            this.btnChangeOrder.UseVisualStyleBackColor = true;
            this.btnChangeOrder.Click += new System.EventHandler(this.btnChangeOrder_Click);
            // 
            // btnExtendedList
            // 
            resources.ApplyResources(this.btnExtendedList, "btnExtendedList");
            this.btnExtendedList.DropDownMenu = this.contextExtended;
            this.btnExtendedList.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnExtendedList.FlatAppearance.BorderSize = 0;
            this.btnExtendedList.Image = global::Tirescan.Gui.Properties.Resources.Expand_16x16;
            this.btnExtendedList.Name = "btnExtendedList";
            this.toolTip1.SetToolTip(this.btnExtendedList, resources.GetString("btnExtendedList.ToolTip"));
            this.btnExtendedList.UseVisualStyleBackColor = false;
            // 
            // contextExtended
            // 
            this.contextExtended.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextExtended.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cbtnRevaluteCompleteVehicle,
            this.toolStripSeparator2,
            this.cbtnResetMSequence,
            this.toolStripSeparator1,
            this.cbtnDeactivateShoulderSectors});
            this.contextExtended.Name = "contextExtended";
            resources.ApplyResources(this.contextExtended, "contextExtended");
            this.contextExtended.Opening += new System.ComponentModel.CancelEventHandler(this.contextExtended_Opening);
            // 
            // cbtnRevaluteCompleteVehicle
            // 
            this.cbtnRevaluteCompleteVehicle.Image = global::Tirescan.Forms.Properties.Resources.Refresh_32x32;
            this.cbtnRevaluteCompleteVehicle.Name = "cbtnRevaluteCompleteVehicle";
            resources.ApplyResources(this.cbtnRevaluteCompleteVehicle, "cbtnRevaluteCompleteVehicle");
            this.cbtnRevaluteCompleteVehicle.Click += new System.EventHandler(this.cbtnRevaluteCompleteVehicle_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // cbtnResetMSequence
            // 
            this.cbtnResetMSequence.Image = global::Tirescan.Gui.Properties.Resources.Delete_24x24;
            this.cbtnResetMSequence.Name = "cbtnResetMSequence";
            resources.ApplyResources(this.cbtnResetMSequence, "cbtnResetMSequence");
            this.cbtnResetMSequence.Click += new System.EventHandler(this.cbtnResetMSequence_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // cbtnDeactivateShoulderSectors
            // 
            this.cbtnDeactivateShoulderSectors.Name = "cbtnDeactivateShoulderSectors";
            resources.ApplyResources(this.cbtnDeactivateShoulderSectors, "cbtnDeactivateShoulderSectors");
            this.cbtnDeactivateShoulderSectors.Click += new System.EventHandler(this.btnDeactivateShoulderSectors_Click);
            // 
            // panelOverview
            // 
            resources.ApplyResources(this.panelOverview, "panelOverview");
            this.panelOverview.Controls.Add(this.panelVehicleStatus);
            this.panelOverview.Controls.Add(this.lblMeasureOrder);
            this.panelOverview.Name = "panelOverview";
            // 
            // panelVehicleStatus
            // 
            resources.ApplyResources(this.panelVehicleStatus, "panelVehicleStatus");
            this.panelVehicleStatus.Name = "panelVehicleStatus";
            // 
            // lblMeasureOrder
            // 
            resources.ApplyResources(this.lblMeasureOrder, "lblMeasureOrder");
            this.lblMeasureOrder.ForeColor = System.Drawing.SystemColors.ActiveBorder;
            this.lblMeasureOrder.Name = "lblMeasureOrder";
            // 
            // tableTiresRight
            // 
            resources.ApplyResources(this.tableTiresRight, "tableTiresRight");
            this.tableTiresRight.Name = "tableTiresRight";
            this.tableTiresRight.Scroll += new System.Windows.Forms.ScrollEventHandler(this.tableTiresRight_Scroll);
            this.tableTiresRight.Paint += new System.Windows.Forms.PaintEventHandler(this.tableTiresRight_Paint);
            // 
            // imageListTwinTab
            // 
            this.imageListTwinTab.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListTwinTab.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwinTab.ImageStream")));
            this.imageListTwinTab.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTwinTab.Images.SetKeyName(0, "Tire_Twin_Left_27x36.png");
            this.imageListTwinTab.Images.SetKeyName(1, "Tire_Twin_Right_27x36.png");
            // 
            // VehicleView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableMain);
            this.ForeColor = System.Drawing.Color.FromArgb(60, 60, 60);
            this.Name = "VehicleView";
            this.tableMain.ResumeLayout(false);
            this.tableMain.PerformLayout();
            this.tableVehicleOverview.ResumeLayout(false);
            this.tableVehicleOverview.PerformLayout();
            this.panelToolButtons.ResumeLayout(false);
            this.panelToolButtons.PerformLayout();
            this.panelAdditionals.ResumeLayout(false);
            this.panelAdditionals.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelProjectsMenu.ResumeLayout(false);
            this.panelProjectsMenu.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.contextExtended.ResumeLayout(false);
            this.panelOverview.ResumeLayout(false);
            this.panelOverview.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
