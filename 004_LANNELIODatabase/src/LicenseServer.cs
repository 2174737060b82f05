/*
 * Talks to a remote licensing service over HTTP and decides license states locally. Online
 * activation, deactivation, license checks and update lookups each post client data to an endpoint
 * through one shared, lazily built HttpClientWithProxy. Each response goes through
 * EnsureSuccessStatusCode, and request failures are routed through CreateServerError into
 * LicenseServer-type exceptions. Offline activation and deactivation instead decrypt a key, match
 * it against a hash of the registration key and read module ids from it. Changing UseTestDb or
 * UseAlternativeServerAddress rebuilds the client with another base address, and further helpers
 * derive hardware ids from WMI data or a TPM key.
 */
using Renci.SshNet.Common;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace LANNELIO.Database;

/// <summary>
/// Methods to manage licenses and software updates.
/// </summary>
public static class LicenseServer
{
    /// <summary>
    /// Guards the lazy creation of _httpClient in the HttpClient getter.
    /// </summary>
    private static object lockHttpClient = new();
    private static object lockLicensing = new();

    /// <summary>
    /// Null until the HttpClient getter or a setting change first builds it through
    /// UpdateServerAddress; later rebuilds replace it.
    /// </summary>
    private static HttpClientWithProxy? _httpClient = null;

    private static HttpClientWithProxy HttpClient
    {
        get
        {
            lock (lockHttpClient)
            {
                // UpdateServerAddress assigns _httpClient before it reads HttpClient again, so the
                // nested getter call on this thread re-enters the lock and finds a client instead
                // of recursing.
                if (_httpClient == null)
                    UpdateServerAddress();
            }
            return _httpClient!;
        }
    }

    private static bool _useAlternativeServerAddress = false;

    public static bool UseAlternativeServerAddress
    {
        get => _useAlternativeServerAddress;
        set
        {
            // Only a real change rebuilds the client, so the next request uses the other base
            // address; assigning the current value does nothing.
            if (value != _useAlternativeServerAddress)
            {
                _useAlternativeServerAddress = value;
                UpdateServerAddress();
            }
        }
    }

    private static bool _useTestDb = false;

    public static bool UseTestDb
    {
        get => _useTestDb;
        set
        {
            // Only a real change rebuilds the client; in UpdateServerAddress the test address
            // takes precedence over UseAlternativeServerAddress.
            if (value != _useTestDb)
            {
                _useTestDb = value;
                UpdateServerAddress();
            }
        }
    }

    /// <summary>
    /// Nullable so the setter can tell never set from set to false; the getter reads null as false.
    /// </summary>
    private static bool? _allowManualLicenseValidation = null;

    /// <summary>
    /// Sets wether LicenseState.Valid is allowed to be set manually.
    /// By default LicenseState.Valid li only allowed to be set by a valid license check.
    /// </summary>
    /// <exception cref="InvalidOperationException">AllowManualLicenseValidation can only be set once.</exception>
    public static bool AllowManualLicenseValidation
    {
        get => _allowManualLicenseValidation.GetValueOrDefault(); 
        set
        {
            // Any earlier assignment, even false, locks the value for the rest of the process.
            if (_allowManualLicenseValidation != null)
                throw new InvalidOperationException("AllowManualLicenseValidation can only be set once");

            _allowManualLicenseValidation = value;
        }
    }

    private static int _maximumFailCheckCount = -1;

    /// <summary>
    /// Gets the the maximum number of allowed fail license checks. 
    /// Program needs to be checked online.
    /// If the current amount of fail license checks is higher than the maximum, the license state changes to LicenseState.Expired.
    /// If set to '-1' (default) fail checks are ignored.
    /// </summary>
    /// <exception cref="InvalidOperationException">MaximumFailCheckCount can only be set once.</exception>
    public static int MaximumFailCheckCount
    {
        get => _maximumFailCheckCount;
        set
        {
            // -1 is both the default and the set-once marker: assigning -1 leaves the property
            // settable again, any other value locks it.
            if (_maximumFailCheckCount != -1)
                throw new InvalidOperationException("MaximumFailCheckCount can only be set once");
            // Mirrors the value into ModuleLicense.MaxFailCheckCount; this class itself never
            // compares CheckFailCount with the limit, it only raises and resets the count.
            _maximumFailCheckCount = value;
            // set value to ModuleLicense
            ModuleLicense.MaxFailCheckCount = value;
        }
    }

    /// <summary>Gets the list of supported modules.</summary>
    public static int[]? SupportedModuleIds { get; set; }

    #region Activate

