using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    public partial class TirePositionSelectionDlg : DefaultDialogButtonForm
    {
        private System.ComponentModel.IContainer components = null;

        private TirePositionSelection tireLocationSelectionControl;

        public LANNELIO.TirePosition TirePosition
        {
            get { return this.tireLocationSelectionControl.TirePosition; }
            set { this.tireLocationSelectionControl.TirePosition = value; }
        }

        public event System.EventHandler? TireLocationSelectionChanged;

        public TirePositionSelectionDlg()
        {
            InitializeComponent();
        }

        private void tireLocationSelectionControl_TirePositionChanged(object sender, System.EventArgs e)
        {
            TireLocationSelectionChanged?.Invoke(this, System.EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) 
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TirePositionSelectionDlg));
            this.tireLocationSelectionControl = new TirePositionSelection();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            // 
            // btnCancel
            // 
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // btnOk
            // 
            this.btnOk.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.btnOk, "btnOk");
            // 
            // tireLocationSelectionControl
            // 
            resources.ApplyResources(this.tireLocationSelectionControl, "tireLocationSelectionControl");
            this.tireLocationSelectionControl.Name = "tireLocationSelectionControl";
            this.tireLocationSelectionControl.TirePositionChanged += this.tireLocationSelectionControl_TirePositionChanged;
            // 
            // TirePositionSelectionDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tireLocationSelectionControl);
            this.MaximizeBox = false;
            this.Name = "TirePositionSelectionDlg";
            this.Controls.SetChildIndex(this.tireLocationSelectionControl, 0);
            this.Controls.SetChildIndex(this.panelBottom, 0);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
