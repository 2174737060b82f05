using LANNELIO;
using LANNELIO.Database;
using Tirescan.Forms;
using Tirescan.Gui;
using Settings = DrariZo.Properties.Settings;
using Strings = DrariZo.Properties.Strings;
using ErrorStrings = DrariZo.Properties.ErrorStrings;

namespace DrariZo
{
    /// <summary>
    /// The settings page the tray menu opens: export method and target of the received datasets, what
    /// is exported, the mobile device server name, language, autostart, the tire article list, the
    /// failed exports, and the dialogs for visual inspections, protocol and licence.
    /// </summary>
    public class Mainpage : Form
    {
        /// <summary>Key the FTP/SFTP password is stored with; Controller.UpdateExportMethod decrypts it.</summary>
        private const string FTP_PASSWORD_KEY = "<FTP_PASSWORD_DECRYPTION_KEY>";

        private readonly TableLayoutPanel table = new TableLayoutPanel();
        private readonly RadioButton rbLocal = new RadioButton();
        private readonly RadioButton rbFtp = new RadioButton();
        private readonly RadioButton rbSftp = new RadioButton();
        private readonly TextBox txtExportPath = new TextBox();
        private readonly TextBox txtFtpPath = new TextBox();
        private readonly TextBox txtSftpPath = new TextBox();
        private readonly TextBox txtUsername = new TextBox();
        private readonly TextBox txtPassword = new TextBox { UseSystemPasswordChar = true };
        private readonly CheckBox chkXml = new CheckBox();
        private readonly CheckBox chkPdf = new CheckBox();
        private readonly CheckBox chkVehiclePhotos = new CheckBox();
        private readonly CheckBox chkTirePhotos = new CheckBox();
        private readonly CheckBox chkRatingImages = new CheckBox();
        private readonly CheckBox chkArchive = new CheckBox();
        private readonly CheckBox chkOverride = new CheckBox();
        private readonly CheckBox chkOwnAlias = new CheckBox();
        private readonly TextBox txtAlias = new TextBox();
        private readonly ComboBox cboLanguage = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox chkAutostart = new CheckBox();
        private readonly CheckBox chkAutoUpdateArticles = new CheckBox();
        private readonly ComboBox cboArticleSource = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Label lblFailedExports = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
        private bool autostartRegistered;

        public Mainpage()
        {
            this.Text = Strings.Header_Settings + " - " + Controller.ApplicationName;
            this.Icon = Properties.Resources.AppIcon;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(640, 720);
            this.MinimumSize = new Size(560, 480);

            this.table.Dock = DockStyle.Fill;
            this.table.AutoScroll = true;
            this.table.Padding = new Padding(8);
            this.table.ColumnCount = 3;
            this.table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            this.table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

            AddHeader(Strings.Export);
            AddRow(null, Flow(Radio(this.rbLocal, Strings.LocalExport), Radio(this.rbFtp, Strings.FtpExport), Radio(this.rbSftp, Strings.SftpExport)));
            AddRow(Strings.ExportPath, this.txtExportPath, Button(null, Properties.Resources.Open_24x24_dark, this.OnBrowseExportPath_Click));
            AddRow(Strings.FtpExport, this.txtFtpPath);
            AddRow(Strings.SftpExport, this.txtSftpPath);
            AddRow(Strings.Username, this.txtUsername);
            AddRow(Strings.Password, this.txtPassword, Button(Strings.TestConnection, null, this.OnTestConnection_Click));
            AddRow(null, Flow(Check(this.chkXml, Strings.ExportXml), Check(this.chkPdf, Strings.ExportPdf), Button(Strings.ProtocolSettings, null, this.OnProtocolSettings_Click)));
            AddRow(null, Flow(Check(this.chkVehiclePhotos, Strings.ExportVehiclePhotos), Check(this.chkTirePhotos, Strings.ExportTirePhotos), Check(this.chkRatingImages, Strings.ExportTreadDepthRatingImg)));
            AddRow(null, Flow(Check(this.chkArchive, Strings.ArchiveInboxFiles), Check(this.chkOverride, Strings.OverrideDataset)));
            AddRow(null, this.lblFailedExports, Button(Strings.RetryFailedExports, Properties.Resources.Export_16x16, this.OnRetryFailedExports_Click));

            AddHeader(Strings.MobileDevices);
            AddRow(Check(this.chkOwnAlias, Strings.UseOwnServerAlias), this.txtAlias, Button(Strings.VisualInspections, null, this.OnVisualInspections_Click));

            AddHeader(Strings.General);
            AddRow(Strings.Language, this.cboLanguage);
            AddRow(null, Flow(Check(this.chkAutostart, Strings.StartWithWindows), Check(this.chkAutoUpdateArticles, Strings.AutoUpdateArticleList)));
            AddRow(Strings.ArticleListSource, this.cboArticleSource, Button(Strings.UpdateArticleList, Properties.Resources.Refresh_24x24, this.OnUpdateArticleList_Click));
            AddRow(null, Flow(Button(Strings.License, null, this.OnLicense_Click)));

            var bottom = Flow(Button(Strings.Close, null, (s, e) => this.Close()), Button(Strings.Save, null, this.OnSave_Click));
            bottom.FlowDirection = FlowDirection.RightToLeft;
            bottom.Dock = DockStyle.Bottom;
            this.Controls.Add(this.table);
            this.Controls.Add(bottom);

            this.cboLanguage.Items.Add(Strings.LanguageAuto);
            this.cboLanguage.Items.AddRange(Controller.SupportedLangues.Select(c => (object)c.NativeName).ToArray());
            this.cboArticleSource.Items.AddRange(Enum.GetNames(typeof(AutocompleteListSource)));

            this.LoadSettings();
            Controller._Instance.InboxFolderFileChanged += this.OnInboxFolderFileChanged;
        }

