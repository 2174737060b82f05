/*
 * Manages a single module license for the GUI: it loads the license from the license file,
 * activates and deactivates it through LicenseServer, and checks it again at intervals.
 * InitLicenses must run once before CheckLicenseAsync; it sets LicenseServer's static options and
 * then reads the local file. Activation, deactivation and checks write License back to the file,
 * and changes are announced through LicenseChanged. A System.Timers timer runs CheckLicenseAsync
 * in the background; each check stops the timer while it runs and afterwards rebuilds and restarts
 * it, with a shorter interval when the state is ValidityFailed. When the license is invalid,
 * dialogs let the user retry, enter a new license or close the application.
 */
using LANNELIO;
using LANNELIO.Database;
using LANNELIO.Database.Properties;
using Tirescan.Core;
using System;
using System.Linq;
using System.Windows.Forms;
using Tirescan.Forms;
using Tirescan.Extension;
using System.Threading.Tasks;
using System.Threading;
using Tirescan.Gui.Properties;
using Strings = Tirescan.Gui.Properties.Strings;
using ErrorStrings = LANNELIO.Database.Properties.ErrorStrings;

namespace Tirescan.Gui;

internal sealed class LicenseController
{
  /// <summary>
  /// Set by InitLicenses; blocks a second initialisation and lets CheckLicenseAsync refuse to run
  /// before it.
  /// </summary>
  private bool isInitialised;
  /// <summary>
  /// True while the retry waiting dialog from CheckLicenseAsync is open, so nested or timer-driven
  /// checks do not show the fail-count prompt again.
  /// </summary>
  private bool isLicenseCheckDlgOpen;

  /// <summary>
  /// Forwards to the static LicenseServer flag, so the setting is shared process-wide; logging
  /// happens only when the value actually changes.
  /// </summary>
  public bool UseTestDb
  {
    get => LicenseServer.UseTestDb;
    set
    {
      if(value != LicenseServer.UseTestDb)
      {
        LicenseServer.UseTestDb = value;
        if(LicenseServer.UseTestDb)
          Logger.Log("License Test DB activated!", ELogType.Protocol);
        else
          Logger.Log("License Test DB deactivated", ELogType.Info);
      }
    }
  }
  public string LicenseFilePath { get; }
  public int[] AllSupportedModules { get; }

  public ModuleLicense? License { get; private set; }

  /// <summary>
  /// These properties mirror the current License and fall back to false, default or null when no
  /// license is loaded.
  /// </summary>
  public bool IsLicenseValid => License?.IsLicenseValid ?? false;
  public bool IsLicenseValidOrUnchecked => License?.IsLicenseValidOrUnchecked ?? false;
  public bool IsLicenseAvailable => License != null;
  public bool HasExpiryDate => License != null && License.HasExpiryDate;
  public DateTime ExpiryDate => License?.ExpiryDate ?? default;
  public int? ExpiryDays => License?.ExpiryDays;
  public int? ExpiryDaysIncludeToday => License?.ExpiryDaysIncludeToday;
  /// <summary>
  /// True while CheckLicenseAsync runs; the timer handler skips its tick then, and
  /// DeactivateLicenseAsync leaves restarting the timer to the running check.
  /// </summary>
  public bool IsLicenseChecking { get; private set; }
  public bool IsFailCheckExceeded => License?.IsFailCheckExceeded ?? false;

  /// <summary>
  /// Replaced by a new instance in ResetCheckLicenseTimer; its Elapsed handler runs
  /// CheckLicenseAsync.
  /// </summary>
  private System.Timers.Timer licenseCheckTimer = new();
  private CancellationTokenSource licenseCheckTimerCancellation = new();
  /// <summary>
  /// The faulty interval is used after a check leaves the license in ValidityFailed;
  /// SetCheckInterval can replace both values and keeps the faulty one at a third of the default.
  /// </summary>
  private TimeSpan defaultLicenseCheckInterval = TimeSpan.FromHours(36);//alle 36 std
  private TimeSpan faultyLicenseCheckInterval = TimeSpan.FromHours(12);//alle 12 std

  public event EventHandler LicenseChanged;

