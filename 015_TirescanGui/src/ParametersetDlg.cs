/*
 * Shows the stored parametersets in a list and lets the user edit the selected one's rating
 * parameters and seasons, add a new one, remove one or reset all to defaults through
 * Controller.Instance. Selecting a list item runs InitParametersetCtls, which loads that set into
 * the editors and clears ChangesAvailable. Any edit sets ChangesAvailable, which locks the list
 * and toolbar and unlocks OK and Cancel, so the user must accept or discard before picking another
 * set. A newly added set is held in parametersetToAdd and shown in the list only until it is
 * accepted or discarded.
 */
using LANNELIO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    public partial class ParametersetDlg : DefaultDialogForm
    {
        /// <summary>
        /// New set that is listed but not yet stored in the controller; UpdateParametersetList
        /// appends it to the controller's sets, and accepting or discarding clears it.
        /// </summary>
        private Parameterset? parametersetToAdd = null;

        private bool _changesAvailable;
        private bool ChangesAvailable 
        { 
            get => _changesAvailable; 
            set 
            {
                // Refreshes the control locks only when the value flips; the event handlers still
                // call UpdateChangesAvailableCtls themselves.
                if (value != ChangesAvailable)
                {
                    _changesAvailable = value;
                    UpdateChangesAvailableCtls();
                }
            }
        }

        #region INIT

        public ParametersetDlg()
        {
            InitializeComponent();

            // Builds the start-season choices as Key/Value pairs of enum value and translated
            // text. Distinct drops enum members that share a value, so ToDictionary gets no
            // duplicate key, and the list is sorted by enum value.
            this.comboStartSeason.DataSource = new BindingSource(
                Enum.GetValues(typeof(ETireSeasons))
                    .Cast<ETireSeasons>()
                    .Distinct()
                    .ToDictionary(season => season, season => Tirescan.Data.Translator.TranslateSeason(season, true))
                    .OrderBy(s => s.Key).ToList(), 
                null);
            // With Key as ValueMember, SelectedValue reads and writes an ETireSeasons directly, as
            // InitParametersetCtls and AcceptParameterset expect.
            this.comboStartSeason.ValueMember = "Key";
            this.comboStartSeason.DisplayMember = "Value";
        }

        private void OnLoad(object sender, EventArgs e)
        {
            if (!this.IsDesignMode(true))
            {
                // Fills the binding source before the list is bound to it, so the controller's
                // selected set is already present when it is selected.
                UpdateParametersetList();

                listParametersets.DataSource = bindSrcParameterset;
                listParametersets.DisplayMember = "Name";
                listParametersets.SelectedItem = Controller.Instance.GetSelectedParameterset();

                UpdateChangesAvailableCtls();
            }
        }
        #endregion

        private void UpdateChangesAvailableCtls()
        {
            // Marshals the call to the UI thread when it comes from another thread, then returns
            // so the controls are not touched twice.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateChangesAvailableCtls));
                return;
            }
            // While edits are pending, the list and toolbar are disabled and only the OK/Cancel
            // panel is usable; with none pending it is the reverse.
            panelParametsetList.Enabled = !ChangesAvailable;
            panelEditButtons.Enabled = ChangesAvailable;
            toolStrip.Enabled = !ChangesAvailable;
        }

        private void InitParametersetCtls()
        {
            // Stays null when nothing is selected, so all four season boxes end up unchecked.
            ETireSeasons[]? seasons = null;

            if (listParametersets.SelectedItem != null)
            {
                var parameterSet = (Parameterset)listParametersets.SelectedItem;
                ratingParameterCtl.Enabled = true;
                ratingParameterCtl.RatingParams = parameterSet.CreateTireRatingParams();
                
                seasons = parameterSet.Seasons;
                groupEdit.Text = Strings.Parameterset + " \"" + parameterSet.Name + "\"";
                comboStartSeason.SelectedValue = parameterSet.DefaultProjectSeason;
            }
            else
            {
                ratingParameterCtl.RatingParams = new TireRatingParams();
                ratingParameterCtl.Enabled = false;
                groupEdit.Text = "";
                comboStartSeason.SelectedValue = ETireSeasons.None;
            }

            // Setting these boxes and the combo above raises their change handlers, which set
            // ChangesAvailable to true.
            checkSeasonNone    .Checked = seasons != null && seasons.Contains(ETireSeasons.None);
            checkSeasonSummer  .Checked = seasons != null && seasons.Contains(ETireSeasons.Summer);
            checkSeasonWinter  .Checked = seasons != null && seasons.Contains(ETireSeasons.Winter);
            checkSeasonAllSeason.Checked = seasons != null && seasons.Contains(ETireSeasons.AllSeason);

            // Must come after every control assignment above, or the change events they raise
            // would leave the dialog locked as if the user had edited it.
            ChangesAvailable = false;
        }

        private void UpdateParametersetList()
        {
            var parametersetsList = new List<Parameterset>(Controller.Instance.GetAllParametersets());
            if (parametersetToAdd.HasValue)
            {
                parametersetsList.Add(parametersetToAdd.Value);
            }

            bindSrcParameterset.DataSource = parametersetsList;
            // False means only the items changed, not the item type, so the list re-reads its rows
            // without rebuilding its schema.
            bindSrcParameterset.ResetBindings(false);
        }

        #region EVENT HANDLERS

        private void btnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                AcceptParameterset();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void AcceptParameterset()
        {
            if (listParametersets.SelectedItem != null)
            {
                var p = (Parameterset)listParametersets.SelectedItem;
                TireRatingParams rp = ratingParameterCtl.RatingParams;
                p.SetByTireRatingParams(rp);
                // A null selection falls back to ETireSeasons.None.
                p.DefaultProjectSeason = (ETireSeasons)(comboStartSeason.SelectedValue ?? ETireSeasons.None);

                // Collects the seasons in a fixed order None, Summer, Winter, AllSeason; e.g.
                // Summer and Winter checked gives [Summer, Winter].
                List<ETireSeasons> seasons = new();
                if (checkSeasonNone.Checked)
                    seasons.Add(ETireSeasons.None);
                if (checkSeasonSummer.Checked)
                    seasons.Add(ETireSeasons.Summer);
                if (checkSeasonWinter.Checked)
                    seasons.Add(ETireSeasons.Winter);
                if (checkSeasonAllSeason.Checked)
                    seasons.Add(ETireSeasons.AllSeason);
                p.Seasons = seasons.ToArray();

                // On an invalid set, returns with the edits still pending so the user can correct
                // them.
                if (!p.IsValid)
                {
                    GuiController.ShowMessageBox(Strings.ParametersetNotValid, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                
                if (p.MarginalDepth < p.CriticalDepth || p.MarginalShoulderDepth < p.CriticalShoulderDepth)
                {
                    // The Yes button is labelled Cancel and No is labelled Ignore; only Ignore
                    // (No) falls through to saving, and any other result aborts.
                    if (GuiController.ShowMessageBox(Strings.MarginalDepthSmallerCriticalDepth, 
                        string.Empty, 
                        MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Warning, 
                        ButtonTexts.FromYesNo(Strings.Cancel, Strings.Ignore)) is not DialogResult.No)
                    {
                        return;
                    }
                }

                // Cleared before the rebuild because the set is now stored through SetParameterset
                // and must not be appended a second time.
                parametersetToAdd = null;
                Controller.Instance.SetParameterset(p);
                UpdateParametersetList();
                // Clearing the selection first makes the reselection raise SelectedValueChanged,
                // so InitParametersetCtls reloads the saved values and resets ChangesAvailable.
                listParametersets.SelectedItem = null;
                listParametersets.SelectedItem = p;
                Logger.Log("Parameterset \"" + p.Name + "\" edited.", ELogType.info);
            }
        }

        private void btnDiscard_Click(object sender, EventArgs e)
        {
            try
            {
                // A pending new set is dropped from the list; otherwise only the editors are
                // reloaded from the selected set.
                if (parametersetToAdd != null)
                {
                    Logger.Log("New parameterset " + parametersetToAdd.Value.Name + " discarded.", ELogType.info);
                    parametersetToAdd = null;
                    UpdateParametersetList();
                }
                else
                {
                    Logger.Log("Changes to parameterset \"" + 
                        ((listParametersets.SelectedItem is Parameterset parameterset) ? parameterset.Name : "?") + 
                        "\" discarded.", ELogType.info);
                }
                
                InitParametersetCtls();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void listParametersets_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                InitParametersetCtls();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                using AddParametersetDlg dlg = new();
                dlg.StartPosition = FormStartPosition.CenterParent;
                if (dlg.ShowDialog(this) is DialogResult.OK)
                {
                    // A name that is already taken raises an exception that the catch below shows
                    // through HandleErrors, and no set is added.
                    if (Controller.Instance.GetAllParametersets().Where(p => p.Name == dlg.ParametersetName).Count() > 0)
                    {
                        throw new Exception(string.Format(Strings.NameExistsAlready, dlg.ParametersetName));
                    }

                    parametersetToAdd = new Parameterset(dlg.ParametersetName.Trim());
                    UpdateParametersetList();
                    listParametersets.SelectedItem = parametersetToAdd;
                    // Marks the fresh set as edited, which through
                    // RatingParameterCtl_ChangesAvailableChanged locks the list until it is
                    // accepted or discarded.
                    ratingParameterCtl.ChangesAvailable = true;
                    Logger.Log("Start adding parameterset \"" + dlg.ParametersetName + "\".", ELogType.info);
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                if (listParametersets.SelectedItem != null)
                {
                    var item = (Parameterset)listParametersets.SelectedItem;
                    // Removal happens only on OK; Cancel leaves the list and controller unchanged.
                    if (GuiController.ShowMessageBox(
                        string.Format(Strings.RemoveParameterset, "\"" + item.Name + "\""), 
                        string.Empty, 
                        MessageBoxButtons.OKCancel, 
                        MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        Controller.Instance.RemoveParameterset(item);
                        UpdateParametersetList();
                        Logger.Log("Parameterset \"" + item.Name + "\" deleted by user.", ELogType.info);
                    }
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void RatingParameterCtl_ChangesAvailableChanged(object sender, EventArgs e)
        {
            // Only ever switches ChangesAvailable on; it is cleared solely by
            // InitParametersetCtls.
            if (ratingParameterCtl.ChangesAvailable)
                ChangesAvailable = true;
            UpdateChangesAvailableCtls();
        }
        #endregion

        private void checkSeasons_CheckedChanged(object sender, EventArgs e)
        {
            ChangesAvailable = true;
            UpdateChangesAvailableCtls();
        }

        private void comboStartSeason_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangesAvailable = true;
            UpdateChangesAvailableCtls();
        }

        private void cbtnResetDefaultParametersets_Click(object sender, EventArgs e)
        {
            try
            {
                if (GuiController.ShowMessageBox(Strings.ResetParametersetsQ, Strings.ResetParametersetsTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Logger.Log("User reset parametersets to default.", ELogType.info);
                    Controller.Instance.ResetParametersetsToDefault();
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            finally
            {
                // Rebuilds the list in every case, whether the user confirmed, declined or the
                // reset threw.
                UpdateParametersetList();
            }
        }
    }
}
