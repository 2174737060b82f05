/*
 * Base form that sets default colours, reads the design-mode state once, adjusts placement on load
 * and show, and gives subclasses an UpdateGui hook that moves itself onto the UI thread.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Tirescan.Forms {
    public partial class DefaultForm : Form {
        protected bool IsDesignMode { get; }

        public DefaultForm() {
            this.IsDesignMode = ControlExtensions.IsDesignMode(this, true);
            this.BackColor = Color.White;
            this.ForeColor = Color.FromArgb(64, 64, 64);
        }

        protected override void OnLoad(System.EventArgs e) {
            if (this.Parent != null && this.StartPosition == FormStartPosition.WindowsDefaultLocation)
                this.StartPosition = FormStartPosition.CenterParent;
            base.OnLoad(e);
        }

        protected override void OnShown(System.EventArgs e) {
            // A dialog centred on a smaller owner is kept on the screen, as Windows does (Mono's centring doesn't).
            var screen = Screen.FromControl(this).WorkingArea;
            // Only an owned form that overflows the working area is clamped. For example, with an
            // area of 1920x1040, an 800x600 form at (1500, 700) moves to (1120, 440).
            if (this.Owner != null && !screen.Contains(this.Bounds))
                this.Location = new Point(Math.Max(screen.Left, Math.Min(this.Left, screen.Right - this.Width)), Math.Max(screen.Top, Math.Min(this.Top, screen.Bottom - this.Height)));
            base.OnShown(e);
        }

        protected virtual void UpdateGui() {
            if (this.IsDesignMode)
                return;
            // Off the UI thread it calls itself through a synchronous Invoke and returns, so only
            // the UI-thread call gets past this check.
            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(UpdateGui));
                return;
            }
        }

        protected virtual void BeginUpdateGui() {
            if (this.InvokeRequired)
                this.BeginInvoke(new MethodInvoker(UpdateGui));
            else
                this.UpdateGui();
        }
    }
}
