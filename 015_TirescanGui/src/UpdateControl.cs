/*
 * Shows the state of a software update check and lets the user search for, download and schedule
 * an update. Both button handlers store their outcome in the updateInfo and updateSearchError
 * fields and then call UpdateGui, which rebuilds the label text and the button states from those
 * fields and from GuiController's preparing flag. The search runs inside a modal waiting dialog.
 * The install path downloads through the SoftwareUpdater, hands it to GuiController to finish when
 * the application closes, and may close the parent dialog with Yes.
 */
using LANNELIO;
using LANNELIO.Database;


using Tirescan.Forms;

using ApplicationPaths = LANNELIO.ApplicationPaths;

namespace Tirescan.Gui;

public partial class UpdateControl : UserControl
{
    /// <summary>
    /// Last search result; null means no update was found or the last search failed.
    /// </summary>
    private UpdateInfo? updateInfo;
    private string? updateSearchError;
    private SoftwareUpdater _softwareUpdater;

    /// <summary>
    /// The setter rejects null and refreshes the UI immediately, so swapping updaters shows the
    /// current state at once.
    /// </summary>
    public SoftwareUpdater SoftwareUpdater {
        get => this._softwareUpdater;
        set {
            ArgumentNullException.ThrowIfNull(value, nameof(SoftwareUpdater));
            this._softwareUpdater = value;
            this.UpdateGui();
        }
    }

    public UpdateControl()
    {
        this.InitializeComponent();
        var softwareUpdateDir = GuiController.SoftwareUpdateDirectory;
        // Falls back to an empty directory string when GuiController has no update directory
        // configured.
        this._softwareUpdater = new SoftwareUpdater(softwareUpdateDir ?? string.Empty);
        this.lblUpdateResult.Visible = false;
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        this.UpdateGui();
    }

    private void UpdateGui()
    {
        // Returns early before the handle exists; OnLoad calls this again once the control is
        // live.
        if (this.Disposing || this.IsDisposed || !this.IsHandleCreated) return;
        if (this.InvokeRequired)
        {
            // Marshals to the UI thread, because the search and install handlers may resume off it
            // after their awaits.
            this.Invoke(this.UpdateGui);
            return;
        }

        var updateInstallationStarted = false;
        string resultText;
        // Priority: a pending install beats a search error, which beats a found update, which
        // beats "none available".
        if (GuiController.IsSoftwareUpdateInPreparing)
        {
            resultText = Tirescan.Gui.Properties.Strings.UpdateWillInstalledWhenAppClosed;
            updateInstallationStarted = true;
        }
        else if (!string.IsNullOrEmpty(this.updateSearchError))
        {
            resultText = updateSearchError;
        }
        else if (this.updateInfo is not null)
        {
            resultText = string.Format(Tirescan.Gui.Properties.Strings.NewUpdateXAvailable,
                this.updateInfo.SoftwareVersion);
        }
        else
        {
            resultText = Tirescan.Gui.Properties.Strings.NoUpdateAvailable;
        }

        // Install button and changelog link are shown only while a found update is stored,
        // whatever text the label shows.
        var isUpdateAvailable = this.updateInfo is not null;

        this.lblUpdateResult.Text = resultText;
        this.btnInstallUpdate.Visible = isUpdateAvailable;

        // Once an install is being prepared, both buttons stay disabled, so a second search or
        // download cannot start.
        this.btnInstallUpdate.Enabled = !updateInstallationStarted;

        this.btnSearchUpdate.Enabled = !updateInstallationStarted;
        this.linkShowUpdateChangelog.Visible = isUpdateAvailable;
    }

    /// <summary>
    /// PerformClick raises Click only when the button can be selected, so these do nothing while
    /// the button is hidden or disabled.
    /// </summary>
    public void SearchUpdate() => this.btnSearchUpdate.PerformClick();

    public void InstallUpdate() => this.btnInstallUpdate.PerformClick();

