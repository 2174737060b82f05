namespace Tirescan.Forms
{
	partial class NumericDlg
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
			this.numValue = new Tirescan.Forms.NumericTextBox();
			this.lblDescription = new System.Windows.Forms.Label();
			this.lblUnit = new System.Windows.Forms.Label();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.panelBottom.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelBottom
			// 
			this.panelBottom.Location = new System.Drawing.Point(0, 64);
			this.panelBottom.Size = new System.Drawing.Size(281, 41);
			// 
			// btnCancel
			// 
			this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
			this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.btnCancel.Location = new System.Drawing.Point(181, 3);
			// 
			// btnOk
			// 
			this.btnOk.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
			this.btnOk.Location = new System.Drawing.Point(85, 3);
			// 
			// numValue
			// 
			this.numValue.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.numValue.BorderColor = System.Drawing.Color.Transparent;
			this.numValue.Location = new System.Drawing.Point(4, 3);
			this.numValue.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.numValue.Maximum = 0D;
			this.numValue.Minimum = 0D;
			this.numValue.Name = "numValue";
			this.numValue.Size = new System.Drawing.Size(70, 25);
			this.numValue.TabIndex = 0;
			this.numValue.Text = "1";
			this.numValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numValue.Value = 1D;
			// 
			// lblDescription
			// 
			this.lblDescription.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblDescription.AutoSize = true;
			this.lblDescription.Location = new System.Drawing.Point(14, 24);
			this.lblDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(38, 19);
			this.lblDescription.TabIndex = 3;
			this.lblDescription.Text = "TEXT";
			// 
			// lblUnit
			// 
			this.lblUnit.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblUnit.AutoSize = true;
			this.lblUnit.Location = new System.Drawing.Point(53, 6);
			this.lblUnit.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblUnit.Name = "lblUnit";
			this.lblUnit.Size = new System.Drawing.Size(40, 19);
			this.lblUnit.TabIndex = 5;
			this.lblUnit.Text = "UNIT";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.Controls.Add(this.lblDescription);
			this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel2);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(10, 15, 10, 15);
			this.flowLayoutPanel1.Size = new System.Drawing.Size(281, 67);
			this.flowLayoutPanel1.TabIndex = 6;
			// 
			// flowLayoutPanel2
			// 
			this.flowLayoutPanel2.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.flowLayoutPanel2.AutoSize = true;
			this.flowLayoutPanel2.Controls.Add(this.numValue);
			this.flowLayoutPanel2.Controls.Add(this.lblUnit);
			this.flowLayoutPanel2.Location = new System.Drawing.Point(59, 18);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			this.flowLayoutPanel2.Size = new System.Drawing.Size(97, 31);
			this.flowLayoutPanel2.TabIndex = 6;
			// 
			// NumericDlg
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(380, 140);
			this.Controls.Add(this.flowLayoutPanel1);
			this.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.MaximizeBox = false;
			this.Name = "NumericDlg";
			this.Text = "Enter a value";
			this.Controls.SetChildIndex(this.flowLayoutPanel1, 0);
			this.Controls.SetChildIndex(this.panelBottom, 0);
			this.panelBottom.ResumeLayout(false);
			this.panelBottom.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private NumericTextBox numValue;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.Label lblUnit;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
	}
}
