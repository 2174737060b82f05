/*
 * Lets the user view, edit and try out the left and right brightness of three lighting profiles
 * fetched from a tire camera lighting device. Once the control has loaded, each assignment of
 * LightingDevice rebuilds one DuoLightingProfileViewModel per profile and binds the numeric boxes
 * to its percentages, so typing changes only the view models. The set buttons copy a view model
 * into a new profile and load it onto the lighting on a worker thread, disabling the profile
 * buttons meanwhile through LightProfileCanBeChanged. AcceptChangedProfiles later writes the edits
 * into the wrapped profile objects and sends just the changed ones to the device.
 */
using LANNELIO;
using LANNELIO.Devices;
using LANNELIO.Devices.Lighting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tirescan.Forms;

namespace Tirescan.Gui
{
    public partial class DuoLightingSettingControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true so the profile buttons begin enabled; it is bound to their Enabled property
        /// in OnLoad.
        /// </summary>
        private bool _lightProfileCanBeChanged = true;
        /// <summary>
        /// Set at the end of OnLoad; before that UpdateBindings returns at once, and OnLoad calls
        /// it itself, so a device assigned before load is picked up then.
        /// </summary>
        private bool isLoaded;
        private LANNELIO.Devices.ITireCameraLightingDevice _lightingDevice;

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// One wrapper per named profile; null when the lighting has no such profile or it is not a
        /// DuoLightingProfile, which also disables that group's boxes and button.
        /// </summary>
        private DuoLightingProfileViewModel? DefaultLightProfile { get; set; }
        private DuoLightingProfileViewModel? PhotoLightProfile { get; set; }
        private DuoLightingProfileViewModel? MeasurementLightProfile { get; set; }

