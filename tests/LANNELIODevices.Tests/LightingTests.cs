using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using LANNELIO.Devices;
using LANNELIO.Devices.Lighting;
using Xunit;

namespace LANNELIODevices.Tests
{
    public class LightingTests
    {
        /// <summary>
        /// Settings of a lighting device as the device's settings class declares them.
        /// </summary>
        private class DeviceSettings : ApplicationSettingsBase
        {
            /// <summary>
            /// Starts from the defaults, not from what an earlier run saved.
            /// </summary>
            public DeviceSettings() => TireCameraLightingProfiles = "";

            [UserScopedSetting, DefaultSettingValue("")]
            public string TireCameraLightingProfiles
            {
                get => (string)this[nameof(TireCameraLightingProfiles)];
                set => this[nameof(TireCameraLightingProfiles)] = value;
            }
        }

        /// <summary>
        /// A lighting device joined to the helper the way the TSC device does it.
        /// </summary>
        private class LightingDevice : ITireCameraLightingDevice
        {
            public LightingDevice(ApplicationSettingsBase settings) => Helper = new TireCameraLightingDeviceHelper(this, settings);
            public TireCameraLightingDeviceHelper Helper { get; }
            public bool IsTireCameraLightingEnabled { get; set; } = true;
            public ILighting TireCameraLightingSystem { get; set; }
            public LightingProfile[] GetTireCameraLightingProfiles() => Helper.LoadLightingProfiles();
            public LightingProfile[] GetDefaultTireCameraLightingProfiles() => new LightingProfile[] { new DuoLightingProfile("DefaultBrightness", 0.25f, 0.25f) };
            public void SetTireCameraLightingProfiles(IEnumerable<LightingProfile> lightingProfiles) => Helper.SetLightingProfiles(lightingProfiles);
            public Task<bool> TryLoadLightProfileAsync(string profile) => Task.Run(() => TireCameraLightingDeviceHelper.TryLoadLightProfile(this, profile));
        }

        [Fact]
        public void ProfilesAreStoredAndReadBackIntoTheLighting()
        {
            var device = new LightingDevice(new DeviceSettings());
            var lighting = (DuoLighting)TireCameraLightingDeviceHelper.CreateDuoLightingByDevice(device);
            device.TireCameraLightingSystem = lighting;
            Assert.Equal("DefaultBrightness", lighting.GetLightingProfiles().Single().ProfileKey);

            device.SetTireCameraLightingProfiles(new LightingProfile[]
            {
                new DuoLightingProfile("DefaultBrightness", 0.3f, 0.4f),
                new SingleLightingProfile("PhotoBrightness", 1f),
            });

            LightingProfile[] stored = device.Helper.LoadLightingProfiles();
            var duo = Assert.IsType<DuoLightingProfile>(stored[0]);
            Assert.Equal((0.3f, 0.4f), (duo.LeftBrightness, duo.RightBrightness));
            Assert.Equal(1f, Assert.IsType<SingleLightingProfile>(stored[1]).Brightness);

            lighting.Open();
            Assert.True(device.TryLoadLightProfileAsync("PhotoBrightness").Result);
            Assert.Equal(("PhotoBrightness", 1f, 1f), (lighting.CurrentLightProfile, lighting.LeftBrightness, lighting.RightBrightness));
        }

        [Fact]
        public void LoadingFailsWhenClosedUnknownOrDisabled()
        {
            var device = new LightingDevice(new DeviceSettings());
            var lighting = (DuoLighting)TireCameraLightingDeviceHelper.CreateDuoLightingByDevice(device);
            device.TireCameraLightingSystem = lighting;

            Assert.Throws<LightingConnectionException>(() => lighting.LoadLightProfile("DefaultBrightness"));
            Assert.False(lighting.TryLoadLightProfile("DefaultBrightness"));

            lighting.Open();
            Assert.False(lighting.TryLoadLightProfile("NoSuchProfile"));
            device.IsTireCameraLightingEnabled = false;
            Assert.False(TireCameraLightingDeviceHelper.TryLoadLightProfile(device, "DefaultBrightness"));
            Assert.Equal("Off", lighting.CurrentLightProfile);

            // A profile set without "DefaultBrightness" moves the current profile to the first one.
            lighting.LoadLightProfile("DefaultBrightness");
            lighting.SetLightProfiles(new[] { new DuoLightingProfile("A", 0, 0), new DuoLightingProfile("B", 0, 0) });
            Assert.Equal("A", lighting.CurrentLightProfile);
            Assert.ThrowsAny<ArgumentException>(() => lighting.SetLightProfiles(new[] { new DuoLightingProfile("A", 0, 0), new DuoLightingProfile("A", 1, 1) }));

            // Profiles can be set again after all of them were taken away.
            lighting.SetLightProfiles(Array.Empty<LightingProfile>());
            lighting.SetLightProfiles(new[] { new DuoLightingProfile("B", 0, 0) });
            Assert.Equal("B", lighting.CurrentLightProfile);
        }
    }
}
