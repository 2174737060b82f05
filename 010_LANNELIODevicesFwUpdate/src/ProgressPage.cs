/*
 * User control that shows a status text and a progress bar. When given a ProgressInfo, it
 * subscribes to ProgressChanged and posts each report to the UI thread with BeginInvoke. It
 * unsubscribes again on Dispose.
 */
using LANNELIO;
using System;
using System.Windows.Forms;

namespace LANNELIO.Devices.FwUpdate
{
    public partial class ProgressPage : UserControl
    {
        private ProgressInfo? progressInfo;

        public ProgressPage()
        {
            InitializeComponent();

            lblProgressStatus.Text = Properties.Strings.Preparing;
        }

        public ProgressPage(ProgressInfo progressInfo) : this()
        {
            if (progressInfo != null)
            {
                this.progressInfo = progressInfo;
                progressInfo.ProgressChanged += OnProgressChanged;
            }
        }

        /// <summary>
        /// A progress of -1 or below switches to a marquee bar for unknown duration; 0 or more
        /// gives a continuous bar, so 40 shows 40. ProgressBar throws if the value lies outside its
        /// Minimum to Maximum range.
        /// </summary>
        public void SetProgress(string text, int progress = -1)
        {
            lblProgressStatus.Text = text;

            if (progress > -1)
            {
                progressUpdate.Style = ProgressBarStyle.Continuous;
                progressUpdate.Value = progress;
            }
            else
            {
                progressUpdate.Style = ProgressBarStyle.Marquee;
            }
        }

        public IAsyncResult BeginSetProgress(string text, int progress)
        {
            // BeginInvoke queues the update on the control's thread and returns at once; it needs
            // the control's window handle to exist.
            return this.BeginInvoke(new MethodInvoker(() => { SetProgress(text, progress); }));
        }

        private void OnProgressChanged(object? sender, ProgressEventArgs e)
        {
            BeginSetProgress(e.Info.ProgressText, e.Info.ProgressValue);
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing stops the ProgressInfo from calling into a disposed control.
            if (progressInfo != null)
            {
                progressInfo.ProgressChanged -= OnProgressChanged;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
