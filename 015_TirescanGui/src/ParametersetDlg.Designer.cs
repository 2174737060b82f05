using System.Drawing;
using System.Windows.Forms;

namespace Tirescan.Gui
{
    partial class ParametersetDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer? components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParametersetDlg));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panelParametsetList = new System.Windows.Forms.Panel();
            this.listParametersets = new System.Windows.Forms.ListBox();
            this.groupEdit = new System.Windows.Forms.GroupBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupCompatibleSeasons = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.checkSeasonNone = new System.Windows.Forms.CheckBox();
            this.checkSeasonSummer = new System.Windows.Forms.CheckBox();
            this.checkSeasonWinter = new System.Windows.Forms.CheckBox();
            this.checkSeasonAllSeason = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboStartSeason = new System.Windows.Forms.ComboBox();
            this.ratingParameterCtl = new Tirescan.Gui.RatingParameterCtl();
            this.panelEditButtons = new System.Windows.Forms.Panel();
            this.flowPanelEditButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.bindSrcParameterset = new System.Windows.Forms.BindingSource(this.components);
            this.panelContent = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tbtnAdd = new System.Windows.Forms.ToolStripButton();
            this.tbtnRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.cbtnResetDefaultParametersets = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panelParametsetList.SuspendLayout();
            this.groupEdit.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupCompatibleSeasons.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.panelEditButtons.SuspendLayout();
            this.flowPanelEditButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindSrcParameterset)).BeginInit();
            this.panelContent.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.panelParametsetList);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupEdit);
            // 
            // panelParametsetList
            // 
            this.panelParametsetList.Controls.Add(this.listParametersets);
            resources.ApplyResources(this.panelParametsetList, "panelParametsetList");
            this.panelParametsetList.Name = "panelParametsetList";
            // 
            // listParametersets
            // 
            resources.ApplyResources(this.listParametersets, "listParametersets");
            this.listParametersets.FormattingEnabled = true;
            this.listParametersets.Name = "listParametersets";
            this.listParametersets.Sorted = true;
            this.listParametersets.SelectedValueChanged += new System.EventHandler(this.listParametersets_SelectedValueChanged);
            // 
            // groupEdit
            // 
            this.groupEdit.Controls.Add(this.panel6);
            resources.ApplyResources(this.groupEdit, "groupEdit");
            this.groupEdit.Name = "groupEdit";
            this.groupEdit.TabStop = false;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.panel1);
            this.panel6.Controls.Add(this.panelEditButtons);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.groupCompatibleSeasons);
            this.panel1.Controls.Add(this.ratingParameterCtl);
            this.panel1.Name = "panel1";
            // 
            // groupCompatibleSeasons
            // 
            resources.ApplyResources(this.groupCompatibleSeasons, "groupCompatibleSeasons");
            this.groupCompatibleSeasons.Controls.Add(this.flowLayoutPanel2);
            this.groupCompatibleSeasons.Name = "groupCompatibleSeasons";
            this.groupCompatibleSeasons.TabStop = false;
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.label2);
            this.flowLayoutPanel2.Controls.Add(this.checkSeasonNone);
            this.flowLayoutPanel2.Controls.Add(this.checkSeasonSummer);
            this.flowLayoutPanel2.Controls.Add(this.checkSeasonWinter);
            this.flowLayoutPanel2.Controls.Add(this.checkSeasonAllSeason);
            this.flowLayoutPanel2.Controls.Add(this.label1);
            this.flowLayoutPanel2.Controls.Add(this.comboStartSeason);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // checkSeasonNone
            // 
            resources.ApplyResources(this.checkSeasonNone, "checkSeasonNone");
            this.checkSeasonNone.Name = "checkSeasonNone";
            this.checkSeasonNone.UseVisualStyleBackColor = true;
            this.checkSeasonNone.CheckedChanged += new System.EventHandler(this.checkSeasons_CheckedChanged);
            // 
            // checkSeasonSummer
            // 
            resources.ApplyResources(this.checkSeasonSummer, "checkSeasonSummer");
            this.checkSeasonSummer.Name = "checkSeasonSummer";
            this.checkSeasonSummer.UseVisualStyleBackColor = true;
            this.checkSeasonSummer.CheckedChanged += new System.EventHandler(this.checkSeasons_CheckedChanged);
            // 
            // checkSeasonWinter
            // 
            resources.ApplyResources(this.checkSeasonWinter, "checkSeasonWinter");
            this.checkSeasonWinter.Name = "checkSeasonWinter";
            this.checkSeasonWinter.UseVisualStyleBackColor = true;
            this.checkSeasonWinter.CheckedChanged += new System.EventHandler(this.checkSeasons_CheckedChanged);
            // 
            // checkSeasonAllSeason
            // 
            resources.ApplyResources(this.checkSeasonAllSeason, "checkSeasonAllSeason");
            this.flowLayoutPanel2.SetFlowBreak(this.checkSeasonAllSeason, true);
            this.checkSeasonAllSeason.Name = "checkSeasonAllSeason";
            this.checkSeasonAllSeason.UseVisualStyleBackColor = true;
            this.checkSeasonAllSeason.CheckedChanged += new System.EventHandler(this.checkSeasons_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboStartSeason
            // 
            this.comboStartSeason.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboStartSeason.FormattingEnabled = true;
            resources.ApplyResources(this.comboStartSeason, "comboStartSeason");
            this.comboStartSeason.Name = "comboStartSeason";
            this.toolTip.SetToolTip(this.comboStartSeason, resources.GetString("comboStartSeason.ToolTip"));
            this.comboStartSeason.SelectedIndexChanged += new System.EventHandler(this.comboStartSeason_SelectedIndexChanged);
            // 
            // ratingParameterCtl
            // 
            resources.ApplyResources(this.ratingParameterCtl, "ratingParameterCtl");
            this.ratingParameterCtl.ChangesAvailable = true;
            this.ratingParameterCtl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this.ratingParameterCtl.Name = "ratingParameterCtl";
            this.ratingParameterCtl.ChangesAvailableChanged += new System.EventHandler(this.RatingParameterCtl_ChangesAvailableChanged);
            // 
            // panelEditButtons
            // 
            this.panelEditButtons.Controls.Add(this.flowPanelEditButtons);
            resources.ApplyResources(this.panelEditButtons, "panelEditButtons");
            this.panelEditButtons.Name = "panelEditButtons";
            // 
            // flowPanelEditButtons
            // 
            this.flowPanelEditButtons.Controls.Add(this.btnCancel);
            this.flowPanelEditButtons.Controls.Add(this.btnOK);
            resources.ApplyResources(this.flowPanelEditButtons, "flowPanelEditButtons");
            this.flowPanelEditButtons.Name = "flowPanelEditButtons";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnDiscard_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Name = "panelContent";
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtnAdd,
            this.tbtnRemove,
            this.toolStripDropDownButton1});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            // 
            // tbtnAdd
            // 
            this.tbtnAdd.Image = global::Tirescan.Forms.Properties.Resources.Add_24x24_dark;
            resources.ApplyResources(this.tbtnAdd, "tbtnAdd");
            this.tbtnAdd.Margin = new System.Windows.Forms.Padding(5, 1, 0, 2);
            this.tbtnAdd.Name = "tbtnAdd";
            this.tbtnAdd.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);
            this.tbtnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // tbtnRemove
            // 
            this.tbtnRemove.Image = global::Tirescan.Forms.Properties.Resources.Remove_24x24;
            resources.ApplyResources(this.tbtnRemove, "tbtnRemove");
            this.tbtnRemove.Name = "tbtnRemove";
            this.tbtnRemove.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);
            this.tbtnRemove.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cbtnResetDefaultParametersets});
            this.toolStripDropDownButton1.Image = global::Tirescan.Forms.Properties.Resources.Expand_24x24_dark;
            resources.ApplyResources(this.toolStripDropDownButton1, "toolStripDropDownButton1");
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Padding = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.toolStripDropDownButton1.ShowDropDownArrow = false;
            // 
            // cbtnResetDefaultParametersets
            // 
            this.cbtnResetDefaultParametersets.Image = global::Tirescan.Gui.Properties.Resources.Refresh_24x24;
            this.cbtnResetDefaultParametersets.Name = "cbtnResetDefaultParametersets";
            resources.ApplyResources(this.cbtnResetDefaultParametersets, "cbtnResetDefaultParametersets");
            this.cbtnResetDefaultParametersets.Click += new System.EventHandler(this.cbtnResetDefaultParametersets_Click);
            // 
            // ParametersetDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.toolStrip);
            this.Name = "ParametersetDlg";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.OnLoad);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panelParametsetList.ResumeLayout(false);
            this.groupEdit.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupCompatibleSeasons.ResumeLayout(false);
            this.groupCompatibleSeasons.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.panelEditButtons.ResumeLayout(false);
            this.flowPanelEditButtons.ResumeLayout(false);
            this.flowPanelEditButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindSrcParameterset)).EndInit();
            this.panelContent.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private SplitContainer splitContainer1;
        private GroupBox groupEdit;
        private Button btnOK;
        private Panel panel6;
        private BindingSource bindSrcParameterset;
        private Panel panelParametsetList;
        private RatingParameterCtl ratingParameterCtl;
        private ListBox listParametersets;
        private Panel panelEditButtons;
        private FlowLayoutPanel flowPanelEditButtons;
        private Panel panel1;
        private Panel panelContent;
        private Button btnCancel;
        private CheckBox checkSeasonSummer;
        private Label label1;
        private ComboBox comboStartSeason;
        private Label label2;
        private ToolTip toolTip;
        private GroupBox groupCompatibleSeasons;
        private FlowLayoutPanel flowLayoutPanel2;
        private CheckBox checkSeasonNone;
        private CheckBox checkSeasonWinter;
        private CheckBox checkSeasonAllSeason;
        private ToolStrip toolStrip;
        private ToolStripButton tbtnAdd;
        private ToolStripButton tbtnRemove;
        private ToolStripDropDownButton toolStripDropDownButton1;
        private ToolStripMenuItem cbtnResetDefaultParametersets;
    }
}