        private void LoadSettings()
        {
            var settings = Settings.Default;
            this.rbLocal.Checked = settings.ChoosenExportMethod == Controller.LOCAL_EXPORT;
            this.rbFtp.Checked = settings.ChoosenExportMethod == Controller.FTP_EXPORT;
            this.rbSftp.Checked = settings.ChoosenExportMethod == Controller.SFTP_EXPORT;
            this.txtExportPath.Text = settings.ExportPath;
            this.txtFtpPath.Text = settings.ExportPathFTP;
            this.txtSftpPath.Text = settings.ExportPathSFTP;
            this.txtUsername.Text = settings.FTPUsername;
            try
            {
                this.txtPassword.Text = string.IsNullOrEmpty(settings.FTPPasswort) ? "" : ServerEncryption.Decrypt(settings.FTPPasswort, FTP_PASSWORD_KEY);
            }
            catch (Exception ex)
            {
                Controller.Log("Stored FTP password could not be read.", ex, LANNELIO.ELogType.WARN);
            }
            this.chkXml.Checked = settings.AutoExportXml;
            this.chkPdf.Checked = settings.AutoExportPdf;
            this.chkVehiclePhotos.Checked = settings.AutoExportVehiclePhotoes;
            this.chkTirePhotos.Checked = settings.AutoExportTirePhotoes;
            this.chkRatingImages.Checked = settings.AutoExportTreadDepthRatingImg;
            this.chkArchive.Checked = settings.ArchiveInboxFiles;
            this.chkOverride.Checked = settings.OverrideDataset;
            this.chkOwnAlias.Checked = settings.UseOwnServerAlias;
            this.txtAlias.Text = settings.OwnDeviceAlias;
            this.chkAutoUpdateArticles.Checked = settings.AllowAutomaticUpdateAutocompleteList;
            this.cboArticleSource.SelectedItem = Enum.TryParse(settings.AutocompleteListSource, out AutocompleteListSource source) ? source.ToString() : null;
            int languageIndex = Array.FindIndex(Controller.SupportedLangues, c => c.Name == settings.Language);
            this.cboLanguage.SelectedIndex = languageIndex + 1; // "Auto" or an unknown language selects the first entry
            this.UpdateFailedExports();
        }

        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                this.autostartRegistered = await PackageHelper.IsAutoStartRegistered();
                this.chkAutostart.Checked = this.autostartRegistered;
            }
            catch (Exception ex)
            {
                Controller.Log("Autostart state could not be read.", ex, LANNELIO.ELogType.WARN);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Controller._Instance.InboxFolderFileChanged -= this.OnInboxFolderFileChanged;
            base.OnFormClosed(e);
        }

