using Tirescan.Forms;

namespace Tirescan.Gui
{
    /// <summary>
    /// Asks for the quality of an STL export: grid points per mm (1 = one point per mm).
    /// </summary>
    public class ExportStlDlg : NumericDlg
    {
        public ExportStlDlg()
        {
            Text = "STL";
            Minimum = 0.1;
            Maximum = 10;
            DecimalPlaces = 1;
            Value = 1;
        }

        public float Quality => (float)Value;
    }
}