        public bool LightProfileCanBeChanged
        {
            get => _lightProfileCanBeChanged;
            set
            {
                // Raises PropertyChanged even when the value is unchanged; the button bindings
                // added in OnLoad listen to this event to refresh Enabled.
                _lightProfileCanBeChanged = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LightProfileCanBeChanged)));
            }
        }

        [DefaultValue(null)]
        public LANNELIO.Devices.ITireCameraLightingDevice? LightingDevice
        {
            get => _lightingDevice;
            set
            {
                // Rebinding on every set replaces the view models, discarding any unsaved edits
                // held by the previous ones.
                _lightingDevice = value;
                UpdateBindings();
            }
        }

        public DuoLightingSettingControl()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // One-way bindings: Never means the buttons never write back, and the PropertyChanged
            // event drives Enabled, so the three set buttons turn off while a profile loads. The
            // off button is left out and stays usable.
            btnSetDefaultProfile.DataBindings.Add("Enabled", this, nameof(LightProfileCanBeChanged), false, DataSourceUpdateMode.Never);
            btnSetCaptureProfile.DataBindings.Add("Enabled", this, nameof(LightProfileCanBeChanged), false, DataSourceUpdateMode.Never);
            btnSetMeasurementProfile.DataBindings.Add("Enabled", this, nameof(LightProfileCanBeChanged), false, DataSourceUpdateMode.Never);

            isLoaded = true;
            UpdateBindings();
        }

        private void UpdateBindings()
        {
            if (!isLoaded)
            {
                return;
            }

            // Null-conditional access lets a missing device or lighting system fall through to
            // null profiles, disabling every box and set button below.
            var lighting = LightingDevice?.TireCameraLightingSystem;
            var defaultLight = lighting?.GetLightProfile("DefaultBrightness");
            var photoLight = lighting?.GetLightProfile("PhotoBrightness");
            var measureLight = lighting?.GetLightProfile("MeasurementBrightness");

            // Clearing first keeps repeated calls from stacking a second binding on the same Value
            // property.
            numTCLightLeftIdleBrightness.DataBindings.Clear();
            numTCLightRightIdleBrightness.DataBindings.Clear();
            numTCLightLeftCaptureBrightness.DataBindings.Clear();
            numTCLightRightCaptureBrightness.DataBindings.Clear();
            numTCLightLeftMeasurementBrightness.DataBindings.Clear();
            numTCLightRightMeasurementBrightness.DataBindings.Clear();

            if (defaultLight is DuoLightingProfile duoDefaultLight)
            {
                DefaultLightProfile = new DuoLightingProfileViewModel(duoDefaultLight);
                // OnPropertyChanged pushes each edit straight into the view model, which sets its
                // changed flag.
                numTCLightLeftIdleBrightness.DataBindings.Add(nameof(numTCLightLeftIdleBrightness.Value), DefaultLightProfile, nameof(DefaultLightProfile.LeftBrightnessPercentage), false, DataSourceUpdateMode.OnPropertyChanged);
                numTCLightRightIdleBrightness.DataBindings.Add(nameof(numTCLightRightIdleBrightness.Value), DefaultLightProfile, nameof(DefaultLightProfile.RightBrightnessPercentage), false, DataSourceUpdateMode.OnPropertyChanged);
            }
            else
            {
                DefaultLightProfile = null;
            }
            // The boxes and set button of a group are enabled only when that group has a view
            // model.
            numTCLightLeftIdleBrightness.Enabled = numTCLightRightIdleBrightness.Enabled = btnSetDefaultProfile.Enabled = !(DefaultLightProfile is null);

            if (photoLight is DuoLightingProfile duoPhotoLight)
            {
                PhotoLightProfile = new DuoLightingProfileViewModel(duoPhotoLight);
                numTCLightLeftCaptureBrightness.DataBindings.Add(nameof(numTCLightLeftCaptureBrightness.Value), PhotoLightProfile, nameof(PhotoLightProfile.LeftBrightnessPercentage), false, DataSourceUpdateMode.OnPropertyChanged);
                numTCLightRightCaptureBrightness.DataBindings.Add(nameof(numTCLightRightCaptureBrightness.Value), PhotoLightProfile, nameof(PhotoLightProfile.RightBrightnessPercentage), false, DataSourceUpdateMode.OnPropertyChanged);
            }
            else
            {
                PhotoLightProfile = null;
            }
            numTCLightLeftCaptureBrightness.Enabled = numTCLightRightCaptureBrightness.Enabled = btnSetCaptureProfile.Enabled = !(PhotoLightProfile is null);

            if (measureLight is DuoLightingProfile duoMeasureLight)
            {
                MeasurementLightProfile = new DuoLightingProfileViewModel(duoMeasureLight);
                numTCLightLeftMeasurementBrightness.DataBindings.Add(nameof(numTCLightLeftMeasurementBrightness.Value), MeasurementLightProfile, nameof(MeasurementLightProfile.LeftBrightnessPercentage), false, DataSourceUpdateMode.OnPropertyChanged);
                numTCLightRightMeasurementBrightness.DataBindings.Add(nameof(numTCLightRightMeasurementBrightness.Value), MeasurementLightProfile, nameof(MeasurementLightProfile.RightBrightnessPercentage), false, DataSourceUpdateMode.OnPropertyChanged);
            }
            else
            {
                MeasurementLightProfile = null;
            }
            numTCLightLeftMeasurementBrightness.Enabled = numTCLightRightMeasurementBrightness.Enabled = btnSetMeasurementProfile.Enabled = !(MeasurementLightProfile is null);
        }

        public bool AcceptChangedProfiles()
        {
            // Without a device there is nowhere to send changes, so nothing is accepted and the
            // view models keep their pending flags.
            if (LightingDevice is null)
            {
                return false;
            }

            var changeProfiles = new List<LightingProfile>();
            if (DefaultLightProfile != null)
            {
                // Old values are read before AcceptChangesToProfile overwrites the original
                // profile, so the log line can show both.
                var oldLeft = DuoLightingProfileViewModel.ToPercentage(DefaultLightProfile.OriginalLightingProfile.LeftBrightness);
                var oldRight = DuoLightingProfileViewModel.ToPercentage(DefaultLightProfile.OriginalLightingProfile.RightBrightness);
                if (DefaultLightProfile.AcceptChangesToProfile())
                {
                    Logger.Log($"Lighting profile default changed (New: L={DefaultLightProfile.LeftBrightnessPercentage}% R={DefaultLightProfile.RightBrightnessPercentage}%, " +
                        $"Old: L={oldLeft}% R={oldRight}%).");
                    // The wrapped original, now holding the new values, is queued rather than a
                    // copy.
                    changeProfiles.Add(DefaultLightProfile.OriginalLightingProfile);
                }
            }
            if (PhotoLightProfile != null)
            {
                var oldLeft = DuoLightingProfileViewModel.ToPercentage(PhotoLightProfile.OriginalLightingProfile.LeftBrightness);
                var oldRight = DuoLightingProfileViewModel.ToPercentage(PhotoLightProfile.OriginalLightingProfile.RightBrightness);
                if (PhotoLightProfile.AcceptChangesToProfile())
                {
                    Logger.Log($"Lighting profile photo changed (New: L={PhotoLightProfile.LeftBrightnessPercentage}% R={PhotoLightProfile.RightBrightnessPercentage}%, " +
                        $"Old: L={oldLeft}% R={oldRight}%).");
                    changeProfiles.Add(PhotoLightProfile.OriginalLightingProfile);
                }
            }
            if (MeasurementLightProfile != null)
            {
                var oldLeft = DuoLightingProfileViewModel.ToPercentage(MeasurementLightProfile.OriginalLightingProfile.LeftBrightness);
                var oldRight = DuoLightingProfileViewModel.ToPercentage(MeasurementLightProfile.OriginalLightingProfile.RightBrightness);
                if (MeasurementLightProfile.AcceptChangesToProfile())
                {
                    Logger.Log($"Lighting profile measurement changed (New: L={MeasurementLightProfile.LeftBrightnessPercentage}% R={MeasurementLightProfile.RightBrightnessPercentage}%, " +
                        $"Old: L={oldLeft}% R={oldRight}%).");
                    changeProfiles.Add(MeasurementLightProfile.OriginalLightingProfile);
                }
            }

            // The device is called only when at least one profile changed; true tells the caller
            // something was sent.
            if (changeProfiles.Count > 0)
            {
                LightingDevice.SetTireCameraLightingProfiles(changeProfiles);
                return true;
            }

            return false;
        }

        private async Task LoadLightProfileAsync(LightingProfile profile)
        {
            // A null profile, which the click handlers pass when their view model is null, throws
            // here and is reported by their catch blocks.
            ArgumentNullException.ThrowIfNull(profile);

            var lighting = LightingDevice?.TireCameraLightingSystem;
            if (lighting is null)
            {
                throw new InvalidOperationException("No lighting defined.");
            }

            try
            {
                // Disables the three set buttons through their bindings so no second load starts
                // meanwhile; finally re-enables them even when loading throws.
                LightProfileCanBeChanged = false;
                // The blocking load runs on a worker thread so the UI stays responsive; when
                // started from the UI thread, the await resumes there before finally touches the
                // property.
                await Task.Run(() => lighting.LoadLightProfile(profile));
            }
            finally
            {
                LightProfileCanBeChanged = true;
            }
        }

        /// <summary>
        /// Async void handlers must catch everything themselves, since an exception escaping one
        /// would not reach any caller.
        /// </summary>
        private async void btnSetOff_Click(object sender, EventArgs e)
        {
            try
            {
                // Builds its profile directly instead of from a view model, so it works whatever
                // profiles the device has.
                await LoadLightProfileAsync(new DuoLightingProfile("Off"));
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void btnSetDefaultProfile_Click(object sender, EventArgs e)
        {
            try
            {
                // Loads a copy of the current, possibly unaccepted values, so the lights can be
                // tried without changing the stored profile or its changed flags.
                var profile = DefaultLightProfile?.CreateLightProfile();
                await LoadLightProfileAsync(profile);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            finally
            {
                // Focus is put back on the button whichever way the load ended.
                btnSetDefaultProfile.Focus();
            }
        }

        private async void btnSetCaptureProfile_Click(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as the default button, applied to the photo profile.
                var profile = PhotoLightProfile?.CreateLightProfile();
                await LoadLightProfileAsync(profile);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            finally
            {
                btnSetCaptureProfile.Focus();
            }
        }

        private async void btnSetMeasurementProfile_Click(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as the default button, applied to the measurement profile.
                var profile = MeasurementLightProfile?.CreateLightProfile();
                await LoadLightProfileAsync(profile);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            finally
            {
                btnSetMeasurementProfile.Focus();
            }
        }
    }
}
