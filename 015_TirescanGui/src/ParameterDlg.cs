/*
 * Dialog with the standard buttons around a rating parameter control; Parameter reads and writes
 * that control's RatingParams directly, keeping no field of its own.
 */
using System.Windows.Forms;
using Tirescan.Data;
using Tirescan.Extension;

namespace Tirescan.Gui
{
    public partial class ParameterDlg : DefaultDialogButtonForm
    {
        public TireRatingParams Parameter
        {
            get{ return ratingParameterCtl.RatingParams; }
            set { this.ratingParameterCtl.RatingParams = value;  }
        }

        public ParameterDlg()
        {
            InitializeComponent();
        }
    }
}
