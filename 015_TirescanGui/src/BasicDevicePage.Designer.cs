using System.Drawing;
using System.Windows.Forms;

namespace Tirescan.Gui
{
    partial class BasicDevicePage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasicDevicePage));
            this.groupDeviceInformation = new System.Windows.Forms.GroupBox();
            this.numMeasureCounter = new Tirescan.Forms.NumericTextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.lblHwVersion = new System.Windows.Forms.Label();
            this.txtHwVersion = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtFmVersion = new System.Windows.Forms.TextBox();
            this.lblFmVersion = new System.Windows.Forms.Label();
            this.txtSn = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtDeviceType = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.groupDeviceInformation.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupDeviceInformation
            // 
            resources.ApplyResources(this.groupDeviceInformation, "groupDeviceInformation");
            this.groupDeviceInformation.Controls.Add(this.flowLayoutPanel1);
            this.groupDeviceInformation.Name = "groupDeviceInformation";
            this.groupDeviceInformation.TabStop = false;
            // 
            // numMeasureCounter
            // 
            this.numMeasureCounter.BorderColor = Color.Transparent;
            this.numMeasureCounter.DecimalPlaces = 0;
            this.numMeasureCounter.EmptyValue = -1D;
            this.flowLayoutPanel1.SetFlowBreak(this.numMeasureCounter, true);
            resources.ApplyResources(this.numMeasureCounter, "numMeasureCounter");
            this.numMeasureCounter.Maximum = 0D;
            this.numMeasureCounter.Minimum = 0D;
            this.numMeasureCounter.Name = "numMeasureCounter";
            this.numMeasureCounter.ReadOnly = true;
            this.numMeasureCounter.Value = -1D;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // lblHwVersion
            // 
            resources.ApplyResources(this.lblHwVersion, "lblHwVersion");
            this.lblHwVersion.Name = "lblHwVersion";
            // 
            // txtHwVersion
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.txtHwVersion, true);
            resources.ApplyResources(this.txtHwVersion, "txtHwVersion");
            this.txtHwVersion.Name = "txtHwVersion";
            this.txtHwVersion.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtFmVersion
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.txtFmVersion, true);
            resources.ApplyResources(this.txtFmVersion, "txtFmVersion");
            this.txtFmVersion.Name = "txtFmVersion";
            this.txtFmVersion.ReadOnly = true;
            // 
            // lblFmVersion
            // 
            resources.ApplyResources(this.lblFmVersion, "lblFmVersion");
            this.lblFmVersion.Name = "lblFmVersion";
            // 
            // txtSn
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.txtSn, true);
            resources.ApplyResources(this.txtSn, "txtSn");
            this.txtSn.Name = "txtSn";
            this.txtSn.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtDeviceType
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.txtDeviceType, true);
            resources.ApplyResources(this.txtDeviceType, "txtDeviceType");
            this.txtDeviceType.Name = "txtDeviceType";
            this.txtDeviceType.ReadOnly = true;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label4);
            this.flowLayoutPanel1.Controls.Add(this.txtDeviceType);
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.txtSn);
            this.flowLayoutPanel1.Controls.Add(this.lblFmVersion);
            this.flowLayoutPanel1.Controls.Add(this.txtFmVersion);
            this.flowLayoutPanel1.Controls.Add(this.lblHwVersion);
            this.flowLayoutPanel1.Controls.Add(this.txtHwVersion);
            this.flowLayoutPanel1.Controls.Add(this.label9);
            this.flowLayoutPanel1.Controls.Add(this.numMeasureCounter);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // BasicDevicePage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.groupDeviceInformation);
            this.Name = "BasicDevicePage";
            this.groupDeviceInformation.ResumeLayout(false);
            this.groupDeviceInformation.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        protected GroupBox groupDeviceInformation;
        private Label lblHwVersion;
        private TextBox txtHwVersion;
        private Label label1;
        private TextBox txtFmVersion;
        private Label lblFmVersion;
        private TextBox txtSn;
        private Label label4;
        private TextBox txtDeviceType;
        protected Forms.NumericTextBox numMeasureCounter;
        private Label label9;
        protected FlowLayoutPanel flowLayoutPanel1;
    }
}
