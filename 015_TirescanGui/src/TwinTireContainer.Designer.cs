namespace Tirescan.Gui
{
	partial class TwinTireContainer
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
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.radioOuterTire = new System.Windows.Forms.RadioButton();
			this.radioInnerTire = new System.Windows.Forms.RadioButton();
			this.panelTireBox = new System.Windows.Forms.Panel();
			this.panelTireBoxOuter = new System.Windows.Forms.Panel();
			this.panelTireBoxInner = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.panelTireBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 36F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.panelTireBox, 1, 0);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 18.62745F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(626, 408);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.Controls.Add(this.radioOuterTire);
			this.flowLayoutPanel1.Controls.Add(this.radioInnerTire);
			this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 144);
			this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(36, 120);
			this.flowLayoutPanel1.TabIndex = 5;
			// 
			// radioOuterTire
			// 
			this.radioOuterTire.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioOuterTire.Checked = true;
			this.radioOuterTire.FlatAppearance.BorderSize = 0;
			this.radioOuterTire.FlatAppearance.CheckedBackColor = System.Drawing.Color.LightGray;
			this.radioOuterTire.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
			this.radioOuterTire.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
			this.radioOuterTire.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioOuterTire.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radioOuterTire.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.radioOuterTire.Image = global::Tirescan.Gui.Properties.Resources.Tire_Twin_Left_27x36;
			this.radioOuterTire.Location = new System.Drawing.Point(0, 0);
			this.radioOuterTire.Margin = new System.Windows.Forms.Padding(0);
			this.radioOuterTire.Name = "radioOuterTire";
			this.radioOuterTire.Size = new System.Drawing.Size(36, 60);
			this.radioOuterTire.TabIndex = 4;
			this.radioOuterTire.TabStop = true;
			this.radioOuterTire.Text = "OUT";
			this.radioOuterTire.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.radioOuterTire.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.radioOuterTire.UseVisualStyleBackColor = true;
			this.radioOuterTire.CheckedChanged += new System.EventHandler(this.radioTire_CheckedChanged);
			// 
			// radioInnerTire
			// 
			this.radioInnerTire.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioInnerTire.FlatAppearance.BorderSize = 0;
			this.radioInnerTire.FlatAppearance.CheckedBackColor = System.Drawing.Color.LightGray;
			this.radioInnerTire.FlatAppearance.MouseDownBackColor = System.Drawing.Color.DarkGray;
			this.radioInnerTire.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
			this.radioInnerTire.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioInnerTire.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.radioInnerTire.Image = global::Tirescan.Gui.Properties.Resources.Tire_Twin_Right_27x36;
			this.radioInnerTire.Location = new System.Drawing.Point(0, 60);
			this.radioInnerTire.Margin = new System.Windows.Forms.Padding(0);
			this.radioInnerTire.Name = "radioInnerTire";
			this.radioInnerTire.Size = new System.Drawing.Size(36, 60);
			this.radioInnerTire.TabIndex = 5;
			this.radioInnerTire.Text = "IN";
			this.radioInnerTire.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.radioInnerTire.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.radioInnerTire.UseVisualStyleBackColor = true;
			this.radioInnerTire.CheckedChanged += new System.EventHandler(this.radioTire_CheckedChanged);
			// 
			// panelTireBox
			// 
			this.panelTireBox.Controls.Add(this.panelTireBoxOuter);
			this.panelTireBox.Controls.Add(this.panelTireBoxInner);
			this.panelTireBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTireBox.Location = new System.Drawing.Point(36, 0);
			this.panelTireBox.Margin = new System.Windows.Forms.Padding(0);
			this.panelTireBox.Name = "panelTireBox";
			this.panelTireBox.Size = new System.Drawing.Size(590, 408);
			this.panelTireBox.TabIndex = 6;
			// 
			// panelTireBoxOuter
			// 
			this.panelTireBoxOuter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTireBoxOuter.Location = new System.Drawing.Point(0, 0);
			this.panelTireBoxOuter.Margin = new System.Windows.Forms.Padding(0);
			this.panelTireBoxOuter.Name = "panelTireBoxOuter";
			this.panelTireBoxOuter.Size = new System.Drawing.Size(590, 408);
			this.panelTireBoxOuter.TabIndex = 7;
			// 
			// panelTireBoxInner
			// 
			this.panelTireBoxInner.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelTireBoxInner.Location = new System.Drawing.Point(0, 0);
			this.panelTireBoxInner.Margin = new System.Windows.Forms.Padding(0);
			this.panelTireBoxInner.Name = "panelTireBoxInner";
			this.panelTireBoxInner.Size = new System.Drawing.Size(590, 408);
			this.panelTireBoxInner.TabIndex = 8;
			// 
			// TwinTireContainer
			// 
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "TwinTireContainer";
			this.Size = new System.Drawing.Size(626, 408);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.panelTireBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.RadioButton radioOuterTire;
		private System.Windows.Forms.RadioButton radioInnerTire;
		private System.Windows.Forms.Panel panelTireBox;
		private System.Windows.Forms.Panel panelTireBoxOuter;
		private System.Windows.Forms.Panel panelTireBoxInner;
	}
}
