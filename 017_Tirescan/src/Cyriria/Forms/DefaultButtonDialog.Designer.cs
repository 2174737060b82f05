namespace Tirescan.Forms {
    using System.Windows.Forms.Design;
    partial class DefaultButtonDialog {
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.FlowLayoutPanel panelBottom;
        protected System.Windows.Forms.Button btnCancel;
        protected System.Windows.Forms.Button btnOk;
        protected System.Windows.Forms.Button btnApply;


        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefaultButtonDialog));
            panelBottom = new System.Windows.Forms.FlowLayoutPanel();
            btnApply = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            btnOk = new System.Windows.Forms.Button();
            panelBottom.SuspendLayout();
            SuspendLayout();
            // 
            // panelBottom
            // 
            resources.ApplyResources(panelBottom, "panelBottom");
            panelBottom.BackColor = System.Drawing.SystemColors.Control;
            panelBottom.Controls.Add(btnApply);
            panelBottom.Controls.Add(btnCancel);
            panelBottom.Controls.Add(btnOk);
            panelBottom.Name = "panelBottom";
            // 
            // btnApply
            // 
            resources.ApplyResources(btnApply, "btnApply");
            btnApply.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            btnApply.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            btnApply.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            btnApply.Name = "btnApply";
            btnApply.UseVisualStyleBackColor = true;
            btnApply.Click += btnApply_Click;
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.AutoEllipsis = true;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            btnCancel.Image = Properties.Resources.Close_24x24;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnOk
            // 
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.AutoEllipsis = true;
            btnOk.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            btnOk.Image = Properties.Resources.Accept_24x24;
            btnOk.Name = "btnOk";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += btnOk_Click;
            // 
            // DefaultButtonDialog
            // 
            AcceptButton = btnOk;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            CancelButton = btnCancel;
            ShowApplyButton = false;
            Controls.Add(panelBottom);
            Name = "DefaultButtonDialog";
            panelBottom.ResumeLayout(false);
            panelBottom.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
