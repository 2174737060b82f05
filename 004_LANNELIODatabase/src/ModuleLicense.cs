namespace LANNELIO.Database
{
    /// <summary>
    /// A licence key activated for one client (hardware id), with the software modules it unlocks.
    /// Its state is set by <see cref="LicenseServer"/> and stored by <see cref="LicenseFile"/>.
    /// </summary>
    public class ModuleLicense
    {
        /// <summary>
        /// Failed online checks allowed before the licence stops counting as usable while unchecked;
        /// -1 ignores failed checks. Set through <see cref="LicenseServer.MaximumFailCheckCount"/>.
        /// </summary>
        public static int MaxFailCheckCount { get; set; } = -1;

        public string? LicenseKey { get; set; }

        public string ClientId { get; set; }

        public LicenseState LicenseState { get; set; }

        public int[]? Modules { get; set; }

        public DateTime ActivationTime { get; set; }

        /// <summary>Days the licence is valid from its activation, as the server tells.</summary>
        public int? ExpiryDays { get; set; }

        /// <summary>Last day the licence is valid; default when it never expires.</summary>
        public DateTime ExpiryDate { get; set; }

        public bool HasExpiryDate => ExpiryDate != default;

        /// <summary>Days left counting today, so a licence that ends today gives 1; null without expiry.</summary>
        public int? ExpiryDaysIncludeToday => HasExpiryDate ? (ExpiryDate.Date - DateTime.Today).Days + 1 : null;

        /// <summary>OCR token without 'Token ' prefix.</summary>
        public string? OcrToken { get; set; }

        /// <summary>Online checks that failed for want of a connection since the last completed one.</summary>
        public uint CheckFailCount { get; set; }

        public DateTime LastCheckDate { get; set; }

        public bool IsExpired => LicenseState == LicenseState.Expired || (HasExpiryDate && ExpiryDate.Date < DateTime.Today);

        public bool IsFailCheckExceeded => MaxFailCheckCount > -1 && CheckFailCount > MaxFailCheckCount;

        public bool IsLicenseValid => LicenseState == LicenseState.Valid && !IsExpired;

        /// <summary>Valid, or not confirmed because the server could not be reached within the allowed failed checks.</summary>
        public bool IsLicenseValidOrUnchecked => IsLicenseValid || (LicenseState == LicenseState.Unchecked && !IsExpired && !IsFailCheckExceeded);

        public ModuleLicense(string? licenseKey, string clientId, LicenseState licenseState)
        {
            LicenseKey = licenseKey;
            ClientId = clientId;
            LicenseState = licenseState;
        }

        public ModuleLicense(string? licenseKey, string clientId, LicenseState licenseState, int[]? modules, uint checkFailCount, DateTime lastCheckDate)
            : this(licenseKey, clientId, licenseState)
        {
            Modules = modules;
            CheckFailCount = checkFailCount;
            LastCheckDate = lastCheckDate;
        }

        public ModuleLicense(ModuleLicense license)
            : this(license.LicenseKey, license.ClientId, license.LicenseState, license.Modules?.ToArray(), license.CheckFailCount, license.LastCheckDate)
        {
            ActivationTime = license.ActivationTime;
            ExpiryDays = license.ExpiryDays;
            ExpiryDate = license.ExpiryDate;
            OcrToken = license.OcrToken;
        }

        public bool ContainsModule(int moduleId) => Modules?.Contains(moduleId) == true;
    }
}
