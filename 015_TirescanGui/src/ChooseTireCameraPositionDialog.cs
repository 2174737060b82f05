using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Asks which of the two tire cameras of a TSC station is meant.
    /// </summary>
    public class ChooseTireCameraPositionDialog : DefaultDialogButtonForm
    {
        public enum ETireCameraPosition { left, right }

        private readonly RadioButton radioLeft = new RadioButton { Dock = DockStyle.Top, Text = "L", Checked = true };
        private readonly RadioButton radioRight = new RadioButton { Dock = DockStyle.Top, Text = "R" };

        public ChooseTireCameraPositionDialog()
        {
            Text = Strings.TireCamera;
            ClientSize = new Size(300, 130);
            var panel = new Panel { Dock = DockStyle.Fill, Padding = new Padding(10) };
            panel.Controls.Add(radioRight);
            panel.Controls.Add(radioLeft);
            Controls.Add(panel);
            panel.BringToFront();
        }

        public ETireCameraPosition ChoosenPosition => radioRight.Checked ? ETireCameraPosition.right : ETireCameraPosition.left;
    }
}
