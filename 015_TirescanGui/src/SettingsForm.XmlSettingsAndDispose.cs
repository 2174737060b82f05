/*
 * Part of the settings dialog: shows the XML export settings dialog through the GUI controller,
 * passing this form, and on disposal detaches the controller event handlers before releasing
 * designer components and the base form.
 */
using System;
using System.Windows.Forms;
using Tirescan.Forms;

namespace Tirescan.Gui
{
    public partial class SettingsForm : DefaultDialogForm
    {
        #region Events

        private void btnOpenXmlSettings_Click(object sender, EventArgs e)
        {
            try
            {
                // The using block disposes the dialog once ShowDialog returns or throws.
                using (XmlExportSettingsDlg xmlExportSettingsDlg = new XmlExportSettingsDlg())
                {
                    guiController.ShowDialog(xmlExportSettingsDlg, this);
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex, "");
            }
        }

        #endregion Events

        #region Private methods

        protected override void Dispose(bool disposing)
        {
            // Without unsubscribing, the controller would keep referencing this form and call its
            // handlers after disposal.
            if (!IsDesignMode && guiController != null)
            {
                guiController.LicenseChanged -= OnLicenseChanged;
                guiController.VisualInspectionListChanged -= OnVisualInspectionListChanged;
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Private methods
    }
}