    /// <summary>
    /// Activates the license online.
    /// </summary>
    /// <exception cref="LicenseServerException">
    /// First throws an inner exception of the specific type 
    /// (<see cref="System.ArgumentException"/>, <see cref="System.UnauthorizedAccessException"/>, <see cref="LicenseServerConnectionException"/>) 
    /// that gives more details about the error.
    /// </exception>
    public static async Task<ModuleLicense> ActivateLicenseAsync(ClientInfo clientInfo, CancellationToken cancellation = default)
    {
        // Missing data is rejected before any request; this plain Exception is thrown outside the
        // try and so is not translated by CreateServerError.
        if (clientInfo == null || string.IsNullOrEmpty(clientInfo.LicenseKey) || string.IsNullOrEmpty(clientInfo.ClientId))
            throw new Exception("No client info available.");

        LicenseStatusResponse? resp;
        try
        {
            var json = clientInfo.CreateJsonContent();
            using var jsonContent = new StringContent(json, Encoding.UTF8, "application/json");
            // The body comes from ClientInfo.CreateJsonContent; a non-success status throws from
            // EnsureSuccessStatusCode and lands in the catch below.
            var httpResponse = await HttpClient.PostAsync("licensing/activate-key2", jsonContent, cancellation);
            EnsureSuccessStatusCode(httpResponse);
            var respJson = await httpResponse.Content.ReadAsStringAsync();
            // An empty success body is treated as a malformed answer.
            if (string.IsNullOrEmpty(respJson))
                throw new LicenseServerException(Properties.ErrorStrings.INVALID_RESPONSE);
            try
            {
                resp = JsonSerializer.Deserialize<LicenseStatusResponse>(respJson);
            }
            catch (Exception ex)
            {
                // The parse error is logged here because the replacement exception keeps only the
                // generic INVALID_RESPONSE text.
                Logger.Log(ex, "Failed to activate license.", ELogType.Error);
                throw new LicenseServerException(Properties.ErrorStrings.INVALID_RESPONSE);
            }
        }
        catch (Exception ex)
        {
            // LicenseServerException from the lines above and cancellations come back unchanged
            // from CreateServerError; other failures are translated there.
            throw CreateServerError(ex)!;
        }

        if (resp == null)
            throw new LicenseServerException(Properties.ErrorStrings.INVALID_RESPONSE);

        // Starting from null makes CopyToModuleLicense build a fresh ModuleLicense from the
        // response's key and client id; an unknown licenseState throws there, outside the
        // translating catch.
        ModuleLicense? license = null;
        resp.CopyToModuleLicense(ref license);

        // CopyToModuleLicense folds ActivationCountExceeded into NotActivated, so the raw state
        // string is checked first to report that specific reason; expiry and general validity are
        // checked after it.
        if (resp.licenseState?.Equals("ActivationCountExceeded", StringComparison.OrdinalIgnoreCase) == true)
            throw new WarningException(Properties.ErrorStrings.KEY_MAX_REGS_REACHED);
        if (license!.IsExpired)
            throw new WarningException(Properties.ErrorStrings.KEY_EXPIRED);
        if (license.IsLicenseValid == false)
            throw new WarningException(Properties.ErrorStrings.KEY_INVALID);

        return license;
    }

    /// <summary>
    /// Activates the license offline.
    /// </summary>
    /// <exception cref="LicenseServerException"></exception>
    public static bool ActivateOffline(ModuleLicense license, string registrationKey, string activationKey)
    {
        // A missing key or license yields false rather than an exception.
        if (string.IsNullOrEmpty(activationKey)
            || license == null)
            return false;

        try
        {
            // DecodeKey returns false for a key that decrypts but has too few parts or a check
            // code not matching registrationKey; a key that cannot be decrypted or read throws
            // WarningException instead.
            if (DecodeKey(activationKey, registrationKey, out int[] keyModules, out string prefix) == false)
                return false;
            // The same decoding serves deactivation keys with prefix d, so this check stops a
            // deactivation key from activating.
            if (prefix != "a")
                throw new LicenseServerException("Invalid key prefix");

            license = new ModuleLicense(license);
            license.Modules = keyModules;
            license.LicenseState = LicenseState.Valid;

            return true;
        }
        catch (WarningException)
        {
            // WarningExceptions from DecodeKey keep their specific message; any other exception
            // type is reported as FAILED_TO_CREATE_LICENSE.
            throw;
        }
        catch
        {
            throw new WarningException(Properties.ErrorStrings.FAILED_TO_CREATE_LICENSE);
        }
    }

    #endregion Activate

    #region Dectivate

    /// <summary>
    /// Deactivates the license online.
    /// </summary>
    /// <exception cref="LicenseServerException">
    /// First throws an inner exception of the specific type 
    /// (<see cref="System.ArgumentException"/>, <see cref="System.UnauthorizedAccessException"/>, <see cref="LicenseServerConnectionException"/>) 
    /// that gives more details about the error.
    /// </exception>
    public static async Task<bool> DeactivateLicenseAsync(ClientInfo clientInfo, CancellationToken cancellation = default)
    {
        ArgumentNullException.ThrowIfNull(clientInfo);

        try
        {
            var json = clientInfo.CreateJsonContent();
            using var jsonContent = new StringContent(json, Encoding.UTF8, "application/json");
            // Same request pattern as activation, sent to the deactivation endpoint; failures are
            // translated by the catch below.
            var httpResponse = await HttpClient.PostAsync("licensing/deactivate-key2", jsonContent, cancellation);
            EnsureSuccessStatusCode(httpResponse);
            var respJson = await httpResponse.Content.ReadAsStringAsync();
            if (string.IsNullOrEmpty(respJson))
                throw new LicenseServerException(Properties.ErrorStrings.INVALID_RESPONSE);
            // A body of true or false, in any case, is returned as parsed; any other non-empty
            // body, such as {}, counts as success.
            if (bool.TryParse(respJson, out bool toReturn))
                return toReturn;

            return true;
        }
        catch (Exception ex)
        {
            throw CreateServerError(ex)!;
        }
    }

