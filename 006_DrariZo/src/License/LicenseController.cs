/*
 * Holds the application's single module license and keeps it in step with a license server, a
 * local license file and the user interface. InitLicenses sets the static LicenseServer options
 * and loads the file. Activation, deactivation and the periodic check then replace or update
 * License, persist it through SaveLicensesLocal and raise LicenseChanged so listeners can refresh.
 * A System.Timers.Timer re-runs CheckLicenseAsync every 12 hours on a pool thread; server
 * operations stop it first and restart it afterwards. Dialogs are marshalled onto the UI thread
 * with Invoke when called from elsewhere, and the prefix of a client ID encodes the hardware
 * uniqueness level it was built with.
 */
#nullable enable

using Microsoft.Win32;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Versioning;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Forms;

using Tirescan.Core;
using Tirescan.Forms;
using Tirescan.Gui.Properties;

using ButtonTexts = Tirescan.Forms.ButtonTexts;
using ErrorStrings = LANNELIO.Database.Properties.ErrorStrings;
using RegistryView = Microsoft.Win32.RegistryView;
using Thread = System.Threading.Thread;

namespace DrariZo.License;

using LANNELIO;
using LANNELIO.Database;

using System.ComponentModel;
using System.Threading;

using Timer = System.Timers.Timer;

internal sealed partial class LicenseController
{
    /// <summary>
    /// Set by InitLicenses. CheckLicenseAsync throws while it is false, and a second InitLicenses
    /// call throws once it is true.
    /// </summary>
    private bool isInitialised = false;
    private Timer licenseCheckTimer;
    /// <summary>
    /// StartCheckLicenseTimer replaces this with a fresh source each time, and
    /// StopCheckLicenseTimer cancels it.
    /// </summary>
    private CancellationTokenSource licenseCheckTimerCancellation = new();

    public string LicenseFilePath { get; }
    public int[] AllSupportedModules { get; }
    public ModuleLicense? License { get; private set; }

    /// <summary>
    /// Each derived property yields false, null or a default when no license is loaded, so callers
    /// need no null check of their own.
    /// </summary>
    public bool IsLicenseValid => License?.IsLicenseValid ?? false;

    public bool IsLicenseValidOrUnchecked => License?.IsLicenseValidOrUnchecked ?? false;

    public bool IsLicenseAvailable => License != null;

    public bool HasExpiryDate => License != null && License.HasExpiryDate;

    public DateTime ExpiryDate
    {
        get
        {
            if (License == null)
            {
                // With no license loaded this is DateTime.MinValue.
                return default;
            }

            return License.ExpiryDate;
        }
    }

    public int? ExpiryDays => License?.ExpiryDays;

    /// <summary>
    /// True while CheckLicenseAsync runs. The timer handler skips a tick while it is set, and
    /// DeactivateLicenseAsync then leaves restarting the timer to the running check.
    /// </summary>
    public bool IsLicenseChecking { get; private set; }

    #region Init
    public LicenseController(string licenseFilePath, int[] allSupportedModules)
    {
        this.LicenseFilePath = licenseFilePath;
        this.AllSupportedModules = allSupportedModules;

        // The interval is 12 × 3,600,000 = 43,200,000 ms. The timer is only created here;
        // StartCheckLicenseTimer starts it.
        this.licenseCheckTimer = new(TimeSpan.FromHours(12).TotalMilliseconds);
        this.licenseCheckTimer.Elapsed += this.OnLicenseCheckTimer_Elapsed;
    }

    public void InitLicenses(Form? parentForm = null)
    {
        if (this.isInitialised) throw new InvalidOperationException("License controller is already initialised.");

        // These LicenseServer settings are static, so they apply process-wide and are set before
        // the file is read or the server is contacted.
        LicenseServer.SupportedModuleIds = this.AllSupportedModules;
        LicenseServer.AllowManualLicenseValidation = false;
        LicenseServer.MaximumFailCheckCount = 10;

        this.isInitialised = true;

        this.ReadLicensesLocal();
    }
    #endregion

