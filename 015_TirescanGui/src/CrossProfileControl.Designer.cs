namespace Tirescan.Gui
{
    partial class CrossProfileControl
    {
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
            this.SuspendLayout();
            this.SizeChanged += new System.EventHandler(this.CrossProfileControl_SizeChanged);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