    /// <summary>
    /// Deactivates the license offline.
    /// </summary>
    /// <exception cref="LicenseServerException"></exception>
    public static bool DeactivateOffline(ModuleLicense license, string deregistrationKey, string deactivationKey)
    {
        if (string.IsNullOrEmpty(deactivationKey)
            || license == null)
            return false;

        try
        {
            // Same decoding as ActivateOffline, but here the key must carry prefix d.
            if (DecodeKey(deactivationKey, deregistrationKey, out int[] keyModules, out string prefix) == false)
                return false;
            if (prefix != "d")
                throw new LicenseServerException("Invalid key");

            // The passed license is updated in place: its modules become the list decoded from the
            // key and its state NotActivated.
            license.Modules = keyModules;
            license.LicenseState = LicenseState.NotActivated;

            return true;
        }
        catch (WarningException)
        {
            throw;
        }
        catch
        {
            // Other exception types are reported as LICENSE_DEACTIVATION_FAILED.
            throw new WarningException(Properties.ErrorStrings.LICENSE_DEACTIVATION_FAILED);
        }
    }

    #endregion Dectivate

    #region Check

    /// <summary>
    /// Checks the licence online.
    /// After the check the <paramref name="license"/> should be merged with the loaded license.
    /// </summary>
    /// <exception cref="ArgumentNullException" />
    /// <exception cref="LicenseServerException">
    /// First throws an inner exception of the specific type 
    /// (<see cref="System.ArgumentException"/>, <see cref="System.UnauthorizedAccessException"/>, <see cref="LicenseServerConnectionException"/>) 
    /// that gives more details about the error.
    /// </exception>
    public static async Task CheckLicenseAsync(ModuleLicense license, ClientInfo clientInfo, CancellationToken cancellation = default)
    {
        ArgumentNullException.ThrowIfNull(license);
        ArgumentNullException.ThrowIfNull(clientInfo);

        // Key and client id are compared ignoring case before any request; a mismatch marks the
        // license Invalid and throws ArgumentException directly, without CreateServerError.
        if (string.Compare(license.LicenseKey, clientInfo.LicenseKey, true) != 0)
        {
            license.LicenseState = LicenseState.Invalid;
            throw new ArgumentException(Properties.ErrorStrings.LICENSE_KEY_DIFFERENT);
        }

        if (string.Compare(license.ClientId, clientInfo.ClientId, true) != 0)
        {
            license.LicenseState = LicenseState.Invalid;
            throw new ArgumentException(Properties.ErrorStrings.HARDWARE_ID_NOT_MATCH);
        }

        // Set before the request, so the date moves even when the check then fails;
        // CopyToModuleLicense sets it again on success.
        license.LastCheckDate = DateTime.Now;

        try
        {
            var json = clientInfo.CreateJsonContent();
            using var jsonContent = new StringContent(json, Encoding.UTF8, "application/json");
            var httpResponse = await HttpClient.PostAsync("licensing/get-license-info2", jsonContent, cancellation);
            EnsureSuccessStatusCode(httpResponse);
            var respJson = await httpResponse.Content.ReadAsStringAsync();
            if (string.IsNullOrEmpty(respJson))
                throw new LicenseServerException(Properties.ErrorStrings.INVALID_RESPONSE);
            LicenseStatusResponse? resp;
            try
            {
                resp = JsonSerializer.Deserialize<LicenseStatusResponse>(respJson);
                if (resp == null)
                    throw new LicenseServerException(Properties.ErrorStrings.INVALID_RESPONSE);
            }
            catch
            {
                // A body that cannot be parsed leaves the license Unchecked; the exception then
                // reaches the outer catch and CreateServerError.
                license.LicenseState = LicenseState.Unchecked;
                throw;
            }

            ModuleLicense? checkedLicense = license;
            // checkedLicense already is the caller's object, so CopyToModuleLicense writes state,
            // modules, dates and token into it in place rather than creating a new one.
            resp.CopyToModuleLicense(ref checkedLicense);
            license = checkedLicense!;

            // The state mapped from the server is recomputed locally: if the server says activated
            // for modules {5} but SupportedModuleIds is {1,2}, the license ends Invalid.
            CheckLicenseIntern(license, license.ClientId);

            // Reset only when request, parsing and local check all completed without an exception.
            license.CheckFailCount = 0;
        }
        catch (Exception ex)
        {
            try
            {
                // Rethrowing inside a nested try lets only connection failures be caught below;
                // every other translated error leaves the method from here.
                throw CreateServerError(ex)!;
            }
            catch (LicenseServerConnectionException)
            {
                if (license != null)
                {
                    // A connection failure leaves the license Unchecked and adds one failed check;
                    // the counter returns to 0 only after a fully successful check.
                    license.LicenseState = LicenseState.Unchecked;
                    license.CheckFailCount++;
                }
                throw;
            }
        }
    }

