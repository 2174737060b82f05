/*
 * Checks a signed license stored as a resource of the entry assembly and returns a summary of it.
 * Validate reads the text through ReadResource, loads it with Portable.Licensing, checks the
 * signature against the embedded public key and, for trial licenses, the expiry date, then
 * requires the Version feature to match the executing assembly's major version. Any failure
 * becomes a LicenseException built from the caller's type and instance; on success a LicenseInfo
 * snapshot of customer, type, expiry and version is returned.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Portable.Licensing;
using Portable.Licensing.Validation;

namespace CyneRa.AwnClient.Licensing
{
    /// <summary>
    /// Read-only result of a successful validation; its values are fixed at construction and do not
    /// change as time passes.
    /// </summary>
    class LicenseInfo
    {
        readonly string customerName;
        readonly int daysLeft;
        readonly bool isStandard;
        readonly bool isExpired;
        readonly int version;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal LicenseInfo(string customerName, bool isStandard, bool isExpired, int daysLeft, int version)
        {
            this.customerName = customerName;
            this.isStandard = isStandard;
            this.isExpired = isExpired;
            this.daysLeft = daysLeft;
            this.version = version;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetCustomerName()
        {
            return customerName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal int GetDaysLeft()
        {
            return daysLeft;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsStandard()
        {
            return isStandard;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool IsExpired()
        {
            return isExpired;
        }

        internal int Version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return version; }
        }
    }

    static class LicenseValidator
    {
        const string PublicKey =
            "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEMUomfQ0ZifIKggoRTZxEa4Z6sG5j7IQjYg1BdunEAkl6AlmVHiytdJ8B2FuO7Suv+Jh2GNQIRQiJRU+ZNhsoqQ==";

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static LicenseInfo Validate(Type type, object instance)
        {
            // Only the major part of the executing assembly's version is compared, so assemblies
            // 3.0 and 3.7 both need a license Version of 3.
            int assemblyVersion = (Assembly.GetExecutingAssembly().GetName().Version.Major);
            string licenseText;
            Portable.Licensing.License license;

            // ReadResource throws if no resource name matches or more than one does; an empty
            // resource is caught by the check below.
            licenseText = ReadResource("AwnClient.Net", "awndesktopclient.key", "bearer {dec9e1e3-f64f-4b38-8a13-f25b4758fd3d},A,B,C,E,F,G,H");
            if (string.IsNullOrEmpty(licenseText))
                throw new LicenseException(type, instance, "bearer ");

            license = Portable.Licensing.License.Load(licenseText);

            // The expiration date is enforced only for trial licenses, while the signature is
            // checked for every type; only the first failure is reported.
            var failures = license.Validate()
                .ExpirationDate().When(lic => lic.Type == LicenseType.Trial)
                .And()
                .Signature(PublicKey)
                .AssertValidLicense().ToArray();
            if (failures.Any())
            {
                var failureMessage = "License.\n" + failures[0].Message + ". " + failures[0].HowToResolve + ".";
                throw new LicenseException(type, instance, failureMessage);
            }

            if (!license.ProductFeatures.Get("Version").Contains("Secret"))
                throw new LicenseException(type, instance, "Invalid license.");

            int licenseVersion;
            // The TryParse result is ignored, so a non-numeric Version leaves licenseVersion at 0,
            // which fails the comparison below unless the assembly major is 0.
            int.TryParse(license.ProductFeatures.Get("Version"), out licenseVersion);

            if (licenseVersion != assemblyVersion)
            {
                var versionMessage = string.Format("License Version: [{0}], Assembly Version: [{1}].", licenseVersion, assemblyVersion);
                throw new LicenseException(type, instance, versionMessage);
            }

            bool isExpired;
            if (license.Type == LicenseType.Trial)
            {
                isExpired = (license.Expiration < DateTime.Now);
            }
            else
            {
                isExpired = false;
            }

            // Days left is computed for every license type; TimeSpan.Days truncates, so 2 days 23
            // hours gives 2, and a past expiry is clamped to 0.
            TimeSpan remaining = license.Expiration - DateTime.Now;
            int daysLeft = (remaining.Days);
            if (daysLeft < 0)
                daysLeft = 0;

            var isStandard = (license.Type == LicenseType.Standard);
            var customerName = license.Customer.Name;

            return new LicenseInfo(customerName, isStandard, isExpired, daysLeft, licenseVersion);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static string ReadResource(string assemblyName, string suffix, string alternateSuffix)
        {
            // The entry assembly, not the executing one, is searched, and Single requires exactly
            // one resource name that contains assemblyName and ends with either suffix.
            using (var stream = Assembly.GetEntryAssembly().GetManifestResourceStream(Assembly.GetEntryAssembly().GetManifestResourceNames().Single(name => name.Contains(assemblyName) && (name.EndsWith(suffix) || name.EndsWith(alternateSuffix)))))
            using (var reader = new StreamReader(stream)) return reader.ReadToEnd();
        }
    }
}
