/*
 * Reads a license text embedded as a resource in the application's entry assembly, checks it with
 * Portable.Licensing and returns a read-only summary, or throws LicenseException on any rejection.
 * Validate runs the steps in order: read the resource, load it, check signature and trial expiry,
 * require a product feature, parse the licensed major version and compare it with this assembly's
 * major version. Only after every check passes does it build a LicenseInfo, with days remaining
 * and trial-expired flags worked out from the license expiration.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Portable.Licensing;
using Portable.Licensing.Validation;

namespace PelleRio.Net.Internal {
    /// <summary>
    /// Immutable snapshot of a license that passed Validate; every field is set once in the
    /// constructor and exposed through getters only.
    /// </summary>
    internal class LicenseInfo {
        private readonly string customer;
        private readonly int daysRemaining;
        private readonly bool standard;
        private readonly bool expired;
        private readonly int version;
        internal LicenseInfo(string customer, bool standard, bool expired, int daysRemaining, int version) {
            this.customer = customer;
            this.standard = standard;
            this.expired = expired;
            this.daysRemaining = daysRemaining;
            this.version = version;
        }
        internal string Customer {
            get {
                return customer;
            }
        }
        internal int DaysRemaining {
            get {
                return daysRemaining;
            }
        }
        internal bool IsStandard {
            get {
                return standard;
            }
        }
        internal bool IsExpired {
            get {
                return expired;
            }
        }
        internal int Version {
            get {
                return version;
            }
        }
    }

    internal static class LicenseValidator {
        private const string PublicKey = "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEMUomfQ0ZifIKggoRTZxEa4Z6sG5j7IQjYg1BdunEAkl6AlmVHiytdJ8B2FuO7Suv+Jh2GNQIRQiJRU+ZNhsoqQ==";
        /// <summary>
        /// Every rejection throws LicenseException carrying the given type and instance, so a
        /// normal return means the license loaded, passed its checks and matches the running major
        /// version.
        /// </summary>
        internal static LicenseInfo Validate(
            Type type, object instance) {
            int currentMajor;
            Portable.Licensing.License license;
            IValidationFailure[] failures;
            int licensedMajor;
            bool trialExpired;
            int daysRemaining;
            bool isStandard;
            string message;
            TimeSpan remaining;
            // Major number of the assembly running this code; version 3.1.0 gives 3, which is
            // later compared with the number stored in the license.
            currentMajor = Assembly.GetExecutingAssembly().GetName().Version.Major;
            string content = ReadLicenseResource(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(112), HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(116), HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(120));
            // A resource that exists but is empty is rejected here; a missing resource instead
            // throws from ReadLicenseResource.
            if (string.IsNullOrEmpty(content)) {
                throw new LicenseException(type, instance, HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(124));
            }
            license = Portable.Licensing.License.Load(content);
            // Expiration is checked only when the license type is Trial, so an expired Standard
            // license still passes; the signature is checked for all types.
            failures = license.Validate()
                    .ExpirationDate()
                    .When(c => c.Type == LicenseType.Trial)
                    .And()
                    .Signature(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(128))
                    .AssertValidLicense()
                    .ToArray();
            // Only the first failure's message and resolution go into the exception text.
            if (failures.Any()) {
                message = HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(36) + failures[0].Message +
                    HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(132) + failures[0].HowToResolve + HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN
                        .EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(136);
                throw new LicenseException(type, instance, message);
            }
            if (license.ProductFeatures.Get(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(140))
                    .Contains(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(144))) {
                // If the feature value does not parse, licensedMajor is 0 and the comparison below
                // rejects it unless the running major is also 0.
                int.TryParse(
                    license.ProductFeatures.Get(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(152)),
                    out licensedMajor);
            }
            else {
                throw new LicenseException(type, instance, HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(148));
            }
            if (licensedMajor != currentMajor) {
                throw new LicenseException(type, instance, string.Format(HEJOKCHOGMJHNABPNHABEOGCHLGFDHPNMEAN.EIJKCNIPNKAMJLKHKPODGOFGOCPFMHIHOKBE.MIGMIKIKCEHJMIGJGBMLCNOPOHLJDEIIJOAL(156), licensedMajor, currentMajor));
            }
            trialExpired = license.Type == LicenseType.Trial &&
                license.Expiration < System.DateTime.Now;
            // TimeSpan.Days truncates toward zero: 2 days 20 hours left gives 2, and a date
            // already passed gives a negative count that is clamped to 0 below.
            remaining = license.Expiration - System.DateTime.Now;
            daysRemaining = remaining.Days;
            if (daysRemaining < 0) {
                daysRemaining = 0;
            }
            // Any type other than Standard, Trial included, gives false.
            isStandard = license.Type == LicenseType.Standard;
            return new LicenseInfo(license.Customer.Name, isStandard, trialExpired, daysRemaining, licensedMajor);
        }

        /// <summary>
        /// Searches the entry assembly, the application, not this library; Single throws unless
        /// exactly one resource name contains namePart and ends with either extension, so two
        /// matching resources are as fatal as none.
        /// </summary>
        private static string ReadLicenseResource(string namePart, string extension, string alternateExtension) {
            var query = new ResourceQuery {
                NamePart = namePart,
                Extension = extension,
                AlternateExtension = alternateExtension
            };
            Assembly assembly = Assembly.GetEntryAssembly();
            string resourceName = assembly.GetManifestResourceNames()
                .Single(c => c.Contains(query.NamePart) && (c.EndsWith(query.Extension) || c.EndsWith(query.AlternateExtension)));
            Stream stream = assembly.GetManifestResourceStream(resourceName);
            // Disposing the reader also closes the resource stream.
            using (var reader = new StreamReader(stream)) {
                string text = reader.ReadToEnd();
                return text;
            }
        }

        private sealed class ResourceQuery {
            public string NamePart;
            public string Extension;
            public string AlternateExtension;
        }
    }
}
