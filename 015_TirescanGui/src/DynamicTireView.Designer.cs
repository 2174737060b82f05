namespace Tirescan.Gui
{
    partial class DynamicTireView
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DynamicTireView));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnAddTire = new System.Windows.Forms.Button();
            this.tableTires = new System.Windows.Forms.FlowLayoutPanel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.btnAddTire);
            this.panel1.Name = "panel1";
            // 
            // btnAddTire
            // 
            resources.ApplyResources(this.btnAddTire, "btnAddTire");
            this.btnAddTire.Image = global::Tirescan.Gui.Properties.Resources.Add_16x16_dark;
            this.btnAddTire.Name = "btnAddTire";
            this.btnAddTire.UseVisualStyleBackColor = true;
            this.btnAddTire.Click += new System.EventHandler(this.btnAddTire_Click);
            // 
            // tableTires
            // 
            resources.ApplyResources(this.tableTires, "tableTires");
            this.tableTires.Name = "tableTires";
            this.tableTires.SizeChanged += new System.EventHandler(this.tableTires_SizeChanged);
            // 
            // DynamicTireView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tableTires);
            this.Name = "DynamicTireView";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnAddTire;
        private System.Windows.Forms.FlowLayoutPanel tableTires;
    }
}