  /// <summary>
  /// The timer is not started here. SetTimerInterval rebuilds it through ResetCheckLicenseTimer,
  /// which is what attaches the Elapsed handler.
  /// </summary>
  public LicenseController(string licenseFilePath, int[] allSupportedModules)
  {
    LicenseFilePath = licenseFilePath;
    AllSupportedModules = allSupportedModules;
    SetTimerInterval(defaultLicenseCheckInterval);
  }

  public void InitLicenses()
  {
    if(isInitialised)
      throw new InvalidOperationException("License controller is already initialised.");

    // These static LicenseServer settings are process-wide and are set before ReadLicensesLocal
    // loads the file.
    LANNELIO.Database.LicenseServer.SupportedModuleIds = AllSupportedModules;
    LANNELIO.Database.LicenseServer.AllowManualLicenseValidation = false;
    LANNELIO.Database.LicenseServer.MaximumFailCheckCount = 10;//wenn der Fail Counter bei offline Lizenzen einen wert von 10 erreicht hat wird Internetpruefung auferzewungem

    // The flag is set before reading; ReadLicensesLocal catches read errors, so a failed read
    // still leaves the controller initialised with no license.
    isInitialised = true;
    ReadLicensesLocal();
  }

  /// <summary>
  /// Builds the client description sent to the license server. The ClientId comes from the
  /// hardware, using the uniqueness level implied by the stored license's ClientId prefix, or the
  /// highest level when no license is stored.
  /// </summary>
  public async Task<ClientInfo> CreateClientInfoAsync()
  {
    // DeviceInfo muss null sein wenn kein Device angeschlossen ist(beim DB update)
    ClientInfo.DeviceInfo? deviceInfo = null;
    if(GuiController.Instance.LastConnectedDeviceInfo is LinkedDeviceInfo linkedDevice)
    {
      deviceInfo = new()
      {
        DeviceType = linkedDevice?.DeviceType,
        DeviceSerialNumber = linkedDevice?.SerialNumber,
        DeviceHwVersion = linkedDevice?.HwVersion
      };
    }

    // The language comes from the GUI's display language once GuiController is initialised, and
    // otherwise from the current thread's UI culture.
    ClientInfo info = new()
    {
      SoftwareId = 1000,
      SoftwareName = ApplicationPaths.ApplicationName,
      CurrentSwVersion = GuiController.TireScanVersion,
      LicenseKey = License?.LicenseKey,
      ClientId = await Controller.CreateUniqueHardwareIdAsync(GetUniquenessIdOfUsedLicense()),
      Device = deviceInfo,
      LanguageCode = ClientInfo.CreateLanguageCode(GuiController.IsInitialised ? GuiController.Instance.DisplayLanguage : System.Threading.Thread.CurrentThread.CurrentUICulture)
    };

    return info;
  }

  /// <summary>
  /// Returns an empty string when no license is loaded; otherwise the key is built from the stored
  /// license key and stored client ID, not from the current hardware.
  /// </summary>
  public string CreateLicenseRegistrationKeyByCurrent()
  {
    string regisKey = "";
    if(License is ModuleLicense license)
      regisKey = LicenseServer.CreateRegistrationKey(license.LicenseKey, license.ClientId);

    return regisKey;
  }

  /// <summary>
  /// Unlike CreateLicenseRegistrationKeyByCurrent, this builds a fresh client ID from the current
  /// hardware at the highest uniqueness level.
  /// </summary>
  public async Task<string> CreateLicenseRegistrationKey(string licenseKey)
  {
    var clientId = await CreateClientId(UniquenessLevel.Highest);
    return LicenseServer.CreateRegistrationKey(licenseKey, clientId);
  }
  private async Task<string> CreateClientId(UniquenessLevel uniquenessLevel = UniquenessLevel.Highest)
  {
    // erzeugt die ClientKey für offline Lizenzgenerierung
    return await Controller.CreateUniqueHardwareIdAsync(uniquenessLevel);
  }

