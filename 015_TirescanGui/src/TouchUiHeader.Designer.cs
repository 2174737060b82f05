namespace Tirescan.Gui
{
    partial class TouchUiHeader
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.panelHeader = new System.Windows.Forms.Panel();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblProductName = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBoxLANNELIO = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.panelCustomerLogo = new System.Windows.Forms.Panel();
            this.pbCustomerLogo = new System.Windows.Forms.PictureBox();
            this.panelHeader.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLANNELIO)).BeginInit();
            this.panelCustomerLogo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbCustomerLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = System.Drawing.Color.White;
            this.panelHeader.Controls.Add(this.lblVersion);
            this.panelHeader.Controls.Add(this.lblProductName);
            this.panelHeader.Controls.Add(this.flowLayoutPanel1);
            this.panelHeader.Controls.Add(this.panelCustomerLogo);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(1091, 80);
            this.panelHeader.TabIndex = 9;
            // 
            // lblVersion
            // 
            this.lblVersion.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblVersion.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblVersion.Location = new System.Drawing.Point(271, 64);
            this.lblVersion.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(624, 16);
            this.lblVersion.TabIndex = 14;
            this.lblVersion.Text = "X.X.X";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblProductName
            // 
            this.lblProductName.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblProductName.Font = new System.Drawing.Font("Arial", 42F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblProductName.ForeColor = System.Drawing.Color.FromArgb(31, 56, 85);
            this.lblProductName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblProductName.Location = new System.Drawing.Point(271, 0);
            this.lblProductName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblProductName.Name = "lblProductName";
            this.lblProductName.Size = new System.Drawing.Size(624, 63);
            this.lblProductName.TabIndex = 5;
            this.lblProductName.Text = "NAMEgG";
            this.lblProductName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.pictureBoxLANNELIO);
            this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel2);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(271, 80);
            this.flowLayoutPanel1.TabIndex = 13;
            // 
            // pictureBoxLANNELIO
            // 
            this.pictureBoxLANNELIO.Image = Tirescan.Gui.Properties.Resources.Logo_Signatur;
            this.pictureBoxLANNELIO.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBoxLANNELIO.Location = new System.Drawing.Point(14, 2);
            this.pictureBoxLANNELIO.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBoxLANNELIO.Name = "pictureBoxLANNELIO";
            this.pictureBoxLANNELIO.Size = new System.Drawing.Size(250, 75);
            this.pictureBoxLANNELIO.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxLANNELIO.TabIndex = 6;
            this.pictureBoxLANNELIO.TabStop = false;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Location = new System.Drawing.Point(16, 82);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(233, 115);
            this.flowLayoutPanel2.TabIndex = 7;
            // 
            // panelCustomerLogo
            // 
            this.panelCustomerLogo.Controls.Add(this.pbCustomerLogo);
            this.panelCustomerLogo.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelCustomerLogo.Location = new System.Drawing.Point(895, 0);
            this.panelCustomerLogo.Margin = new System.Windows.Forms.Padding(2);
            this.panelCustomerLogo.Name = "panelCustomerLogo";
            this.panelCustomerLogo.Padding = new System.Windows.Forms.Padding(0, 3, 12, 3);
            this.panelCustomerLogo.Size = new System.Drawing.Size(196, 80);
            this.panelCustomerLogo.TabIndex = 12;
            // 
            // pbCustomerLogo
            // 
            this.pbCustomerLogo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbCustomerLogo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbCustomerLogo.Image = Tirescan.Gui.Properties.Resources.CustomerLogo;
            this.pbCustomerLogo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbCustomerLogo.Location = new System.Drawing.Point(0, 3);
            this.pbCustomerLogo.Margin = new System.Windows.Forms.Padding(2);
            this.pbCustomerLogo.Name = "pbCustomerLogo";
            this.pbCustomerLogo.Size = new System.Drawing.Size(184, 74);
            this.pbCustomerLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbCustomerLogo.TabIndex = 9;
            this.pbCustomerLogo.TabStop = false;
            this.pbCustomerLogo.Click += new System.EventHandler(this.pbCustomerLogo_Click);
            // 
            // TouchUiHeader
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.Controls.Add(this.panelHeader);
            this.ForeColor = System.Drawing.Color.Gray;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MinimumSize = new System.Drawing.Size(817, 0);
            this.Name = "TouchUiHeader";
            this.Size = new System.Drawing.Size(1091, 84);
            this.Load += new System.EventHandler(this.OnLoad);
            this.panelHeader.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLANNELIO)).EndInit();
            this.panelCustomerLogo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbCustomerLogo)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.PictureBox pictureBoxLANNELIO;
        private System.Windows.Forms.Label lblProductName;
        private System.Windows.Forms.PictureBox pbCustomerLogo;
        private System.Windows.Forms.Panel panelCustomerLogo;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
    }
}
