using System.Windows.Forms;
using Tirescan.Forms;
using Tirescan.Gui;

namespace DrariZo
{
    public class DialogVisualInspection : DefaultButtonDialog
    {
        #region Fields
        private System.ComponentModel.IContainer components;
        private VisualInspectionsSettingsCtl visualInspectionsSettingsCtl;
        #endregion

        public DialogVisualInspection()
        {
            InitializeComponent();
            this.visualInspectionsSettingsCtl.VisualInspections = Controller._Instance.VisualInspections;
        }

        #region Button Handling
        protected override void OnOkPressed()
        {
            Controller._Instance.VisualInspections = (VisualInspectionDefinition[])(object)this.visualInspectionsSettingsCtl.VisualInspections;
            base.OnOkPressed();
        }

        protected override void OnCancelPressed()
        {
            this.Close();
        }
        #endregion


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogVisualInspection));
            this.visualInspectionsSettingsCtl = new Tirescan.Gui.VisualInspectionsSettingsCtl();
            this.SuspendLayout();
            // 
            // visualInspectionsSettingsCtl
            // 
            resources.ApplyResources(this.visualInspectionsSettingsCtl, "visualInspectionsSettingsCtl");
            this.visualInspectionsSettingsCtl.Name = "visualInspectionsSettingsCtl";
            // 
            // DialogVisualInspection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.visualInspectionsSettingsCtl);
            this.Name = "DialogVisualInspection";
            this.Controls.SetChildIndex(this.visualInspectionsSettingsCtl, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
