/*
 * Carries a license status answer from the license server; lowercase property names match its JSON
 * keys under default case-sensitive deserialization. CopyToModuleLicense moves the answer onto a
 * ModuleLicense: ActivateLicenseAsync lets it create one, CheckLicenseAsync has it update the
 * caller's license in place.
 */
using System;
using System.Text.Json.Serialization;

namespace LANNELIO.Database;

internal class LicenseStatusResponse
{
    public string? licenseKey { get; set; }

    public string? clientId { get; set; }

    public string? licenseState { get; set; }

    public int[]? modules { get; set; }

    public DateTime activationTime { get; set; }

    public bool hasExpiryDate { get; set; }

    /// <summary>
    /// Days the license is valid from activation date.
    /// </summary>
    public int? expiryDays { get; set; }

    public DateTime expiryDate { get; set; }

    /// <summary>
    /// OCR token without 'Token ' prefix.
    /// </summary>
    public string? ocrToken { get; set; }

    /// <summary>
    /// Maps licenseState ignoring case, folding ActivationCountExceeded into NotActivated; an
    /// unknown value throws before any field changes. licenseKey and clientId only seed a newly
    /// created license, and ExpiryDate is copied only when expiryDays is present and the date
    /// differs from DateTime.MinValue.
    /// </summary>
    public void CopyToModuleLicense(ref ModuleLicense? license)
    {
        if( license == null )
            license = new ModuleLicense(licenseKey, clientId!, LicenseState.Unchecked);

        LicenseState newState;
        switch (licenseState?.ToLower())
        {
            case "activated":
                newState = LicenseState.Valid;
                break;
            case "activationcountexceeded":
            case "notactivated":
                newState = LicenseState.NotActivated;
                break;
            case "invalid":
                newState = LicenseState.Invalid;
                break;
            case "expired":
                newState = LicenseState.Expired;
                break;
            default:
                throw new LicenseServerException("Unknown license status \"" + licenseState + ")\"");
        }

        license.LicenseState = newState;
        license.Modules = modules;
        license.ActivationTime = activationTime;
        license.ExpiryDays = expiryDays;
        if (license.ExpiryDays.HasValue)
        {
            if (expiryDate != DateTime.MinValue) // empty object returns 0001-01-01 00:00:00.000
                license.ExpiryDate = expiryDate;
        }

        license.OcrToken = ocrToken;
        license.LastCheckDate = DateTime.Now;
    }
}
