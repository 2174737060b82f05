namespace Tirescan.Gui
{
    partial class OcrSeasonLabelBox
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {

            if (OcrLabel != null)
                OcrLabel.StatusChanged -= OnOcrStatusChanged;

            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OcrSeasonLabelBox));
            this.tableContent = new System.Windows.Forms.TableLayoutPanel();
            this.panelHead = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnDeactivate = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.checkVerfied = new System.Windows.Forms.CheckBox();
            this.btnResetCorrection = new System.Windows.Forms.Button();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.radioSummer = new System.Windows.Forms.RadioButton();
            this.radioWinter = new System.Windows.Forms.RadioButton();
            this.radioAllseason = new System.Windows.Forms.RadioButton();
            this.panelStatus = new System.Windows.Forms.FlowLayoutPanel();
            this.lblPlausibility = new System.Windows.Forms.Label();
            this.pbStatus = new System.Windows.Forms.PictureBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblHeadText = new System.Windows.Forms.Label();
            this.pbSeasonImg = new System.Windows.Forms.PictureBox();
            this.pbPhoto = new System.Windows.Forms.PictureBox();
            this.panelContent = new Tirescan.Forms.DropShadowPanel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnActivate = new System.Windows.Forms.Button();
            this.lblMistakenlyDeteted = new System.Windows.Forms.Label();
            this.panelMistakenlyDetected = new System.Windows.Forms.TableLayoutPanel();
            this.tableContent.SuspendLayout();
            this.panelHead.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.panelStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSeasonImg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbPhoto)).BeginInit();
            this.panelContent.SuspendLayout();
            this.panelMistakenlyDetected.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableContent
            // 
            resources.ApplyResources(this.tableContent, "tableContent");
            this.tableContent.ColumnCount = 2;
            this.tableContent.Controls.Add(this.panelHead, 0, 0);
            this.tableContent.Controls.Add(this.pbPhoto, 0, 2);
            this.panelContent.SetEnableShadow(this.tableContent, true);
            this.tableContent.Name = "tableContent";
            this.panelContent.SetShadowWidth(this.tableContent, 3);
            // 
            // panelHead
            // 
            resources.ApplyResources(this.panelHead, "panelHead");
            this.panelHead.ColumnCount = 3;
            this.tableContent.SetColumnSpan(this.panelHead, 2);
            this.panelHead.Controls.Add(this.tableLayoutPanel1, 1, 1);
            this.panelHead.Controls.Add(this.panelStatus, 2, 0);
            this.panelHead.Controls.Add(this.lblHeadText, 1, 0);
            this.panelHead.Controls.Add(this.pbSeasonImg, 0, 0);
            this.panelHead.Name = "panelHead";
            this.panelHead.BackColorChanged += panelHead_BackColorChanged;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.panelHead.SetColumnSpan(this.tableLayoutPanel1, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnDeactivate, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // btnDeactivate
            // 
            resources.ApplyResources(this.btnDeactivate, "btnDeactivate");
            this.btnDeactivate.Image = global::Tirescan.Gui.Properties.Resources.Deactivate_24x24;
            this.btnDeactivate.Name = "btnDeactivate";
            this.btnDeactivate.TabStop = false;
            this.toolTip.SetToolTip(this.btnDeactivate, resources.GetString("btnDeactivate.ToolTip"));
            this.btnDeactivate.UseVisualStyleBackColor = true;
            this.btnDeactivate.Click += btnDeactivate_Click;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.checkVerfied);
            this.flowLayoutPanel1.Controls.Add(this.btnResetCorrection);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // checkVerfied
            // 
            resources.ApplyResources(this.checkVerfied, "checkVerfied");
            this.checkVerfied.Image = global::Tirescan.Gui.Properties.Resources.Accept_24x24;
            this.checkVerfied.Name = "checkVerfied";
            this.checkVerfied.TabStop = false;
            this.toolTip.SetToolTip(this.checkVerfied, resources.GetString("checkVerfied.ToolTip"));
            this.checkVerfied.UseVisualStyleBackColor = true;
            this.checkVerfied.Click += checkVerfied_Click;
            // 
            // btnResetCorrection
            // 
            this.btnResetCorrection.Image = global::Tirescan.Gui.Properties.Resources.Reload_16x16;
            resources.ApplyResources(this.btnResetCorrection, "btnResetCorrection");
            this.btnResetCorrection.Name = "btnResetCorrection";
            this.btnResetCorrection.TabStop = false;
            this.toolTip.SetToolTip(this.btnResetCorrection, resources.GetString("btnResetCorrection.ToolTip"));
            this.btnResetCorrection.UseVisualStyleBackColor = true;
            this.btnResetCorrection.Click += btnResetCorrection_Click;
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.radioSummer);
            this.flowLayoutPanel2.Controls.Add(this.radioWinter);
            this.flowLayoutPanel2.Controls.Add(this.radioAllseason);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // radioSummer
            // 
            resources.ApplyResources(this.radioSummer, "radioSummer");
            this.radioSummer.Name = "radioSummer";
            this.radioSummer.TabStop = true;
            this.radioSummer.UseVisualStyleBackColor = true;
            this.radioSummer.CheckedChanged += SeasonButtons_CheckedChanged;
            // 
            // radioWinter
            // 
            resources.ApplyResources(this.radioWinter, "radioWinter");
            this.radioWinter.Name = "radioWinter";
            this.radioWinter.TabStop = true;
            this.radioWinter.UseVisualStyleBackColor = false;
            this.radioWinter.CheckedChanged += SeasonButtons_CheckedChanged;
            // 
            // radioAllseason
            // 
            resources.ApplyResources(this.radioAllseason, "radioAllseason");
            this.radioAllseason.Name = "radioAllseason";
            this.radioAllseason.TabStop = true;
            this.radioAllseason.UseVisualStyleBackColor = false;
            this.radioAllseason.CheckedChanged += SeasonButtons_CheckedChanged;
            // 
            // panelStatus
            // 
            resources.ApplyResources(this.panelStatus, "panelStatus");
            this.panelStatus.Controls.Add(this.lblPlausibility);
            this.panelStatus.Controls.Add(this.pbStatus);
            this.panelStatus.Controls.Add(this.lblStatus);
            this.panelStatus.Name = "panelStatus";
            // 
            // lblPlausibility
            // 
            resources.ApplyResources(this.lblPlausibility, "lblPlausibility");
            this.lblPlausibility.Name = "lblPlausibility";
            // 
            // pbStatus
            // 
            resources.ApplyResources(this.pbStatus, "pbStatus");
            this.pbStatus.Image = global::Tirescan.Gui.Properties.Resources.Corrected_16x16;
            this.pbStatus.Name = "pbStatus";
            this.pbStatus.TabStop = false;
            this.toolTip.SetToolTip(this.pbStatus, resources.GetString("pbStatus.ToolTip"));
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // lblHeadText
            // 
            resources.ApplyResources(this.lblHeadText, "lblHeadText");
            this.lblHeadText.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblHeadText.Name = "lblHeadText";
            // 
            // pbSeasonImg
            // 
            resources.ApplyResources(this.pbSeasonImg, "pbSeasonImg");
            this.pbSeasonImg.Image = global::Tirescan.Forms.Properties.Resources.Season_Summer_48x48_color;
            this.pbSeasonImg.Name = "pbSeasonImg";
            this.panelHead.SetRowSpan(this.pbSeasonImg, 2);
            this.pbSeasonImg.TabStop = false;
            // 
            // pbPhoto
            // 
            this.tableContent.SetColumnSpan(this.pbPhoto, 2);
            this.pbPhoto.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.pbPhoto, "pbPhoto");
            this.pbPhoto.Name = "pbPhoto";
            this.pbPhoto.TabStop = false;
            this.pbPhoto.Click += pbPhoto_Click;
            this.pbPhoto.Paint += pbPhoto_Paint;
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.tableContent);
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Name = "panelContent";
            // 
            // btnActivate
            // 
            resources.ApplyResources(this.btnActivate, "btnActivate");
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.TabStop = false;
            this.toolTip.SetToolTip(this.btnActivate, resources.GetString("btnActivate.ToolTip"));
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += btnActivate_Click;
            // 
            // lblMistakenlyDeteted
            // 
            resources.ApplyResources(this.lblMistakenlyDeteted, "lblMistakenlyDeteted");
            this.lblMistakenlyDeteted.Name = "lblMistakenlyDeteted";
            // 
            // panelMistakenlyDetected
            // 
            resources.ApplyResources(this.panelMistakenlyDetected, "panelMistakenlyDetected");
            this.panelMistakenlyDetected.Controls.Add(this.btnActivate, 0, 1);
            this.panelMistakenlyDetected.Controls.Add(this.lblMistakenlyDeteted, 0, 0);
            this.panelMistakenlyDetected.Name = "panelMistakenlyDetected";
            // 
            // OcrSeasonLabelBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMistakenlyDetected);
            this.Controls.Add(this.panelContent);
            this.Name = "OcrSeasonLabelBox";
            this.tableContent.ResumeLayout(false);
            this.tableContent.PerformLayout();
            this.panelHead.ResumeLayout(false);
            this.panelHead.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.panelStatus.ResumeLayout(false);
            this.panelStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbSeasonImg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbPhoto)).EndInit();
            this.panelContent.ResumeLayout(false);
            this.panelMistakenlyDetected.ResumeLayout(false);
            this.panelMistakenlyDetected.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableContent;
        private System.Windows.Forms.Label lblHeadText;
        private System.Windows.Forms.PictureBox pbPhoto;
        private System.Windows.Forms.Label lblPlausibility;
        private Tirescan.Forms.DropShadowPanel panelContent;
        private System.Windows.Forms.PictureBox pbStatus;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnDeactivate;
        private System.Windows.Forms.TableLayoutPanel panelHead;
        private System.Windows.Forms.Button btnActivate;
        private System.Windows.Forms.CheckBox checkVerfied;
        private System.Windows.Forms.Button btnResetCorrection;
        private System.Windows.Forms.FlowLayoutPanel panelStatus;
        private System.Windows.Forms.Label lblMistakenlyDeteted;
        private System.Windows.Forms.TableLayoutPanel panelMistakenlyDetected;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.PictureBox pbSeasonImg;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.RadioButton radioSummer;
        private System.Windows.Forms.RadioButton radioWinter;
        private System.Windows.Forms.RadioButton radioAllseason;
    }
}
