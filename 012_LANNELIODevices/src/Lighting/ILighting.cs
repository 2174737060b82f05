namespace LANNELIO.Devices
{
    /// <summary>
    /// A lighting system whose brightness is set by named profiles.
    /// </summary>
    public interface ILighting
    {
        bool IsOpen { get; }

        void Open();

        void Close();

        bool TryLoadLightProfile(string profileKey);

        void LoadLightProfile(LANNELIO.Devices.Lighting.LightingProfile profile);

        LANNELIO.Devices.Lighting.LightingProfile GetLightProfile(string profileKey);
    }
}
