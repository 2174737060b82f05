namespace Tirescan.Gui
{
    partial class ExportFilesSelectionDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportFilesSelectionDlg));
            this.checkPrintout = new System.Windows.Forms.CheckBox();
            this.checkProjectFile = new System.Windows.Forms.CheckBox();
            this.checkXml = new System.Windows.Forms.CheckBox();
            this.checkRatingImage = new System.Windows.Forms.CheckBox();
            this.checkFalseColor = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkVehiclePhotoes = new System.Windows.Forms.CheckBox();
            this.checkTirePhotoes = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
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
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // btnOk
            // 
            this.btnOk.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.btnOk, "btnOk");
            // 
            // checkPrintout
            // 
            resources.ApplyResources(this.checkPrintout, "checkPrintout");
            this.checkPrintout.Name = "checkPrintout";
            this.checkPrintout.UseVisualStyleBackColor = true;
            // 
            // checkProjectFile
            // 
            resources.ApplyResources(this.checkProjectFile, "checkProjectFile");
            this.checkProjectFile.Name = "checkProjectFile";
            this.checkProjectFile.UseVisualStyleBackColor = true;
            // 
            // checkXml
            // 
            resources.ApplyResources(this.checkXml, "checkXml");
            this.checkXml.Name = "checkXml";
            this.checkXml.UseVisualStyleBackColor = true;
            // 
            // checkRatingImage
            // 
            resources.ApplyResources(this.checkRatingImage, "checkRatingImage");
            this.checkRatingImage.Name = "checkRatingImage";
            this.checkRatingImage.UseVisualStyleBackColor = true;
            // 
            // checkFalseColor
            // 
            resources.ApplyResources(this.checkFalseColor, "checkFalseColor");
            this.checkFalseColor.Name = "checkFalseColor";
            this.checkFalseColor.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // checkVehiclePhotoes
            // 
            resources.ApplyResources(this.checkVehiclePhotoes, "checkVehiclePhotoes");
            this.checkVehiclePhotoes.Name = "checkVehiclePhotoes";
            this.checkVehiclePhotoes.UseVisualStyleBackColor = true;
            // 
            // checkTirePhotoes
            // 
            resources.ApplyResources(this.checkTirePhotoes, "checkTirePhotoes");
            this.checkTirePhotoes.Name = "checkTirePhotoes";
            this.checkTirePhotoes.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.checkProjectFile);
            this.flowLayoutPanel1.Controls.Add(this.checkRatingImage);
            this.flowLayoutPanel1.Controls.Add(this.checkFalseColor);
            this.flowLayoutPanel1.Controls.Add(this.checkXml);
            this.flowLayoutPanel1.Controls.Add(this.checkPrintout);
            this.flowLayoutPanel1.Controls.Add(this.checkVehiclePhotoes);
            this.flowLayoutPanel1.Controls.Add(this.checkTirePhotoes);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // ExportFilesSelectionDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "ExportFilesSelectionDlg";
            this.Controls.SetChildIndex(this.panelBottom, 0);
            this.Controls.SetChildIndex(this.flowLayoutPanel1, 0);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox checkPrintout;
        private System.Windows.Forms.CheckBox checkProjectFile;
        private System.Windows.Forms.CheckBox checkXml;
        private System.Windows.Forms.CheckBox checkRatingImage;
        private System.Windows.Forms.CheckBox checkFalseColor;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkVehiclePhotoes;
        private System.Windows.Forms.CheckBox checkTirePhotoes;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    }
}