  /// <summary>
  /// The timer is stopped first so a background check cannot run while the server result is saved.
  /// The activated license is written to the file and read back, and validity is judged on what was
  /// read. LicenseChanged fires whether or not activation succeeded, but the timer is restarted
  /// only on success.
  /// </summary>
  public async Task<bool> ActivateLicenseAsync(string licenseKey, CancellationToken cancellation)
  {
    _ = licenseKey ?? throw new ArgumentNullException(nameof(licenseKey));
    StopCheckLicenseTimer();

    var clientInfo = await CreateClientInfoAsync();
    clientInfo.LicenseKey = licenseKey;
    var license = await LicenseServer.ActivateLicenseAsync(clientInfo, cancellation);

    try
    {
      SaveLicensesLocal(license);
      ReadLicensesLocal();

      // License is now the copy re-read from the file, so the result reflects what will be loaded
      // on the next start.
      license = License;
      if(license == null || !license.IsLicenseValid)
      {
        Logger.Log("License activation failed.", ELogType.Info);
        return false;
      }
    }
    finally
    {
      RaiseLicenseChangedEvent();
    }

    StartCheckLicenseTimer();
    Logger.Log("License activated", ELogType.Info);
    return true;
  }

  /// <summary>
  /// Always throws because offline activation is disabled; CreateLicenseDlg hides that option in
  /// the dialog.
  /// </summary>
  public bool ActivateLicenseOffline(string licenseKey, string registrationKey, string activationKey)
  {
    throw new NotImplementedException("Die Offline-Aktivierung wurde deaktiviert");
  }
  private void CheckLicenseOffline(ModuleLicense license)
  {
    throw new NotImplementedException("Die Offline-Aktivierung wurde deaktiviert");
  }

  /// <summary>
  /// Returns false when no license is loaded. A Disabled or NotActivated license is cleared locally
  /// without contacting the server. Otherwise the server is asked first. If that fails, the user
  /// may fall back to the offline deactivation dialog, and Cancel returns false and keeps the
  /// license. On success License is cleared and saved. The finally block restarts the timer only if
  /// a license remains and no check is running.
  /// </summary>
  public async Task<bool> DeactivateLicenseAsync(CancellationToken cancellation)
  {
    var license = License;
    if(license != null)
    {
      try
      {
        StopCheckLicenseTimer();

        bool successfulDeactivated = false;
        if(license.LicenseState != LicenseState.Disabled &&
            license.LicenseState != LicenseState.NotActivated)
        {
          try
          {
            successfulDeactivated = await LicenseServer.DeactivateLicenseAsync(await CreateClientInfoAsync(), cancellation);
          }
          catch(Exception ex) when(!ex.IsOperationCanceledException())
          {
            HandleErrors(ex);
          }

          if(!successfulDeactivated)
          {
            var buttonTexts = ButtonTexts.FromOkCancel(Strings.DeactivateOffline, null);
            var result = HandleErrors(ErrorStrings.LICENSE_DEACTIVATION_FAILED, buttons: MessageBoxButtons.OKCancel, buttonTexts: buttonTexts);
            if(result != DialogResult.OK)
              return false;

            // The dialog's OK result is taken as the deactivation outcome.
            successfulDeactivated = ShowLicenseOfflineDeactivationDlg();
          }
        }
        else
          successfulDeactivated = true;

        if(successfulDeactivated)
        {
          License = null;
          SaveLicensesLocal();
          Logger.Log("License deactivated.", ELogType.Info);
        }
        RaiseLicenseChangedEvent();
        return successfulDeactivated;
      }
      finally
      {
        // When this is called from CheckLicenseAsync, IsLicenseChecking is true, so
        // CheckLicenseAsync's own finally block restarts the timer.
        if(License != null && !IsLicenseChecking)
          StartCheckLicenseTimer();
      }
    }

    return false;
  }
  /// <summary>
  /// Succeeds only when LicenseServer accepts the registration and deactivation keys for the loaded
  /// license; the cleared state is then saved and announced.
  /// </summary>
  public bool DeactivateLicenseOffline(string registrationKey, string deactivationKey)
  {
    var license = License;
    if(license != null && LicenseServer.DeactivateOffline(license, registrationKey, deactivationKey))
    {
      License = null;
      SaveLicensesLocal();
      RaiseLicenseChangedEvent();
      Logger.Log("License deativated offline.", ELogType.Info);
      return true;
    }
    return false;
  }

