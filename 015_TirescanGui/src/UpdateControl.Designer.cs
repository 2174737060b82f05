namespace Tirescan.Gui
{
    partial class UpdateControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateControl));
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnInstallUpdate = new System.Windows.Forms.Button();
            this.linkShowUpdateChangelog = new System.Windows.Forms.LinkLabel();
            this.btnSearchUpdate = new System.Windows.Forms.Button();
            this.lblUpdateResult = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.btnInstallUpdate);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // btnInstallUpdate
            // 
            resources.ApplyResources(this.btnInstallUpdate, "btnInstallUpdate");
            this.btnInstallUpdate.Name = "btnInstallUpdate";
            this.btnInstallUpdate.UseVisualStyleBackColor = true;
            this.btnInstallUpdate.Click += new System.EventHandler(this.btnInstallUpdate_Click);
            // 
            // linkShowUpdateChangelog
            // 
            resources.ApplyResources(this.linkShowUpdateChangelog, "linkShowUpdateChangelog");
            this.flowLayoutPanel1.SetFlowBreak(this.linkShowUpdateChangelog, true);
            this.linkShowUpdateChangelog.Name = "linkShowUpdateChangelog";
            this.linkShowUpdateChangelog.TabStop = true;
            this.linkShowUpdateChangelog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkShowUpdateChangelog_LinkClicked);
            // 
            // btnSearchUpdate
            // 
            resources.ApplyResources(this.btnSearchUpdate, "btnSearchUpdate");
            this.btnSearchUpdate.Name = "btnSearchUpdate";
            this.btnSearchUpdate.UseVisualStyleBackColor = true;
            this.btnSearchUpdate.Click += new System.EventHandler(this.btnSearchUpdate_Click);
            // 
            // lblUpdateResult
            // 
            resources.ApplyResources(this.lblUpdateResult, "lblUpdateResult");
            this.lblUpdateResult.Name = "lblUpdateResult";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnSearchUpdate, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.lblUpdateResult);
            this.flowLayoutPanel1.Controls.Add(this.linkShowUpdateChangelog);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // UpdateControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel2);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UpdateControl";
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Button btnSearchUpdate;
        private System.Windows.Forms.Label lblUpdateResult;
        private System.Windows.Forms.LinkLabel linkShowUpdateChangelog;
        private System.Windows.Forms.Button btnInstallUpdate;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    }
}
