namespace Cyriria.Forms {
    public partial class DefaultDialog : DefaultForm {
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
