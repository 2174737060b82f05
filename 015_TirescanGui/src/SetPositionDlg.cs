using Tirescan.Forms;

namespace Tirescan.Gui
{
    /// <summary>
    /// Asks for a new axis position of a device (home, end, maximum home offset) in mm.
    /// </summary>
    public class SetPositionDlg : NumericDlg
    {
        public SetPositionDlg()
        {
            Unit = "mm";
            DecimalPlaces = 1;
        }

        public string InfoText
        {
            get => Description;
            set => Description = value;
        }
    }
}
