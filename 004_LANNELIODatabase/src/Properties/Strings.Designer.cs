namespace LANNELIO.Database.Properties
{
    /// <summary>Texts of Strings.resx.</summary>
    public class Strings
    {
        public static global::System.Resources.ResourceManager ResourceManager { get; } = new("LANNELIO.Database.Properties.Strings", typeof(Strings).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string CheckYourInternetAndTryAgain => ResourceManager.GetString("CheckYourInternetAndTryAgain", Culture)!;
        public static string ContactSupport => ResourceManager.GetString("ContactSupport", Culture)!;
        public static string ContactYourNetworkAdmin => ResourceManager.GetString("ContactYourNetworkAdmin", Culture)!;
        public static string LicenseCouldNotDeactivated => ResourceManager.GetString("LicenseCouldNotDeactivated", Culture)!;
        public static string LicenseDeactivated => ResourceManager.GetString("LicenseDeactivated", Culture)!;
        public static string TryAgain => ResourceManager.GetString("TryAgain", Culture)!;
    }
}
