namespace Tirescan.Gui
{
	partial class TireSectorsEditView
	{
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TireSectorsEditView));
			this.panelSideBar = new System.Windows.Forms.Panel();
			this.panelRating = new System.Windows.Forms.Panel();
			this.groupWear = new System.Windows.Forms.GroupBox();
			this.btnWornLeft = new System.Windows.Forms.CheckBox();
			this.btnWornRight = new System.Windows.Forms.CheckBox();
			this.btnWornCenter = new System.Windows.Forms.CheckBox();
			this.btnWornBoth = new System.Windows.Forms.CheckBox();
			this.panelDistance1 = new System.Windows.Forms.Panel();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.panelAcceptButtons = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnAccept = new System.Windows.Forms.Button();
			this.panelManuallys = new System.Windows.Forms.Panel();
			this.numKeyboard = new Tirescan.Forms.NumKeyboard();
			this.label5 = new System.Windows.Forms.Label();
			this.numDepth = new Tirescan.Forms.NumericTextBox();
			this.lblSectorName = new System.Windows.Forms.Label();
			this.panelView = new System.Windows.Forms.Panel();
			this.splitView = new System.Windows.Forms.SplitContainer();
			this.tireBox = new MapBox();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tbtnValidateTreadDepth = new System.Windows.Forms.ToolStripButton();
			this.btnActivateSector = new System.Windows.Forms.ToolStripButton();
			this.btnDeActivate = new System.Windows.Forms.ToolStripButton();
			this.tbtnMeasureVirtually = new System.Windows.Forms.ToolStripButton();
			this.tbtnResetSelected = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tbtnResetAll = new System.Windows.Forms.ToolStripButton();
			this.depthLineView = new DepthLineView();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.panelSideBar.SuspendLayout();
			this.panelRating.SuspendLayout();
			this.groupWear.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.panelAcceptButtons.SuspendLayout();
			this.panelManuallys.SuspendLayout();
			this.panelView.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitView)).BeginInit();
			this.splitView.Panel1.SuspendLayout();
			this.splitView.Panel2.SuspendLayout();
			this.splitView.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelSideBar
			// 
			this.panelSideBar.BackColor = System.Drawing.Color.White;
			this.panelSideBar.Controls.Add(this.panelRating);
			this.panelSideBar.Controls.Add(this.lblSectorName);
			resources.ApplyResources(this.panelSideBar, "panelSideBar");
			this.panelSideBar.Name = "panelSideBar";
			// 
			// panelRating
			// 
			resources.ApplyResources(this.panelRating, "panelRating");
			this.panelRating.Controls.Add(this.groupWear);
			this.panelRating.Controls.Add(this.panelDistance1);
			this.panelRating.Controls.Add(this.groupBox2);
			this.panelRating.Name = "panelRating";
			// 
			// groupWear
			// 
			this.groupWear.Controls.Add(this.btnWornLeft);
			this.groupWear.Controls.Add(this.btnWornRight);
			this.groupWear.Controls.Add(this.btnWornCenter);
			this.groupWear.Controls.Add(this.btnWornBoth);
			resources.ApplyResources(this.groupWear, "groupWear");
			this.groupWear.Name = "groupWear";
			this.groupWear.TabStop = false;
			// 
			// btnWornLeft
			// 
			resources.ApplyResources(this.btnWornLeft, "btnWornLeft");
			this.btnWornLeft.FlatAppearance.BorderSize = 0;
			this.btnWornLeft.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gray;
			this.btnWornLeft.Image = Properties.Resources.UsePatternLeft_32x32_dark;
			this.btnWornLeft.Name = "btnWornLeft";
			this.btnWornLeft.UseVisualStyleBackColor = true;
			this.btnWornLeft.Click += new System.EventHandler(this.wearButtons_Click);
			// 
			// btnWornRight
			// 
			resources.ApplyResources(this.btnWornRight, "btnWornRight");
			this.btnWornRight.FlatAppearance.BorderSize = 0;
			this.btnWornRight.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gray;
			this.btnWornRight.Image = Properties.Resources.UsePatternRight_32x32_dark;
			this.btnWornRight.Name = "btnWornRight";
			this.btnWornRight.UseVisualStyleBackColor = true;
			this.btnWornRight.Click += new System.EventHandler(this.wearButtons_Click);
			// 
			// btnWornCenter
			// 
			resources.ApplyResources(this.btnWornCenter, "btnWornCenter");
			this.btnWornCenter.FlatAppearance.BorderSize = 0;
			this.btnWornCenter.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gray;
			this.btnWornCenter.Image = Properties.Resources.UsePatternMiddle_32x32_dark;
			this.btnWornCenter.Name = "btnWornCenter";
			this.btnWornCenter.UseVisualStyleBackColor = true;
			this.btnWornCenter.Click += new System.EventHandler(this.wearButtons_Click);
			// 
			// btnWornBoth
			// 
			resources.ApplyResources(this.btnWornBoth, "btnWornBoth");
			this.btnWornBoth.FlatAppearance.BorderSize = 0;
			this.btnWornBoth.FlatAppearance.CheckedBackColor = System.Drawing.Color.Gray;
			this.btnWornBoth.Image = Properties.Resources.UsePatternOuter_32x32_dark;
			this.btnWornBoth.Name = "btnWornBoth";
			this.btnWornBoth.UseVisualStyleBackColor = true;
			this.btnWornBoth.Click += new System.EventHandler(this.wearButtons_Click);
			// 
			// panelDistance1
			// 
			resources.ApplyResources(this.panelDistance1, "panelDistance1");
			this.panelDistance1.Name = "panelDistance1";
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.panelAcceptButtons);
			this.groupBox2.Controls.Add(this.panelManuallys);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// panelAcceptButtons
			// 
			this.panelAcceptButtons.Controls.Add(this.btnCancel);
			this.panelAcceptButtons.Controls.Add(this.btnAccept);
			resources.ApplyResources(this.panelAcceptButtons, "panelAcceptButtons");
			this.panelAcceptButtons.Name = "panelAcceptButtons";
			// 
			// btnCancel
			// 
			this.btnCancel.Image = Tirescan.Forms.Properties.Resources.Close_16x;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnAccept
			// 
			this.btnAccept.BackColor = System.Drawing.Color.FromArgb(58, 113, 163);
			this.btnAccept.ForeColor = System.Drawing.Color.White;
			this.btnAccept.Image = Tirescan.Forms.Properties.Resources.Accept_weiss_16x16;
			resources.ApplyResources(this.btnAccept, "btnAccept");
			this.btnAccept.Name = "btnAccept";
			this.btnAccept.UseVisualStyleBackColor = false;
			this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
			// 
			// panelManuallys
			// 
			resources.ApplyResources(this.panelManuallys, "panelManuallys");
			this.panelManuallys.Controls.Add(this.numKeyboard);
			this.panelManuallys.Controls.Add(this.label5);
			this.panelManuallys.Controls.Add(this.numDepth);
			this.panelManuallys.Name = "panelManuallys";
			// 
			// numKeyboard
			// 
			this.numKeyboard.EnableEnterButton = false;
			this.numKeyboard.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.numKeyboard.KeyboardColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.numKeyboard, "numKeyboard");
			this.numKeyboard.Name = "numKeyboard";
			this.numKeyboard.NumKeyPressed += new System.Windows.Forms.KeyPressEventHandler(this.numKeyboard_NumKeyPressed);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// numDepth
			// 
			this.numDepth.DecimalPlaces = 1;
			this.numDepth.EmptyValue = -1D;
			resources.ApplyResources(this.numDepth, "numDepth");
			this.numDepth.KeepFocusOnEnter = true;
			this.numDepth.Maximum = 100D;
			this.numDepth.Minimum = 0D;
			this.numDepth.Name = "numDepth";
			this.numDepth.ValidateOnEnter = true;
			this.numDepth.Value = -1D;
			this.numDepth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numDepth_KeyPress);
			this.numDepth.EnterKeyPressed += new System.EventHandler(this.numDepth_EnterKeyPressed);
			// 
			// lblSectorName
			// 
			resources.ApplyResources(this.lblSectorName, "lblSectorName");
			this.lblSectorName.ForeColor = System.Drawing.Color.FromArgb(70, 70, 70);
			this.lblSectorName.Name = "lblSectorName";
			// 
			// panelView
			// 
			this.panelView.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.panelView.Controls.Add(this.splitView);
			resources.ApplyResources(this.panelView, "panelView");
			this.panelView.Name = "panelView";
			// 
			// splitView
			// 
			this.splitView.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.splitView, "splitView");
			this.splitView.Name = "splitView";
			// 
			// splitView.Panel1
			// 
			this.splitView.Panel1.Controls.Add(this.tireBox);
			this.splitView.Panel1.Controls.Add(this.toolStrip1);
			// 
			// splitView.Panel2
			// 
			this.splitView.Panel2.Controls.Add(this.depthLineView);
			// 
			// tireBox
			// 
			this.tireBox.AllowDoubleClick = true;
			this.tireBox.BackColor = System.Drawing.Color.FromArgb(50, 50, 50);
			this.tireBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.tireBox, "tireBox");
			this.tireBox.GridDisplayMode = Cyotek.Windows.Forms.ImageBoxGridDisplayMode.None;
			this.tireBox.Name = "tireBox";
			this.tireBox.SelectionRegion = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.tireBox.Paint += new System.Windows.Forms.PaintEventHandler(this.TireBox_Paint);
			this.tireBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TireBox_KeyUp);
			this.tireBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TireBox_MouseClick);
			this.tireBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TireBox_MouseDown);
			this.tireBox.MouseLeave += new System.EventHandler(this.TireBox_MouseLeave);
			this.tireBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TireBox_MouseMove);
			this.tireBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TireBox_MouseUp);
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tbtnValidateTreadDepth,
			this.btnActivateSector,
			this.btnDeActivate,
			this.tbtnMeasureVirtually,
			this.tbtnResetSelected,
			this.toolStripSeparator1,
			this.tbtnResetAll});
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			// 
			// tbtnValidateTreadDepth
			// 
			this.tbtnValidateTreadDepth.Image = Tirescan.Forms.Properties.Resources.Accept_24x24;
			resources.ApplyResources(this.tbtnValidateTreadDepth, "tbtnValidateTreadDepth");
			this.tbtnValidateTreadDepth.Name = "tbtnValidateTreadDepth";
			this.tbtnValidateTreadDepth.Padding = new System.Windows.Forms.Padding(3);
			this.tbtnValidateTreadDepth.Click += new System.EventHandler(this.tbtnValidateTreadDepth_Click);
			// 
			// btnActivateSector
			// 
			this.btnActivateSector.Checked = true;
			this.btnActivateSector.CheckState = System.Windows.Forms.CheckState.Checked;
			this.btnActivateSector.Image = Properties.Resources.Deactivate_24x24;
			resources.ApplyResources(this.btnActivateSector, "btnActivateSector");
			this.btnActivateSector.Name = "btnActivateSector";
			this.btnActivateSector.Click += new System.EventHandler(this.btnActivateSector_Click);
			// 
			// btnDeActivate
			// 
			this.btnDeActivate.Image = Properties.Resources.Deactivate_24x24;
			resources.ApplyResources(this.btnDeActivate, "btnDeActivate");
			this.btnDeActivate.Name = "btnDeActivate";
			this.btnDeActivate.Padding = new System.Windows.Forms.Padding(3);
			this.btnDeActivate.Click += new System.EventHandler(this.btnDeActivate_Click);
			// 
			// tbtnMeasureVirtually
			// 
			this.tbtnMeasureVirtually.Image = Properties.Resources.MeasureDepthStamp_24x24;
			resources.ApplyResources(this.tbtnMeasureVirtually, "tbtnMeasureVirtually");
			this.tbtnMeasureVirtually.Name = "tbtnMeasureVirtually";
			this.tbtnMeasureVirtually.Padding = new System.Windows.Forms.Padding(3);
			this.tbtnMeasureVirtually.Click += new System.EventHandler(this.btnMeasureVirtually_Click);
			// 
			// tbtnResetSelected
			// 
			this.tbtnResetSelected.Image = Properties.Resources.Refresh_24x24;
			resources.ApplyResources(this.tbtnResetSelected, "tbtnResetSelected");
			this.tbtnResetSelected.Name = "tbtnResetSelected";
			this.tbtnResetSelected.Padding = new System.Windows.Forms.Padding(3);
			this.tbtnResetSelected.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// tbtnResetAll
			// 
			this.tbtnResetAll.Image = Properties.Resources.Refresh_24x24;
			resources.ApplyResources(this.tbtnResetAll, "tbtnResetAll");
			this.tbtnResetAll.Name = "tbtnResetAll";
			this.tbtnResetAll.Padding = new System.Windows.Forms.Padding(3);
			this.tbtnResetAll.Click += new System.EventHandler(this.btnResetAll_Click);
			// 
			// depthLineView
			// 
			this.depthLineView.BackColor = System.Drawing.Color.FromArgb(50, 50, 50);
			this.depthLineView.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.depthLineView, "depthLineView");
			this.depthLineView.Name = "depthLineView";
			this.depthLineView.Tire = null;
			this.depthLineView.SelectedPointChanged += new System.EventHandler(this.depthLineView_SelectedPointChanged);
			this.depthLineView.Paint += new System.Windows.Forms.PaintEventHandler(this.depthLineView_Paint);
			this.depthLineView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DepthLineView_MouseUp);
			// 
			// TireSectorsEditView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.panelView);
			this.Controls.Add(this.panelSideBar);
			resources.ApplyResources(this, "$this");
			this.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
			this.Name = "TireSectorsEditView";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TireSectorsEditView_KeyPress);
			this.panelSideBar.ResumeLayout(false);
			this.panelRating.ResumeLayout(false);
			this.panelRating.PerformLayout();
			this.groupWear.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.panelAcceptButtons.ResumeLayout(false);
			this.panelManuallys.ResumeLayout(false);
			this.panelManuallys.PerformLayout();
			this.panelView.ResumeLayout(false);
			this.splitView.Panel1.ResumeLayout(false);
			this.splitView.Panel1.PerformLayout();
			this.splitView.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitView)).EndInit();
			this.splitView.ResumeLayout(false);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Panel panelSideBar;
		private System.Windows.Forms.Panel panelView;
		private System.Windows.Forms.Label lblSectorName;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label5;
		private Tirescan.Forms.NumericTextBox numDepth;
		private Tirescan.Forms.NumKeyboard numKeyboard;
		private System.Windows.Forms.Panel panelRating;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Panel panelManuallys;
		private System.Windows.Forms.CheckBox btnWornLeft;
		private System.Windows.Forms.CheckBox btnWornCenter;
		private System.Windows.Forms.CheckBox btnWornBoth;
		private System.Windows.Forms.CheckBox btnWornRight;
		private MapBox tireBox;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnAccept;
		private System.Windows.Forms.Panel panelAcceptButtons;
		private System.Windows.Forms.GroupBox groupWear;
		private System.Windows.Forms.Panel panelDistance1;
		private DepthLineView depthLineView;
		private System.Windows.Forms.SplitContainer splitView;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton tbtnResetSelected;
		private System.Windows.Forms.ToolStripButton tbtnResetAll;
		private System.Windows.Forms.ToolStripButton tbtnValidateTreadDepth;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton tbtnMeasureVirtually;
		private System.Windows.Forms.ToolStripButton btnDeActivate;
		private System.Windows.Forms.ToolStripButton btnActivateSector;
	}
}
