namespace Tirescan.Gui
{
    partial class TreadDepthView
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.mapBox = new Tirescan.Forms.CustomImageBox();
            this.SuspendLayout();
            // 
            // mapBox
            // 
            this.mapBox.BackColor = System.Drawing.Color.Black;
            this.mapBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mapBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.mapBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mapBox.ForeColor = System.Drawing.Color.White;
            this.mapBox.GridDisplayMode = Cyotek.Windows.Forms.ImageBoxGridDisplayMode.None;
            this.mapBox.Location = new System.Drawing.Point(0, 0);
            this.mapBox.Margin = new System.Windows.Forms.Padding(2);
            this.mapBox.Name = "mapBox";
            this.mapBox.Size = new System.Drawing.Size(751, 373);
            this.mapBox.TabIndex = 2;
            this.mapBox.Text = "Loading";
            this.mapBox.TextDisplayMode = Cyotek.Windows.Forms.ImageBoxGridDisplayMode.None;
            // 
            // TreadDepthView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mapBox);
            this.Name = "TreadDepthView";
            this.Size = new System.Drawing.Size(751, 373);
            this.ResumeLayout(false);
        }

        #endregion

        protected Tirescan.Forms.CustomImageBox mapBox;
    }
}
