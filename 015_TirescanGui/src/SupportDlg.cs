using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Support information (contact, program version) and the software update search.
    /// </summary>
    public class SupportDlg : DefaultDialogForm
    {
        private readonly UpdateControl updateControl = new UpdateControl { Dock = DockStyle.Fill };
        private readonly bool searchForUpdates;

        public SupportDlg(bool searchForUpdates)
        {
            this.searchForUpdates = searchForUpdates;
            Text = Strings.ContactSupport;
            ClientSize = new Size(520, 360);
            var info = new Label
            {
                Dock = DockStyle.Top,
                Height = 90,
                Padding = new Padding(10),
                Text = $"{Application.ProductName} {GuiController.TireScanVersion}\n{Strings.Email}: {Strings.SupportEmail}\n{Strings.Phone}: {Strings.SupportTel}",
            };
            Controls.Add(updateControl);
            Controls.Add(info);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (searchForUpdates)
                updateControl.SearchUpdate();
        }
    }
}
