namespace Tirescan.Gui
{
    partial class TirePictureGallery
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TirePictureGallery));
            this.toolStripTemp = new System.Windows.Forms.ToolStrip();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtnUndo = new System.Windows.Forms.ToolStripButton();
            this.tbtnRedo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtnCropTire = new System.Windows.Forms.ToolStripButton();
            this.tbtnBlurBackground = new System.Windows.Forms.ToolStripButton();
            this.tbtnAddTireMark = new System.Windows.Forms.ToolStripButton();
            this.badgeToolUsed = new Tirescan.Forms.Badge(this.components);
            this.toolStripTemp.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripTemp
            // 
            this.toolStripTemp.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripTemp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.tbtnUndo,
            this.tbtnRedo,
            this.toolStripSeparator2,
            this.tbtnCropTire,
            this.tbtnBlurBackground,
            this.tbtnAddTireMark});
            resources.ApplyResources(this.toolStripTemp, "toolStripTemp");
            this.toolStripTemp.Name = "toolStripTemp";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tbtnUndo
            // 
            this.tbtnUndo.Image = Tirescan.Forms.Properties.Resources.Undo_24x24_dark;
            resources.ApplyResources(this.tbtnUndo, "tbtnUndo");
            this.tbtnUndo.Name = "tbtnUndo";
            this.tbtnUndo.Click += new System.EventHandler(this.tbtnUndo_Click);
            // 
            // tbtnRedo
            // 
            this.tbtnRedo.Image = Tirescan.Forms.Properties.Resources.Redo_24x24_dark;
            resources.ApplyResources(this.tbtnRedo, "tbtnRedo");
            this.tbtnRedo.Name = "tbtnRedo";
            this.tbtnRedo.Click += new System.EventHandler(this.tbtnRedo_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // tbtnCropTire
            // 
            this.tbtnCropTire.Image = Tirescan.Forms.Properties.Resources.CropTire_24x24;
            resources.ApplyResources(this.tbtnCropTire, "tbtnCropTire");
            this.tbtnCropTire.Name = "tbtnCropTire";
            this.tbtnCropTire.Click += new System.EventHandler(this.tbtnCropTire_Click);
            // 
            // tbtnBlurBackground
            // 
            this.tbtnBlurBackground.Image = Tirescan.Forms.Properties.Resources.BlurTire_24x24;
            resources.ApplyResources(this.tbtnBlurBackground, "tbtnBlurBackground");
            this.tbtnBlurBackground.Name = "tbtnBlurBackground";
            this.tbtnBlurBackground.Click += new System.EventHandler(this.btnBlurBackground_Click);
            // 
            // tbtnAddTireMark
            // 
            this.tbtnAddTireMark.Image = Tirescan.Gui.Properties.Resources.Location_16x16;
            resources.ApplyResources(this.tbtnAddTireMark, "tbtnAddTireMark");
            this.tbtnAddTireMark.Name = "tbtnAddTireMark";
            this.tbtnAddTireMark.Click += new System.EventHandler(this.tbtnAddTireMark_Click);
            // 
            // TirePictureGallery
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripTemp);
            this.Name = "TirePictureGallery";
            this.Controls.SetChildIndex(this.toolStripTemp, 0);
            this.toolStripTemp.ResumeLayout(false);
            this.toolStripTemp.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStripTemp;
        private System.Windows.Forms.ToolStripButton tbtnCropTire;
        private System.Windows.Forms.ToolStripButton tbtnBlurBackground;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tbtnUndo;
        private System.Windows.Forms.ToolStripButton tbtnRedo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tbtnAddTireMark;
        private Tirescan.Forms.Badge badgeToolUsed;
    }
}
