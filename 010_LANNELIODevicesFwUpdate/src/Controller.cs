/*
 * Keeps one lazily created Controller that wraps a single BsmFwController connection and exposes
 * the device operations the forms need: login, starting and closing the device app, firmware
 * update, backups and file access. SetConnectionDetails must run first, either directly or through
 * the login dialog; until then most device methods throw NO_ACTIVE_CONNECTION. Update, backup and
 * restore each hold a token in closingBlocker while they run, so ForbidClosing reports true
 * meanwhile. Update and restore re-read the firmware version afterwards and raise FwVersionChanged
 * when it differs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Windows.Forms;
using LANNELIO;
using Tirescan.Forms;

namespace LANNELIO.Devices.FwUpdate
{
    /// <summary>
    /// Controller class could also be a singleton, added this for possible specialization in future
    /// </summary>
    class Controller
    {
        private BsmFwController fwUpdater;

        /// <summary>
        /// Created on the first read of Instance; the protected constructor stops code outside
        /// subclasses from making further instances.
        /// </summary>
        protected static Controller _instance;

        public static Controller Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Controller();
                }

                return _instance;
            }
        }

        /// <summary>
        /// CloseApp closes this form when it is set and exits the whole application otherwise.
        /// </summary>
        public Form? MainForm { get; set; }

        public bool IsConnected
        {
            get
            {
                // False until SetConnectionDetails has created the updater; after that it is
                // whatever the updater reports.
                return fwUpdater != null && fwUpdater.IsConnected;
            }
        }

        private Version? _currentFwVersion;
        public Version? CurrentFwVersion
        {
            get
            {
                // Lazy read: a failed device query is only written to the console and leaves the
                // field null, so the next access tries again.
                if (_currentFwVersion == null)
                {
                    try
                    {
                        // Assigns through the setter so that subscribers get FwVersionChanged.
                        this.CurrentFwVersion = ReadFmVersion();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("ERROR get FwVersion: " + ex.Message);
                    }
                }

                return _currentFwVersion;
            }
            private set
            {
                // Version overloads != to compare by value, so assigning an equal version such as
                // 1.2 over 1.2 raises no event.
                if (value != _currentFwVersion)
                {
                    _currentFwVersion = value;
                    FwVersionChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler? FwVersionChanged;

        /// <summary>
        /// Each long operation adds its own object and removes exactly that object in finally. An
        /// update that also runs CreateBackup holds two tokens, so closing stays forbidden until
        /// both have finished.
        /// </summary>
        private List<object> closingBlocker = new List<object>();

        /// <summary>
        /// If true, closing of the Form is not possible
        /// </summary>
        public bool ForbidClosing { get { return closingBlocker.Count > 0; } }

        protected Controller()
        {
        }

        /// <summary>
        /// Shows the login dialog prefilled with the current address and returns the connection
        /// state once the dialog closes. The LoginClicked handler replaces the connection details
        /// and connects; on failure it shows the error and cancels, which keeps the dialog open for
        /// another try.
        /// </summary>
        public bool LoginDeviceAsync(IWin32Window? owner = null)
        {
            try
            {
                using var form = new LoginForm();
                form.Address = GetDeviceAddress();
                form.LoginClicked += (o, e) =>
                {
                    try
                    {
                        // Wait blocks the click handler until the connect work has finished, so
                        // the IsConnected check below sees its outcome.
                        WaitingForm.StartShowDialog(Properties.Strings.Connecting, () =>
                            {
                                SetConnectionDetails(form.Address, form.Username, form.Password);
                                Connect();
                            }, form).Wait();

                        // A connect that returns without throwing is still checked here, so an
                        // unconnected updater is reported as an error too.
                        if (!IsConnected)
                        {
                            throw new Exception(Properties.ErrorStrings.FAILED_CONNECT_DEVICE);
                        }
                    }
                    catch (Exception ex)
                    {
                        FormMessageHandler.HandleError(ex, Properties.ErrorStrings.FAILED_CONNECT_DEVICE);
                        // Cancelling makes LoginForm return before it sets DialogResult, so the
                        // dialog stays open.
                        e.Cancel = true;
                    }
                };

                if (owner != null)
                {
                    form.ShowDialog(owner);
                }
                else
                {
                    form.ShowDialog();
                }
            }
            catch(Exception ex)
            {
                FormMessageHandler.HandleError(ex, Properties.ErrorStrings.FAILED_CONNECT_DEVICE);
            }

            return IsConnected;
        }

        public void SetConnectionDetails(string address, SecureString username, SecureString password)
        {
            // Replaces any earlier updater; connecting is a separate step through Connect.
            fwUpdater = new BsmFwController(address, username, password);
        }

        public string? GetDeviceAddress()
        {
            // Null before any details are set, which leaves the login dialog's address box empty.
            return fwUpdater?.Address;
        }

        public void Connect()
        {
            // Does nothing when no connection details have been set.
            fwUpdater?.ConnectIfNeeded();
        }

        public bool IsBsmAppRunning()
        {
            if (fwUpdater == null) throw new Exception(Properties.ErrorStrings.NO_ACTIVE_CONNECTION);

            return fwUpdater.IsBsmAppRunning();
        }

        public void StartBsmApp()
        {
            if (fwUpdater == null) throw new Exception(Properties.ErrorStrings.NO_ACTIVE_CONNECTION);

            fwUpdater.StartBsmApp();
        }

        public void CloseBsmApp()
        {
            if (fwUpdater == null) throw new Exception(Properties.ErrorStrings.NO_ACTIVE_CONNECTION);

            fwUpdater.CloseBsmApp();
        }

        public void UpdateFirmware(string updatefile, ProgressInfo? progressInfo = null)
        {
            if (fwUpdater == null) throw new Exception(Properties.ErrorStrings.NO_ACTIVE_CONNECTION);

            var blocker = new object();
            closingBlocker.Add(blocker);

            try
            {
                // A backup is made only when the device reports a version above 0.0; for example
                // 1.2 gets a backup, while 0.0 or an unreadable version does not. If the backup
                // throws, the firmware is not written.
                if (CurrentFwVersion != null && CurrentFwVersion > new Version(0, 0))
                {
                    CreateBackup(progressInfo);
                }

                fwUpdater.UpdateFirmware(updatefile, progressInfo);
            }
            finally
            {
                // Runs on success and failure alike, so the UI shows the version the device now
                // reports; an exception from this re-read replaces any earlier one.
                closingBlocker.Remove(blocker);
                CurrentFwVersion = ReadFmVersion();
            }
        }

        public string CreateBackup(ProgressInfo? progressInfo)
        {
            if (fwUpdater == null) throw new Exception(Properties.ErrorStrings.NO_ACTIVE_CONNECTION);

            var blocker = new object();
            closingBlocker.Add(blocker);
            try
            {
                // The returned name is passed to the caller; UpdateFirmware does not use it.
                return fwUpdater.CreateBackup(progressInfo);
            }
            finally
            {
                closingBlocker.Remove(blocker);
            }
        }

        public void DeleteBackup(string name)
        {
            if (fwUpdater == null) throw new Exception(Properties.ErrorStrings.NO_ACTIVE_CONNECTION);

            fwUpdater.DeleteBackup(name);
        }

        /// <summary>
        /// Static and needs no connection, because the version comes from the update file.
        /// </summary>
        public static Version? GetUpdateFwVersion(string updatefile)
        {
            return BsmFwController.GetUpdateFileVersion(updatefile);
        }

        public Version? GetImageVersion()
        {
            if (fwUpdater == null) throw new Exception(Properties.ErrorStrings.NO_ACTIVE_CONNECTION);

            return fwUpdater.ReadImageVersion();
        }

        public string? GetImageName()
        {
            if (fwUpdater == null) throw new Exception(Properties.ErrorStrings.NO_ACTIVE_CONNECTION);

            return fwUpdater.ReadImageName();
        }

        /// <summary>
        /// Compares in upper case, so an image named "bsm2" gives ".bsm2"; any other name or a null
        /// name gives null. With no connection, GetImageName throws.
        /// </summary>
        public string? GetUpdateFileExtension()
        {
            switch (GetImageName()?.ToUpper())
            {
                case "BSM":
                    return ".bsm";
                case "BSM2":
                    return ".bsm2";
            }

            return null;
        }

        public string[] ListBackups()
        {
            if (fwUpdater == null) throw new Exception(Properties.ErrorStrings.NO_ACTIVE_CONNECTION);

            return fwUpdater.ListBackups();
        }

        public void RestoreBackup(string backupName, ProgressInfo? progressInfo = null)
        {
            if (fwUpdater == null) throw new Exception(Properties.ErrorStrings.NO_ACTIVE_CONNECTION);

            var blocker = new object();
            closingBlocker.Add(blocker);
            try
            {
                fwUpdater.RestoreBackup(backupName, progressInfo);
            }
            finally
            {
                closingBlocker.Remove(blocker);
                // Re-reads the version even after a failed restore, for the same reason as in
                // UpdateFirmware.
                CurrentFwVersion = ReadFmVersion();
            }
        }

        /// <summary>
        /// Throws without connection details; the CurrentFwVersion getter catches this and stays
        /// null.
        /// </summary>
        private Version ReadFmVersion()
        {
            if (fwUpdater == null) throw new Exception(Properties.ErrorStrings.NO_ACTIVE_CONNECTION);

            return fwUpdater.ReadFwVersion();
        }

        public bool IsFileAvailable(string path)
        {
            return fwUpdater.FileExists(path);
        }

        public string ReadFile(string path)
        {
            return fwUpdater.ReadFile(path);
        }

        public void WriteFile(string path, string content)
        {
            fwUpdater.WriteFile(path, content);
        }

        public void CloseApp()
        {
            // Closing the main form lets its own close handling run, whereas Application.Exit
            // closes every open window.
            if (this.MainForm != null)
            {
                this.MainForm.Close();
            }
            else
            {
                Application.Exit();
            }
        }

        public static void ShowError(Exception ex)
        {
            // Passes an empty context text, so only the exception's own information is shown.
            FormMessageHandler.HandleError(ex, string.Empty);
        }

        public static DialogResult ShowMessage(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return FormMessageHandler.ShowMessageBox(text, string.Empty, buttons, icon);
        }
    }
}
