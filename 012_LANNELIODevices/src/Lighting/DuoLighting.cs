// Stand-in for the controller of the two tire camera lamps (left and right). No lamps are attached
// here: the controller accepts the commands once opened and keeps the brightness it was given.
using System;
using LANNELIO.Devices.Properties;

namespace LANNELIO.Devices.Lighting
{
    public class DuoLighting : BaseTireCameraLighting
    {
        private bool isOpen;

        public override bool IsOpen => isOpen;

        /// <summary>
        /// Brightness of the lamps, 0 to 1.
        /// </summary>
        public float LeftBrightness { get; private set; }
        public float RightBrightness { get; private set; }

        public override void Open() => isOpen = true;

        public override void Close() => isOpen = false;

        /// <summary>
        /// "Off" switches both lamps off; an unknown key returns false.
        /// </summary>
        public override bool LoadLightProfile(string profileKey)
        {
            if (profileKey == "Off")
            {
                LoadLightProfile(new DuoLightingProfile("Off", 0, 0));
                return true;
            }
            var profile = GetLightProfile(profileKey);
            if (profile == null)
            {
                return false;
            }
            LoadLightProfile(profile);
            return true;
        }

        public override void LoadLightProfile(LightingProfile profile)
        {
            if (!isOpen)
            {
                throw new LightingConnectionException(string.Format(ErrorStrings.FAILED_TO_SET_LIGHTING, "not open"));
            }
            switch (profile)
            {
                case DuoLightingProfile duo:
                    LeftBrightness = duo.LeftBrightness;
                    RightBrightness = duo.RightBrightness;
                    break;
                case SingleLightingProfile single:
                    LeftBrightness = RightBrightness = single.Brightness;
                    break;
                default:
                    throw new ArgumentException(string.Format(ErrorStrings.FAILED_TO_SET_LIGHTING, profile?.ProfileKey), nameof(profile));
            }
            CurrentLightProfile = profile.ProfileKey;
        }
    }
}
