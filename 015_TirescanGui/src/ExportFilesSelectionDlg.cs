/*
 * Shows checkboxes for choosing which export outputs are sent remotely, and copies those choices
 * into an ExportInfo. Each Enable property reads and writes one checkbox directly, so a caller can
 * preset the boxes before showing the dialog and read them back afterwards. UpdateExportInfo then
 * applies the current box states.
 */
using System.Windows.Forms;
using Tirescan.Core;

namespace Tirescan.Gui
{
    public partial class ExportFilesSelectionDlg : DefaultDialogButtonForm
    {
        public bool EnableProjectFile
        {
            get => checkProjectFile.Checked;
            set => checkProjectFile.Checked = value;
        }

        public bool EnableRatingImage
        {
            get => checkRatingImage.Checked;
            set => checkRatingImage.Checked = value;
        }

        public bool EnableFalseColorImage
        {
            get => checkFalseColor.Checked;
            set => checkFalseColor.Checked = value;
        }

        public bool EnableXml
        {
            get => checkXml.Checked;
            set => checkXml.Checked = value;
        }

        public bool EnableProtocol
        {
            get => checkPrintout.Checked;
            set => checkPrintout.Checked = value;
        }

        public bool EnableTirePhotoes
        {
            get => checkTirePhotoes.Checked;
            set => checkTirePhotoes.Checked = value;
        }

        public bool EnableVehiclePhotoes
        {
            get => checkVehiclePhotoes.Checked;
            set => checkVehiclePhotoes.Checked = value;
        }

        public ExportFilesSelectionDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing for a null argument. Project, XML, protocol and vehicle-image settings are
        /// single entries.
        /// </summary>
        public void UpdateExportInfo(ExportInfo saveFiles)
        {
            if (saveFiles == null)
            {
                return;
            }

            saveFiles.ProjectFile.ExportRemoteEnabled = EnableProjectFile;
            saveFiles.Xml.ExportRemoteEnabled = EnableXml;
            saveFiles.ProtocolFile.ExportRemoteEnabled = EnableProtocol;
            saveFiles.VehicleImages.ExportRemoteEnabled = EnableVehiclePhotoes;

            // Rating, false-color and tire-photo settings exist once per tire, so one box value is
            // written into every tire entry.
            foreach (var tireExportInfo in saveFiles.TireExports.TireExportInfos.Values)
            {
                tireExportInfo.RatingImageExport.ExportRemoteEnabled = EnableRatingImage;
                tireExportInfo.FalseColorImageExport.ExportRemoteEnabled = EnableFalseColorImage;
                tireExportInfo.TirePhotosExport.ExportRemoteEnabled = EnableTirePhotoes;
            }
        }
    }
}