    private async void btnSearchUpdate_Click(object? sender, EventArgs e)
    {
        UpdateInfo? updateInfo = null;
        // Clears the previous error first, so a successful retry no longer shows the old message.
        this.updateSearchError = null;
        try
        {
            var status = new StatusToken(Tirescan.Gui.Properties.Strings.CheckingUpdates);
            await WaitingForm.StartShowDialog(status, async () =>
            {
                // Starting the delay before the search keeps the waiting dialog up at least 2000
                // ms: a 500 ms search still shows it for about 2 s, while a 5 s search shows it
                // for about 5 s.
                var minDelayTask = Task.Delay(2000);
                updateInfo = await GuiController.Instance.SearchForAppUpdatesAsync(status.CancellationToken);
                await minDelayTask;
            }, this);

            this.linkShowUpdateChangelog.Visible = !string.IsNullOrEmpty(updateInfo?.ChangeLogUrl);
        }
        catch (ClientNotUpdateAuthorizedException ex)
        {
            // An authorization failure is shown inline in the label rather than as an error
            // dialog.
            this.updateSearchError = ex.Message;
        }
        catch (Exception ex)
        {
            FormMessageHandler.HandleError(ex);
        }

        // Runs even after an exception, leaving updateInfo null so a failed search clears a stale
        // result.
        this.updateInfo = updateInfo;
        this.lblUpdateResult.Visible = true;
        this.UpdateGui();
    }

    private async void btnInstallUpdate_Click(object? sender, EventArgs e)
    {
        try
        {
            if (Tirescan.Gui.Properties.Settings.Default.LoginToUpdateSoftware)
            {
                var passwdCorrect = GuiController.Instance.CheckSettingsPassword();
                if (!passwdCorrect) return;
            }

            // Captures the result in a local so the download lambda uses this snapshot even if a
            // new search replaces the field.
            var resultInfo = this.updateInfo;
            if (string.IsNullOrEmpty(resultInfo?.DownloadUrl)) return;

            var executable = ApplicationPaths.GetApplicationExe();

            var status = new StatusToken(Tirescan.Gui.Properties.Strings.PreparingUpdate);
            await WaitingForm.StartShowDialog(status, async () =>
            {
                var updater = this.SoftwareUpdater;
                var successful = await updater.DownloadUpdateAsync(new Uri(resultInfo.DownloadUrl), status);
                if (!successful)
                {
                    // A cancelled download ends quietly; only a failure without cancellation is
                    // reported as an error.
                    if (status.IsCancellationRequested) return;

                    throw new Exception(LANNELIO.Properties.ErrorStrings.DOWNLOAD_FAILED + " " +
                                        LANNELIO.Database.Properties.Strings.TryAgain);
                }

                if (status.IsCancellationRequested) return;

                // Hands the downloaded updater to GuiController so the installation happens when
                // the application closes.
                GuiController.Instance.PrepareUpdateWhenClosing(updater);
            }, this);

            // Refreshes before asking the user, so the label and buttons show the prepared state
            // while the message box is open.
            this.UpdateGui();

            var answer = FormMessageHandler.ShowMessageBox(
                Tirescan.Gui.Properties.Strings.FinishingUpdate,
                Tirescan.Gui.Properties.Strings.ReadyToUpdate,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Information,
                ButtonTexts.FromOkCancel(Tirescan.Gui.Properties.Strings.InstallUpdate,
                    Tirescan.Gui.Properties.Strings.InstallLater));

            // "Install update" closes the support dialog with Yes, and GuiController.ShowSupportDlg
            // closes the application once the dialog's modal loop has returned: closed inside that
            // loop, Mono's Application.Exit ends only the dialog's loop and the main loop waits for
            // good.
            if (answer == DialogResult.OK)
                this.ParentForm.DialogResult = DialogResult.Yes;
        }
        catch (Exception ex) when (ex.IsOperationCanceledException())
        {
            // Cancellation is only logged and never shown to the user as an error.
            Logger.Log("Update installation aborted.", ELogType.Info);
        }
        catch (Exception ex)
        {
            FormMessageHandler.HandleError(ex);
        }
        finally
        {
            // Refreshes the buttons on every exit path, including an early return after a wrong
            // password.
            this.UpdateGui();
        }
    }

    private void linkShowUpdateChangelog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            var changelogUrl = this.updateInfo?.ChangeLogUrl;
            // UseShellExecute lets the OS open the URL in its default handler; a blank or
            // whitespace-only URL is ignored.
            if (!string.IsNullOrWhiteSpace(changelogUrl)) System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(changelogUrl) { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            FormMessageHandler.HandleError(ex);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null)) this.components.Dispose();
        base.Dispose(disposing);
    }
}
