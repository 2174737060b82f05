namespace Tirescan.Gui
{
    partial class ParameterDlg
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterDlg));
            this.ratingParameterCtl = new RatingParameterCtl();
            this.bindSrcParameter = new System.Windows.Forms.BindingSource(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.bindSrcParameter)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ratingParameterCtl
            // 
            resources.ApplyResources(this.ratingParameterCtl, "ratingParameterCtl");
            this.ratingParameterCtl.ChangesAvailable = false;
            this.ratingParameterCtl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(80)))), ((int)(((byte)(80)))));
            this.ratingParameterCtl.Name = "ratingParameterCtl";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.ratingParameterCtl);
            this.panel1.Name = "panel1";
            // 
            // ParameterDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.Name = "ParameterDlg";
            this.Controls.SetChildIndex(this.panel1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.bindSrcParameter)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private RatingParameterCtl ratingParameterCtl;
        private System.Windows.Forms.BindingSource bindSrcParameter;
        private System.Windows.Forms.Panel panel1;
    }
}
