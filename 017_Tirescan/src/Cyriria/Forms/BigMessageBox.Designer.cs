namespace Tirescan.Forms
{
    partial class BigMessageBox
    {
        private System.ComponentModel.IContainer? components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BigMessageBox));
            this.lblMessage = new Label();
            this.flowLayoutPanel = new FlowLayoutPanel();
            this.btnCancel = new Button();
            this.btnAbort = new Button();
            this.btnOk = new Button();
            this.btnIgnore = new Button();
            this.btnRetry = new Button();
            this.btnNo = new Button();
            this.btnYes = new Button();
            this.panel2 = new Panel();
            this.iconBox = new PictureBox();
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.flowLayoutPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.iconBox).BeginInit();
            this.tableLayoutPanelMain.SuspendLayout();
            this.SuspendLayout();
            //
            // lblMessage
            //
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            //
            // flowLayoutPanel
            //
            resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
            this.flowLayoutPanel.BackColor = SystemColors.Control;
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanel, 2);
            this.flowLayoutPanel.Controls.Add(this.btnCancel);
            this.flowLayoutPanel.Controls.Add(this.btnAbort);
            this.flowLayoutPanel.Controls.Add(this.btnOk);
            this.flowLayoutPanel.Controls.Add(this.btnIgnore);
            this.flowLayoutPanel.Controls.Add(this.btnRetry);
            this.flowLayoutPanel.Controls.Add(this.btnNo);
            this.flowLayoutPanel.Controls.Add(this.btnYes);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            //
            // btnCancel
            //
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            //
            // btnAbort
            //
            resources.ApplyResources(this.btnAbort, "btnAbort");
            this.btnAbort.DialogResult = DialogResult.Abort;
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.UseVisualStyleBackColor = true;
            //
            // btnOk
            //
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            //
            // btnIgnore
            //
            resources.ApplyResources(this.btnIgnore, "btnIgnore");
            this.btnIgnore.DialogResult = DialogResult.Ignore;
            this.btnIgnore.Name = "btnIgnore";
            this.btnIgnore.UseVisualStyleBackColor = true;
            //
            // btnRetry
            //
            resources.ApplyResources(this.btnRetry, "btnRetry");
            this.btnRetry.DialogResult = DialogResult.Retry;
            this.btnRetry.Name = "btnRetry";
            this.btnRetry.UseVisualStyleBackColor = true;
            //
            // btnNo
            //
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.DialogResult = DialogResult.No;
            this.btnNo.Name = "btnNo";
            this.btnNo.UseVisualStyleBackColor = true;
            //
            // btnYes
            //
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.DialogResult = DialogResult.Yes;
            this.btnYes.Name = "btnYes";
            this.btnYes.UseVisualStyleBackColor = true;
            //
            // panel2
            //
            resources.ApplyResources(this.panel2, "panel2");
            this.tableLayoutPanelMain.SetColumnSpan(this.panel2, 2);
            this.panel2.Controls.Add(this.lblMessage);
            this.panel2.Controls.Add(this.iconBox);
            this.panel2.Name = "panel2";
            //
            // iconBox
            //
            resources.ApplyResources(this.iconBox, "iconBox");
            this.iconBox.Name = "iconBox";
            this.iconBox.TabStop = false;
            //
            // tableLayoutPanelMain
            //
            resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel, 0, 1);
            this.tableLayoutPanelMain.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            //
            // BigMessageBox
            //
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BigMessageBox";
            this.flowLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.iconBox).EndInit();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label lblMessage;
        private Button btnCancel;
        private Button btnOk;
        private FlowLayoutPanel flowLayoutPanel;
        private Button btnRetry;
        private Button btnNo;
        private Button btnYes;
        private Button btnIgnore;
        private Button btnAbort;
        private Panel panel2;
        private TableLayoutPanel tableLayoutPanelMain;
        private PictureBox iconBox;
    }
}