    /// <summary>
    /// Checks the license offline.
    /// </summary>
    public static void CheckLicenseOffline(ModuleLicense license, string clientId)
    {
        // Applies the same local rules as after an online check, without contacting the server or
        // touching dates or the fail count.
        CheckLicenseIntern(license, clientId);
    }

    /// <summary>
    /// Derives the state from local data alone: Valid or Expired, by IsExpired, requires module
    /// overlap with SupportedModuleIds, a client id equal to clientId ignoring case and a non-empty
    /// license key; every other case, including null Modules or SupportedModuleIds, gives Invalid.
    /// </summary>
    private static void CheckLicenseIntern(ModuleLicense license, string clientId)
    {
        if (license == null)
            throw new ArgumentNullException(nameof(license));

        // The NotActivated start value is always overwritten by one of the branches below.
        var newState = LicenseState.NotActivated;
        if (license.Modules != null
            && SupportedModuleIds != null)
        {
            // One supported module suffices: Modules {3,7} with SupportedModuleIds {7} passes,
            // while an empty Modules array fails.
            bool supported = license.Modules.Any(m => SupportedModuleIds.Contains(m));

            if (supported)
            {
                if (StringComparer.OrdinalIgnoreCase.Compare(license.ClientId, clientId) == 0
                        && string.IsNullOrEmpty(license.LicenseKey) == false)
                {
                    if (license.IsExpired == false)
                        newState = LicenseState.Valid;
                    else
                        newState = LicenseState.Expired;
                }
                else
                    newState = LicenseState.Invalid;
            }
            else
                newState = LicenseState.Invalid;
        }
        else
            newState = LicenseState.Invalid;

        // Valid is assigned directly here, so AllowManualLicenseValidation does not restrict it;
        // only SetLicenseState consults that flag.
        license.LicenseState = newState;
    }

    /// <summary>
    /// Sets the license state.
    /// Use this method to set the state to <see cref="LicenseState.Valid"/>, because the state <see cref="LicenseState.Valid"/> is only set after a successfull server check.
    /// </summary>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="InvalidOperationException">The state <see cref="LicenseState.Valid"/> is forbidden.</exception>
    public static void SetLicenseState(ModuleLicense license, LicenseState newState)
    {
        if (license == null)
            throw new ArgumentNullException(nameof(license));

        // Every state other than Valid can always be set; Valid requires
        // AllowManualLicenseValidation to have been set to true.
        if (newState == LicenseState.Valid && AllowManualLicenseValidation == false)
            throw new InvalidOperationException(Properties.ErrorStrings.LICENSE_STATE_VALID_NOT_ALLOWED);

        license.LicenseState = newState;
    }

    #endregion Check

    #region Updates

    /// <summary>
    /// Checks if a software update is available.
    /// </summary>
    /// <exception cref="LicenseServerException">
    /// First throws an inner exception of the specific type 
    /// (<see cref="System.ArgumentException"/>, <see cref="System.UnauthorizedAccessException"/>, <see cref="LicenseServerConnectionException"/>) 
    /// that gives more details about the error.
    /// </exception>
    public static async Task<UpdateInfo?> CheckForUpdatesAsync(ClientInfo clientInfo, CancellationToken cancellation = default)
    {
        ArgumentNullException.ThrowIfNull(clientInfo);

        try
        {
            Logger.Log("Update check started.", ELogType.Debug);

            // Cancellation is checked before sending, after the response and before reading the
            // body; each of these returns null instead of throwing.
            if (cancellation.IsCancellationRequested)
                return null;

            // The update endpoint receives the whole ClientInfo serialized with default options,
            // not the CreateJsonContent body the licensing endpoints use.
            var req = JsonSerializer.Serialize(clientInfo);

            using var jsonContent = new StringContent(req, Encoding.UTF8, "application/json");
            using var response = await HttpClient.PostAsync("updates/get-latest-software-version", jsonContent, cancellation);

            if (cancellation.IsCancellationRequested)
                return null;

            try
            {
                // With the default throw flag EnsureSuccessStatusCode throws on any non-success
                // status, so false here only means a null response.
                if (EnsureSuccessStatusCode(response) == false)
                    return null;
                // 204 No Content means there is no update information and yields null.
                if (response.StatusCode == HttpStatusCode.NoContent)
                    return null;
            }
            catch (LicenseServerException ex)
            {
                // BadRequest becomes an ArgumentException, which the last outer catch then turns
                // into UpdateCheckFailedException.
                if (response.StatusCode == HttpStatusCode.BadRequest)
                    throw new ArgumentException(ex.Message);
                if (response.StatusCode == HttpStatusCode.Forbidden)
                    throw new ClientNotUpdateAuthorizedException(Properties.ErrorStrings.NOT_AUTHORIZED_FOR_AUTO_UPDATES);

                // Other errors go on to the outer catch clauses, where a LicenseServerException
                // with code 500 is replaced by GENERAL_REQUEST_ERROR.
                throw;
            }

            if (cancellation.IsCancellationRequested)
                return null;

            UpdateInfo? updateInfo = null;
            if (response != null)
                updateInfo = await response.Content.ReadFromJsonAsync<UpdateInfo>((JsonSerializerOptions?)null, cancellation);

            if (updateInfo?.SoftwareVersion != null)
                Logger.Log($"Update check completed. Latest {updateInfo.SoftwareName} version is {updateInfo.SoftwareVersion}.", ELogType.Debug);
            else
                Logger.Log($"Update check completed. No update found.", ELogType.Debug);
            return updateInfo;
        }
        catch(Exception ex) when (ex.IsOperationCanceledException())
        {
            // Cancellation surfacing as an exception from the request or the JSON read also ends
            // in null, matching the explicit checks above.
            return null;
        }
        catch (HttpRequestException ex)
        {
            // Transport failures go through CreateServerError to get socket-specific messages.
            throw CreateServerError(ex)!;
        }
        catch(LicenseServerException ex) when(ex.ErrorCode == 500)
        {
            // fix error message for unsupported client
            throw new LicenseServerException(Properties.ErrorStrings.GENERAL_REQUEST_ERROR);
        }
        catch(Exception ex) when(ex is System.Text.Json.JsonException || ex is NotSupportedException || ex is ArgumentException)
        {
            // Malformed JSON, unsupported content or the BadRequest ArgumentException are logged
            // and reported as UPDATE_CHECK_FAILED.
            Logger.Log(ex, "Update check failed", ELogType.Error);
            throw new UpdateCheckFailedException(Properties.ErrorStrings.UPDATE_CHECK_FAILED);
        }
    }

