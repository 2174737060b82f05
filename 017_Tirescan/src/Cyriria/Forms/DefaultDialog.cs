namespace Tirescan.Forms {
    public partial class DefaultDialog : DefaultForm, ITsDefaultDialog {
        /// <summary>
        /// Whether the station's start button may press this dialog's accept button.
        /// </summary>
        public virtual bool CanHandledByStartButton => false;

        /// <summary>
        /// Dialog chrome: no minimize box, no icon and no taskbar button.
        /// </summary>
        public DefaultDialog() {
            this.MinimizeBox = false;
            this.Name = nameof(DefaultDialog);
            this.Text = nameof(DefaultDialog);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
        }
    }
}