  /// <summary>
  /// Requires InitLicenses. Server errors are logged and returned in the result rather than thrown,
  /// and the local license keeps being used. An invalid license leads to one of three dialogs: a
  /// retry loop when the fail count is exceeded, a prompt to deactivate or close for an expired or
  /// invalid key, or the license dialog on the GUI thread.
  /// </summary>
  public async Task<LicenseCheckResult> CheckLicenseAsync(CancellationToken cancellation = default, bool showAllErrors = false)
  {
    _ = isInitialised ? true : throw new InvalidOperationException("License controller is not initialised");

    try
    {
      Exception? error = null;
      IsLicenseChecking = true;
      StopCheckLicenseTimer();

      var license = License;
      if(license != null)
      {
        //license mit ClientInfo ueberpruefen
        // ClientId muss uebereinstimmen
        var currentClientInfo = await CreateClientInfoAsync();
        // A mismatch resets the state only locally; the server is not contacted in that branch.
        if(currentClientInfo.ClientId != license.ClientId)//reset state
        {
          Logger.Log($"License invalid, client ID is different from local license! License: \"{license.ClientId}\", Current: \"{currentClientInfo.ClientId}\"", ELogType.Info);
          LicenseServer.SetLicenseState(license, LicenseState.NotActivated);
        }
        else
        {
          // In viewer mode, a valid or unchecked license skips the server check and returns
          // ValidityFailed; the finally block still reschedules the timer.
          if(GuiController.Instance.IsViewerMode && IsLicenseValidOrUnchecked)
            return new(LicenseState.ValidityFailed, error);

          try
          {
            await LicenseServer.CheckLicenseAsync(license, currentClientInfo, cancellation);
          }
          catch(Exception ex) when(!ex.IsOperationCanceledException())
          {
            Logger.Log(ex, $"License check failed (Fail count: {License?.CheckFailCount}).", ELogType.Warning);

            // Trotzdem mit bestehender, lokaler Lizenz weiterarbeiten
            error = ex;
          }
          finally
          {
            // Saving in finally writes whatever state and fail count
            // LicenseServer.CheckLicenseAsync left on the license, even when the call throws.
            SaveLicensesLocal();
          }
        }

        if(!IsLicenseValid)
        {
          // Die maximale Anzahl der Fail-Checks ist überschritten.
          // Benutzer wird gezwungen, Kontakt mit Service aufzunehmen.
          if(license != null && license.IsFailCheckExceeded)
          {
            // Skipped while the retry dialog is already open, so repeated checks just return
            // ValidityFailed.
            if(!isLicenseCheckDlgOpen)
            {
              Logger.Log($"Maximum count of license check tries exceeded (Fail count: {License?.CheckFailCount}).", ELogType.Warning);

              var checkDlgResult = HandleErrors(ErrorStrings.LICENSE_COULDNT_CHECKED, string.Empty,
                MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning, ButtonTexts.FromRetryCancel(null, Strings.CloseApplication));
              if(checkDlgResult == DialogResult.Retry)
              {
                // Set before the waiting dialog starts, so the nested CheckLicenseAsync calls in
                // the loop do not open this prompt again.
                isLicenseCheckDlgOpen = true;
                WaitingForm.StartShowDialog(Strings.CheckLicense, async () =>
                {
                  try
                  {
                    // Repeats the check with showAllErrors until it succeeds, is cancelled, or the
                    // user picks Cancel. ThrowIfError turns a returned error into an exception so
                    // that it reaches the retry prompt.
                    while(true)
                    {
                      try
                      {
                        (await CheckLicenseAsync(cancellation, true)).ThrowIfError();
                        break;
                      }
                      catch(Exception ex) when(ex.IsOperationCanceledException())
                      {
                        Logger.Log("License check aborted. Application will be closed.", ELogType.Info);
                        break;
                      }
                      catch(Exception ex)
                      {
                        if(HandleErrors(ex, ApplicationPaths.ApplicationName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error,
                          ButtonTexts.FromRetryCancel(null, Strings.CloseApplication)) != DialogResult.Retry)
                          break;
                      }
                    }

                    // Closing is skipped when the loop ended with a valid license or the
                    // application is already being force-closed.
                    if(!IsLicenseValid && !GuiController.ApplicationForceClosing)
                      GuiController.Instance.BeginInvokeOnGuiThread(CloseApplication);
                  }
                  finally
                  {
                    isLicenseCheckDlgOpen = false;
                  }
                }, GuiController.Instance.MainForm);
              }
              else
                GuiController.Instance.BeginInvokeOnGuiThread(CloseApplication);
            }
            return new(LicenseState.ValidityFailed, error);
          }
          else if(!license.IsLicenseValidOrUnchecked)
          {
            string messageText;
            if(license.IsExpired)
              messageText = ErrorStrings.KEY_EXPIRED;
            else
              messageText = ErrorStrings.KEY_INVALID;

            var buttonTexts = ButtonTexts.FromOkCancel(Strings.EnterNewLicense, Strings.CloseApplication);
            if(FormMessageHandler.ShowMessageBox(messageText, string.Empty, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, buttonTexts) == DialogResult.OK)
            {
              Logger.Log("License will be deactivated on server by software because of invalid license.", ELogType.Info);
              await DeactivateLicenseAsync(cancellation);
            }
            else
            {
              Logger.Log("Software will closed by software because of invalid license.", ELogType.Info);
              GuiController.Instance.BeginInvokeOnGuiThread(CloseApplication);
              return new(license.LicenseState, error);
            }
          }
        }
      }

      // Opens the license dialog on the GUI thread without waiting for it. Afterwards, unless
      // service mode was entered, an invalid license closes the application. If the license is
      // valid or closing did not go ahead, another check starts, which can open the dialog again.
      if(!IsLicenseValidOrUnchecked)
        GuiController.Instance.BeginInvokeOnGuiThread(() =>
        {
          try
          {
            using var licenseDlg = CreateLicenseDlg();
            GuiController.Instance.ShowDialog(licenseDlg);

            if(GuiController.Instance.ServiceMode)
              return;
          }
          catch(Exception ex)
          {
            HandleErrors(ex);
          }

          if(!IsLicenseValid)
          {
            Logger.Log("License is not valid, closing application.", ELogType.Info);
            if(CloseApplication()) { return; }
          }

          CheckLicenseAsync(default, false);
        });
      else
      {
        if(IsLicenseValid)
          Logger.Log("License check valid.", ELogType.Info);
        RaiseLicenseChangedEvent();
      }

      // Without a stored license, the result reports Error.
      return new(license?.LicenseState ?? LicenseState.Error, error);
    }
    finally
    {
      // Always rebuilds and restarts the timer, even with no license. With the default values, a
      // ValidityFailed license is checked again after 12 hours instead of 36.
      IsLicenseChecking = false;

      ResetCheckLicenseTimer();
      SetTimerInterval(License is ModuleLicense license && license.LicenseState == LicenseState.ValidityFailed ? faultyLicenseCheckInterval : defaultLicenseCheckInterval);
      StartCheckLicenseTimer();
    }
  }

