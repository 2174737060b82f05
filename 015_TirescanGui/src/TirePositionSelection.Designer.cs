namespace Tirescan.Gui
{
    partial class TirePositionSelection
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TirePositionSelection));
            this.checkSpareTire = new System.Windows.Forms.CheckBox();
            this.flowPanelAxleSide = new System.Windows.Forms.FlowLayoutPanel();
            this.checkAxlePosLeft = new System.Windows.Forms.RadioButton();
            this.checkAxlePosRight = new System.Windows.Forms.RadioButton();
            this.flowPanelTwinTire = new System.Windows.Forms.FlowLayoutPanel();
            this.checkInnerTire = new System.Windows.Forms.CheckBox();
            this.checkOuterTire = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.flowPanelAxleNum = new System.Windows.Forms.FlowLayoutPanel();
            this.checkAxleNum1 = new System.Windows.Forms.RadioButton();
            this.checkAxleNum2 = new System.Windows.Forms.RadioButton();
            this.checkAxleNum3 = new System.Windows.Forms.RadioButton();
            this.cboAxle = new System.Windows.Forms.ComboBox();
            this.lblPosStr = new System.Windows.Forms.Label();
            this.lblAxle = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowPanelAxleSide.SuspendLayout();
            this.flowPanelTwinTire.SuspendLayout();
            this.flowPanelAxleNum.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkSpareTire
            // 
            resources.ApplyResources(this.checkSpareTire, "checkSpareTire");
            this.checkSpareTire.Name = "checkSpareTire";
            this.checkSpareTire.UseVisualStyleBackColor = true;
            this.checkSpareTire.CheckedChanged += new System.EventHandler(this.checkSpareTire_CheckedChanged);
            // 
            // flowPanelAxleSide
            // 
            resources.ApplyResources(this.flowPanelAxleSide, "flowPanelAxleSide");
            this.flowPanelAxleSide.Controls.Add(this.checkAxlePosLeft);
            this.flowPanelAxleSide.Controls.Add(this.checkAxlePosRight);
            this.flowPanelAxleSide.Name = "flowPanelAxleSide";
            // 
            // checkAxlePosLeft
            // 
            resources.ApplyResources(this.checkAxlePosLeft, "checkAxlePosLeft");
            this.checkAxlePosLeft.Name = "checkAxlePosLeft";
            this.checkAxlePosLeft.UseVisualStyleBackColor = true;
            this.checkAxlePosLeft.CheckedChanged += new System.EventHandler(this.checkAxlePosBtn_CheckedChanged);
            this.checkAxlePosLeft.EnabledChanged += new System.EventHandler(this.tirePositionControls_EnabledChanged);
            // 
            // checkAxlePosRight
            // 
            resources.ApplyResources(this.checkAxlePosRight, "checkAxlePosRight");
            this.checkAxlePosRight.Name = "checkAxlePosRight";
            this.checkAxlePosRight.UseVisualStyleBackColor = true;
            this.checkAxlePosRight.CheckedChanged += new System.EventHandler(this.checkAxlePosBtn_CheckedChanged);
            this.checkAxlePosRight.EnabledChanged += new System.EventHandler(this.tirePositionControls_EnabledChanged);
            // 
            // flowPanelTwinTire
            // 
            resources.ApplyResources(this.flowPanelTwinTire, "flowPanelTwinTire");
            this.flowPanelTwinTire.Controls.Add(this.checkInnerTire);
            this.flowPanelTwinTire.Controls.Add(this.checkOuterTire);
            this.flowPanelTwinTire.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.flowPanelTwinTire.Name = "flowPanelTwinTire";
            // 
            // checkInnerTire
            // 
            resources.ApplyResources(this.checkInnerTire, "checkInnerTire");
            this.checkInnerTire.Name = "checkInnerTire";
            this.checkInnerTire.UseVisualStyleBackColor = true;
            this.checkInnerTire.CheckedChanged += new System.EventHandler(this.checkInnerTire_CheckedChanged);
            this.checkInnerTire.EnabledChanged += new System.EventHandler(this.tirePositionControls_EnabledChanged);
            // 
            // checkOuterTire
            // 
            resources.ApplyResources(this.checkOuterTire, "checkOuterTire");
            this.checkOuterTire.Name = "checkOuterTire";
            this.checkOuterTire.UseVisualStyleBackColor = true;
            this.checkOuterTire.CheckedChanged += new System.EventHandler(this.checkOuterTire_CheckedChanged);
            this.checkOuterTire.EnabledChanged += new System.EventHandler(this.tirePositionControls_EnabledChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // flowPanelAxleNum
            // 
            resources.ApplyResources(this.flowPanelAxleNum, "flowPanelAxleNum");
            this.flowPanelAxleNum.Controls.Add(this.checkAxleNum1);
            this.flowPanelAxleNum.Controls.Add(this.checkAxleNum2);
            this.flowPanelAxleNum.Controls.Add(this.checkAxleNum3);
            this.flowPanelAxleNum.Controls.Add(this.cboAxle);
            this.flowPanelAxleNum.Name = "flowPanelAxleNum";
            this.flowPanelAxleNum.TabStop = true;
            // 
            // checkAxleNum1
            // 
            resources.ApplyResources(this.checkAxleNum1, "checkAxleNum1");
            this.checkAxleNum1.Name = "checkAxleNum1";
            this.checkAxleNum1.Tag = "1";
            this.checkAxleNum1.UseVisualStyleBackColor = true;
            this.checkAxleNum1.CheckedChanged += new System.EventHandler(this.checkAxleNum_CheckedChanged);
            this.checkAxleNum1.EnabledChanged += new System.EventHandler(this.tirePositionControls_EnabledChanged);
            // 
            // checkAxleNum2
            // 
            resources.ApplyResources(this.checkAxleNum2, "checkAxleNum2");
            this.checkAxleNum2.Name = "checkAxleNum2";
            this.checkAxleNum2.Tag = "2";
            this.checkAxleNum2.UseVisualStyleBackColor = true;
            this.checkAxleNum2.CheckedChanged += new System.EventHandler(this.checkAxleNum_CheckedChanged);
            this.checkAxleNum2.EnabledChanged += new System.EventHandler(this.tirePositionControls_EnabledChanged);
            // 
            // checkAxleNum3
            // 
            resources.ApplyResources(this.checkAxleNum3, "checkAxleNum3");
            this.checkAxleNum3.Name = "checkAxleNum3";
            this.checkAxleNum3.Tag = "3";
            this.checkAxleNum3.UseVisualStyleBackColor = true;
            this.checkAxleNum3.CheckedChanged += new System.EventHandler(this.checkAxleNum_CheckedChanged);
            this.checkAxleNum3.EnabledChanged += new System.EventHandler(this.tirePositionControls_EnabledChanged);
            // 
            // cboAxle
            // 
            resources.ApplyResources(this.cboAxle, "cboAxle");
            this.cboAxle.FormattingEnabled = true;
            this.cboAxle.Items.AddRange(new object[] {
            resources.GetString("cboAxle.Items"),
            resources.GetString("cboAxle.Items1"),
            resources.GetString("cboAxle.Items2"),
            resources.GetString("cboAxle.Items3"),
            resources.GetString("cboAxle.Items4"),
            resources.GetString("cboAxle.Items5"),
            resources.GetString("cboAxle.Items6"),
            resources.GetString("cboAxle.Items7"),
            resources.GetString("cboAxle.Items8"),
            resources.GetString("cboAxle.Items9")});
            this.cboAxle.Name = "cboAxle";
            this.cboAxle.TextChanged += new System.EventHandler(this.cboAxle_TextChanged);
            // 
            // lblPosStr
            // 
            resources.ApplyResources(this.lblPosStr, "lblPosStr");
            this.lblPosStr.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblPosStr.Name = "lblPosStr";
            // 
            // lblAxle
            // 
            resources.ApplyResources(this.lblAxle, "lblAxle");
            this.lblAxle.Name = "lblAxle";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblAxle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkSpareTire, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.flowPanelAxleNum, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowPanelAxleSide, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowPanelTwinTire, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // TirePositionSelection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.lblPosStr);
            this.Name = "TirePositionSelection";
            this.flowPanelAxleSide.ResumeLayout(false);
            this.flowPanelAxleSide.PerformLayout();
            this.flowPanelTwinTire.ResumeLayout(false);
            this.flowPanelTwinTire.PerformLayout();
            this.flowPanelAxleNum.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cboAxle;
        private System.Windows.Forms.Label lblAxle;
        private System.Windows.Forms.FlowLayoutPanel flowPanelTwinTire;
        private System.Windows.Forms.CheckBox checkInnerTire;
        private System.Windows.Forms.CheckBox checkOuterTire;
        private System.Windows.Forms.RadioButton checkAxlePosRight;
        private System.Windows.Forms.RadioButton checkAxlePosLeft;
        private System.Windows.Forms.Label lblPosStr;
        private System.Windows.Forms.FlowLayoutPanel flowPanelAxleNum;
        private System.Windows.Forms.RadioButton checkAxleNum1;
        private System.Windows.Forms.RadioButton checkAxleNum2;
        private System.Windows.Forms.RadioButton checkAxleNum3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel flowPanelAxleSide;
        private System.Windows.Forms.CheckBox checkSpareTire;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
