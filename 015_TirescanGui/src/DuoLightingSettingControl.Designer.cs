namespace Tirescan.Gui
{
    partial class DuoLightingSettingControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DuoLightingSettingControl));
            this.flowLayoutPanel28 = new System.Windows.Forms.FlowLayoutPanel();
            this.label81 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numTCLightLeftIdleBrightness = new Tirescan.Forms.UpDownNumericTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.numTCLightRightIdleBrightness = new Tirescan.Forms.UpDownNumericTextBox();
            this.btnSetDefaultProfile = new System.Windows.Forms.Button();
            this.label83 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.numTCLightLeftCaptureBrightness = new Tirescan.Forms.UpDownNumericTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.numTCLightRightCaptureBrightness = new Tirescan.Forms.UpDownNumericTextBox();
            this.btnSetCaptureProfile = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.numTCLightLeftMeasurementBrightness = new Tirescan.Forms.UpDownNumericTextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.numTCLightRightMeasurementBrightness = new Tirescan.Forms.UpDownNumericTextBox();
            this.btnSetMeasurementProfile = new System.Windows.Forms.Button();
            this.btnSetOff = new System.Windows.Forms.Button();
            this.flowLayoutPanel28.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel28
            // 
            resources.ApplyResources(this.flowLayoutPanel28, "flowLayoutPanel28");
            this.flowLayoutPanel28.Controls.Add(this.label81);
            this.flowLayoutPanel28.Controls.Add(this.label2);
            this.flowLayoutPanel28.Controls.Add(this.numTCLightLeftIdleBrightness);
            this.flowLayoutPanel28.Controls.Add(this.label3);
            this.flowLayoutPanel28.Controls.Add(this.numTCLightRightIdleBrightness);
            this.flowLayoutPanel28.Controls.Add(this.btnSetDefaultProfile);
            this.flowLayoutPanel28.Controls.Add(this.label83);
            this.flowLayoutPanel28.Controls.Add(this.label4);
            this.flowLayoutPanel28.Controls.Add(this.numTCLightLeftCaptureBrightness);
            this.flowLayoutPanel28.Controls.Add(this.label5);
            this.flowLayoutPanel28.Controls.Add(this.numTCLightRightCaptureBrightness);
            this.flowLayoutPanel28.Controls.Add(this.btnSetCaptureProfile);
            this.flowLayoutPanel28.Controls.Add(this.label1);
            this.flowLayoutPanel28.Controls.Add(this.label6);
            this.flowLayoutPanel28.Controls.Add(this.numTCLightLeftMeasurementBrightness);
            this.flowLayoutPanel28.Controls.Add(this.label7);
            this.flowLayoutPanel28.Controls.Add(this.numTCLightRightMeasurementBrightness);
            this.flowLayoutPanel28.Controls.Add(this.btnSetMeasurementProfile);
            this.flowLayoutPanel28.Controls.Add(this.btnSetOff);
            this.flowLayoutPanel28.Name = "flowLayoutPanel28";
            // 
            // label81
            // 
            resources.ApplyResources(this.label81, "label81");
            this.flowLayoutPanel28.SetFlowBreak(this.label81, true);
            this.label81.Name = "label81";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // numTCLightLeftIdleBrightness
            // 
            resources.ApplyResources(this.numTCLightLeftIdleBrightness, "numTCLightLeftIdleBrightness");
            this.numTCLightLeftIdleBrightness.DecimalPlaces = 1;
            this.numTCLightLeftIdleBrightness.Maximum = 100D;
            this.numTCLightLeftIdleBrightness.Name = "numTCLightLeftIdleBrightness";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // numTCLightRightIdleBrightness
            // 
            resources.ApplyResources(this.numTCLightRightIdleBrightness, "numTCLightRightIdleBrightness");
            this.numTCLightRightIdleBrightness.DecimalPlaces = 1;
            this.numTCLightRightIdleBrightness.Maximum = 100D;
            this.numTCLightRightIdleBrightness.Name = "numTCLightRightIdleBrightness";
            // 
            // btnSetDefaultProfile
            // 
            resources.ApplyResources(this.btnSetDefaultProfile, "btnSetDefaultProfile");
            this.flowLayoutPanel28.SetFlowBreak(this.btnSetDefaultProfile, true);
            this.btnSetDefaultProfile.Name = "btnSetDefaultProfile";
            this.btnSetDefaultProfile.UseVisualStyleBackColor = true;
            this.btnSetDefaultProfile.Click += new System.EventHandler(this.btnSetDefaultProfile_Click);
            // 
            // label83
            // 
            resources.ApplyResources(this.label83, "label83");
            this.flowLayoutPanel28.SetFlowBreak(this.label83, true);
            this.label83.Name = "label83";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // numTCLightLeftCaptureBrightness
            // 
            resources.ApplyResources(this.numTCLightLeftCaptureBrightness, "numTCLightLeftCaptureBrightness");
            this.numTCLightLeftCaptureBrightness.DecimalPlaces = 1;
            this.numTCLightLeftCaptureBrightness.Maximum = 100D;
            this.numTCLightLeftCaptureBrightness.Name = "numTCLightLeftCaptureBrightness";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // numTCLightRightCaptureBrightness
            // 
            resources.ApplyResources(this.numTCLightRightCaptureBrightness, "numTCLightRightCaptureBrightness");
            this.numTCLightRightCaptureBrightness.DecimalPlaces = 1;
            this.numTCLightRightCaptureBrightness.Maximum = 100D;
            this.numTCLightRightCaptureBrightness.Name = "numTCLightRightCaptureBrightness";
            // 
            // btnSetCaptureProfile
            // 
            resources.ApplyResources(this.btnSetCaptureProfile, "btnSetCaptureProfile");
            this.flowLayoutPanel28.SetFlowBreak(this.btnSetCaptureProfile, true);
            this.btnSetCaptureProfile.Name = "btnSetCaptureProfile";
            this.btnSetCaptureProfile.UseVisualStyleBackColor = true;
            this.btnSetCaptureProfile.Click += new System.EventHandler(this.btnSetCaptureProfile_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.flowLayoutPanel28.SetFlowBreak(this.label1, true);
            this.label1.Name = "label1";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // numTCLightLeftMeasurementBrightness
            // 
            resources.ApplyResources(this.numTCLightLeftMeasurementBrightness, "numTCLightLeftMeasurementBrightness");
            this.numTCLightLeftMeasurementBrightness.DecimalPlaces = 1;
            this.numTCLightLeftMeasurementBrightness.Maximum = 100D;
            this.numTCLightLeftMeasurementBrightness.Name = "numTCLightLeftMeasurementBrightness";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // numTCLightRightMeasurementBrightness
            // 
            resources.ApplyResources(this.numTCLightRightMeasurementBrightness, "numTCLightRightMeasurementBrightness");
            this.numTCLightRightMeasurementBrightness.DecimalPlaces = 1;
            this.numTCLightRightMeasurementBrightness.Maximum = 100D;
            this.numTCLightRightMeasurementBrightness.Name = "numTCLightRightMeasurementBrightness";
            // 
            // btnSetMeasurementProfile
            // 
            resources.ApplyResources(this.btnSetMeasurementProfile, "btnSetMeasurementProfile");
            this.flowLayoutPanel28.SetFlowBreak(this.btnSetMeasurementProfile, true);
            this.btnSetMeasurementProfile.Name = "btnSetMeasurementProfile";
            this.btnSetMeasurementProfile.UseVisualStyleBackColor = true;
            this.btnSetMeasurementProfile.Click += new System.EventHandler(this.btnSetMeasurementProfile_Click);
            // 
            // btnSetOff
            // 
            resources.ApplyResources(this.btnSetOff, "btnSetOff");
            this.flowLayoutPanel28.SetFlowBreak(this.btnSetOff, true);
            this.btnSetOff.Name = "btnSetOff";
            this.btnSetOff.UseVisualStyleBackColor = true;
            this.btnSetOff.Click += new System.EventHandler(this.btnSetOff_Click);
            // 
            // DuoLightingSettingControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel28);
            this.Name = "DuoLightingSettingControl";
            this.flowLayoutPanel28.ResumeLayout(false);
            this.flowLayoutPanel28.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel28;
        private System.Windows.Forms.Label label81;
        private System.Windows.Forms.Label label2;
        private Tirescan.Forms.UpDownNumericTextBox numTCLightLeftIdleBrightness;
        private System.Windows.Forms.Label label3;
        private Tirescan.Forms.UpDownNumericTextBox numTCLightRightIdleBrightness;
        private System.Windows.Forms.Label label83;
        private System.Windows.Forms.Label label4;
        private Tirescan.Forms.UpDownNumericTextBox numTCLightLeftCaptureBrightness;
        private System.Windows.Forms.Label label5;
        private Tirescan.Forms.UpDownNumericTextBox numTCLightRightCaptureBrightness;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label6;
        private Tirescan.Forms.UpDownNumericTextBox numTCLightLeftMeasurementBrightness;
        private System.Windows.Forms.Label label7;
        private Tirescan.Forms.UpDownNumericTextBox numTCLightRightMeasurementBrightness;
        private System.Windows.Forms.Button btnSetDefaultProfile;
        private System.Windows.Forms.Button btnSetCaptureProfile;
        private System.Windows.Forms.Button btnSetMeasurementProfile;
        private System.Windows.Forms.Button btnSetOff;
    }
}
