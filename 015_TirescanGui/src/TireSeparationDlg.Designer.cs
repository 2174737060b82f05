namespace Tirescan.Gui
{
    partial class TireSeparationDlg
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TireSeparationDlg));
            this.mapBox = new MapBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.chkbtnDelete = new System.Windows.Forms.CheckBox();
            this.btnDeleteAll = new System.Windows.Forms.Button();
            this.checkMoveSynchron = new System.Windows.Forms.CheckBox();
            this.lblNote = new System.Windows.Forms.Label();
            this.panelBottom.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            // 
            // btnCancel
            // 
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // btnOk
            // 
            this.btnOk.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.btnOk, "btnOk");
            // 
            // mapBox
            // 
            this.mapBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.mapBox, "mapBox");
            this.mapBox.GridColor = System.Drawing.Color.Black;
            this.mapBox.GridScale = Cyotek.Windows.Forms.ImageBoxGridScale.None;
            this.mapBox.ImageBorderColor = System.Drawing.Color.Empty;
            this.mapBox.Name = "mapBox";
            this.mapBox.SelectionRegion = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.mapBox.Paint += new System.Windows.Forms.PaintEventHandler(this.mapBox_Paint);
            this.mapBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mapBox_MouseDown);
            this.mapBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mapBox_MouseMove);
            this.mapBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mapBox_MouseUp);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.chkbtnDelete);
            this.flowLayoutPanel1.Controls.Add(this.btnDeleteAll);
            this.flowLayoutPanel1.Controls.Add(this.checkMoveSynchron);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // chkbtnDelete
            // 
            resources.ApplyResources(this.chkbtnDelete, "chkbtnDelete");
            this.chkbtnDelete.Name = "chkbtnDelete";
            this.chkbtnDelete.UseVisualStyleBackColor = true;
            this.chkbtnDelete.CheckedChanged += new System.EventHandler(this.chkbtnDelete_CheckedChanged);
            // 
            // btnDeleteAll
            // 
            resources.ApplyResources(this.btnDeleteAll, "btnDeleteAll");
            this.btnDeleteAll.Name = "btnDeleteAll";
            this.btnDeleteAll.UseVisualStyleBackColor = true;
            // 
            // checkMoveSynchron
            // 
            resources.ApplyResources(this.checkMoveSynchron, "checkMoveSynchron");
            this.checkMoveSynchron.Checked = true;
            this.checkMoveSynchron.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkMoveSynchron.Name = "checkMoveSynchron";
            this.checkMoveSynchron.UseVisualStyleBackColor = true;
            // 
            // lblNote
            // 
            this.lblNote.BackColor = System.Drawing.Color.FromArgb(192, 0, 0);
            resources.ApplyResources(this.lblNote, "lblNote");
            this.lblNote.ForeColor = System.Drawing.Color.White;
            this.lblNote.Name = "lblNote";
            // 
            // TireSeparationDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mapBox);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.lblNote);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "TireSeparationDlg";
            this.Shown += new System.EventHandler(this.OnShown);
            this.Controls.SetChildIndex(this.lblNote, 0);
            this.Controls.SetChildIndex(this.flowLayoutPanel1, 0);
            this.Controls.SetChildIndex(this.mapBox, 0);
            this.Controls.SetChildIndex(this.panelBottom, 0);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private MapBox mapBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.CheckBox chkbtnDelete;
        private System.Windows.Forms.Button btnDeleteAll;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.CheckBox checkMoveSynchron;
    }
}