  /// <summary>
  /// Offline activation is hidden. Ctrl+Shift+Alt+G opens the service login and closes the dialog
  /// once service mode is active; CheckLicenseAsync then returns without closing the application.
  /// </summary>
  public LicenseDlg CreateLicenseDlg()
  {
    var licenseDlg = new LicenseDlg(this);
    licenseDlg.ShowOfflineActivation = false;
    licenseDlg.KeyDown += (s, ea) =>
    {
      // If [Ctrl] + [Shift] + [Alt] + [G] are pressed, show Service-Login-Dlg
      if(ea.Control && ea.Shift && ea.Alt && ea.KeyCode == Keys.G)
      {
        ea.Handled = true;
        GuiController.Instance.ShowServiceLogin(licenseDlg);
        if(GuiController.Instance.ServiceMode)
          licenseDlg.Close();
      }
    };
    // KeyPreview lets the form receive the shortcut before the focused control handles it.
    licenseDlg.KeyPreview = true;
    return licenseDlg;
  }

  /// <summary>
  /// Marshals to the GUI thread when called from another thread; returns true only when the dialog
  /// ends with OK.
  /// </summary>
  public bool ShowLicenseOfflineDeactivationDlg()
  {
    if(GuiController.IsInitialised && GuiController.Instance.InvokeRequired)
      return (bool)GuiController.Instance.InvokeOnGuiThread(ShowLicenseOfflineDeactivationDlg);//InvokeOnGuiThread muss vor dem Blockieren des Threads aufgerufen werden, sonst kann es zu Deadlock kommen.

    using(var dlg = new LicenseOfflineDeactivationDlg())
    {
      if(GuiController.Instance.ShowDialog(dlg) == DialogResult.OK)
        return true;
    }
    return false;
  }