    #region Activation
    /// <summary>
    /// Builds the key from the loaded license's key and client ID. With no license loaded it
    /// returns an empty string.
    /// </summary>
    public string CreateLicenseRegistrationKeyByCurrent()
    {
        string regKey = "";

        var lic = this.License;
        if (lic != null)
        {
            regKey = LicenseServer.CreateRegistrationKey(lic.LicenseKey, lic.ClientId);
        }

        return regKey;
    }

    /// <summary>
    /// Unlike the ByCurrent variant, this computes a fresh client ID from this machine at the
    /// default High level, so it also works before any license exists.
    /// </summary>
    public async Task<string> CreateLicenseRegistrationKey(string licenseKey)
    {
        var clientId = await this.CreateClientId();
        return LicenseServer.CreateRegistrationKey(licenseKey, clientId);
    }

    private async Task<string> CreateClientId(UniquenessLevel uniquenessLevel = UniquenessLevel.High)
    {
        return await Controller.CreateUniqueHardwareIdAsync(uniquenessLevel);
    }

    public async Task<ClientInfo> CreateClientInfoAsync()
    {
        ClientInfo.DeviceInfo? deviceInfo = null;

        return new ClientInfo
        {
            SoftwareName = "RENTELIO Assistant",
            CurrentSwVersion = Controller.GetAppVersion(),
            LicenseKey = this.License?.LicenseKey,
            ClientId = await Controller.CreateUniqueHardwareIdAsync(this.GetUniquenessIdOfUsedLicense()),
            Device = deviceInfo,
            LanguageCode = ClientInfo.CreateLanguageCode(CultureInfo.CurrentUICulture)
        };
    }

    public async Task<bool> ActivateLicenseAsync(string licenseKey, CancellationToken cancellation)
    {
        ArgumentNullException.ThrowIfNull(licenseKey, nameof(licenseKey));

        // The timer is stopped so a periodic check cannot run against the license being replaced.
        this.StopCheckLicenseTimer();

        var clientInfo = await this.CreateClientInfoAsync();
        // Replaces the key copied from the current license with the key being activated.
        clientInfo.LicenseKey = licenseKey;

        this.License = await LicenseServer.ActivateLicenseAsync(clientInfo, cancellation);
        // On failure the returned license stays in memory but is neither saved nor announced, and
        // the timer stays stopped.
        if (this.License == null || !this.License.IsLicenseValid)
        {
            Logger.Log("License activation failed.");
            return false;
        }

        // Persist, then notify, then restart the 12-hour check.
        this.SaveLicensesLocal();
        this.RaiseLicenseChangedEvent();
        this.StartCheckLicenseTimer();

        Logger.Log("License activated");

        return true;
    }

    public bool ActivateLicenseOffline(string licenseKey, string registrationKey, string activationKey)
    {
        // Always throws, and none of the parameters is read.
        throw new NotSupportedException("Die Offline-Aktivierung wurde deaktiviert");
    }

