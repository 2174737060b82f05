namespace DrariZo
{
    partial class LicenseDlg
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseDlg));
            this.mtxtLicenseKey = new System.Windows.Forms.MaskedTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnActivate = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnActivateOffline = new System.Windows.Forms.Button();
            this.groupOfflineActivation = new System.Windows.Forms.GroupBox();
            this.panelOfflineActivation = new Tirescan.Forms.FlowOverlayPanel();
            this.lblOfflineInfo = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.mtxtRegistrationKey = new System.Windows.Forms.MaskedTextBox();
            this.btnCopyRegKey = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.pbQrRegCode = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.mtxtActivationKey = new System.Windows.Forms.TextBox();
            this.btnPaste = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkOfflineActivation = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupOfflineActivation.SuspendLayout();
            this.panelOfflineActivation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbQrRegCode)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mtxtLicenseKey
            // 
            resources.ApplyResources(this.mtxtLicenseKey, "mtxtLicenseKey");
            this.mtxtLicenseKey.Name = "mtxtLicenseKey";
            this.mtxtLicenseKey.TextChanged += new System.EventHandler(this.mtxtLicenseKey_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnActivate
            // 
            resources.ApplyResources(this.btnActivate, "btnActivate");
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Controls.Add(this.btnActivate);
            this.flowLayoutPanel1.Controls.Add(this.btnActivateOffline);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnActivateOffline
            // 
            resources.ApplyResources(this.btnActivateOffline, "btnActivateOffline");
            this.btnActivateOffline.Name = "btnActivateOffline";
            this.btnActivateOffline.UseVisualStyleBackColor = true;
            // 
            // groupOfflineActivation
            // 
            resources.ApplyResources(this.groupOfflineActivation, "groupOfflineActivation");
            this.groupOfflineActivation.Controls.Add(this.panelOfflineActivation);
            this.groupOfflineActivation.Controls.Add(this.panel1);
            this.groupOfflineActivation.Name = "groupOfflineActivation";
            this.groupOfflineActivation.TabStop = false;
            // 
            // panelOfflineActivation
            // 
            resources.ApplyResources(this.panelOfflineActivation, "panelOfflineActivation");
            this.panelOfflineActivation.Controls.Add(this.lblOfflineInfo);
            this.panelOfflineActivation.Controls.Add(this.label2);
            this.panelOfflineActivation.Controls.Add(this.mtxtRegistrationKey);
            this.panelOfflineActivation.Controls.Add(this.btnCopyRegKey);
            this.panelOfflineActivation.Controls.Add(this.label4);
            this.panelOfflineActivation.Controls.Add(this.pbQrRegCode);
            this.panelOfflineActivation.Controls.Add(this.label3);
            this.panelOfflineActivation.Controls.Add(this.mtxtActivationKey);
            this.panelOfflineActivation.Controls.Add(this.btnPaste);
            this.panelOfflineActivation.Name = "panelOfflineActivation";
            this.panelOfflineActivation.SizeChanged += new System.EventHandler(this.flowOverlayPanel1_SizeChanged);
            // 
            // lblOfflineInfo
            // 
            resources.ApplyResources(this.lblOfflineInfo, "lblOfflineInfo");
            this.lblOfflineInfo.Name = "lblOfflineInfo";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // mtxtRegistrationKey
            // 
            this.mtxtRegistrationKey.AsciiOnly = true;
            resources.ApplyResources(this.mtxtRegistrationKey, "mtxtRegistrationKey");
            this.mtxtRegistrationKey.Name = "mtxtRegistrationKey";
            this.mtxtRegistrationKey.ReadOnly = true;
            // 
            // btnCopyRegKey
            // 
            resources.ApplyResources(this.btnCopyRegKey, "btnCopyRegKey");
            this.btnCopyRegKey.Name = "btnCopyRegKey";
            this.btnCopyRegKey.UseVisualStyleBackColor = true;
            this.btnCopyRegKey.Click += new System.EventHandler(this.btnCopyRegKey_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.label4.Name = "label4";
            // 
            // pbQrRegCode
            // 
            resources.ApplyResources(this.pbQrRegCode, "pbQrRegCode");
            this.pbQrRegCode.Name = "pbQrRegCode";
            this.pbQrRegCode.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // mtxtActivationKey
            // 
            this.mtxtActivationKey.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.mtxtActivationKey, "mtxtActivationKey");
            this.mtxtActivationKey.Name = "mtxtActivationKey";
            this.mtxtActivationKey.TextChanged += new System.EventHandler(this.mtxtActivationKey_TextChanged);
            // 
            // btnPaste
            // 
            resources.ApplyResources(this.btnPaste, "btnPaste");
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.UseVisualStyleBackColor = true;
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // checkOfflineActivation
            // 
            resources.ApplyResources(this.checkOfflineActivation, "checkOfflineActivation");
            this.checkOfflineActivation.Name = "checkOfflineActivation";
            this.checkOfflineActivation.UseVisualStyleBackColor = true;
            this.checkOfflineActivation.CheckedChanged += new System.EventHandler(this.checkOfflineActivation_CheckedChanged);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.checkOfflineActivation);
            this.panel2.Controls.Add(this.mtxtLicenseKey);
            this.panel2.Controls.Add(this.groupOfflineActivation);
            this.panel2.Name = "panel2";
            // 
            // LicenseDlg
            // 
            this.AcceptButton = this.btnActivate;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel2);
            this.MaximizeBox = false;
            this.Name = "LicenseDlg";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.flowLayoutPanel1.ResumeLayout(false);
            this.groupOfflineActivation.ResumeLayout(false);
            this.groupOfflineActivation.PerformLayout();
            this.panelOfflineActivation.ResumeLayout(false);
            this.panelOfflineActivation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbQrRegCode)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MaskedTextBox mtxtLicenseKey;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnActivate;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupOfflineActivation;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox mtxtActivationKey;
        private System.Windows.Forms.Button btnCopyRegKey;
        private System.Windows.Forms.MaskedTextBox mtxtRegistrationKey;
        private System.Windows.Forms.CheckBox checkOfflineActivation;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblOfflineInfo;
        private System.Windows.Forms.Button btnActivateOffline;
        private Tirescan.Forms.FlowOverlayPanel panelOfflineActivation;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnPaste;
        private System.Windows.Forms.PictureBox pbQrRegCode;
        private System.Windows.Forms.Label label4;
    }
}
