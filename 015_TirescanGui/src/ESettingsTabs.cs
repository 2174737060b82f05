namespace Tirescan.Gui
{
    /// <summary>
    /// The tab or setting that <see cref="SettingsForm.OpenTab(ESettingsTabs)"/> shows.
    /// </summary>
    public enum ESettingsTabs
    {
        TabGeneral,
        TabService,
        TabQrCode,
        TabOcr,
        TabExtensions,
        SettCustomerLogo,
        SettMilanix,
        SettVisualInspections,
        CustomVehicleInfoList,
        TirePhotoSettings,
        ExtensionsGroup,
        ExtensionsSettingsButton
    }
}
