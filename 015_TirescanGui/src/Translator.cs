/*
 * Turns a license state into its localized display text.
 */
using LANNELIO;
using LANNELIO.Database;
using static Tirescan.Gui.Properties.Strings;

namespace Tirescan.Gui
{
    public static class Translator
    {
        public static string TranslateLicenseState(LicenseState state)
        {
            switch (state)
            {
                case LicenseState.NotAvailable:
                    return LicenseNotAvailable;
                case LicenseState.NotChecked:
                    return LicenseNotChecked;
                case LicenseState.Valid:
                    return LicenseValid;
                case LicenseState.Invalid:
                    return LicenseInvalid;
                case LicenseState.Expired:
                    return LicenseExpired;
                default:
                    // Enum values without a translation fall back to their member name.
                    return state.ToString();
            }
        }
    }
}