  /// <summary>
  /// Swaps in a new timer with the same interval and moves the Elapsed handler to it, so the old
  /// instance no longer triggers checks. If the old timer was enabled, the new one is started.
  /// </summary>
  private void ResetCheckLicenseTimer()
  {
    lock(licenseCheckTimer)
    {
      var isEnabled = licenseCheckTimer.Enabled;
      var old = licenseCheckTimer;
      licenseCheckTimer = new()
      {
        Interval = old.Interval
      };
      old.Elapsed -= OnLicenseCheckTimer_Elapsed;

      licenseCheckTimer.Elapsed += OnLicenseCheckTimer_Elapsed;

      if(isEnabled)
        StartCheckLicenseTimer();
    }
  }

  /// <summary>
  /// Each start creates a new cancellation source; StopCheckLicenseTimer cancels the current one.
  /// </summary>
  public void StartCheckLicenseTimer()
  {
    lock(licenseCheckTimer)
    {
      licenseCheckTimerCancellation = new CancellationTokenSource();
      licenseCheckTimer.Start();
    }
  }

  public void StopCheckLicenseTimer()
  {
    lock(licenseCheckTimer)
    {
      licenseCheckTimer.Stop();
      licenseCheckTimerCancellation?.Cancel();
    }
  }

  /// <summary>
  /// The handler is async void, so exceptions are caught here because nothing awaits it. A check
  /// already in progress makes this tick do nothing; cancellation is ignored and other errors are
  /// only logged.
  /// </summary>
  private async void OnLicenseCheckTimer_Elapsed(object? sender, System.Timers.ElapsedEventArgs e)
  {
    try
    {
      System.Threading.Thread.CurrentThread.SetNameIfEmpty("License Check Timer");

      if(IsLicenseChecking)
        return;

      Logger.Log($"License check started " + DateTime.Now.ToLongTimeString(), ELogType.Info);

      await CheckLicenseAsync();
    }
    catch(Exception exc) when(exc.IsOperationCanceledException())
    {
    }
    catch(Exception ex)
    {
      Logger.Log(ex, ELogType.Warning);
    }

  }

  #region local files
  /// <summary>
  /// Uses only the first license in the file. A read error is logged and leaves License null, and
  /// LicenseChanged fires in every case.
  /// </summary>
  private bool ReadLicensesLocal()
  {
    string licenseFilePath = LicenseFilePath;

    try
    {
      License = LicenseFile.ReadLicenses(licenseFilePath).FirstOrDefault();
      return License != null;
    }
    catch(Exception ex)
    {
      Logger.Log(ex.Message, ELogType.Info);

      License = null;
      return false;
    }
    finally
    {
      RaiseLicenseChangedEvent();
    }
  }

  private void SaveLicensesLocal()
  {
    SaveLicensesLocal(License);
  }
  /// <summary>
  /// Deactivation passes null here after clearing License.
  /// </summary>
  private void SaveLicensesLocal(ModuleLicense? license)
  {
    var licenseFilePath = LicenseFilePath;

    LicenseFile.SaveLicense(license, licenseFilePath);
  }
  #endregion

  /// <summary>
  /// Listener exceptions are logged and swallowed, so a throwing handler cannot interrupt
  /// activation, deactivation or checks.
  /// </summary>
  private void RaiseLicenseChangedEvent()
  {
    try
    {
      LicenseChanged?.Invoke(this, EventArgs.Empty);
    }
    catch(Exception ex)
    {
      Logger.Log(ex, ELogType.Warning);
    }
  }

