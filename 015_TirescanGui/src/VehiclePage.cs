/*
 * Shows and edits the vehicle data of the current tire project. Text fields are bound to the
 * project through one BindingSource, and a panel hosts a vehicle view picked by project type, next
 * to a picture preview, season radio buttons and the rating notes. Assigning Project removes the
 * old view and its event hooks, builds the new view, rebinds, and refreshes the rating, pictures
 * and season. OnLoad subscribes to Controller and GuiController events, adds the bindings and only
 * then sets isLoaded; until then the Update methods, apart from the mandatory-field ones, return
 * at once. Events from other threads are moved onto the UI thread with Invoke or BeginInvoke
 * before any control is touched, and Dispose undoes the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tirescan;
using Tirescan.Core;
using Tirescan.Data;
using LANNELIO;
using Tirescan.Forms;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
    /// <summary>
    /// Serves as a main page: both IMainPage properties return true, so the control bar is always
    /// shown and enabled for this page.
    /// </summary>
    public class VehiclePage: UserControl, IMainPage
    {
        #region Fields

        /// <summary>
        /// Custom property field controls whose mandatory mark UpdateMandatoryCustomFields sets;
        /// the loop walks a ToArray copy, so a change to the collection during the loop does not
        /// break it.
        /// </summary>
        private readonly ObservableCollection<CustomPropertyFieldBaseCtl> customInfoList = new ObservableCollection<CustomPropertyFieldBaseCtl>();

        /// <summary>
        /// Set by every TextChanged of txtId and cleared on LostFocus, so leaving the field only
        /// logs, trims and tries an order match when the ID text changed since the last focus loss.
        /// </summary>
        private bool idTextChanged;
        /// <summary>
        /// Becomes true at the end of OnLoad, after the bindings exist, and false at the start of
        /// Dispose; the Update methods and OnProjectPropertyChanged check it so they never run
        /// before binding or after disposal.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Set by KeyDown and used up by the next TextChanged, which is how a typed change is told
        /// apart from text set by binding or code.
        /// </summary>
        private bool isIdKeyDown;
        /// <summary>
        /// True when the last ID change followed a key press; such changes wait for LostFocus
        /// before an order match, while other changes start the match at once.
        /// </summary>
        private bool isIdChangedByKeyboard;

        private TireMapProject _project;

        #endregion

        #region Properties

        public TireMapProject Project
        {
            get
            {
                return this._project;
            }
            set
            {
                // Teardown of the previous project: the hosted views are copied to an array before
                // Clear so each can still be disposed after removal, and the season and
                // PropertyChanged handlers are detached so the old project no longer updates this
                // page.
                if(this._project != null)
                {
                    Control[] oldViews = this.panelVehicleView.Controls.Cast<Control>().ToArray();
                    this.panelVehicleView.Controls.Clear();
                    foreach(Control oldView in oldViews)
                    {
                        oldView.Dispose();
                    }

                    SetSeasonChangedEvent(false);
                    this._project.PropertyChanged -= OnProjectPropertyChanged;
                }
                this._project = value;

                if(this._project != null)
                {
                    // The view is chosen by the project's runtime type; for any other type
                    // vehicleView stays null, the panel stays empty, and the field bindings below
                    // still apply.
                    Control? vehicleView = null;
                    if(this.Project is LkwProject lkwProject)
                    {
                        vehicleView = new VehicleView(lkwProject);
                        vehicleView.SuspendLayout();
                        // This MinimumSize becomes the panel's AutoScrollMinSize below: (1000, 0)
                        // here means only horizontal scrolling once the panel is narrower than
                        // 1000, while the four-wheel case with (1000, 600) also scrolls vertically
                        // below 600.
                        vehicleView.MinimumSize = new Size(1000, 0);
                    }
                    else if(this.Project is PkwProject4W pkw4WProject)
                    {
                        vehicleView = new VehicleView(pkw4WProject);
                        vehicleView.SuspendLayout();
                        vehicleView.MinimumSize = new Size(1000, 600);
                    }
                    else if(this.Project is SingleTireProject singleTireProject)
                    {
                        vehicleView = new SingleTireView(singleTireProject);
                        vehicleView.SuspendLayout();
                    }
                    else if(this.Project is CustomTireProject customTireProject)
                    {
                        // The dynamic view is sized, docked and given its project here; size and
                        // dock are set again below, the same as for the other views.
                        DynamicTireView dynamicTireView = new DynamicTireView();
                        dynamicTireView.SuspendLayout();
                        dynamicTireView.Size = this.panelVehicleView.Size;
                        dynamicTireView.Dock = DockStyle.Fill;
                        dynamicTireView.Project = customTireProject;
                        vehicleView = dynamicTireView;
                    }

                    // ResetBindings(false) makes every bound control re-read its value from the
                    // new project; false means only the values changed, not the property schema.
                    this.bindSrcProject.DataSource = this.Project;
                    this.bindSrcProject.ResetBindings(false);
                    this._project.PropertyChanged += OnProjectPropertyChanged;

                    // Layout was suspended when the view was created; sizing it to the panel
                    // before docking means the first layout pass, run by ResumeLayout(true),
                    // starts from the panel's size.
                    if(vehicleView != null)
                    {
                        vehicleView.Size = this.panelVehicleView.Size;
                        vehicleView.Dock = DockStyle.Fill;
                        vehicleView.ResumeLayout(true);
                        this.panelVehicleView.AutoScrollMinSize = vehicleView.MinimumSize;
                        this.panelVehicleView.Controls.Add(vehicleView);
                    }

                    // Project is non-null here, so SetSeasonChangedEvent does subscribe; it
                    // ignores calls while no project is set.
                    SetSeasonChangedEvent(true);
                }

                // A new CustomPropertyProvider is built for each project, and the list gets null
                // when the project is cleared.
                this.customPropertyListCtl1.CustomPropertyProvider = value != null ? new CustomPropertyProvider(value) : null;

                // During OnLoad's own Project assignment isLoaded is still false, so these three
                // do nothing; OnLoad calls them itself once the bindings are in place.
                this.UpdateRating();
                this.UpdateVehiclePictures();
                this.UpdateTireSeason();
            }
        }

        public bool ControlBarVisible
        {
            get
            {
                return true;
            }
        }

        public bool ControlBarEnabled
        {
            get
            {
                return true;
            }
        }

        #endregion

        public VehiclePage()
        {
            InitializeComponent();

            customPropertyListCtl1.DefaultInputFieldFont = GuiController.Instance.DefaultInputFieldFont;
            
            // First visibility of the Milanix panel; UpdateUi recomputes it each time the
            // connection state changes.
            panelMilanix.Visible = GuiController.Instance.IsMilanixApiConnecting || GuiController.Instance.IsMilanixApiConnected;

            // The date picker shows the current culture's short date and short time pattern with a
            // space between, e.g. "M/d/yyyy h:mm tt" under en-US.
            this.dtCreateDate.CustomFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
        }

        #region Methods

        #region public methods

        /// <summary>
        /// Non-blocking form of UpdateUi: off the UI thread it queues itself with BeginInvoke, so
        /// the thread raising the event does not wait for the controls to update.
        /// </summary>
        public void BeginUpdateUi()
        {
            if(!this.isLoaded)
            {
                return;
            }

            if(this.InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(BeginUpdateUi));
                return;
            }

            UpdateUi();
        }

        /// <summary>
        /// Blocking form: off the UI thread it runs itself through Invoke and returns only after
        /// the controls are updated.
        /// </summary>
        public void UpdateUi()
        {
            if(!this.isLoaded)
            {
                return;
            }

            if(this.InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateUi));
                return;
            }

            // While a Milanix order is current, the licence plate, manufacturer, model and VIN
            // fields are disabled; the ID, mileage, date and comment fields stay editable.
            bool isWaitingForOrder = GuiController.Instance.MilanixCurrentOrder != null;
            txtLicensePlate.Enabled = !isWaitingForOrder;
            txtVehicleManufacturer.Enabled = !isWaitingForOrder;
            txtVehicleModel.Enabled = !isWaitingForOrder;
            txtVin.Enabled = !isWaitingForOrder;

            // The history button is shown only in service mode, and the Milanix panel while the
            // API is connecting or connected.
            milanixStatusCtl1.ShowHistoryButton = GuiController.Instance.ServiceMode;
            panelMilanix.Visible = GuiController.Instance.IsMilanixApiConnecting || GuiController.Instance.IsMilanixApiConnected;
        }

        /// <summary>
        /// The preview image is built on the calling thread and only the assignment to the controls
        /// is marshalled, through the action below.
        /// </summary>
        private void UpdateVehiclePictures()
        {
            if(!this.isLoaded)
            {
                return;
            }

            Image? previewImage = null;
            int picturesCount = 0;
            TireMapProject? project = this.Project;
            if(project != null)
            {
                picturesCount = project.Pictures.Count;
                if(picturesCount > 0)
                {
                    List<Image> pictures = new List<Image>(project.Pictures.Select(pic => pic.Image));
                    // The project's pictures are combined into one preview sized to the picture
                    // box, with 3 passed as the extra argument to CreateImageCollectionView.
                    previewImage = pictures.CreateImageCollectionView(this.pbVehiclePictures.Size, 3);
                }
            }

            Action action = () =>
            {
                this.pbVehiclePictures.Image = previewImage;
                // Without pictures the box shows no image and the gallery icon as background; with
                // pictures the background is cleared so only the preview shows.
                this.pbVehiclePictures.BackgroundImage = previewImage == null ? Properties.Resources.Gallery_24x24_dark : null;
                // The badge appears only for more than one picture: one picture shows no badge,
                // four show a badge reading "4"; the text is set even while the badge is hidden.
                this.badgeCount.SetBadgeEnabled(this.pbVehiclePictures, picturesCount > 1);
                this.badgeCount.SetBadgeText(this.pbVehiclePictures, picturesCount.ToString());
            };
            if (this.InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Each built-in field's label and input are marked according to its own setting; removeAll
        /// clears every mark whatever the settings, which Dispose relies on. Custom fields follow
        /// at the end.
        /// </summary>
        public void UpdateMandatoryFields(bool removeAll = false)
        {
            GuiController.Instance.SetMandatoryLabelMark(this.lblId, Settings.Default.MandatoryInputVehicleId && !removeAll);
            GuiController.Instance.SetMandatoryTextFieldMarkByBackColor(this.txtId, Settings.Default.MandatoryInputVehicleId && !removeAll);

            GuiController.Instance.SetMandatoryLabelMark(this.lblVin, Settings.Default.MandatoryInputVehicleVin && !removeAll);
            GuiController.Instance.SetMandatoryTextFieldMarkByBackColor(this.txtVin, Settings.Default.MandatoryInputVehicleVin && !removeAll);

            GuiController.Instance.SetMandatoryLabelMark(this.lblVehicleManufacturer, Settings.Default.MandatoryInputVehicleManufacturer && !removeAll);
            GuiController.Instance.SetMandatoryTextFieldMarkByBackColor(this.txtVehicleManufacturer, Settings.Default.MandatoryInputVehicleManufacturer && !removeAll);

            GuiController.Instance.SetMandatoryLabelMark(this.lblVehicleModel, Settings.Default.MandatoryInputVehicleModel && !removeAll);
            GuiController.Instance.SetMandatoryTextFieldMarkByBackColor(this.txtVehicleModel, Settings.Default.MandatoryInputVehicleModel && !removeAll);

            GuiController.Instance.SetMandatoryLabelMark(this.lblLicensePlate, Settings.Default.MandatoryInputVehicleLicensePlate && !removeAll);
            GuiController.Instance.SetMandatoryTextFieldMarkByBackColor(this.txtLicensePlate, Settings.Default.MandatoryInputVehicleLicensePlate && !removeAll);

            GuiController.Instance.SetMandatoryLabelMark(this.lblMileage, Settings.Default.MandatoryInputVehicleMileage && !removeAll);
            GuiController.Instance.SetMandatoryTextFieldMarkByBackColor(this.numMileage, Settings.Default.MandatoryInputVehicleMileage && !removeAll);

            UpdateMandatoryCustomFields(removeAll);
        }

        /// <summary>
        /// Only text custom fields that have a CustomProperty are marked; whether a field is
        /// mandatory is looked up from GuiController by its property name.
        /// </summary>
        public void UpdateMandatoryCustomFields(bool removeAll = false)
        {
            foreach(var item in this.customInfoList.ToArray())
            {
                if(item.CustomProperty != null)
                {
                    if(item is CustomTextPropertyFieldCtl textField)
                    {
                        var mandatory = GuiController.Instance.IsProjectCustomFieldMandatory(item.CustomPropertyName);
                        GuiController.Instance.SetMandatoryTextFieldMarkByBackColor(textField, mandatory && !removeAll);
                    }
                }
            }
        }

        /// <summary>
        /// Queued to the UI thread with BeginInvoke, so the thread raising MandatoryInputsChanged
        /// does not wait.
        /// </summary>
        private void OnMandatoryInputsChanged(object? sender, EventArgs e)
        {
            if(this.InvokeRequired)
            {
                BeginInvoke(new Action(() =>
                {
                    OnMandatoryInputsChanged(sender, e);
                }));
                return;
            }

            UpdateMandatoryFields();
        }

        public void UpdateTireSeason()
        {
            if(!this.isLoaded)
            {
                return;
            }

            if(this.Project == null)
            {
                return;
            }

            bool noSeason = false;
            bool summer = false;
            bool winter = false;
            bool allSeason = false;
            HashSet<ETireSeasons> allCurrentSeasons = GuiController.Instance.GetTireSeasons();
            // A radio button is checked only when the set of current seasons has exactly one
            // entry: {Winter} checks Winter, while a mixed set such as {Summer, Winter} or an
            // empty set leaves all four unchecked.
            if(allCurrentSeasons.Count == 1)
            {
                var season = allCurrentSeasons.First();
                noSeason = season == ETireSeasons.Undefined;
                summer = season == ETireSeasons.Summer;
                winter = season == ETireSeasons.Winter;
                allSeason = season == ETireSeasons.All;
            }

            // The handlers are detached while the Checked states are set, so syncing the buttons
            // does not run radioSeason_CheckedChanged and write a season back to every tire.
            this.radioSeasonNone.CheckedChanged -= radioSeason_CheckedChanged;
            this.radioSeasonSummer.CheckedChanged -= radioSeason_CheckedChanged;
            this.radioSeasonWinter.CheckedChanged -= radioSeason_CheckedChanged;
            this.radioSeasonAllseason.CheckedChanged -= radioSeason_CheckedChanged;

            radioSeasonNone.Checked = noSeason;
            radioSeasonSummer.Checked = summer;
            radioSeasonWinter.Checked = winter;
            radioSeasonAllseason.Checked = allSeason;

            this.radioSeasonNone.CheckedChanged += radioSeason_CheckedChanged;
            this.radioSeasonSummer.CheckedChanged += radioSeason_CheckedChanged;
            this.radioSeasonWinter.CheckedChanged += radioSeason_CheckedChanged;
            this.radioSeasonAllseason.CheckedChanged += radioSeason_CheckedChanged;
        }

        /// <summary>
        /// Handles season changes from the Controller, and is called directly by
        /// radioSeason_CheckedChanged. Exceptions go to FormMessageHandler, because nothing up the
        /// call chain catches them.
        /// </summary>
        private void OnTireSeasonChanged(object? sender, EventArgs e)
        {
            try
            {
                if(this.InvokeRequired)
                {
                    BeginInvoke(new Action(() =>
                    {
                        OnTireSeasonChanged(sender, e);
                    }));
                    return;
                }
                // The sender is expected to be a TireMap; a null sender or any other type counts
                // as Undefined, which skips the parameter-set check but still resyncs the radio
                // buttons.
                ETireSeasons newSeason = (sender as TireMap)?.Season ?? ETireSeasons.Undefined;
                // The parameter set is not checked for the new season while a measurement is
                // running.
                if(newSeason != ETireSeasons.Undefined && !GuiController.Instance.IsMeasuring)
                {
                    GuiController.Instance.CheckParametersetForSeason(newSeason);
                }

                UpdateTireSeason();
            }
            catch(Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void SetSeasonChangedEvent(bool add)
        {
            if(this.Project == null) return;
            // Removing first keeps repeated calls with add true from adding the handler twice;
            // removing a handler that was never added is a no-op for C# events.
            Controller.Instance.TireSeasonChanged -= OnTireSeasonChanged;
            if(add) Controller.Instance.TireSeasonChanged += OnTireSeasonChanged;
        }

        public void UpdateRating()
        {
            if(!this.isLoaded)
            {
                return;
            }

            // Each rating note becomes one translated "• text" line followed by a newline, so two
            // notes give two bullet lines. A rating with no notes shows the NoServiceRequired text
            // instead, and with no project or no rating the box is cleared.
            StringBuilder sbServiceNotes = new StringBuilder();
            if(this.Project != null && this.Project.Rating != null)
            {
                foreach(var dynamicText in this.Project.Rating.Notes)
                {
                    sbServiceNotes.AppendFormat("• {0}" + Environment.NewLine, TranslationTableHandler.Default.Translate(dynamicText?.GetText()));
                }
                if(sbServiceNotes.Length < 1)
                {
                    sbServiceNotes.Append(Tirescan.Core.Properties.Strings.NoServiceRequired);
                }
            }
            this.txtServiceNotes.Text = sbServiceNotes.ToString();
        }
        #endregion

        #region event handlers

        private void OnVehicleRatingChanged(object? sender, ProjectEventArgs e)
        {
            // Rating changes for other projects are ignored, and this is checked before any
            // marshalling.
            if(e.Project != this.Project)
            {
                return;
            }

            if(InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => { OnVehicleRatingChanged(sender, e); }));
                return;
            }

            UpdateRating();
        }


        /// <summary>
        /// Milanix connection, order and service mode changes only queue a refresh through
        /// BeginUpdateUi.
        /// </summary>
        private void OnMilanixConnectionChanged(object? sender, EventArgs e)
        {
            BeginUpdateUi();
        }

        private void OnMilanixOrderChanged(object? sender, EventArgs e)
        {
            BeginUpdateUi();
        }

        private void OnServiceModeChanged(object? sender, EventArgs e)
        {
            BeginUpdateUi();
        }

        private void OnVehiclePicturesChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // The event's sender is compared with the current project, so picture changes of other
            // projects are ignored.
            if(sender != this.Project)
            {
                return;
            }

            if(InvokeRequired)
            {
                // Invoke blocks until the refresh is done; inside, InvokeRequired is false, so
                // UpdateVehiclePictures applies its changes directly.
                Invoke(new MethodInvoker(() => { OnVehiclePicturesChanged(sender, e); }));
                return;
            }

            UpdateVehiclePictures();
        }

        private async void TxtId_LostFocus(object sender, EventArgs e)
        {
            try
            {
                if(!this.idTextChanged)
                {
                    return;
                }

                // The flag is cleared before any await, so a later focus loss without new edits
                // returns at once.
                idTextChanged = false;

                if(isIdChangedByKeyboard)
                {
                    Logger.Log("ID changed from user: \"" + this.txtId.Text + "\"");
                }

                // Setting the trimmed text raises TextChanged again, this time not caused by a key
                // press, so that handler logs it and tries an order match itself.
                if(this.txtId.Text.StartsWith(' ') || this.txtId.Text.EndsWith(' '))
                {
                    this.txtId.Text = this.txtId.Text.Trim();
                }

                await StartOrderIfIdMatch();
            }
            catch(Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Typed changes leave the order match to LostFocus, so partial input is never matched.
        /// Text set without a key press, such as by binding, is matched at once. Being async void,
        /// it catches its own exceptions and passes them to FormMessageHandler.
        /// </summary>
        private async void TxtId_TextChanged(object sender, EventArgs e)
        {
            this.idTextChanged = true;
            if(isIdKeyDown)
            {
                isIdKeyDown = false;
                isIdChangedByKeyboard = true;
            }
            else
            {
                isIdChangedByKeyboard = false;

                Logger.Log("ID changed: \"" + this.txtId.Text + "\"");

                try
                {
                    await StartOrderIfIdMatch();
                }
                catch(Exception ex)
                {
                    FormMessageHandler.HandleError(ex);
                }
            }
        }

        /// <summary>
        /// Mono's bindings through a BindingSource don't follow the project's PropertyChanged, so a
        /// value set from outside (web API, scanned code) is read into its field here.
        /// </summary>
        private void OnProjectPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Re-posted with BeginInvoke with the same sender and arguments when raised off the UI
            // thread; then only the bindings whose field name equals the changed property are
            // re-read into their controls.
            if(!this.isLoaded)
            {
                return;
            }

            if(this.InvokeRequired)
            {
                BeginInvoke(new PropertyChangedEventHandler(OnProjectPropertyChanged), sender, e);
                return;
            }

            foreach(Binding binding in this.bindSrcProject.CurrencyManager.Bindings)
            {
                if(binding.BindingMemberInfo.BindingField == e.PropertyName)
                {
                    binding.ReadValue();
                }
            }
        }

        private void TxtId_KeyDown(object? sender, KeyEventArgs e)
        {
            isIdKeyDown = true;
        }

        /// <summary>
        /// An empty or whitespace-only ID never starts an order match.
        /// </summary>
        private async Task StartOrderIfIdMatch()
        {
            if(!string.IsNullOrWhiteSpace(this.txtId.Text))
            {
                await GuiController.Instance.StartOrderIfIdMatch(this.txtId.Text);
            }
        }

        #endregion

        #region ui event handlers

        private void OnLoad(object? sender, EventArgs e)
        {
            // These subscriptions are undone in Dispose, which checks first that each controller
            // is still initialized.
            Controller.Instance.VehicleRatingChanged += OnVehicleRatingChanged;
            Controller.Instance.ProjectPicturesChanged += OnVehiclePicturesChanged;

            GuiController.Instance.MilanixConnectionChanged += OnMilanixConnectionChanged;
            GuiController.Instance.MilanixOrderChanged += OnMilanixOrderChanged;
            GuiController.Instance.ServiceModeChanged += OnServiceModeChanged;
            GuiController.Instance.MandatoryInputsChanged += OnMandatoryInputsChanged;

            // This only subscribes if a project was assigned before loading; otherwise the Project
            // setter below subscribes, since SetSeasonChangedEvent ignores a null project.
            SetSeasonChangedEvent(true);

            if(this.Project == null)
            {
                // Only a TireMapProject is taken from the Controller; for any other project type
                // the as-cast gives null and the page stays without a project.
                this.Project = Controller.Instance.Project as TireMapProject;
            }            

            // The ID writes back to the project only on validation, while the other fields update
            // on every change. The empty-string and DateTime.Now arguments are the values stored
            // when the field is null. The date writes back on validation: Mono's binding writes the
            // shown DateTime.Now back into an empty date when it binds, which touched every new project.
            this.txtId.DataBindings.Add("Text", this.bindSrcProject, "Id", true, DataSourceUpdateMode.OnValidation, "");
            this.txtVin.DataBindings.Add("Text", this.bindSrcProject, "VIN", true, DataSourceUpdateMode.OnPropertyChanged, "");
            this.txtVehicleManufacturer.DataBindings.Add("Text", this.bindSrcProject, "VehicleManufacturer", true, DataSourceUpdateMode.OnPropertyChanged, "");
            this.txtVehicleModel.DataBindings.Add("Text", this.bindSrcProject, "VehicleModel", true, DataSourceUpdateMode.OnPropertyChanged, "");
            this.txtLicensePlate.DataBindings.Add("Text", this.bindSrcProject, "LicensePlate", true, DataSourceUpdateMode.OnPropertyChanged, "");
            // The mileage box is designed with a range of -1 to 3000000, and -1 is its empty
            // value.
            this.numMileage.DataBindings.Add("Value", this.bindSrcProject, "Mileage", true, DataSourceUpdateMode.OnPropertyChanged, "");
            this.dtCreateDate.DataBindings.Add("Value", this.bindSrcProject, "Date", true, DataSourceUpdateMode.OnValidation, DateTime.Now);
            this.txtComment.DataBindings.Add("Text", this.bindSrcProject, "Comment", true, DataSourceUpdateMode.OnPropertyChanged, "");

            // Set only after the bindings are added, so the refresh calls below and later property
            // changes find bindings to update.
            isLoaded = true;
            
            UpdateUi();
            UpdateRating();
            UpdateVehiclePictures();
            UpdateTireSeason();
            UpdateMandatoryFields();
        }

        private void PbVehiclePictures_Click(object sender, EventArgs e)
        {
            try
            {
                // Exceptions from this and the other click handlers go to
                // GuiController.HandleErrors, because WinForms click handlers have no caller to
                // report to.
                GuiController.Instance.ShowVehiclePhotoView(Project);
            }
            catch(Exception exc)
            {
                GuiController.HandleErrors(exc);
            }
        }

        private void btnParameter_Click(object? sender, EventArgs e)
        {
            try
            {
                GuiController.Instance.ShowParameterDlg();
            }
            catch(Exception exc)
            {
                GuiController.HandleErrors(exc);
            }
        }

        private async void btnOpenPdf_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                string? file = Controller.Instance.PrintoutFile;
                // When there is no printout path or the file is missing, the protocol is rebuilt
                // through UpdateProtocol while a waiting dialog shows CreatingPrintout.
                if(string.IsNullOrEmpty(file) || File.Exists(file) == false)
                {
                    await WaitingForm.StartShowDialog(Strings.CreatingPrintout, Controller.Instance.UpdateProtocol, GuiController.Instance.MainForm);
                }

                // PrintoutFile is read again after the dialog, so the path current at that point
                // is opened with the shell's default program; if that file does not exist,
                // Process.Start throws and HandleErrors reports it.
                if(!string.IsNullOrEmpty(Controller.Instance.PrintoutFile))
                    Process.Start(new ProcessStartInfo(Controller.Instance.PrintoutFile) { UseShellExecute = true });
            }
            catch(Exception exc)
            {
                GuiController.HandleErrors(exc);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void radioSeason_CheckedChanged(object sender, EventArgs e)
        {
            if(this.Project == null)
            {
                return;
            }

            if(sender is RadioButton rb && !rb.Checked)
            {
                //Damit nicht für die deaktivierte und die aktivierte Radio Checked Changed ausgelöst wird.
                return;
            }

            try
            {
                // The Controller season event is detached while the loop writes each tire, so the
                // page is not refreshed once per tire; it is refreshed once below instead.
                SetSeasonChangedEvent(false);

                // The season comes from whichever of the three season buttons is checked; with
                // only the None button checked every tire becomes Undefined.
                foreach(TireMap tire in this.Project.Tires)
                {
                    if(radioSeasonSummer.Checked)
                    {
                        tire.Season = ETireSeasons.Summer;
                    }
                    else if(radioSeasonWinter.Checked)
                    {
                        tire.Season = ETireSeasons.Winter;
                    }
                    else if(radioSeasonAllseason.Checked)
                    {
                        tire.Season = ETireSeasons.All;
                    }
                    else
                    {
                        tire.Season = ETireSeasons.Undefined;
                    }
                }

                // Passing the first tire as sender lets OnTireSeasonChanged read the new season
                // and run the parameter-set check once. With no tires the sender is null, so only
                // the radio buttons are resynced.
                OnTireSeasonChanged(this.Project.Tires.FirstOrDefault(), EventArgs.Empty);
            }
            finally
            {
                // Skipped when the page is already disposed, because Dispose has detached the
                // handler and re-adding it would keep the page subscribed.
                if(!IsDisposed)
                {
                    SetSeasonChangedEvent(true);
                }
            }
        }

        private void btnExtendedRatingMenu_Click(object sender, EventArgs e)
        {
            // The menu opens from the button's top-right corner, growing up and to the left.
            this.contextExtendedRatingMenu.Show(this.btnExtendedRatingMenu, new Point(this.btnExtendedRatingMenu.Width, 0), ToolStripDropDownDirection.AboveLeft);
        }

        private async void btnRevaluateVehicleRating_Click(object sender, EventArgs e)
        {
            try
            {
                // The service notes panel is disabled while the rating runs and re-enabled in
                // finally even on error; the notes text itself changes only through UpdateRating,
                // reached here via OnVehicleRatingChanged.
                this.panelServiceNotes.Enabled = false;
                if(this.Project != null)
                {
                    await Tirescan.Core.Controller.Instance.RateCompleteVehicleAsync(this.Project, true);
                }
            }
            catch(Exception exc)
            {
                GuiController.HandleErrors(exc);
            }
            finally
            {
                this.panelServiceNotes.Enabled = true;
            }
        }

        private void btnOpenCustomInfoSettings_Click(object sender, EventArgs e)
        {
            GuiController.Instance.ShowSettingsDlg(ESettingsTabs.CustomVehicleInfoList);
        }

        #endregion

        #region Auto generated methods

        /// <summary>
        /// isLoaded is cleared first, so callbacks already queued with BeginInvoke return without
        /// touching controls. The Controller and GuiController handlers are removed only when those
        /// singletons are initialized, and the mandatory marks are cleared before the designer
        /// components and base controls are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.isLoaded = false;

            SetSeasonChangedEvent(false);
            if(this._project != null)
            {
                this._project.PropertyChanged -= OnProjectPropertyChanged;
            }
            if(Controller.IsInitialized)
            {
                Controller.Instance.VehicleRatingChanged -= OnVehicleRatingChanged;
                Controller.Instance.ProjectPicturesChanged -= OnVehiclePicturesChanged;
            }

            if(GuiController.IsInitialised)
            {
                GuiController.Instance.MilanixConnectionChanged -= OnMilanixConnectionChanged;
                GuiController.Instance.MilanixOrderChanged -= OnMilanixOrderChanged;
                GuiController.Instance.ServiceModeChanged -= OnServiceModeChanged;
                GuiController.Instance.MandatoryInputsChanged -= OnMandatoryInputsChanged;

                UpdateMandatoryFields(true);
            }

            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree, applies the resource texts and layout, and wires the control
        /// events: txtId's TextChanged, LostFocus and KeyDown, the season CheckedChanged, the
        /// button clicks and Load. Layout is suspended for the duration and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VehiclePage));
            this.panelVehicleView = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnParameter = new System.Windows.Forms.Button();
            this.dropShadowPanel3 = new Tirescan.Forms.DropShadowPanel();
            this.panel8 = new Tirescan.Forms.DropShadowPanel();
            this.panelVehicleProperties = new Tirescan.Forms.DropShadowPanel();
            this.dropShadowPanel1 = new Tirescan.Forms.DropShadowPanel();
            this.btnOpenCustomInfoSettings = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.customPropertyListCtl1 = new CustomPropertyListCtl();
            this.panelVehiclePhoto = new Tirescan.Forms.DropShadowPanel();
            this.lblVehicleImage = new System.Windows.Forms.Label();
            this.pbVehiclePictures = new System.Windows.Forms.PictureBox();
            this.txtVehicleModel = new Tirescan.Forms.TsTextBox();
            this.lblVehicleModel = new System.Windows.Forms.Label();
            this.groupSeasons = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.radioSeasonNone = new System.Windows.Forms.RadioButton();
            this.radioSeasonSummer = new System.Windows.Forms.RadioButton();
            this.radioSeasonAllseason = new System.Windows.Forms.RadioButton();
            this.radioSeasonWinter = new System.Windows.Forms.RadioButton();
            this.lblId = new System.Windows.Forms.Label();
            this.txtVin = new Tirescan.Forms.TsTextBox();
            this.txtVehicleManufacturer = new Tirescan.Forms.TsTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblVin = new System.Windows.Forms.Label();
            this.numMileage = new Tirescan.Forms.NumericTextBox();
            this.lblLicensePlate = new System.Windows.Forms.Label();
            this.lblComment = new System.Windows.Forms.Label();
            this.lblVehicleManufacturer = new System.Windows.Forms.Label();
            this.txtComment = new Tirescan.Forms.TsTextBox();
            this.dtCreateDate = new System.Windows.Forms.DateTimePicker();
            this.txtId = new Tirescan.Forms.TsTextBox();
            this.txtLicensePlate = new Tirescan.Forms.TsTextBox();
            this.lblTimestamp = new System.Windows.Forms.Label();
            this.lblMileage = new System.Windows.Forms.Label();
            this.lblVehicleDetails = new System.Windows.Forms.Label();
            this.panelMilanix = new Tirescan.Forms.DropShadowPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.milanixStatusCtl1 = new MilanixStatusCtl();
            this.label2 = new System.Windows.Forms.Label();
            this.panelServiceNotes = new Tirescan.Forms.DropShadowPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblRating = new System.Windows.Forms.Label();
            this.btnOpenPdf = new System.Windows.Forms.Button();
            this.btnExtendedRatingMenu = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtServiceNotes = new System.Windows.Forms.TextBox();
            this.contextExtendedRatingMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnRevaluateVehicleRating = new System.Windows.Forms.ToolStripMenuItem();
            this.bindSrcProject = new System.Windows.Forms.BindingSource(this.components);
            this.badgeCount = new Tirescan.Forms.Badge(this.components);
            this.dropShadowPanel3.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panelVehicleProperties.SuspendLayout();
            this.dropShadowPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panelVehiclePhoto.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbVehiclePictures)).BeginInit();
            this.groupSeasons.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panelMilanix.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelServiceNotes.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.contextExtendedRatingMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindSrcProject)).BeginInit();
            this.SuspendLayout();
            // 
            // panelVehicleView
            // 
            resources.ApplyResources(this.panelVehicleView, "panelVehicleView");
            this.panelVehicleView.Name = "panelVehicleView";
            // 
            // btnParameter
            // 
            this.btnParameter.BackColor = System.Drawing.Color.FromArgb(31, 56, 85);
            resources.ApplyResources(this.btnParameter, "btnParameter");
            this.btnParameter.FlatAppearance.BorderSize = 0;
            this.btnParameter.Image = Tirescan.Gui.Properties.Resources.RatingSettings_24x24_light;
            this.btnParameter.Name = "btnParameter";
            this.toolTip1.SetToolTip(this.btnParameter, resources.GetString("btnParameter.ToolTip"));
            this.btnParameter.UseVisualStyleBackColor = false;
            this.btnParameter.Click += new System.EventHandler(this.btnParameter_Click);
            // 
            // dropShadowPanel3
            // 
            resources.ApplyResources(this.dropShadowPanel3, "dropShadowPanel3");
            this.dropShadowPanel3.Controls.Add(this.panel8);
            this.dropShadowPanel3.Name = "dropShadowPanel3";
            // 
            // panel8
            // 
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.BackColor = System.Drawing.Color.White;
            this.panel8.Controls.Add(this.panelVehicleProperties);
            this.panel8.Controls.Add(this.panelMilanix);
            this.panel8.Controls.Add(this.panelServiceNotes);
            this.dropShadowPanel3.SetEnableShadow(this.panel8, true);
            this.panel8.Name = "panel8";
            this.dropShadowPanel3.SetShadowWidth(this.panel8, 8);
            // 
            // panelVehicleProperties
            // 
            resources.ApplyResources(this.panelVehicleProperties, "panelVehicleProperties");
            this.panelVehicleProperties.Controls.Add(this.dropShadowPanel1);
            this.panelVehicleProperties.Controls.Add(this.lblVehicleDetails);
            this.panelVehicleProperties.Name = "panelVehicleProperties";
            // 
            // dropShadowPanel1
            // 
            resources.ApplyResources(this.dropShadowPanel1, "dropShadowPanel1");
            this.dropShadowPanel1.Controls.Add(this.btnOpenCustomInfoSettings);
            this.dropShadowPanel1.Controls.Add(this.groupBox1);
            this.dropShadowPanel1.Controls.Add(this.panelVehiclePhoto);
            this.dropShadowPanel1.Controls.Add(this.txtVehicleModel);
            this.dropShadowPanel1.Controls.Add(this.lblVehicleModel);
            this.dropShadowPanel1.Controls.Add(this.groupSeasons);
            this.dropShadowPanel1.Controls.Add(this.lblId);
            this.dropShadowPanel1.Controls.Add(this.txtVin);
            this.dropShadowPanel1.Controls.Add(this.txtVehicleManufacturer);
            this.dropShadowPanel1.Controls.Add(this.label3);
            this.dropShadowPanel1.Controls.Add(this.lblVin);
            this.dropShadowPanel1.Controls.Add(this.numMileage);
            this.dropShadowPanel1.Controls.Add(this.lblLicensePlate);
            this.dropShadowPanel1.Controls.Add(this.lblComment);
            this.dropShadowPanel1.Controls.Add(this.lblVehicleManufacturer);
            this.dropShadowPanel1.Controls.Add(this.txtComment);
            this.dropShadowPanel1.Controls.Add(this.dtCreateDate);
            this.dropShadowPanel1.Controls.Add(this.txtId);
            this.dropShadowPanel1.Controls.Add(this.txtLicensePlate);
            this.dropShadowPanel1.Controls.Add(this.lblTimestamp);
            this.dropShadowPanel1.Controls.Add(this.lblMileage);
            this.dropShadowPanel1.Name = "dropShadowPanel1";
            // 
            // btnOpenCustomInfoSettings
            // 
            this.btnOpenCustomInfoSettings.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnOpenCustomInfoSettings.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnOpenCustomInfoSettings.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnOpenCustomInfoSettings, "btnOpenCustomInfoSettings");
            this.btnOpenCustomInfoSettings.Image = Tirescan.Gui.Properties.Resources.Settings_16x16;
            this.btnOpenCustomInfoSettings.Name = "btnOpenCustomInfoSettings";
            this.btnOpenCustomInfoSettings.UseVisualStyleBackColor = false;
            this.btnOpenCustomInfoSettings.Click += new System.EventHandler(this.btnOpenCustomInfoSettings_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.customPropertyListCtl1);
            this.groupBox1.ForeColor = System.Drawing.Color.FromArgb(80, 80, 80);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // customPropertyListCtl1
            // 
            resources.ApplyResources(this.customPropertyListCtl1, "customPropertyListCtl1");
            this.customPropertyListCtl1.CustomPropertyProvider = null;
            this.customPropertyListCtl1.Name = "customPropertyListCtl1";
            // 
            // panelVehiclePhoto
            // 
            this.panelVehiclePhoto.Controls.Add(this.lblVehicleImage);
            this.panelVehiclePhoto.Controls.Add(this.pbVehiclePictures);
            resources.ApplyResources(this.panelVehiclePhoto, "panelVehiclePhoto");
            this.panelVehiclePhoto.Name = "panelVehiclePhoto";
            // 
            // lblVehicleImage
            // 
            this.lblVehicleImage.AutoEllipsis = true;
            resources.ApplyResources(this.lblVehicleImage, "lblVehicleImage");
            this.lblVehicleImage.Name = "lblVehicleImage";
            // 
            // pbVehiclePictures
            // 
            this.pbVehiclePictures.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.pbVehiclePictures, "pbVehiclePictures");
            this.badgeCount.SetBadgeArea(this.pbVehiclePictures, new System.Drawing.Rectangle(1, 1, 20, 20));
            this.badgeCount.SetBadgeEnabled(this.pbVehiclePictures, true);
            this.pbVehiclePictures.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panelVehiclePhoto.SetEnableShadow(this.pbVehiclePictures, true);
            this.pbVehiclePictures.Name = "pbVehiclePictures";
            this.panelVehiclePhoto.SetShadowWidth(this.pbVehiclePictures, 3);
            this.pbVehiclePictures.TabStop = false;
            this.pbVehiclePictures.Click += new System.EventHandler(this.PbVehiclePictures_Click);
            // 
            // txtVehicleModel
            // 
            resources.ApplyResources(this.txtVehicleModel, "txtVehicleModel");
            this.txtVehicleModel.Name = "txtVehicleModel";
            this.dropShadowPanel1.SetShadowWidth(this.txtVehicleModel, 3);
            this.txtVehicleModel.ValidateOnEnter = true;
            // 
            // lblVehicleModel
            // 
            this.lblVehicleModel.AutoEllipsis = true;
            resources.ApplyResources(this.lblVehicleModel, "lblVehicleModel");
            this.lblVehicleModel.Name = "lblVehicleModel";
            // 
            // groupSeasons
            // 
            resources.ApplyResources(this.groupSeasons, "groupSeasons");
            this.groupSeasons.Controls.Add(this.flowLayoutPanel1);
            this.groupSeasons.ForeColor = System.Drawing.Color.FromArgb(80, 80, 80);
            this.groupSeasons.Name = "groupSeasons";
            this.groupSeasons.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.radioSeasonNone);
            this.flowLayoutPanel1.Controls.Add(this.radioSeasonSummer);
            this.flowLayoutPanel1.Controls.Add(this.radioSeasonAllseason);
            this.flowLayoutPanel1.Controls.Add(this.radioSeasonWinter);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // radioSeasonNone
            // 
            resources.ApplyResources(this.radioSeasonNone, "radioSeasonNone");
            this.radioSeasonNone.Name = "radioSeasonNone";
            this.radioSeasonNone.TabStop = true;
            this.radioSeasonNone.UseVisualStyleBackColor = true;
            this.radioSeasonNone.CheckedChanged += new System.EventHandler(this.radioSeason_CheckedChanged);
            // 
            // radioSeasonSummer
            // 
            this.radioSeasonSummer.Image = Tirescan.Gui.Properties.Resources.Season_Summer_32x32_dark;
            resources.ApplyResources(this.radioSeasonSummer, "radioSeasonSummer");
            this.radioSeasonSummer.Name = "radioSeasonSummer";
            this.radioSeasonSummer.TabStop = true;
            this.radioSeasonSummer.UseVisualStyleBackColor = true;
            this.radioSeasonSummer.CheckedChanged += new System.EventHandler(this.radioSeason_CheckedChanged);
            // 
            // radioSeasonAllseason
            // 
            this.radioSeasonAllseason.Image = Tirescan.Gui.Properties.Resources.Season_Allweather_32x32_dark;
            resources.ApplyResources(this.radioSeasonAllseason, "radioSeasonAllseason");
            this.radioSeasonAllseason.Name = "radioSeasonAllseason";
            this.radioSeasonAllseason.TabStop = true;
            this.radioSeasonAllseason.UseVisualStyleBackColor = true;
            this.radioSeasonAllseason.CheckedChanged += new System.EventHandler(this.radioSeason_CheckedChanged);
            // 
            // radioSeasonWinter
            // 
            this.radioSeasonWinter.Image = Tirescan.Gui.Properties.Resources.Season_Winter_32x32_dark;
            resources.ApplyResources(this.radioSeasonWinter, "radioSeasonWinter");
            this.radioSeasonWinter.Name = "radioSeasonWinter";
            this.radioSeasonWinter.TabStop = true;
            this.radioSeasonWinter.UseVisualStyleBackColor = true;
            this.radioSeasonWinter.CheckedChanged += new System.EventHandler(this.radioSeason_CheckedChanged);
            // 
            // lblId
            // 
            this.lblId.AutoEllipsis = true;
            resources.ApplyResources(this.lblId, "lblId");
            this.lblId.Name = "lblId";
            // 
            // txtVin
            // 
            this.txtVin.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtVin, "txtVin");
            this.txtVin.Name = "txtVin";
            this.dropShadowPanel1.SetShadowWidth(this.txtVin, 3);
            this.txtVin.ValidateOnEnter = true;
            // 
            // txtVehicleManufacturer
            // 
            resources.ApplyResources(this.txtVehicleManufacturer, "txtVehicleManufacturer");
            this.txtVehicleManufacturer.Name = "txtVehicleManufacturer";
            this.dropShadowPanel1.SetShadowWidth(this.txtVehicleManufacturer, 3);
            this.txtVehicleManufacturer.ValidateOnEnter = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Gray;
            this.label3.Name = "label3";
            // 
            // lblVin
            // 
            this.lblVin.AutoEllipsis = true;
            resources.ApplyResources(this.lblVin, "lblVin");
            this.lblVin.Name = "lblVin";
            // 
            // numMileage
            // 
            this.numMileage.DecimalPlaces = 0;
            this.numMileage.EmptyValue = -1D;
            resources.ApplyResources(this.numMileage, "numMileage");
            this.numMileage.Maximum = 3000000D;
            this.numMileage.Minimum = -1D;
            this.numMileage.Name = "numMileage";
            this.dropShadowPanel1.SetShadowWidth(this.numMileage, 3);
            this.numMileage.ValidateOnEnter = true;
            this.numMileage.Value = 0D;
            // 
            // lblLicensePlate
            // 
            this.lblLicensePlate.AutoEllipsis = true;
            resources.ApplyResources(this.lblLicensePlate, "lblLicensePlate");
            this.lblLicensePlate.Name = "lblLicensePlate";
            // 
            // lblComment
            // 
            this.lblComment.AutoEllipsis = true;
            resources.ApplyResources(this.lblComment, "lblComment");
            this.lblComment.Name = "lblComment";
            // 
            // lblVehicleManufacturer
            // 
            this.lblVehicleManufacturer.AutoEllipsis = true;
            resources.ApplyResources(this.lblVehicleManufacturer, "lblVehicleManufacturer");
            this.lblVehicleManufacturer.Name = "lblVehicleManufacturer";
            // 
            // txtComment
            // 
            resources.ApplyResources(this.txtComment, "txtComment");
            this.txtComment.Name = "txtComment";
            this.dropShadowPanel1.SetShadowWidth(this.txtComment, 3);
            // 
            // dtCreateDate
            // 
            this.dtCreateDate.CalendarForeColor = System.Drawing.Color.FromArgb(80, 80, 80);
            this.dtCreateDate.CalendarTitleForeColor = System.Drawing.Color.FromArgb(80, 80, 80);
            resources.ApplyResources(this.dtCreateDate, "dtCreateDate");
            this.dtCreateDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtCreateDate.Name = "dtCreateDate";
            this.dropShadowPanel1.SetShadowWidth(this.dtCreateDate, 3);
            // 
            // txtId
            // 
            resources.ApplyResources(this.txtId, "txtId");
            this.txtId.Name = "txtId";
            this.dropShadowPanel1.SetShadowWidth(this.txtId, 3);
            this.txtId.ValidateOnEnter = true;
            this.txtId.TextChanged += new System.EventHandler(this.TxtId_TextChanged);
            this.txtId.LostFocus += new System.EventHandler(this.TxtId_LostFocus);
            this.txtId.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtId_KeyDown);
            // 
            // txtLicensePlate
            // 
            this.txtLicensePlate.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.txtLicensePlate, "txtLicensePlate");
            this.txtLicensePlate.Name = "txtLicensePlate";
            this.dropShadowPanel1.SetShadowWidth(this.txtLicensePlate, 3);
            this.txtLicensePlate.ValidateOnEnter = true;
            // 
            // lblTimestamp
            // 
            this.lblTimestamp.AutoEllipsis = true;
            resources.ApplyResources(this.lblTimestamp, "lblTimestamp");
            this.lblTimestamp.Name = "lblTimestamp";
            // 
            // lblMileage
            // 
            this.lblMileage.AutoEllipsis = true;
            resources.ApplyResources(this.lblMileage, "lblMileage");
            this.lblMileage.Name = "lblMileage";
            // 
            // lblVehicleDetails
            // 
            this.lblVehicleDetails.BackColor = System.Drawing.Color.FromArgb(31, 56, 85);
            resources.ApplyResources(this.lblVehicleDetails, "lblVehicleDetails");
            this.panelVehicleProperties.SetEnableShadow(this.lblVehicleDetails, true);
            this.lblVehicleDetails.ForeColor = System.Drawing.SystemColors.Control;
            this.lblVehicleDetails.Name = "lblVehicleDetails";
            this.panelVehicleProperties.SetShadowColor(this.lblVehicleDetails, System.Drawing.Color.FromArgb(100, 100, 100));
            this.panelVehicleProperties.SetShadowWidth(this.lblVehicleDetails, 4);
            this.lblVehicleDetails.UseCompatibleTextRendering = true;
            // 
            // panelMilanix
            // 
            resources.ApplyResources(this.panelMilanix, "panelMilanix");
            this.panelMilanix.Controls.Add(this.panel2);
            this.panelMilanix.Controls.Add(this.label2);
            this.panelMilanix.Name = "panelMilanix";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.milanixStatusCtl1);
            this.panel2.Name = "panel2";
            // 
            // milanixStatusCtl1
            // 
            resources.ApplyResources(this.milanixStatusCtl1, "milanixStatusCtl1");
            this.milanixStatusCtl1.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.milanixStatusCtl1.Name = "milanixStatusCtl1";
            this.milanixStatusCtl1.ShowHistoryButton = true;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(31, 56, 85);
            resources.ApplyResources(this.label2, "label2");
            this.panelMilanix.SetEnableShadow(this.label2, true);
            this.label2.ForeColor = System.Drawing.SystemColors.Control;
            this.label2.Name = "label2";
            this.panelMilanix.SetShadowColor(this.label2, System.Drawing.Color.FromArgb(100, 100, 100));
            this.panelMilanix.SetShadowWidth(this.label2, 4);
            this.label2.UseCompatibleTextRendering = true;
            // 
            // panelServiceNotes
            // 
            this.panelServiceNotes.Controls.Add(this.panel3);
            this.panelServiceNotes.Controls.Add(this.panel1);
            resources.ApplyResources(this.panelServiceNotes, "panelServiceNotes");
            this.panelServiceNotes.Name = "panelServiceNotes";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(31, 56, 85);
            this.panel3.Controls.Add(this.lblRating);
            this.panel3.Controls.Add(this.btnOpenPdf);
            this.panel3.Controls.Add(this.btnParameter);
            this.panel3.Controls.Add(this.btnExtendedRatingMenu);
            resources.ApplyResources(this.panel3, "panel3");
            this.panelServiceNotes.SetEnableShadow(this.panel3, true);
            this.panel3.Name = "panel3";
            this.panelServiceNotes.SetShadowColor(this.panel3, System.Drawing.SystemColors.WindowFrame);
            this.panelServiceNotes.SetShadowWidth(this.panel3, 4);
            // 
            // lblRating
            // 
            this.lblRating.AutoEllipsis = true;
            this.lblRating.BackColor = System.Drawing.Color.FromArgb(31, 56, 85);
            resources.ApplyResources(this.lblRating, "lblRating");
            this.lblRating.ForeColor = System.Drawing.SystemColors.Control;
            this.lblRating.Name = "lblRating";
            this.lblRating.UseCompatibleTextRendering = true;
            // 
            // btnOpenPdf
            // 
            this.btnOpenPdf.BackColor = System.Drawing.Color.FromArgb(31, 56, 85);
            this.btnOpenPdf.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnOpenPdf, "btnOpenPdf");
            this.btnOpenPdf.FlatAppearance.BorderSize = 0;
            this.btnOpenPdf.Image = Tirescan.Gui.Properties.Resources.PDF_24x24;
            this.btnOpenPdf.Name = "btnOpenPdf";
            this.btnOpenPdf.UseVisualStyleBackColor = false;
            this.btnOpenPdf.Click += new System.EventHandler(this.btnOpenPdf_Click);
            // 
            // btnExtendedRatingMenu
            // 
            this.btnExtendedRatingMenu.BackColor = System.Drawing.Color.FromArgb(31, 56, 85);
            this.btnExtendedRatingMenu.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnExtendedRatingMenu, "btnExtendedRatingMenu");
            this.btnExtendedRatingMenu.FlatAppearance.BorderSize = 0;
            this.btnExtendedRatingMenu.Image = Tirescan.Gui.Properties.Resources.Expand_16x16_light;
            this.btnExtendedRatingMenu.Name = "btnExtendedRatingMenu";
            this.btnExtendedRatingMenu.UseVisualStyleBackColor = false;
            this.btnExtendedRatingMenu.Click += new System.EventHandler(this.btnExtendedRatingMenu_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.txtServiceNotes);
            this.panel1.Name = "panel1";
            this.panelServiceNotes.SetShadowWidth(this.panel1, 3);
            // 
            // txtServiceNotes
            // 
            this.txtServiceNotes.BackColor = System.Drawing.Color.White;
            this.txtServiceNotes.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.txtServiceNotes, "txtServiceNotes");
            this.txtServiceNotes.ForeColor = System.Drawing.Color.FromArgb(80, 80, 80);
            this.txtServiceNotes.Name = "txtServiceNotes";
            this.txtServiceNotes.ReadOnly = true;
            this.txtServiceNotes.TabStop = false;
            // 
            // contextExtendedRatingMenu
            // 
            this.contextExtendedRatingMenu.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextExtendedRatingMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnRevaluateVehicleRating});
            this.contextExtendedRatingMenu.Name = "contextExtendedRatingMenu";
            resources.ApplyResources(this.contextExtendedRatingMenu, "contextExtendedRatingMenu");
            // 
            // btnRevaluateVehicleRating
            // 
            this.btnRevaluateVehicleRating.Image = Tirescan.Gui.Properties.Resources.Refresh_24x24;
            this.btnRevaluateVehicleRating.Name = "btnRevaluateVehicleRating";
            resources.ApplyResources(this.btnRevaluateVehicleRating, "btnRevaluateVehicleRating");
            this.btnRevaluateVehicleRating.Click += new System.EventHandler(this.btnRevaluateVehicleRating_Click);
            // 
            // badgeCount
            // 
            this.badgeCount.BackColor = System.Drawing.Color.FromArgb(210, 255, 255, 255);
            this.badgeCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            // 
            // VehiclePage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelVehicleView);
            this.Controls.Add(this.dropShadowPanel3);
            this.ForeColor = System.Drawing.Color.FromArgb(80, 80, 80);
            this.Name = "VehiclePage";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.OnLoad);
            this.dropShadowPanel3.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panelVehicleProperties.ResumeLayout(false);
            this.dropShadowPanel1.ResumeLayout(false);
            this.dropShadowPanel1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panelVehiclePhoto.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbVehiclePictures)).EndInit();
            this.groupSeasons.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panelMilanix.ResumeLayout(false);
            this.panelMilanix.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panelServiceNotes.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.contextExtendedRatingMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindSrcProject)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Owns the tooltip, context menu, binding source and badge created in InitializeComponent;
        /// Dispose disposes it when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer? components = null;
        protected System.Windows.Forms.Label lblId;
        protected Tirescan.Forms.TsTextBox txtComment;
        protected System.Windows.Forms.Label lblComment;
        protected Tirescan.Forms.NumericTextBox numMileage;
        protected System.Windows.Forms.Label lblMileage;
        protected Tirescan.Forms.TsTextBox txtLicensePlate;
        protected System.Windows.Forms.Label lblLicensePlate;
        protected Tirescan.Forms.TsTextBox txtVin;
        protected System.Windows.Forms.Label lblVin;
        protected Tirescan.Forms.TsTextBox txtVehicleManufacturer;
        protected System.Windows.Forms.Label lblVehicleManufacturer;
        protected System.Windows.Forms.DateTimePicker dtCreateDate;
        protected System.Windows.Forms.Label lblTimestamp;
        protected Tirescan.Forms.TsTextBox txtId;
        private Tirescan.Forms.DropShadowPanel dropShadowPanel3;
        /// <summary>
        /// Holds at most one vehicle view; the Project setter removes and disposes it before adding
        /// the next.
        /// </summary>
        private System.Windows.Forms.Panel panelVehicleView;
        protected System.Windows.Forms.Label label3;
        /// <summary>
        /// The one data source for every field binding; the Project setter swaps its DataSource,
        /// and OnProjectPropertyChanged walks its CurrencyManager bindings.
        /// </summary>
        private System.Windows.Forms.BindingSource bindSrcProject;
        protected System.Windows.Forms.PictureBox pbVehiclePictures;
        private System.Windows.Forms.ToolTip toolTip1;
        protected System.Windows.Forms.Label lblVehicleImage;
        private System.Windows.Forms.Button btnParameter;
        private Tirescan.Forms.DropShadowPanel panelServiceNotes;
        private System.Windows.Forms.Button btnOpenPdf;
        private System.Windows.Forms.TextBox txtServiceNotes;
        private Tirescan.Forms.DropShadowPanel panel8;
        private Tirescan.Forms.DropShadowPanel panelVehicleProperties;
        private Tirescan.Forms.DropShadowPanel panelVehiclePhoto;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblVehicleDetails;
        private System.Windows.Forms.Label lblRating;
        private Tirescan.Forms.DropShadowPanel dropShadowPanel1;
        private System.Windows.Forms.GroupBox groupSeasons;
        private System.Windows.Forms.RadioButton radioSeasonSummer;
        private System.Windows.Forms.RadioButton radioSeasonAllseason;
        private System.Windows.Forms.RadioButton radioSeasonWinter;
        private System.Windows.Forms.RadioButton radioSeasonNone;
        private Tirescan.Forms.DropShadowPanel panelMilanix;
        private System.Windows.Forms.Panel panel2;
        private MilanixStatusCtl milanixStatusCtl1;
        private System.Windows.Forms.Label label2;
        protected Tirescan.Forms.TsTextBox txtVehicleModel;
        protected System.Windows.Forms.Label lblVehicleModel;
        private System.Windows.Forms.Button btnExtendedRatingMenu;
        private System.Windows.Forms.ContextMenuStrip contextExtendedRatingMenu;
        private System.Windows.Forms.ToolStripMenuItem btnRevaluateVehicleRating;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnOpenCustomInfoSettings;
        /// <summary>
        /// Draws the picture count on pbVehiclePictures in a 20 by 20 area at (1, 1);
        /// UpdateVehiclePictures turns it on and off.
        /// </summary>
        private Tirescan.Forms.Badge badgeCount;
        private CustomPropertyListCtl customPropertyListCtl1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel panel3;

        #endregion

        #endregion
    }
}