    #endregion Updates

    #region HELPER METHODS

    /// <summary>
    /// Decrypts a key of the form prefix;check;modules, verifies the check part against
    /// registrationKey and collects the module ids. It returns false for too few parts or a check
    /// mismatch and throws WarningException for keys that cannot be decrypted or read.
    /// </summary>
    private static bool DecodeKey(string activationKey, string registrationKey, out int[] modules, out string prefix)
    {
        var toReturn = new List<int>();
        try
        {
            // prefix must be assigned before the first return.
            prefix = "";

            if (string.IsNullOrEmpty(activationKey))
                return false;

            string decode1;
            try
            {
                // Dashes are removed before decryption, so keys with and without them decode the
                // same.
                activationKey = activationKey.Replace("-", "");
                decode1 = ServerEncryption.Decrypt(activationKey);
            }
            catch
            {
                throw new WarningException(Properties.ErrorStrings.ACTIVATION_KEY_INVALID_FORMAT);
            }

            var parts = decode1.Split(';');
            // Fewer than three ';'-separated parts is reported as false rather than as an
            // exception.
            if (parts.Length < 3)
                return false;

            string laufwerksAktivierung;
            try
            {
                prefix = parts[0];
                var regKey = parts[1];
                using (HashAlgorithm hash = MD5.Create())
                {
                    // The check part is compared, ignoring case, with the first four characters of
                    // GetHexStr of the MD5 hash of registrationKey: if that string starts 9F3A, a
                    // check part of 9f3a matches.
                    string registrationKeyDecodedHex = ServerEncryption.GetHexStr(hash.ComputeHash(ServerEncryption.GetBytes(registrationKey)));
                    var registrationKeyDecodedHex_4 = registrationKeyDecodedHex![..4];
                    if (string.Compare(regKey, registrationKeyDecodedHex_4, true) != 0)
                        return false;
                }

                // The third part is the module list; anything after a fourth ';' is ignored.
                laufwerksAktivierung = parts[2];
            }
            catch
            {
                throw new WarningException(Properties.ErrorStrings.ACTIVATION_KEY_INVALID);
            }

            if (string.IsNullOrEmpty(laufwerksAktivierung) == false)
            {
                var moduleParts = laufwerksAktivierung.Split(',');

                foreach (var module in moduleParts)
                {
                    // Entries that are not integers are skipped, so 3,x,7 gives [3, 7]; an empty
                    // third part gives no modules but still returns true.
                    if (int.TryParse(module, out int moduleId))
                        toReturn.Add(moduleId);
                }
            }

            return true;
        }
        finally
        {
            // The finally assigns modules on every exit, including false returns and thrown
            // exceptions, which satisfies the out parameter.
            modules = toReturn.ToArray();
        }
    }

    /// <summary>
    /// Creates a registration key using the license key and the client id.
    /// </summary>
    public static string CreateRegistrationKey(string licenseKey, string clientId)
    {
        // Returns an empty string when either input is empty or encryption throws, so an empty
        // result signals failure.
        var encoded = "";
        if (string.IsNullOrEmpty(licenseKey) || string.IsNullOrEmpty(clientId))
            return encoded;

        try
        {
            // Key and client id are joined with ';' and encrypted reversibly.
            encoded = ServerEncryption.EncryptTwoWay(licenseKey + ";" + clientId);
        }
        catch { }

        return encoded;
    }

