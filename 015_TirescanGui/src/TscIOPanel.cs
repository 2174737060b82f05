using DORVEZA.Devices;

namespace Tirescan.Gui
{
    /// <summary>
    /// Service window that lists the inputs of a TSC station and follows their changes.
    /// </summary>
    public class TscIOPanel : Form
    {
        private readonly TscIoViewModel viewModel = new TscIoViewModel();

        public TscIOPanel(TscDevice tscDevice)
        {
            Text = "TSC IO";
            ClientSize = new Size(420, 560);
            var grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };
            Controls.Add(grid);
            viewModel.TscDevice = tscDevice;
            grid.SelectedObject = viewModel;
            viewModel.PropertyChanged += (s, e) => grid.Refresh();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            viewModel.TscDevice = null;
            base.OnFormClosed(e);
        }
    }
}