    public async Task<bool> DeactivateLicenseAsync(CancellationToken cancellation)
    {
        if (this.License == null)
        {
            return false;
        }

        try
        {
            this.StopCheckLicenseTimer();

            bool successfulDeactivated = false;

            // A license already Deactivated or marked InsufficientAuthorization, for example by a
            // client ID mismatch in CheckLicenseAsync, skips the server and counts as deactivated
            // locally.
            if (this.License.LicenseState != LicenseState.Deactivated
                && this.License.LicenseState != LicenseState.InsufficientAuthorization)
            {
                try
                {
                    var clientInfo = await this.CreateClientInfoAsync();
                    successfulDeactivated = await LicenseServer.DeactivateLicenseAsync(clientInfo, cancellation);
                }
                catch (Exception ex) when (!ex.IsOperationCanceledException())
                {
                    HandleErrors(ex, Controller.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // After an online failure the user picks either the offline deactivation dialog
                // (OK) or Cancel. Cancel keeps the license and returns false.
                if (successfulDeactivated == false)
                {
                    var btnTxt = ButtonTexts.FromOkCancel(Strings.DeactivateOffline, null);
                    var dialogResult = HandleErrors(
                        ErrorStrings.LICENSE_DEACTIVATION_FAILED,
                        Controller.ApplicationName,
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Error,
                        btnTxt);

                    if (dialogResult != DialogResult.OK)
                    {
                        return false;
                    }

                    successfulDeactivated = this.ShowLicenseOfflineDeactivationDlg();
                }
            }
            else
            {
                successfulDeactivated = true;
            }

            // License is cleared and saved only on success, but LicenseChanged is raised either
            // way.
            if (successfulDeactivated)
            {
                this.License = null;
                this.SaveLicensesLocal();
                Logger.Log("License deactivated.");
            }
            this.RaiseLicenseChangedEvent();

            return successfulDeactivated;
        }
        finally
        {
            // Runs on every exit path, including the early Cancel return. The timer restarts only
            // if a license remains and no check is running, because CheckLicenseAsync calls this
            // method and restarts the timer itself.
            if (this.License != null && !this.IsLicenseChecking)
            {
                this.StartCheckLicenseTimer();
            }
        }
    }

    public bool DeactivateLicenseOffline(string registrationKey, string deactivationKey)
    {
        var license = this.License;

        // Returns false when no license is loaded or the keys do not match it. On success it
        // clears, saves and announces the license.
        if (license != null && LicenseServer.DeactivateOffline(license, registrationKey, deactivationKey))
        {
            this.License = null;
            this.SaveLicensesLocal();
            this.RaiseLicenseChangedEvent();
            Logger.Log("License deativated offline.");
            return true;
        }

        return false;
    }
    #endregion

    #region Check License
    /// <summary>
    /// Stops the timer and marks the check as running. A stored client ID that differs from this
    /// machine's ID marks the license InsufficientAuthorization without contacting the server;
    /// otherwise the server checks it and the result is saved whatever happens. An invalid result
    /// leads to a retry-or-close prompt, or a new-license-or-close prompt, and a missing or
    /// unusable license leads to the license dialog. The finally clears the flag and restarts the
    /// timer on every path.
    /// </summary>
    public async Task CheckLicenseAsync(CancellationToken cancellation)
    {
        if (!this.isInitialised)
        {
            throw new InvalidOperationException("License controller is not initialised");
        }

        try
        {
            this.IsLicenseChecking = true;
            this.StopCheckLicenseTimer();

            var license = this.License;
            if (license != null)
            {
                // The ID is recomputed at the same uniqueness level as the stored one, so the same
                // hardware yields an equal string.
                var uniquenessLvl = this.GetUniquenessIdOfUsedLicense();
                var currentClientId = await this.CreateClientId(uniquenessLvl);
                if (currentClientId != license.ClientId)
                {
                    Logger.Log("License invalid, client ID is different from local license! " +
                        $"License: \"{license.ClientId}\", Current: \"{currentClientId}\"");
                    LicenseServer.SetLicenseState(license, LicenseState.InsufficientAuthorization);
                }
                else
                {
                    try
                    {
                        var clientInfo = await this.CreateClientInfoAsync();
                        await LicenseServer.CheckLicenseAsync(license, clientInfo, cancellation);
                    }
                    catch (InvalidOperationException ex) when (!ex.IsOperationCanceledException())
                    {
                        Logger.Log(ex, $"License check failed (Fail count: {this.License?.CheckFailCount}).");
                        HandleErrors(ex, Controller.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (Exception ex) when (!ex.IsOperationCanceledException())
                    {
                        Logger.Log(ex, $"License check failed (Fail count: {this.License?.CheckFailCount}).");
                    }
                    finally
                    {
                        // Saving even after a failure keeps the license state and fail count
                        // across restarts.
                        this.SaveLicensesLocal();
                    }
                }

                if (!this.IsLicenseValid)
                {
                    // A license flagged as having too many failed checks lets the user retry the
                    // check or close the application.
                    if (license.IsFailCheckExceeded)
                    {
                        Logger.Log($"Maximum count of license check tries exceeded (Fail count: {this.License?.CheckFailCount}).");

                        var dialogRes = HandleErrors(ErrorStrings.LICENSE_COULDNT_CHECKED,
                            Controller.ApplicationName,
                            MessageBoxButtons.RetryCancel,
                            MessageBoxIcon.Warning,
                            ButtonTexts.FromRetryCancel(null, Strings.CloseApplication));

                        if (dialogRes == DialogResult.Retry)
                        {
                            // Retry runs a nested check behind a waiting dialog owned by the main
                            // page. This call then returns, and its finally restarts the timer.
                            WaitingForm.StartShowDialog(Strings.CheckLicense, async () =>
                            {
                                await this.CheckLicenseAsync(cancellation);
                            }, Controller._Instance.MainPage);
                        }
                        else
                        {
                            // When called off the UI thread, such as from the timer, closing is
                            // posted to the main page with BeginInvoke and not waited for.
                            if (Controller._Instance.MainPage is not null
                                && Controller._Instance.MainPage.InvokeRequired)
                            {
                                Controller._Instance.MainPage.BeginInvoke(() => Controller._Instance.CloseApplication());
                            }
                            else
                            {
                                Controller._Instance.CloseApplication();
                            }
                        }

                        return;
                    }

                    // Unchecked licenses pass here. Only an invalid or expired license stops the
                    // services on a pool thread and asks the user.
                    if (!license.IsLicenseValidOrUnchecked)
                    {
                        var text = license.IsExpired
                            ? ErrorStrings.KEY_EXPIRED
                            : ErrorStrings.KEY_INVALID;

                        var btnTxt = ButtonTexts.FromOkCancel(Strings.EnterNewLicense, Strings.CloseApplication);

                        await Task.Run(() => Controller._Instance.StopServices());

                        if (Tirescan.Forms.FormMessageHandler.ShowMessageBox(text, Controller.ApplicationName, MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Warning, btnTxt) == DialogResult.OK)
                        {
                            // OK deactivates the license, so the next branch finds no usable
                            // license and opens the license dialog.
                            await this.DeactivateLicenseAsync(cancellation);
                        }
                        else
                        {
                            if (Controller._Instance.MainPage is not null
                                && Controller._Instance.MainPage.InvokeRequired)
                            {
                                Controller._Instance.MainPage.BeginInvoke(() => Controller._Instance.CloseApplication());
                            }
                            else
                            {
                                Controller._Instance.CloseApplication();
                            }

                            return;
                        }
                    }
                }
            }

            // Reached with no license or after deactivation. Invoke blocks until the dialog on the
            // UI thread has finished.
            if (!this.IsLicenseValidOrUnchecked)
            {
                var dlgThread = () => {
                    var cancelLic = !this.ShowLicenseDlg();

                    if (!this.IsLicenseValid || cancelLic)
                    {
                        Logger.Log("License is not valid, closing application.");
                        Controller._Instance.CloseApplication();
                        // After closing is requested, TaskCanceledException unwinds the caller;
                        // the timer handler treats it as a cancellation and stays silent.
                        throw new TaskCanceledException();
                    }

                    // After a new license is entered, a fresh check of it starts.
                    this.CheckLicenseAsync(CancellationToken.None);
                };

                if (Controller._Instance.MainPage is not null
                    && Controller._Instance.MainPage.InvokeRequired)
                {
                    Controller._Instance.MainPage.Invoke(dlgThread);
                }
                else
                {
                    dlgThread.Invoke();
                }
                // Returns without raising LicenseChanged itself; activation inside the dialog or
                // the nested check raises it.
                return;
            }
            else if (this.IsLicenseValid)
            {
                Logger.Log("License check valid.");
            }

            this.RaiseLicenseChangedEvent();
        }
        finally
        {
            this.IsLicenseChecking = false;

            // Restart the license timer
            this.StartCheckLicenseTimer();
        }
    }

    public bool ShowLicenseDlg(Form? parentForm = null)
    {
        try
        {
            // Uses the given parent or else the focused form. If that form belongs to another
            // thread, the method re-enters itself there with the same parent.
            Form? parent = parentForm ?? Controller._Instance.GetFocusedForm();
            if (parent != null && parent.InvokeRequired && !parent.IsDisposed)
            {
                return (bool)parent.Invoke(() => this.ShowLicenseDlg(parent));
            }

            using var licDlg = new LicenseDlg();
            var dlgRes = licDlg.ShowDialog(parent);

            // Only DialogResult.OK yields true; errors are shown to the user and yield false.
            if (dlgRes == DialogResult.OK)
            {
                return true;
            }
        }
        catch (Exception exc)
        {
            HandleErrors(exc, Controller.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return false;
    }

    public bool ShowLicenseOfflineDeactivationDlg()
    {
        // Re-enters itself on the main page's UI thread and returns that call's result. The result
        // is true only when the dialog closes with OK.
        if (Controller._Instance.MainPage.InvokeRequired)
        {
            return (bool)Controller._Instance.MainPage.Invoke(this.ShowLicenseOfflineDeactivationDlg);
        }

        using var offlineDeacDlg = new LicenseOfflineDeactivationDlg();

        return offlineDeacDlg.ShowDialog() == DialogResult.OK;
    }
    #endregion

    #region Timer
    public void StartCheckLicenseTimer()
    {
        // Locking on the timer object serializes start and stop calls coming from the UI and timer
        // threads.
        lock (this.licenseCheckTimer)
        {
            this.licenseCheckTimerCancellation = new();
            this.licenseCheckTimer.Start();
        }
    }

    public void StopCheckLicenseTimer()
    {
        lock (this.licenseCheckTimer)
        {
            this.licenseCheckTimer.Stop();
            this.licenseCheckTimerCancellation?.Cancel();
        }
    }

    /// <summary>
    /// This is async void, so every exception is caught here; an unhandled one would otherwise
    /// escape on a pool thread. A tick is skipped while a check, perhaps with an open dialog, is
    /// still running.
    /// </summary>
    private async void OnLicenseCheckTimer_Elapsed(object? sender, System.Timers.ElapsedEventArgs e)
    {
        try
        {
            Thread.CurrentThread.SetNameIfEmpty("License Check Timer");

            if (this.IsLicenseChecking)
            {
                return;
            }

            Logger.Log("License check started " + DateTime.Now.ToLongTimeString());

            await this.CheckLicenseAsync(CancellationToken.None);
        }
        catch (Exception ex) when (ex.IsOperationCanceledException())
        { }
        catch (Exception ex)
        {
            Logger.Log(ex);
        }
    }
    #endregion

    #region Local Licenses
    private bool ReadLicensesLocal()
    {
        var licensePath = this.LicenseFilePath;

        try
        {
            // Takes the first license in the file, or null when there is none.
            var license = LicenseFile.ReadLicenses(licensePath).FirstOrDefault();
            this.License = license;

            this.RaiseLicenseChangedEvent();

            return true;
        }
        catch (Exception ex)
        {
            // On a read error it logs, shows a generic message, clears License and still raises
            // LicenseChanged, then returns false.
            Logger.Log(ex.Message);

            HandleErrors(new Exception(Tirescan.Gui.Properties.ErrorStrings.FAILED_TO_READ_LICENSES), Controller.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            this.License = null;

            this.RaiseLicenseChangedEvent();
        }

        return false;
    }

    private void SaveLicensesLocal()
    {
        this.SaveLicensesLocal(this.License);
    }

    /// <summary>
    /// Deactivation calls this with null, so the cleared state is written to the file.
    /// </summary>
    private void SaveLicensesLocal(ModuleLicense? license)
    {
        var licensePath = this.LicenseFilePath;
        LicenseFile.SaveLicense(license, licensePath);
    }

    public event EventHandler? LicenseChanged;

    /// <summary>
    /// Exceptions from handlers are shown to the user instead of breaking the activation,
    /// deactivation or check that raised the event.
    /// </summary>
    private void RaiseLicenseChangedEvent()
    {
        try
        {
            LicenseChanged?.Invoke(this, EventArgs.Empty);
        }
        catch (Exception exc)
        {
            HandleErrors(exc, Controller.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
    #endregion

    #region INTERNAL TEST FUNCTIONS
    internal void SetTimer(TimeSpan value, string password)
    {
        // Acts only with the matching password and a positive interval. The old timer is stopped
        // and unhooked before it is replaced, so it no longer triggers checks.
        if (password == "<TEST_FUNCTIONS_PASSWORD>" && value.TotalSeconds > 0)
        {
            this.StopCheckLicenseTimer();

            this.licenseCheckTimer.Elapsed -= this.OnLicenseCheckTimer_Elapsed;
            this.licenseCheckTimer = new(value.TotalMilliseconds);
            this.licenseCheckTimer.Elapsed += this.OnLicenseCheckTimer_Elapsed;

            this.StartCheckLicenseTimer();
        }
    }

    internal TimeSpan GetTimer(string password)
    {
        // Returns the current interval, or TimeSpan.Zero when the password does not match.
        if (password == "<TEST_FUNCTIONS_PASSWORD>")
        {
            return TimeSpan.FromMilliseconds(this.licenseCheckTimer.Interval);
        }
        return TimeSpan.Zero;
    }
    #endregion INTERNAL TEST FUNCTIONS

    #region Static
    public UniquenessLevel GetUniquenessIdOfUsedLicense()
    {
        return GetUniquenessIdOfUseLicense(License);
    }

    private static UniquenessLevel GetUniquenessIdOfUseLicense(ModuleLicense? license)
    {
        return GetUniquenessOfClientId(license?.ClientId);
    }

    public static UniquenessLevel GetUniquenessOfClientId(string? clientId)
    {
        // Maps by prefix: "#…" gives Low, "2#…" gives Moderate and "3#…" gives High. Any other
        // non-blank ID gives Unique, and null or blank gives High.
        if (!string.IsNullOrWhiteSpace(clientId))
        {
            if (clientId.StartsWith("#"))
            {
                return UniquenessLevel.Low;
            }
            else if (clientId.StartsWith("2#"))
            {
                return UniquenessLevel.Moderate;
            }
            else if (clientId.StartsWith("3#"))
            {
                return UniquenessLevel.High;
            }
            else
            {
                return UniquenessLevel.Unique;
            }
        }

        return UniquenessLevel.High;
    }

    public static DialogResult HandleErrors(string errorText, string title = "",
        MessageBoxButtons buttons = MessageBoxButtons.OK,
        MessageBoxIcon icon = MessageBoxIcon.Error,
        ButtonTexts? buttonTexts = null)
    {
        // Wraps the text and options in ErrorMessageEventArgs and returns the button the handler
        // reports as chosen.
        var errArgs = new ErrorMessageEventArgs(errorText, title, buttons, icon)
        {
            ButtonTexts = buttonTexts
        };

        return FormMessageHandler.HandleError(errArgs);
    }

    public static DialogResult HandleErrors(Exception exception,
        string title = "",
        MessageBoxButtons buttons = MessageBoxButtons.OK,
        MessageBoxIcon icon = MessageBoxIcon.Error,
        ButtonTexts? buttonTexts = null)
    {
        // Passes the exception and options straight to FormMessageHandler and returns its
        // DialogResult.
        return FormMessageHandler.HandleError(exception, title, buttons, icon, buttonTexts);
    }
    #endregion Static
}
