/*
 * Dialog that hosts a TireSectorsEditView filling the form, for editing the sector measurements of
 * one tire. OK applies any unplausible results before closing. Closing any other way asks the user
 * to verify unplausible values first. Every close then accepts a pending edit and, if anything
 * changed, re-rates the tire and its vehicle.
 */
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Gui.Properties;
using System;
using System.Windows.Forms;
using Tirescan.Forms;
using LANNELIO;
using System.Drawing;
using System.ComponentModel;
#nullable enable
namespace Tirescan.Gui
{
    public partial class TireSectorsEditDlg : DefaultDialogButtonForm
    {
        TireSectorsEditView tireSectorsEditView = new TireSectorsEditView();
        public BaseTireMap? Tire
        {
            get => tireSectorsEditView.Tire;
            protected set => tireSectorsEditView.Tire = value;
        }

        /// <summary>
        /// In the designer the constructor returns before the view is added. At run time the view
        /// is docked to fill the form and placed at the front of the z-order.
        /// </summary>
        protected TireSectorsEditDlg()
        {
            InitializeComponent();
            btnCancel.Visible = false;
            btnOk.Text = Strings.Confirm;
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;
            //dock the tire sector edit view to fill the dialog
            AutoScaleMode = AutoScaleMode.None;
            tireSectorsEditView.ForeColor = Color.FromArgb(40, 40, 40);
            tireSectorsEditView.Name = "tireSectorsEditView";
            tireSectorsEditView.TabIndex = 0;
            tireSectorsEditView.Dock = DockStyle.Fill;
            Controls.Add(tireSectorsEditView);
            Controls.SetChildIndex(tireSectorsEditView, 0);
        }

        public TireSectorsEditDlg(BaseTireMap tire)
            : this()
        {
            Tire = tire;
            // Tire must be set first, because the measure point is derived from the view's Tire.
            tireSectorsEditView.SectorMpoint = Controller.GetSectorsMeasurePoint(Tire);
        }

        protected override void OnOkPressed()
        {
            try
            {
                // Logs only when ApplyAllUnplausibleResults returns true. If it throws,
                // DialogResult is not set and the dialog stays open.
                if (tireSectorsEditView.ApplyAllUnplausibleResults())
                    Logger.Log("User applied all unplausible tread depths.", ELogType.APP);
                DialogResult = DialogResult.OK;
            }
            catch (Exception err)
            {
                FormMessageHandler.HandleError(err);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            try
            {
                // After OK the unplausible results have already been applied, so the question is
                // skipped.
                if (DialogResult != DialogResult.OK)
                {
                    //check if there are unplausible things and ask for confirmation
                    bool hasUnplausibleValues = tireSectorsEditView.SectorMpoint?.HasAnyUnplausibleResult() ?? false;
                    if (hasUnplausibleValues)
                    {
                        var res = FormMessageHandler.ShowMessageBox(Strings.CheckUnplausibleDepths,
                            Strings.UnplausibleMeasureValues, MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                            ButtonTexts.FromYesNo(Strings.Verfify, Strings.Ignore));
                        // Any answer other than No ("Ignore") cancels closing so the user can
                        // verify the values.
                        if (res != DialogResult.No)
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
                //Apply the current edit
                if (!e.Cancel && tireSectorsEditView.IsEditActive)
                    tireSectorsEditView.AcceptEdit();
                //Rate if sth changed
                if (tireSectorsEditView.HasChanges && Tire != null)
                {
                    Controller.Instance.RateTire(Tire, true);
                    Controller.Instance.RateVehicle(Tire.VehicleProject);
                }
            }
            catch(Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        public void StartEditSector(TreadSector sector)
        {
            tireSectorsEditView.StartEdit(sector);
        }
    }
}
