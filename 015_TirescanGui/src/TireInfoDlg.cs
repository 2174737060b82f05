using Tirescan.Data;

namespace Tirescan.Gui
{
    /// <summary>
    /// Shows and edits the input fields of one tire (size, DOT, manufacturer, ...).
    /// </summary>
    public class TireInfoDlg : DefaultDialogForm
    {
        public TireInfoDlg(TireMap tire)
        {
            Text = Tirescan.Data.Translator.TranslateTirePos(tire);
            ClientSize = new Size(700, 520);
            Controls.Add(new TireInfoControl { Dock = DockStyle.Fill, Tire = tire });
        }
    }
}
