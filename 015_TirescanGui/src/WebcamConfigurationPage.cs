/*
 * Dialog for choosing a webcam and its resolution; both properties read and write straight through
 * to the embedded configuration control, so values set before showing become the initial
 * selection.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Tirescan.Gui
{
    public partial class WebcamConfigurationPage : DefaultDialogForm
    {
        /// <summary>
        /// Excluded from data binding, so the value is only set and read in code.
        /// </summary>
        [Bindable(BindableSupport.No)]
        public string SelectedCameraName
        {
            get { return this.webcamConfigurationControl1.WebCamName; }
            set { this.webcamConfigurationControl1.WebCamName = value; }
        }

        [Bindable(BindableSupport.No)]
        public Size Resolution
        {
            get { return this.webcamConfigurationControl1.Resolution; }
            set { this.webcamConfigurationControl1.Resolution = value; }
        }

        public WebcamConfigurationPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting DialogResult closes a modal dialog with OK, while the abort button is the form's
        /// CancelButton and returns Cancel.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }
}