    /// <summary>
    /// Replaces the shared client with a new one and picks the base address: the test server, else
    /// the alternative or default port, with a non-empty LicenseServerAddress setting overriding
    /// all three.
    /// </summary>
    private static void UpdateServerAddress()
    {
        _httpClient = new HttpClientWithProxy(new HttpClientHandler()
        {
            ClientCertificateOptions = ClientCertificateOption.Manual,
            ServerCertificateCustomValidationCallback = (httpRequestMessage, cert, cetChain, policyErrors) =>
            {
                // Accepts the server certificate only when the platform's validation reported no
                // SslPolicyErrors; the callback adds no extra acceptance.
                return policyErrors == SslPolicyErrors.None;
            },
        });
        // The header is set on each rebuilt client and so goes with every request it sends.
        _httpClient.DefaultRequestHeaders.Add("X-API-KEY", "YOUR_API_KEY");

        // _httpClient is already assigned, so reading HttpClient here returns it without
        // re-entering UpdateServerAddress.
        if (UseTestDb == false)
        {
            if (UseAlternativeServerAddress == false)
                HttpClient.BaseAddress = new Uri("https://server.licensing.example");
            else
                HttpClient.BaseAddress = new Uri("https://server.licensing.example:55585");
        }
        else
            HttpClient.BaseAddress = new Uri("https://server.licensing.example:55575");

        // The LicenseServerAddress setting points the client at another server, e.g. one on this machine.
        if (string.IsNullOrEmpty(Properties.Settings.Default.LicenseServerAddress) == false)
            HttpClient.BaseAddress = new Uri(Properties.Settings.Default.LicenseServerAddress);
    }

    /// <summary>
    /// Returns true for a success status and false for a null response. Any other status is mapped
    /// to an exception and passed through CreateServerError, then thrown, or with
    /// throwExceptionIfFailed false logged before returning false.
    /// </summary>
    private static bool EnsureSuccessStatusCode(HttpResponseMessage httpResponse, bool throwExceptionIfFailed = true)
    {
        if (httpResponse == null)
            return false;

        if (httpResponse.IsSuccessStatusCode)
            return true;

        Exception? exception = null;
        switch (httpResponse.StatusCode)
        {
            case HttpStatusCode.Unauthorized:
                exception = new UnauthorizedAccessException(Properties.ErrorStrings.AUTHORIZATION_FAILED);
                break;
            case HttpStatusCode.Forbidden:
                exception = new LicenseServerException("Access Denied", (int)httpResponse.StatusCode);
                break;
            // 404, 502 and 504 are all treated as the server being unreachable.
            case HttpStatusCode.NotFound:
            case HttpStatusCode.BadGateway:
            case HttpStatusCode.GatewayTimeout:
                exception = new LicenseServerConnectionException(Properties.ErrorStrings.SERVER_NOT_REACHABLE
                    + Environment.NewLine + Properties.Strings.CheckYourInternetAndTryAgain + " " + Properties.Strings.ContactSupport, (int)httpResponse.StatusCode);
                break;
            default:
                try
                {
                    // Other codes read the body synchronously; a JSON error object supplies its
                    // title as the message, otherwise the raw body text is used.
                    if (TryGetErrorResponse(httpResponse, out var errorResponse, out var responseString))
                    {
                        if (errorResponse != null)
                        {
                            Logger.Log($"License server error (Code: {errorResponse.status}): {errorResponse.title}{Environment.NewLine}Trace ID:{errorResponse.traceId}", ELogType.Debug);
                            responseString = errorResponse.title;
                        }
                    }
                    if (string.IsNullOrEmpty(responseString) == false)
                    {
                        // remove adress from http exception
                        responseString = responseString.Replace(HttpClient.BaseAddress?.ToString() ?? string.Empty, "Server");

                        exception = new LicenseServerException(responseString, (int)httpResponse.StatusCode);
                    }
                    else
                    {
                        // A 500 with an empty body gives SERVER_ERROR_WITH_CODE filled with
                        // InternalServerError and 500.
                        exception = new LicenseServerException(string.Format(Properties.ErrorStrings.SERVER_ERROR_WITH_CODE, httpResponse.StatusCode, (int)httpResponse.StatusCode), (int)httpResponse.StatusCode);
                    }
                }
                catch { }
                // If reading or parsing the body throws, exception stays null and
                // CreateServerError turns that into UNKNOWN_SERVER_ERROR; a body that is not JSON
                // ends this way, because Deserialize throws before the text is used.
                break;
        }

        // CreateServerError returns non-null on every shown path, so a failed status always throws
        // or is logged.
        var error = CreateServerError(exception);
        if (error != null)
        {
            if (throwExceptionIfFailed)
                throw error;
            else
                Logger.Log(error, ELogType.Error);
        }
        return false;
    }

    private static string EncodeToUrl(string parameter)
    {
        return HttpUtility.UrlEncode(parameter);
    }

    /// <summary>
    /// Blocks on the body read; returns false for an empty body and lets JsonSerializer throw for
    /// text that is not JSON.
    /// </summary>
    private static bool TryGetErrorResponse(HttpResponseMessage httpResponseMessage, out ErrorResponse? errorResponse, out string? responseString)
    {
        var task = httpResponseMessage?.Content?.ReadAsStringAsync();
        task?.Wait();
        responseString = task?.Result;
        if (string.IsNullOrEmpty(responseString))
        {
            errorResponse = null;
            return false;
        }

        // Default options are case-sensitive, which is why ErrorResponse uses the lowercase JSON
        // names.
        errorResponse = JsonSerializer.Deserialize<ErrorResponse>(responseString);
        return errorResponse != null;
    }

