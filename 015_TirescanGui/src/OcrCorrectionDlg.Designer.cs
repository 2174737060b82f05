namespace Tirescan.Gui
{
    partial class OcrCorrectionDlg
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OcrCorrectionDlg));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblHeadText = new System.Windows.Forms.Label();
            this.txtOcrText = new System.Windows.Forms.TextBox();
            this.btnResetAutomaticDetection = new System.Windows.Forms.Button();
            this.btnMoveLeft = new System.Windows.Forms.Button();
            this.btnMoveRight = new System.Windows.Forms.Button();
            this.pbImage = new Tirescan.Forms.CustomImageBox();
            this.panelContent = new System.Windows.Forms.Panel();
            this.dropShadowPanel1 = new Tirescan.Forms.DropShadowPanel();
            this.btnZoomIn = new System.Windows.Forms.Button();
            this.btnZoomOut = new System.Windows.Forms.Button();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.dropShadowPanel1.SuspendLayout();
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
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.lblHeadText);
            this.flowLayoutPanel1.Controls.Add(this.txtOcrText);
            this.flowLayoutPanel1.Controls.Add(this.btnResetAutomaticDetection);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // lblHeadText
            // 
            resources.ApplyResources(this.lblHeadText, "lblHeadText");
            this.lblHeadText.Name = "lblHeadText";
            // 
            // txtOcrText
            // 
            resources.ApplyResources(this.txtOcrText, "txtOcrText");
            this.txtOcrText.Name = "txtOcrText";
            this.txtOcrText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtOcrText_KeyPress);
            // 
            // btnResetAutomaticDetection
            // 
            this.btnResetAutomaticDetection.Image = global::Tirescan.Gui.Properties.Resources.Reload_16x16;
            resources.ApplyResources(this.btnResetAutomaticDetection, "btnResetAutomaticDetection");
            this.btnResetAutomaticDetection.Name = "btnResetAutomaticDetection";
            this.btnResetAutomaticDetection.UseVisualStyleBackColor = true;
            this.btnResetAutomaticDetection.Click += new System.EventHandler(this.btnResetAutomaticDetection_Click);
            // 
            // btnMoveLeft
            // 
            resources.ApplyResources(this.btnMoveLeft, "btnMoveLeft");
            this.btnMoveLeft.FlatAppearance.BorderSize = 0;
            this.btnMoveLeft.Image = global::Tirescan.Gui.Properties.Resources.Left_16x16;
            this.btnMoveLeft.Name = "btnMoveLeft";
            this.btnMoveLeft.UseVisualStyleBackColor = true;
            this.btnMoveLeft.Click += new System.EventHandler(this.btnMoveLeft_Click);
            // 
            // btnMoveRight
            // 
            resources.ApplyResources(this.btnMoveRight, "btnMoveRight");
            this.btnMoveRight.FlatAppearance.BorderSize = 0;
            this.btnMoveRight.Image = global::Tirescan.Gui.Properties.Resources.Right_16x16;
            this.btnMoveRight.Name = "btnMoveRight";
            this.btnMoveRight.UseVisualStyleBackColor = true;
            this.btnMoveRight.Click += new System.EventHandler(this.btnMoveRight_Click);
            // 
            // pbImage
            // 
            this.pbImage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.pbImage, "pbImage");
            this.pbImage.GridScale = Cyotek.Windows.Forms.ImageBoxGridScale.None;
            this.pbImage.Name = "pbImage";
            this.pbImage.SelectionRegion = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.pbImage.TabStop = false;
            this.pbImage.ZoomChanged += new System.EventHandler(this.pbImage_ZoomChanged);
            this.pbImage.SizeChanged += new System.EventHandler(this.pbImage_SizeChanged);
            this.pbImage.Paint += new System.Windows.Forms.PaintEventHandler(this.pbOverallView_Paint);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.dropShadowPanel1);
            this.panelContent.Controls.Add(this.flowLayoutPanel1);
            this.panelContent.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Name = "panelContent";
            // 
            // dropShadowPanel1
            // 
            this.dropShadowPanel1.Controls.Add(this.btnZoomIn);
            this.dropShadowPanel1.Controls.Add(this.btnZoomOut);
            this.dropShadowPanel1.Controls.Add(this.btnMoveLeft);
            this.dropShadowPanel1.Controls.Add(this.btnMoveRight);
            this.dropShadowPanel1.Controls.Add(this.pbImage);
            resources.ApplyResources(this.dropShadowPanel1, "dropShadowPanel1");
            this.dropShadowPanel1.Name = "dropShadowPanel1";
            // 
            // btnZoomIn
            // 
            resources.ApplyResources(this.btnZoomIn, "btnZoomIn");
            this.btnZoomIn.FlatAppearance.BorderSize = 0;
            this.btnZoomIn.Image = global::Tirescan.Gui.Properties.Resources.ZoomIn_24x24;
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.UseVisualStyleBackColor = true;
            this.btnZoomIn.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // btnZoomOut
            // 
            resources.ApplyResources(this.btnZoomOut, "btnZoomOut");
            this.btnZoomOut.FlatAppearance.BorderSize = 0;
            this.btnZoomOut.Image = global::Tirescan.Gui.Properties.Resources.ZoomOut_24x24;
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.UseVisualStyleBackColor = true;
            this.btnZoomOut.Click += new System.EventHandler(this.btnZoomOut_Click);
            // 
            // OcrCorrectionDlg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.panelContent);
            this.Name = "OcrCorrectionDlg";
            this.Controls.SetChildIndex(this.panelBottom, 0);
            this.Controls.SetChildIndex(this.panelContent, 0);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.dropShadowPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Tirescan.Forms.CustomImageBox pbImage;
        private System.Windows.Forms.Button btnMoveRight;
        private System.Windows.Forms.Button btnMoveLeft;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.TextBox txtOcrText;
        private System.Windows.Forms.Label lblHeadText;
        private System.Windows.Forms.Button btnResetAutomaticDetection;
        private Tirescan.Forms.DropShadowPanel dropShadowPanel1;
        private System.Windows.Forms.Button btnZoomIn;
        private System.Windows.Forms.Button btnZoomOut;
    }
}
