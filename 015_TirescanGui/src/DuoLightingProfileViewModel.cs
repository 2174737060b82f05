/*
 * Wraps a DuoLightingProfile for data binding, showing its left and right brightness fractions as
 * percentages with one decimal and tracking which side was edited. Edits stay in the wrapper's own
 * fields until AcceptChangesToProfile copies the changed sides back into the wrapped profile and
 * clears the flags. CreateLightProfile builds a separate copy from the current values without
 * touching the original.
 */
using LANNELIO.Devices.Lighting;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Tirescan.Gui
{
    /// <summary>
    /// Provides a shallow wrapper of <see cref="DuoLightingProfile"/>.
    /// </summary>
    internal class DuoLightingProfileViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Hold the percentage values shown in the UI, e.g. 45.7 for a stored brightness of 0.457.
        /// </summary>
        private double _leftBrightnessPercentage;
        private double _rightBrightnessPercentage;

        public DuoLightingProfile OriginalLightingProfile { get; }

        public double LeftBrightnessPercentage
        {
            get => _leftBrightnessPercentage;
            set
            {
                // Skipping equal values keeps a binding that writes back the same number from
                // marking the side as changed or raising a change event.
                if (value != _leftBrightnessPercentage)
                {
                    _leftBrightnessPercentage = value;
                    LeftBrightnessChanged = true;
                    OnPropertyChanged(nameof(LeftBrightnessPercentage));
                }
            }
        }

        public double RightBrightnessPercentage
        {
            get => _rightBrightnessPercentage;
            set
            {
                if (value != _rightBrightnessPercentage)
                {
                    _rightBrightnessPercentage = value;
                    RightBrightnessChanged = true;
                    OnPropertyChanged(nameof(RightBrightnessPercentage));
                }
            }
        }

        public bool LeftBrightnessChanged { get; set; }
        public bool RightBrightnessChanged { get; set; }

        public bool BrightnessChanged => LeftBrightnessChanged || RightBrightnessChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public DuoLightingProfileViewModel(DuoLightingProfile lightingProfile)
        {
            OriginalLightingProfile = lightingProfile ?? throw new ArgumentNullException(nameof(lightingProfile));

            LeftBrightnessPercentage = DuoLightingProfileViewModel.ToPercentage(lightingProfile.LeftBrightness);
            RightBrightnessPercentage = DuoLightingProfileViewModel.ToPercentage(lightingProfile.RightBrightness);

            // The initial values went through the setters, which raise the changed flags, so both
            // flags are reset to make a fresh wrapper report no changes.
            LeftBrightnessChanged = false;
            RightBrightnessChanged = false;
        }

        /// <summary>
        /// Builds a new profile with the original's key and the current percentages, leaving
        /// OriginalLightingProfile and the changed flags untouched.
        /// </summary>
        public LightingProfile CreateLightProfile()
        {
            var profile = new DuoLightingProfile();
            profile.ProfileKey = OriginalLightingProfile.ProfileKey;

            profile.LeftBrightness = (float)ToDecimal(LeftBrightnessPercentage);
            profile.RightBrightness = (float)ToDecimal(RightBrightnessPercentage);

            return profile;
        }

        /// <summary>
        /// Writes back only the sides whose flag is set, clearing each flag, and returns true if at
        /// least one side was written.
        /// </summary>
        public bool AcceptChangesToProfile()
        {
            var hasChanges = false;
            if (LeftBrightnessChanged)
            {
                OriginalLightingProfile.LeftBrightness = (float)ToDecimal(LeftBrightnessPercentage);
                hasChanges = true;
                LeftBrightnessChanged = false;
            }
            if (RightBrightnessChanged)
            {
                OriginalLightingProfile.RightBrightness = (float)ToDecimal(RightBrightnessPercentage);
                hasChanges = true;
                RightBrightnessChanged = false;
            }
            return hasChanges;
        }

        public static double ToPercentage(double decimalValue)
        {
            // Scales a 0–1 fraction to percent rounded to one decimal: 0.4567 becomes 45.67, then
            // 45.7.
            return Math.Round(decimalValue * 100, 1);
        }

        public static double ToDecimal(double percentageValue)
        {
            // Inverse of ToPercentage, rounded to three decimals, so 45.7 becomes 0.457.
            return Math.Round(percentageValue / 100, 3);
        }

        private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