    /// <summary>
    /// Normalizes a failure into one exception for callers. Cancellations and
    /// LicenseServerException return unchanged, and socket errors become
    /// LicenseServerConnectionException carrying the SocketError code. When GetInnerstException
    /// yields an HttpRequestException, its message with the host masked is wrapped in ERROR_X;
    /// anything else, including null, becomes UNKNOWN_SERVER_ERROR.
    /// </summary>
    private static Exception? CreateServerError(Exception? ex)
    {
        var errorCode = -1;
        string? message = "";
        if (ex != null)
        {
            if (ex.IsOperationCanceledException())
                return ex;
            if (ex is LicenseServerException)
                return ex;

            if (ex.GetInnerstException() is HttpRequestException httpRequestException)
                message = httpRequestException.Message;
            else
            {
                // Only failures whose GetInnerstException is not an HttpRequestException are
                // logged here.
                Logger.Log(ex, ELogType.Error);

                var innerException = ex.GetInnerstException();
                SocketException? se = null;
                // The socket error is taken from GetInnerstException itself or from directly
                // inside an HttpRequestException there.
                if (innerException is SocketException seOuter)
                    se = seOuter;
                else if (innerException is HttpRequestException hrexOuter)
                {
                    if (hrexOuter.InnerException is SocketException seInner)
                        se = seInner;
                }

                if (se != null)
                {
                    errorCode = (int)se.SocketErrorCode;
                    // TimedOut, ConnectionRefused, HostNotFound and AccessDenied get specific
                    // texts; AccessDenied names the base address port, for example 55585 with
                    // UseAlternativeServerAddress set and no LicenseServerAddress override.
                    if (se.SocketErrorCode == SocketError.TimedOut)
                        return new LicenseServerConnectionException(Properties.ErrorStrings.SERVER_TIMEOUT + Environment.NewLine + Properties.Strings.TryAgain, errorCode);
                    if (se.SocketErrorCode == SocketError.ConnectionRefused)
                        return new LicenseServerConnectionException(Properties.ErrorStrings.SERVER_NOT_REACHABLE + Environment.NewLine + Properties.Strings.CheckYourInternetAndTryAgain + " " + Properties.Strings.ContactSupport, errorCode);
                    if (se.SocketErrorCode == SocketError.HostNotFound)
                        return new LicenseServerConnectionException(Properties.ErrorStrings.SERVER_NOT_REACHABLE + Environment.NewLine + Properties.Strings.CheckYourInternetAndTryAgain + " " + Properties.Strings.ContactSupport, errorCode);
                    if (se.SocketErrorCode == SocketError.AccessDenied)
                        return new LicenseServerConnectionException(string.Format(Properties.ErrorStrings.SERVER_SOCKET_BLOCKED, HttpClient.BaseAddress?.Port) + Environment.NewLine + Properties.Strings.ContactYourNetworkAdmin, errorCode);

                    // Any other socket error still becomes a connection exception carrying its
                    // numeric code.
                    return new LicenseServerConnectionException(Properties.ErrorStrings.SERVER_NOT_REACHABLE + Environment.NewLine + Properties.Strings.CheckYourInternetAndTryAgain, errorCode);
                }
            }
        }

        // replace server data in message
        ReplaceServerDataInMessage(message, "SERVER_URL", out message);

        // By now the call above has replaced the host in message with SERVER_URL.
        if (errorCode > -1)
            return new LicenseServerException(string.Format(Properties.ErrorStrings.SERVER_ERROR_WITH_CODE, message, errorCode), errorCode);
        else if (string.IsNullOrEmpty(message) == false)
            return new LicenseServerException(string.Format(Properties.ErrorStrings.ERROR_X, message));
        else
            return new LicenseServerException(Properties.ErrorStrings.UNKNOWN_SERVER_ERROR);
    }

    /// <summary>
    /// Replaces each case-insensitive occurrence of the base address host in text and reports
    /// whether any was found; null or empty text is passed through with false. The host is used as
    /// a regular expression pattern, so its dots match any character.
    /// </summary>
    private static bool ReplaceServerDataInMessage(string? text, string replaceText, out string? textWithoutServerInfo)
    {
        textWithoutServerInfo = text;
        bool hasServerDataInMessage = false;
        if (string.IsNullOrEmpty(textWithoutServerInfo) == false)
        {
            var baseAddress = HttpClient.BaseAddress?.Host;
            while (textWithoutServerInfo.IndexOf(baseAddress!, StringComparison.InvariantCultureIgnoreCase) > -1)
            {
                textWithoutServerInfo = Regex.Replace(textWithoutServerInfo, baseAddress!, replaceText, RegexOptions.IgnoreCase);
                hasServerDataInMessage = true;
            }
        }
        return hasServerDataInMessage;
    }

    /// <summary>
    /// Walks the exception and its inner exceptions and returns true at the first message that
    /// contains the base address host.
    /// </summary>
    private static bool HasServerDataInMessage(Exception? exception)
    {
        if (exception == null)
            return false;

        var baseException = exception;
        do
        {
            if (ReplaceServerDataInMessage(baseException.Message, string.Empty, out var _))
                return true;
            baseException = baseException.InnerException;
        } while (baseException != null);

        return false;
    }

