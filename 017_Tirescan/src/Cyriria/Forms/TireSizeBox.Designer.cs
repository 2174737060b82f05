using System.Globalization;

namespace Tirescan.Forms
{
	partial class TireSizeBox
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
			this.txtTireSize = new System.Windows.Forms.MaskedTextBox();
			this.SuspendLayout();
			// 
			// txtTireSize
			// 
			this.txtTireSize.Culture = new CultureInfo("");
			this.txtTireSize.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtTireSize.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
			this.txtTireSize.Location = new System.Drawing.Point(0, 0);
			this.txtTireSize.Margin = new System.Windows.Forms.Padding(0);
			this.txtTireSize.Mask = "000 \\/ 00 R 00";
			this.txtTireSize.Name = "txtTireSize";
			this.txtTireSize.ResetOnPrompt = false;
			this.txtTireSize.Size = new System.Drawing.Size(109, 20);
			this.txtTireSize.TabIndex = 12;
			this.txtTireSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtTireSize.TextChanged += new System.EventHandler(this.txtTireSize_TextChanged);
			// 
			// TireSizeBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtTireSize);
			this.MaximumSize = new System.Drawing.Size(20000, 20);
			this.MinimumSize = new System.Drawing.Size(73, 20);
			this.Name = "TireSizeBox";
			this.Size = new System.Drawing.Size(109, 20);
			this.Leave += new System.EventHandler(this.TireSizeBox_Leave);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.MaskedTextBox txtTireSize;
	}
}