  /// <summary>
  /// Equal and non-positive intervals are ignored. Otherwise the timer is stopped, rebuilt and
  /// given the new interval, clamped to at least 30 seconds (for example, 10 s becomes 30 s). It is
  /// started again only if it was running before.
  /// </summary>
  private void SetTimerInterval(TimeSpan time)
  {
    if(time == GetTimerInterval())
      return;//already runn in this interval

    if(time.TotalMilliseconds > 0)
    {
      var state = licenseCheckTimer.Enabled;
      StopCheckLicenseTimer();
      ResetCheckLicenseTimer();

      if(time.TotalSeconds < 30)// a smaller delay doesnt help
        time = TimeSpan.FromSeconds(30);

      licenseCheckTimer.Interval = time.TotalMilliseconds;

      if(state)
        StartCheckLicenseTimer();
    }
  }

  private TimeSpan GetTimerInterval()
  {
    return TimeSpan.FromMilliseconds(licenseCheckTimer.Interval);
  }
  /// <summary>
  /// Applies only with the matching password and a positive value. The faulty interval becomes a
  /// third of the new default (36 h gives 12 h), and the timer is rescheduled at once.
  /// </summary>
  internal void SetCheckInterval(TimeSpan value, string password)
  {
    if(password == "<check-interval-password>" &&
      value.TotalSeconds > 0)
    {
      defaultLicenseCheckInterval = value;
      faultyLicenseCheckInterval = TimeSpan.FromTicks(defaultLicenseCheckInterval.Ticks / 3);
      SetTimerInterval(value);
    }
  }
  /// <summary>
  /// Returns the timer's actual interval, which differs from the default after a ValidityFailed
  /// check; a wrong password gives TimeSpan.Zero.
  /// </summary>
  internal TimeSpan GetCheckInterval(string password)
  {
    if(password == "<check-interval-password>")
      return GetTimerInterval();
    return TimeSpan.Zero;
  }

  public UniquenessLevel GetUniquenessIdOfUsedLicense() => GetUniquenessIdOfUseLicense(License);
  private static UniquenessLevel GetUniquenessIdOfUseLicense(ModuleLicense? license) => GetUniquenessOfClientId(license?.ClientId);
  /// <summary>
  /// Maps a client ID's prefix to a uniqueness level, for example "3#…" gives v2_2_Hex_512; the "#"
  /// test cannot catch the "2#" or "3#" IDs. An empty or whitespace ID gives Highest, which is used
  /// when no license is stored, and an unrecognised prefix gives Unknown.
  /// </summary>
  public static UniquenessLevel GetUniquenessOfClientId(string? clientId)
  {
    if(!string.IsNullOrWhiteSpace(clientId))
    {
      if(clientId.StartsWith("#"))
        return UniquenessLevel.v2_0_Hex_128;
      else if(clientId.StartsWith("2#"))
        return UniquenessLevel.v2_1_Hex_128;
      else if(clientId.StartsWith("3#"))
        return UniquenessLevel.v2_2_Hex_512;
      else
        return UniquenessLevel.Unknown;
    }
    // client ID is empty
    return UniquenessLevel.Highest;
  }


  /// <summary>
  /// Marshals to the GUI thread when needed and clears IsLicenseChecking before calling
  /// GuiController.CloseApplication. It returns that result, which CheckLicenseAsync treats as
  /// closed when true.
  /// </summary>
  private bool CloseApplication()
  {
    if(GuiController.Instance.InvokeRequired)
      return (bool)GuiController.Instance.InvokeOnGuiThread(CloseApplication);

    IsLicenseChecking = false;
    return GuiController.CloseApplication(true);
  }

  /// <summary>
  /// Both overloads pass the error to FormMessageHandler and return the DialogResult it yields;
  /// callers branch on that result to retry, cancel or fall back.
  /// </summary>
  public static DialogResult HandleErrors(string errorText, string title = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.Error, ButtonTexts? buttonTexts = null)
  {
    var openingEventArgs = new ErrorMessageEventArgs(errorText, title, buttons, icon)
    {
      ButtonTexts = buttonTexts
    };

    return FormMessageHandler.HandleError(openingEventArgs);
  }

  public static DialogResult HandleErrors(Exception exception, string title = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.Error, ButtonTexts? buttonTexts = null)
  {
    return FormMessageHandler.HandleError(exception, title, buttons, icon, buttonTexts);
  }
}