    #endregion HELPER METHODS

    #region Device Id

    /// <summary>
    /// creates a unique hardware id from bios serial and cpu id 
    /// </summary>
    /// <param name="maxLength">max. length of hardware id or '0' for  no limit</param>
    /// <exception cref="Exception">Hardware address could not be created</exception>
    public static string CreateUniqueHardwareId(int maxLength = 0)
    {
        // Any of the three sources may come back empty or null; concatenation treats null as
        // empty, so the id can rest on fewer sources.
        var cpuId = GetCpuId();
        var biosSerial = GetBiosSerialNumber();
        var systemDriveSerial = GetSystemDriveSerialNumber();

        // The parts and their order define the id: changing either gives a different id for the
        // same machine.
        var id = cpuId + biosSerial + systemDriveSerial;
        // Creation fails only when all three sources together are empty or whitespace.
        if (string.IsNullOrWhiteSpace(id))
            throw new Exception("Hardware address could not be created");

        var unknownAddressEncrypted = ServerEncryption.EncryptOneWay(id);
        // maxLength 16 keeps the first 16 characters of the encrypted value before upper-casing; 0
        // or a negative value keeps it whole.
        if (maxLength > 0 && unknownAddressEncrypted.Length > maxLength)
            unknownAddressEncrypted = unknownAddressEncrypted[..maxLength];
        unknownAddressEncrypted = unknownAddressEncrypted.ToUpper();

        return unknownAddressEncrypted;
    }

    /// <summary>
    /// Returns the first non-empty ProcessorId from WMI, or null if the last entry had none; a WMI
    /// failure is logged and the empty start value returned.
    /// </summary>
    public static string? GetCpuId()
    {
        string? processorId = string.Empty;
        try
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT ProcessorId FROM Win32_processor");
            foreach (ManagementObject managObj in searcher.Get())
            {
                processorId = managObj["ProcessorId"]?.ToString();

                if (string.IsNullOrEmpty(processorId) == false)
                    break;
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex, "Failed to get CPU SN.", ELogType.Error);
        }
        return processorId;
    }

    /// <summary>
    /// Same WMI pattern as GetCpuId, applied to the BIOS serial.
    /// </summary>
    public static string? GetBiosSerialNumber()
    {
        string? serialNumber = string.Empty;
        try
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_BIOS");
            foreach (ManagementObject managObj in searcher.Get())
            {
                serialNumber = managObj["SerialNumber"]?.ToString();

                if (string.IsNullOrEmpty(serialNumber) == false)
                    break;
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex, "Failed to get BIOS SN.", ELogType.Error);
        }
        // Off Windows WMI gives nothing: the machine's id (systemd) stands for its serial.
        if (string.IsNullOrEmpty(serialNumber) && Environment.OSVersion.Platform == PlatformID.Unix && File.Exists("/etc/machine-id"))
            serialNumber = File.ReadAllText("/etc/machine-id").Trim();

        return serialNumber;
    }

    /// <summary>
    /// Reads SystemDrive from the OS entry, for example C:, and queries that logical disk's
    /// VolumeSerialNumber; errors such as a null or too short drive value are logged and leave the
    /// result as found so far.
    /// </summary>
    private static string? GetSystemDriveSerialNumber()
    {
        string? serialNumber = string.Empty;
        try
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
            foreach (ManagementObject managObj in searcher.Get())
            {
                foreach (var prop in managObj.Properties)
                {
                    if (prop.Name == "SystemDrive")
                    {
                        string driveletter = prop.Value?.ToString()!;
                        ManagementObject managObject2 = new ManagementObject("win32_logicaldisk.deviceid=\"" + driveletter.Substring(0, 2) + "\"");
                        managObject2.Get();
                        serialNumber = managObject2["VolumeSerialNumber"]?.ToString();

                        // This break leaves only the property loop, not the loop over OS entries.
                        if (string.IsNullOrEmpty(serialNumber) == false)
                            break;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Logger.Log(ex, "Failed to get System Drive SN.", ELogType.Error);
        }

        return serialNumber;
    }

    /// <summary>
    /// Create a unique TPM hardware id.
    /// </summary>
    /// <param name="maxLength">max. length of hardware id or '0' for  no limit</param>
    /// <returns>hardware id or null on error</returns>
    public static string? CreateTPMHardwareId(int maxLength = 0)
    {
        // Returns null when no endorsement key is available or anything throws.
        try
        {
            string? tHID = null;

            string tpmEK = TPM_Modul.GetTpmEndorsementKey();
            if (string.IsNullOrEmpty(tpmEK))
                return null;

            string encryptTPMTHID = ServerEncryption.EncryptOneWay(tpmEK);
            // Truncation and upper-casing follow the same rules as in CreateUniqueHardwareId.
            if (maxLength > 0 && encryptTPMTHID.Length > maxLength)
                encryptTPMTHID = encryptTPMTHID[..maxLength];
            tHID = encryptTPMTHID.ToUpper();

            return tHID;
        }
        catch (Exception ex)
        {
            Logger.Log(ex, ELogType.Error);
            return null;
        }
    }

    #endregion
}