        private async void OnSave_Click(object? sender, EventArgs e)
        {
            try
            {
                var settings = Settings.Default;
                bool serverNameChanged = settings.UseOwnServerAlias != this.chkOwnAlias.Checked || settings.OwnDeviceAlias != this.txtAlias.Text;
                bool articleUpdateChanged = settings.AllowAutomaticUpdateAutocompleteList != this.chkAutoUpdateArticles.Checked;

                settings.ChoosenExportMethod = this.rbFtp.Checked ? Controller.FTP_EXPORT : this.rbSftp.Checked ? Controller.SFTP_EXPORT : Controller.LOCAL_EXPORT;
                settings.ExportPath = this.txtExportPath.Text.Trim();
                settings.ExportPathFTP = this.txtFtpPath.Text.Trim();
                settings.ExportPathSFTP = this.txtSftpPath.Text.Trim();
                settings.FTPUsername = this.txtUsername.Text;
                settings.FTPPasswort = ServerEncryption.EncryptTwoWay(this.txtPassword.Text, FTP_PASSWORD_KEY);
                settings.AutoExportXml = this.chkXml.Checked;
                settings.AutoExportPdf = this.chkPdf.Checked;
                settings.AutoExportVehiclePhotoes = this.chkVehiclePhotos.Checked;
                settings.AutoExportTirePhotoes = this.chkTirePhotos.Checked;
                settings.AutoExportTreadDepthRatingImg = this.chkRatingImages.Checked;
                settings.ArchiveInboxFiles = this.chkArchive.Checked;
                settings.OverrideDataset = this.chkOverride.Checked;
                settings.UseOwnServerAlias = this.chkOwnAlias.Checked;
                settings.OwnDeviceAlias = this.txtAlias.Text;
                settings.AllowAutomaticUpdateAutocompleteList = this.chkAutoUpdateArticles.Checked;
                settings.AutocompleteListSource = this.cboArticleSource.SelectedItem as string ?? settings.AutocompleteListSource;
                Controller.LanguageString = this.cboLanguage.SelectedIndex > 0 ? Controller.SupportedLangues[this.cboLanguage.SelectedIndex - 1].Name : "Auto";
                settings.Save();

                Controller._Instance.UpdateExportMethod();
                if (serverNameChanged)
                {
                    Controller._Instance.UpdateVALMETIX();
                }
                if (articleUpdateChanged)
                {
                    if (settings.AllowAutomaticUpdateAutocompleteList)
                        Controller._Instance.StartAutocompleteListUpdateTimerAsync();
                    else
                        Controller._Instance.StopAutocompletListUpdateTimer();
                }

                if (this.chkAutostart.Checked != this.autostartRegistered)
                {
                    this.autostartRegistered = this.chkAutostart.Checked;
                    if (!await PackageHelper.SetAppAutoStart(this.chkAutostart.Checked))
                    {
                        FormMessageHandler.ShowMessageBox(ErrorStrings.FAILED_TO_SET_AUTOSTART, ErrorStrings.FAILED_TO_SET_AUTOSTART_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                Controller.HandleErrors(ex, ErrorDisplayMethod.MessageBox);
            }
        }

        private void OnBrowseExportPath_Click(object? sender, EventArgs e)
        {
            using var dlg = new FolderBrowserDialog { SelectedPath = this.txtExportPath.Text };
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                this.txtExportPath.Text = dlg.SelectedPath;
            }
        }

        /// <summary>
        /// Creates and removes a test folder on the FTP/SFTP server with the entered path and login.
        /// </summary>
        private async void OnTestConnection_Click(object? sender, EventArgs e)
        {
            try
            {
                var path = this.rbSftp.Checked ? this.txtSftpPath.Text.Trim() : this.txtFtpPath.Text.Trim();
                var uri = Controller.CreateUri(path) ?? throw new UriFormatException(ErrorStrings.FTP_PATH_WRONG_FORMAT);
                var testDir = Controller.CreateUri(path.TrimEnd('/') + "/ConnectionTest_" + Guid.NewGuid().ToString("N"))!;
                bool created = false;
                await WaitingForm.StartShowDialog(Strings.TestConnection, () =>
                {
                    using FtpBase ftp = this.rbSftp.Checked ? new SftpConnection(uri) : new FtpConnection(uri);
                    ftp.Username = this.txtUsername.Text;
                    ftp.Password = this.txtPassword.Text;
                    created = ftp.CreateDirectory(testDir);
                    if (created)
                        ftp.DeleteDirectory(testDir);
                }, this);

                if (created)
                    FormMessageHandler.ShowMessageBox(Strings.ConnectionSuccessful, Strings.TestConnection, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    FormMessageHandler.ShowMessageBox(ErrorStrings.TEST_FAILED_DIR_NOT_CREATED, Strings.TestConnection, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                Controller.HandleErrors(new Exception(ErrorStrings.FTP_CONNECTION_FAILED + "\n" + ex.GetInnerstException()?.Message, ex), ErrorDisplayMethod.MessageBox);
            }
        }

        private async void OnRetryFailedExports_Click(object? sender, EventArgs e)
        {
            try
            {
                await Controller._Instance.RetryExportsWithErrorsAsync();
            }
            catch (Exception ex)
            {
                Controller.HandleErrors(ex, ErrorDisplayMethod.MessageBox);
            }
            this.UpdateFailedExports();
        }

        private async void OnUpdateArticleList_Click(object? sender, EventArgs e)
        {
            try
            {
                int articles = 0;
                await WaitingForm.StartShowDialog(Strings.UpdateArticleList, async () =>
                {
                    articles = await Controller._Instance.UpdateTireAutocompleteListAsync(true, true);
                }, this);
                FormMessageHandler.ShowMessageBox(string.Format(Strings.X_ArticlesRead, Math.Max(articles, 0)), Strings.UpdateArticleList, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                Controller.HandleErrors(ex, ErrorDisplayMethod.MessageBox);
            }
        }

        private void OnProtocolSettings_Click(object? sender, EventArgs e)
        {
            using var dlg = new ProtocolSettingsForm();
            dlg.ShowDialog(this);
        }

        private void OnVisualInspections_Click(object? sender, EventArgs e)
        {
            using var dlg = new DialogVisualInspection();
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                Settings.Default.Save();
            }
        }

        private void OnLicense_Click(object? sender, EventArgs e)
        {
            using var dlg = new HandleLicenseDialog();
            dlg.ShowDialog(this);
        }

        private void OnInboxFolderFileChanged(object? sender, FileSystemEventArgs e)
        {
            if (this.IsHandleCreated && !this.IsDisposed)
            {
                this.BeginInvoke(new Action(this.UpdateFailedExports));
            }
        }

        private void UpdateFailedExports()
        {
            this.lblFailedExports.Text = string.Format(ErrorStrings.X_DATASETS_NOT_EXPORTED, Controller._Instance.GetExportsWithError().Length);
        }

        #region Layout
        private void AddHeader(string text)
        {
            var header = new Label { Text = text, AutoSize = true, Font = new Font(this.Font, FontStyle.Bold), Margin = new Padding(3, 12, 3, 3) };
            this.table.Controls.Add(header, 0, this.table.RowCount);
            this.table.SetColumnSpan(header, 3);
            this.table.RowCount++;
        }

        private void AddRow(object? label, Control content, Control? extra = null)
        {
            int row = this.table.RowCount++;
            if (label is Control labelControl)
                this.table.Controls.Add(labelControl, 0, row);
            else if (label is string text)
                this.table.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);

            if (content is TextBox || content is ComboBox)
                content.Dock = DockStyle.Fill;
            this.table.Controls.Add(content, 1, row);
            if (extra != null)
                this.table.Controls.Add(extra, 2, row);
            else
                this.table.SetColumnSpan(content, 2);
        }

        private static FlowLayoutPanel Flow(params Control[] controls)
        {
            var flow = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = true, Dock = DockStyle.Fill };
            flow.Controls.AddRange(controls);
            return flow;
        }

        private RadioButton Radio(RadioButton radio, string text)
        {
            radio.Text = text;
            radio.AutoSize = true;
            return radio;
        }

        private CheckBox Check(CheckBox check, string text)
        {
            check.Text = text;
            check.AutoSize = true;
            return check;
        }

        private static Button Button(string? text, Image? image, EventHandler onClick)
        {
            var button = new Button { Text = text ?? "", Image = image, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, UseVisualStyleBackColor = true };
            if (text == null)
                button.Text = Strings.Browse;
            else if (image != null)
                button.TextImageRelation = TextImageRelation.ImageBeforeText;
            button.Click += onClick;
            return button;
        }
        #endregion
    }
}
