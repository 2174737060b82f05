using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Tirescan.Ocr;
using Tirescan.Core;
using Tirescan.Gui.Properties;
using Tirescan.Data;

namespace Tirescan.Gui
{
    public partial class SettingsForm : DefaultDialogForm
    {
        /// <summary>
        /// True when settings have been persisted by the user.
        /// </summary>
        public bool IsSaved { get; private set; } = false;

        /// <summary>
        /// True when custom vehicle field list has been changed.
        /// </summary>
        public bool CustomVehicleFieldListChanged { get; private set; } = false;

        /// <summary>
        /// True when custom tire field list has been changed.
        /// </summary>
        public bool CustomTireFieldListChanged { get; private set; } = false;

        private BindingList<CustomPropertyTableViewModel> vehicleCustomFields = new BindingList<CustomPropertyTableViewModel>();
        private BindingList<CustomPropertyTableViewModel> tireCustomFields = new BindingList<CustomPropertyTableViewModel>();

        private int oldDisplayLanguageSelectedIndex = -1;
        private int oldOutputLanguageSelectedIndex = -1;

        private string exportPathPrefix = "";


        public SettingsForm(ESettingsTabs selectTab = ESettingsTabs.TabGeneral) : base()
        {
            InitializeComponent();

            // Add print settings tab
            protocolSettingsControl = new ProtocolSettingsControl();
            protocolSettingsControl.SuspendLayout();
            protocolSettingsControl.Dock = DockStyle.Fill;

            // Move the link "Goto custom fields" to panelAddCustomInputsToList
            this.linkGotoCustomInfoFields.Margin = new Padding(20, 0, 0, 0);
            protocolSettingsControl.panelAddCustomInputsToList.Controls.Add(this.linkGotoCustomInfoFields);

            // Layout stays suspended while the link is moved into the control, so the control is
            // laid out once; false defers the layout pass until the control is docked in the tab.
            protocolSettingsControl.ResumeLayout(false);

            // Put the print settings control into the print tab
            tabPrint.Controls.Add(protocolSettingsControl);
            // Index 0 puts the control first in the z-order, so the Fill dock is laid out last and
            // takes only the space the other docked controls of the tab leave.
            tabPrint.Controls.SetChildIndex(protocolSettingsControl, 0);

            this.lblInfoImageMandatoryFields.Image = Core.Properties.Resources.SignInfo_16x16;

            // From here on only execute in runtime, not design
            if (IsDesignMode)
                return;

            // Design mode returns above, so controllers and configuration are only read at
            // runtime.
            controller = Core.Controller.Instance;
            guiController = GuiController.Instance;

            // Set max. values from configuration
            this.numStepWidthMedianAxial.Maximum = Convert.ToDecimal(MeasurementSettings.Default.StepWidthMedianAxialMaxMM);
            this.numStepWidthMedianRadial.Maximum = Convert.ToDecimal(MeasurementSettings.Default.StepWidthMedianRadialMaxMM);

            // The step width maxima are set before the tab opens, so the numeric fields already
            // carry their configured limits when shown.
            OpenTab(selectTab);

            // Add source 
            cboAutocompleteSource.SelectedIndexChanged -= cboAutocompleteSource_SelectedIndexChanged;
            // The handler is detached while DataSource is assigned, because binding a list selects
            // its first item and would raise SelectedIndexChanged during construction; it is
            // attached again after.
            cboAutocompleteSource.DataSource = new string[] { Strings.Own, "TyrePro (PRM Software AG)", "Radius (GDI)"
                ,"Pneuhage" };
            cboAutocompleteSource.SelectedIndexChanged += cboAutocompleteSource_SelectedIndexChanged;

        }
    }
}
