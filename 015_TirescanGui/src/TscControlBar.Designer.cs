namespace Tirescan.Gui;

partial class TscControlBar
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolTip toolTip1;
    private Tirescan.Forms.FlowOverlayPanel panelButtons;
    private Tirescan.Forms.TsButton btnMeasure;
    private Tirescan.Forms.TsButton btnRepeat;
    private System.Windows.Forms.Panel panel1;
    private Tirescan.Forms.TsButton btnNewVehicle;
    private Tirescan.Forms.TsButton btnDiscard;
    private Tirescan.Forms.TsButton btnPostProcessing;
    private Tirescan.Forms.SplitButton sbtnVehicleType;
    private Tirescan.Forms.SplitButton btnParameterset;
    private System.Windows.Forms.ToolStripMenuItem itemPkw;
    private System.Windows.Forms.ToolStripMenuItem itemLkw;
    private System.Windows.Forms.ToolStripMenuItem itemSingleTire;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.BindingSource bindsrcParamsets;
    private System.Windows.Forms.Button btnEditParametersets;
    private Tirescan.Forms.SplitButton btnMeasureType;
    private System.Windows.Forms.Panel panelColorStripe;
    private System.Windows.Forms.ToolStripMenuItem itemCustomProject;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Label lblTscStatus;
    private System.Windows.Forms.PictureBox pbStatusIcon;

    #region Component Designer generated code

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TscControlBar));
        this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
        this.btnPostProcessing = new Tirescan.Forms.TsButton();
        this.panel1 = new System.Windows.Forms.Panel();
        this.panelButtons = new Tirescan.Forms.FlowOverlayPanel();
        this.sbtnVehicleType = new Tirescan.Forms.SplitButton();
        this.itemLkw = new System.Windows.Forms.ToolStripMenuItem();
        this.itemPkw = new System.Windows.Forms.ToolStripMenuItem();
        this.itemCustomProject = new System.Windows.Forms.ToolStripMenuItem();
        this.itemSingleTire = new System.Windows.Forms.ToolStripMenuItem();
        this.btnMeasureType = new Tirescan.Forms.SplitButton();
        this.btnMeasure = new Tirescan.Forms.TsButton();
        this.btnRepeat = new Tirescan.Forms.TsButton();
        this.btnNewVehicle = new Tirescan.Forms.TsButton();
        this.btnDiscard = new Tirescan.Forms.TsButton();
        this.panel2 = new System.Windows.Forms.Panel();
        this.groupBox2 = new System.Windows.Forms.GroupBox();
        this.lblTscStatus = new System.Windows.Forms.Label();
        this.pbStatusIcon = new System.Windows.Forms.PictureBox();
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.btnEditParametersets = new System.Windows.Forms.Button();
        this.btnParameterset = new Tirescan.Forms.SplitButton();
        this.panelColorStripe = new System.Windows.Forms.Panel();
        this.bindsrcParamsets = new System.Windows.Forms.BindingSource(this.components);
        this.panel1.SuspendLayout();
        this.panelButtons.SuspendLayout();
        this.panel2.SuspendLayout();
        this.groupBox2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pbStatusIcon)).BeginInit();
        this.groupBox1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.bindsrcParamsets)).BeginInit();
        this.SuspendLayout();
        // 
        // btnPostProcessing
        // 
        this.btnPostProcessing.AutoEllipsis = true;
        this.btnPostProcessing.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
        this.btnPostProcessing.FlatAppearance.BorderSize = 0;
        resources.ApplyResources(this.btnPostProcessing, "btnPostProcessing");
        this.btnPostProcessing.Name = "btnPostProcessing";
        this.toolTip1.SetToolTip(this.btnPostProcessing, resources.GetString("btnPostProcessing.ToolTip"));
        this.btnPostProcessing.UseVisualStyleBackColor = false;
        this.btnPostProcessing.Click += new System.EventHandler(this.btnPostProcessing_Click);
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.panelButtons);
        resources.ApplyResources(this.panel1, "panel1");
        this.panel1.Name = "panel1";
        // 
        // panelButtons
        // 
        this.panelButtons.Controls.Add(this.sbtnVehicleType);
        this.panelButtons.Controls.Add(this.btnMeasureType);
        this.panelButtons.Controls.Add(this.btnMeasure);
        this.panelButtons.Controls.Add(this.btnRepeat);
        this.panelButtons.Controls.Add(this.btnNewVehicle);
        this.panelButtons.Controls.Add(this.btnPostProcessing);
        this.panelButtons.Controls.Add(this.btnDiscard);
        this.panelButtons.Controls.Add(this.panel2);
        resources.ApplyResources(this.panelButtons, "panelButtons");
        this.panelButtons.Name = "panelButtons";
        this.panelButtons.SizeChanged += new System.EventHandler(this.panelButtons_SizeChanged);
        // 
        // sbtnVehicleType
        // 
        this.sbtnVehicleType.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
        resources.ApplyResources(this.sbtnVehicleType, "sbtnVehicleType");
        this.sbtnVehicleType.DropDownMinimumSize = new System.Drawing.Size(210, 0);
        this.sbtnVehicleType.DropDowns.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.itemLkw,
        this.itemPkw,
        this.itemCustomProject,
        this.itemSingleTire});
        this.sbtnVehicleType.DropDownSize = new System.Drawing.Size(210, 324);
        this.sbtnVehicleType.FlatAppearance.BorderSize = 0;
        this.sbtnVehicleType.Name = "sbtnVehicleType";
        this.sbtnVehicleType.SelectedItem = null;
        this.sbtnVehicleType.ShowImageMargin = false;
        this.sbtnVehicleType.ShowSelectedIndicator = false;
        this.sbtnVehicleType.UseVisualStyleBackColor = false;
        this.sbtnVehicleType.SelectedItemChanged += new System.EventHandler(this.sbtnVehicleType_SelectedItemChanged);
        this.sbtnVehicleType.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.sbtnVehicleType_ItemClicked);
        // 
        // itemLkw
        // 
        resources.ApplyResources(this.itemLkw, "itemLkw");
        this.itemLkw.BackgroundImage = global::Tirescan.Gui.Properties.Resources.Lkw_SideView;
        this.itemLkw.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.itemLkw.Name = "itemLkw";
        // 
        // itemPkw
        // 
        resources.ApplyResources(this.itemPkw, "itemPkw");
        this.itemPkw.BackgroundImage = global::Tirescan.Gui.Properties.Resources.PKW_SideView;
        this.itemPkw.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.itemPkw.Name = "itemPkw";
        // 
        // itemCustomProject
        // 
        resources.ApplyResources(this.itemCustomProject, "itemCustomProject");
        this.itemCustomProject.BackgroundImage = global::Tirescan.Gui.Properties.Resources.Custom_Tires;
        this.itemCustomProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.itemCustomProject.Name = "itemCustomProject";
        // 
        // itemSingleTire
        // 
        resources.ApplyResources(this.itemSingleTire, "itemSingleTire");
        this.itemSingleTire.BackgroundImage = global::Tirescan.Gui.Properties.Resources.SingleTire_SideView;
        this.itemSingleTire.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.itemSingleTire.Name = "itemSingleTire";
        // 
        // btnMeasureType
        // 
        this.btnMeasureType.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
        this.btnMeasureType.DropDownMinimumSize = new System.Drawing.Size(117, 0);
        this.btnMeasureType.DropDownSize = new System.Drawing.Size(117, 4);
        resources.ApplyResources(this.btnMeasureType, "btnMeasureType");
        this.btnMeasureType.Name = "btnMeasureType";
        this.btnMeasureType.SelectedItem = null;
        this.btnMeasureType.ShowImageMargin = false;
        this.btnMeasureType.ShowSelectedIndicator = false;
        this.btnMeasureType.UseVisualStyleBackColor = false;
        this.btnMeasureType.DropDownOpening += new System.ComponentModel.CancelEventHandler(this.btnMeasureType_DropDownOpening);
        this.btnMeasureType.SelectedItemChanged += new System.EventHandler(this.btnMeasureType_SelectedItemChanged);
        // 
        // btnMeasure
        // 
        this.btnMeasure.AutoEllipsis = true;
        this.btnMeasure.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
        this.btnMeasure.FlatAppearance.BorderSize = 0;
        resources.ApplyResources(this.btnMeasure, "btnMeasure");
        this.btnMeasure.Name = "btnMeasure";
        this.btnMeasure.UseVisualStyleBackColor = false;
        this.btnMeasure.Click += new System.EventHandler(this.btnMeasure_Click);
        // 
        // btnRepeat
        // 
        this.btnRepeat.AutoEllipsis = true;
        this.btnRepeat.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
        this.btnRepeat.FlatAppearance.BorderSize = 0;
        resources.ApplyResources(this.btnRepeat, "btnRepeat");
        this.btnRepeat.Name = "btnRepeat";
        this.btnRepeat.UseVisualStyleBackColor = false;
        this.btnRepeat.Click += new System.EventHandler(this.btnRepeat_Click);
        // 
        // btnNewVehicle
        // 
        this.btnNewVehicle.AutoEllipsis = true;
        this.btnNewVehicle.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
        this.btnNewVehicle.FlatAppearance.BorderSize = 0;
        resources.ApplyResources(this.btnNewVehicle, "btnNewVehicle");
        this.btnNewVehicle.Name = "btnNewVehicle";
        this.btnNewVehicle.UseVisualStyleBackColor = false;
        this.btnNewVehicle.Click += new System.EventHandler(this.btnNextVehicle_Click);
        // 
        // btnDiscard
        // 
        this.btnDiscard.AutoEllipsis = true;
        this.btnDiscard.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
        this.btnDiscard.FlatAppearance.BorderSize = 0;
        resources.ApplyResources(this.btnDiscard, "btnDiscard");
        this.btnDiscard.Name = "btnDiscard";
        this.btnDiscard.UseVisualStyleBackColor = false;
        this.btnDiscard.Click += new System.EventHandler(this.btnDiscard_Click);
        // 
        // panel2
        // 
        this.panel2.Controls.Add(this.groupBox2);
        resources.ApplyResources(this.panel2, "panel2");
        this.panel2.Name = "panel2";
        // 
        // groupBox2
        // 
        this.groupBox2.Controls.Add(this.lblTscStatus);
        this.groupBox2.Controls.Add(this.pbStatusIcon);
        resources.ApplyResources(this.groupBox2, "groupBox2");
        this.groupBox2.Name = "groupBox2";
        this.groupBox2.TabStop = false;
        // 
        // lblTscStatus
        // 
        resources.ApplyResources(this.lblTscStatus, "lblTscStatus");
        this.lblTscStatus.Name = "lblTscStatus";
        // 
        // pbStatusIcon
        // 
        resources.ApplyResources(this.pbStatusIcon, "pbStatusIcon");
        this.pbStatusIcon.Name = "pbStatusIcon";
        this.pbStatusIcon.TabStop = false;
        // 
        // groupBox1
        // 
        this.groupBox1.Controls.Add(this.btnEditParametersets);
        this.groupBox1.Controls.Add(this.btnParameterset);
        resources.ApplyResources(this.groupBox1, "groupBox1");
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.TabStop = false;
        // 
        // btnEditParametersets
        // 
        this.btnEditParametersets.BackColor = System.Drawing.Color.White;
        this.btnEditParametersets.Image = global::Tirescan.Gui.Properties.Resources.Edit_grey_16x;
        resources.ApplyResources(this.btnEditParametersets, "btnEditParametersets");
        this.btnEditParametersets.Name = "btnEditParametersets";
        this.btnEditParametersets.UseVisualStyleBackColor = false;
        this.btnEditParametersets.Click += new System.EventHandler(this.btnEditParametersets_Click);
        // 
        // btnParameterset
        // 
        this.btnParameterset.BackColor = System.Drawing.Color.White;
        resources.ApplyResources(this.btnParameterset, "btnParameterset");
        this.btnParameterset.DropDownMinimumSize = new System.Drawing.Size(196, 0);
        this.btnParameterset.DropDownSize = new System.Drawing.Size(196, 4);
        this.btnParameterset.FlatAppearance.BorderSize = 0;
        this.btnParameterset.Name = "btnParameterset";
        this.btnParameterset.SelectedItem = null;
        this.btnParameterset.ShowImageMargin = false;
        this.btnParameterset.ShowSelectedIndicator = false;
        this.btnParameterset.UseVisualStyleBackColor = false;
        this.btnParameterset.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.btnParameterset_ItemClicked);
        // 
        // panelColorStripe
        // 
        resources.ApplyResources(this.panelColorStripe, "panelColorStripe");
        this.panelColorStripe.Name = "panelColorStripe";
        this.panelColorStripe.Paint += new System.Windows.Forms.PaintEventHandler(this.panelColorStripe_Paint);
        // 
        // TscControlBar
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.White;
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.groupBox1);
        this.Controls.Add(this.panelColorStripe);
        this.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
        this.Name = "TscControlBar";
        this.Load += new System.EventHandler(this.OnLoad);
        this.panel1.ResumeLayout(false);
        this.panelButtons.ResumeLayout(false);
        this.panel2.ResumeLayout(false);
        this.groupBox2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.pbStatusIcon)).EndInit();
        this.groupBox1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.bindsrcParamsets)).EndInit();
        this.ResumeLayout(false);
    }

    #endregion
}
