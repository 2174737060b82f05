namespace DrariZo
{
    using LANNELIO;
    using Microsoft.Toolkit.Uwp.Notifications;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Tirescan.Forms;
    using Windows.UI.Notifications;
    using static Properties.ErrorStrings;
    using static Properties.Strings;

    /// <summary>
    /// Application context for tray icon and context menu.
    /// </summary>
    internal class RENTELIOAssistantContext : ApplicationContext
    {
        #region Members

        /// <summary>
        /// Tray icon.
        /// </summary>
        private NotifyIcon trayIcon;

        /// <summary>
        /// Menu item for opening the export directory.
        /// </summary>
        private ToolStripMenuItem btnOpenExportPath;

        /// <summary>
        /// Hidden message window for inter-process communication.
        /// </summary>
        private MessageForm hiddenMessageWindow;

        #endregion Members

        /// <summary>
        /// Initializes a new instance of the <see cref="RENTELIOAssistantContext"/> class.
        /// </summary>
        public RENTELIOAssistantContext()
        {
            // The field keeps this item so the Opening handler can enable or disable it each time
            // the menu is shown.
            this.btnOpenExportPath = new ToolStripMenuItem(Header_OpenExportDir, null, this.OnBtnOpenExportDir_Click, nameof(this.btnOpenExportPath));
            var contextMenuStrip = new ContextMenuStrip();
            contextMenuStrip.Font = new Font(contextMenuStrip.Font.FontFamily, 10f);
            contextMenuStrip.Opening += this.ContextMenuStrip_Opening;
            // Settings is the bold default entry; its font is built from the strip font after that
            // font was set to 10 points, so both share the same size.
            contextMenuStrip.Items.Add(new ToolStripMenuItem(Header_Settings, null, this.OnBtnOpenSettings_Click, "btnOpenSettings") { Font = new Font(contextMenuStrip.Font, FontStyle.Bold) });
            contextMenuStrip.Items.Add(this.btnOpenExportPath);
            contextMenuStrip.Items.Add(new ToolStripSeparator());
            contextMenuStrip.Items.Add(new ToolStripMenuItem(OpenTeamViewer, null, this.OnBtnOpenTeamViewer_Click, "btnOpenTeamViewer"));
            contextMenuStrip.Items.Add(new ToolStripSeparator());
            contextMenuStrip.Items.Add(new ToolStripMenuItem(Header_Exit, null, this.OnBtnExitApp_Click, "btnCloseApp"));

            // Visible is set here so the icon appears as soon as the context is constructed,
            // before any message loop runs.
            this.trayIcon = new NotifyIcon()
            {
                Icon = Properties.Resources.AppIcon,
                ContextMenuStrip = contextMenuStrip,
                Visible = true
            };

            this.trayIcon.MouseClick += this.OnTrayIcon_MouseClick;

            // The hidden window receives show-main-page requests from a second instance and
            // forwards them to OpenMainPage on this instance.
            this.hiddenMessageWindow = new MessageForm();
            this.hiddenMessageWindow.OnShowMainPageRequested = this.OpenMainPage;
        }

        /// <summary>
        /// Finalize
        /// </summary>
        ~RENTELIOAssistantContext()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Releases the handle.
        /// </summary>
        protected override void ExitThreadCore()
        {
            base.ExitThreadCore();
            // The hidden window's handle is destroyed after the base call so no further requests
            // from other instances are taken once the thread is exiting.
            this.hiddenMessageWindow?.DestroyHandle();
        }

        /// <summary>
        /// Changes visibility of the Tray Icon.
        /// </summary>
        /// <param name="visible">True to make it visible, false to hide it.</param>
        public void SetTrayIconVisibility(bool visible) => this.trayIcon.Visible = visible;

        /// <summary>
        /// Displays a windows tray notification.
        /// </summary>
        /// <param name="message">The message to display.</param>
        /// <param name="temporary">True to display a temporary notification.</param>
        /// <param name="tag">The tag to display with the notification.</param>
        public void ShowTrayNotification(string message, bool temporary, string tag = null)
        {
            var toastBuilder = new ToastContentBuilder();
            toastBuilder.AddText(message);

            toastBuilder.Show((toast) =>
            {
                if (toast != null)
                {
                    // An expiration after the default message duration of Windows (5 seconds) makes
                    // the toast drop out of the notification center once it has been shown.
                    if (temporary) toast.ExpirationTime = DateTime.Now.AddSeconds(5);
                    // A tag lets a later toast with the same tag replace this one; without a tag
                    // each toast stays separate.
                    if (tag != null) toast.Tag = tag;
                }
            });
        }

        /// <summary>
        /// Opening contextmenu strip.
        /// </summary>
        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Re-evaluated on every opening because export mode and directory validity can change
            // while the app runs; the item is only enabled for a local export to a valid
            // directory.
            this.btnOpenExportPath.Enabled = Controller._Instance.IsLocalExport && Controller._Instance.IsExportDirectoryValid;
        }

        /// <summary>
        /// Mouse click in the tray area.
        /// </summary>
        private void OnTrayIcon_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // The licence check runs before the button test, so any click, right clicks
                // included, reports an invalid licence.
                if (!Controller._Instance.IsAssistantLicensedOrUnchecked)
                {
                    throw new Exception(LICENSE_INVALID);
                }

                if (e.Button == MouseButtons.Left)
                {
                    this.OpenMainPage();
                }
            }
            catch (Exception ex)
            {
                Controller.HandleErrors(ex, ErrorDisplayMethod.Both);
            }
        }

        /// <summary>
        /// Settings button click event.
        /// </summary>
        private void OnBtnOpenSettings_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Controller._Instance.IsAssistantLicensedOrUnchecked)
                {
                    throw new Exception(LICENSE_INVALID);
                }

                this.OpenMainPage();
            }
            catch (Exception ex)
            {
                Controller.HandleErrors(ex, ErrorDisplayMethod.Both);
            }
        }

        /// <summary>
        /// Open TeamViewer button click event.
        /// </summary>
        private async void OnBtnOpenTeamViewer_Click(object sender, EventArgs e)
        {
            try
            {
                // The waiting dialog stays open until the TeamViewer task finishes; an exception
                // from the task reaches the catch below.
                await WaitingForm.StartShowDialog(TeamViewerIsOpening, async () =>
                {
                    await Controller._Instance.OpenTeamViewerAsync();
                }, null);
            }
            catch (Exception ex)
            {
                Controller.HandleErrors(ex, ErrorDisplayMethod.Both);
            }
        }

        /// <summary>
        /// Sends a show main page request to the other instance.
        /// </summary>
        public static void ShowMainPageFromOtherInstance() => MessageForm.SendShowMainPageRequestToOtherInstance();

        /// <summary>
        /// Opens main page.
        /// </summary>
        public void OpenMainPage()
        {
            Controller._Instance.OpenMainPage();
        }

        /// <summary>
        /// Open export folder clicked.
        /// </summary>
        private void OnBtnOpenExportDir_Click(object sender, EventArgs e)
        {
            try
            {
                Controller._Instance.OpenExportDirectoryInExplorer();
            }
            catch (Exception ex)
            {
                Controller.HandleErrors(ex, ErrorDisplayMethod.Both);
            }
        }

        /// <summary>
        /// Exits Application.
        /// </summary>
        private void OnBtnExitApp_Click(object sender, EventArgs e)
        {
            try
            {
                // Only asks while an export is running; answering anything but Yes leaves the
                // application open.
                if (Controller._Instance.IsInProgress &&
                    FormMessageHandler.ShowMessageBox(Question_FTP_is_Uploading, string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.None) != DialogResult.Yes)
                {
                    return;
                }

                Controller._Instance.CloseApplication();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Destroy
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The tray icon is hidden even when called from the finalizer, so a lingering icon
            // does not stay in the tray; a failure is only logged.
            base.Dispose(disposing);
            try
            {
                this.SetTrayIconVisibility(false);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "Failed to hide tray icon.", ELogType.Error);
            }
        }
    }
}
