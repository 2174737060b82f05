/*
 * Hosts the firmware update dialog: it shows the device and update-file versions, starts the
 * update and stacks further pages, such as recovery, over itself. Choosing a file sets UpdateFile,
 * whose setter fills the text boxes, looks up the file version and raises both change events; a
 * one-way binding turns these into the Update button's Enabled state. The update work runs on the
 * thread pool through the Controller singleton while a ProgressPage covers the form. Pages added
 * with AddPage remove themselves when they are disposed. The form will not load without a
 * connected device and will not close while the controller forbids it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using LANNELIO.Devices.FwUpdate.Properties;
using Tirescan.Forms;
using Path = System.IO.Path;

namespace LANNELIO.Devices.FwUpdate
{
    internal class UpdateForm : Form, INotifyPropertyChanged
    {
        public Version DeviceFwVersion 
        {
            get => _deviceFwVersion;
            set 
            { 
                // Writes the same text box that UpdateVersionLabels fills, so whichever runs last
                // decides what is shown.
                _deviceFwVersion = value;
                txtCurrentVersion.Text = value != null ? value.ToString() : "";
            }
        }

        public string UpdateFile 
        {
            get => _updateFile;
            set 
            { 
                // The text boxes and file version are set before the events fire, so listeners
                // already see the new state.
                _updateFile = value;
                txtUpdatefile.Text = Path.GetFileName(value);
                UpdateFileVersion = BsmFwController.GetUpdateFileVersion(value);
                // CallerMemberName sends "UpdateFile", the property the Update button binding
                // watches.
                OnPropertyChanged();
                UpdateFileChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public Version UpdateFileVersion 
        { 
            get => _updateFileVersion;
            set 
            { 
                _updateFileVersion = value;
                txtUpdateFileVersion.Text = value != null ? value.ToString() : "";
            }
        }

        public bool StartUpdateOnLoad { get; set; }

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Mono's bindings listen to this event rather than PropertyChanged.
        /// </summary>
        public event EventHandler? UpdateFileChanged;

        /// <summary>
        /// Pages currently stacked over the form, in the order they were added.
        /// </summary>
        private List<Control> pages = new List<Control>();

        private Controller controller;
        private Version? _deviceFwVersion;
        private string _updateFile;
        private Version? _updateFileVersion;

        private IContainer components;
        private TextBox txtUpdatefile;
        private Button btnBrowse;
        private Button btnUpdate;
        private Label label1;
        private TextBox txtCurrentVersion;
        private TextBox txtUpdateFileVersion;
        private Label label3;
        private Panel panelUpdateOverview;
        private Label label2;
        private Label lblImageVersion;
        private TextBox txtCurrentImageVersion;
        private ToolStrip toolStrip;
        private Panel panelPage;
        private ToolStripButton tbtnRecovery;
        private ToolStripButton tbtnInfo;
        private GroupBox groupCurrentStates;
        private TextBox txtCurrentImageName;
        private Label lblImageName;

        protected UpdateForm()
        {
            InitializeComponent();
            controller = Controller.Instance;
            // Registers this form as the controller's main form and listens for firmware version
            // changes until Dispose.
            controller.MainForm = this;
            controller.FwVersionChanged += OnFwVersionChanged;
            // One way: the button state must not be written back into UpdateFile.
            var binding = new Binding("Enabled", this, nameof(UpdateFile), true, DataSourceUpdateMode.Never);
            // Format turns the path string into the bool that Enabled needs.
            binding.Format += BindingConverters.ConvertEmptyStringToFalse;
            btnUpdate.DataBindings.Add(binding);
        }

        public UpdateForm(string updateFilePath = "") : this() 
        {
            // An empty path still runs the setter, so the text boxes and file version are filled
            // from it.
            UpdateFile = updateFilePath;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Without a connection the form shows the error and closes at once with Abort as its
            // result, skipping the device queries below.
            if (!controller.IsConnected)
            {
                FormMessageHandler.HandleError(new Exception(ErrorStrings.FAILED_CONNECT_DEVICE));
                DialogResult = DialogResult.Abort;
                Close();
                return;
            }

            try
            {
                // Missing values show "?" and "-"; a failed query is only logged as a warning, so
                // the form still opens.
                txtCurrentImageName.Text = controller.GetImageName() ?? "?";
                txtCurrentImageVersion.Text = controller.GetImageVersion()?.ToString() ?? "-";
            }

            catch (Exception ex)
            {
                Logger.Log(ex, "Failed to get BSM data:", ELogType.Warning);
            }

            // The recovery button is offered only in service mode.
            tbtnRecovery.Visible = Program.ServiceMode;
            UpdateVersionLabels();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Runs on Shown rather than Load, so the form is visible before the automatic update
            // starts.
            if (!string.IsNullOrEmpty(UpdateFile) && StartUpdateOnLoad) btnUpdate.PerformClick();
        }

        private void UpdateVersionLabels()
        {
            var currentVersion = controller.CurrentFwVersion;
            txtCurrentVersion.Text = currentVersion != null ? BsmFwController.GetFormattedVersion(currentVersion)
                                                            : Strings.NotAvailableShort;
        }

        private void OnFwVersionChanged(object? sender, EventArgs e)
        {
            // The controller may raise this from a worker thread, such as the update task;
            // BeginInvoke reruns the handler on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => OnFwVersionChanged(sender, e)));
                return;
            }
            UpdateVersionLabels();
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using var openFileDialog = new OpenFileDialog();
            // The filter reads "<label>|*<extension>"; when the controller has no extension, the
            // handler throws before the dialog opens.
            openFileDialog.Filter = Strings.BsmUpdateFileType + "|*" + (controller.GetUpdateFileExtension() ??
                throw new NotImplementedException(ErrorStrings.NOT_SUPPORTED_BSM_VERSION));
            var result = openFileDialog.ShowDialog(this);
            if (result == DialogResult.OK)
                UpdateFile = openFileDialog.FileName;
        }

        private async void btnUpdate_Click(object sender, EventArgs e)
        {
            // Copied so that the running update keeps using the file chosen at click time.
            string updatefile = UpdateFile;
            if (string.IsNullOrEmpty(updatefile))
                return;

            try
            {
                ProgressInfo progressInfo = new ProgressInfo();
                var progressPage = new ProgressPage(progressInfo);
                AddPage(progressPage);

                Controller.GetUpdateFwVersion(updatefile);
                try
                {
                    await Task.Run(() => controller.UpdateFirmware(updatefile, progressInfo));
                    // The success page is added only after UpdateFirmware returns normally; the
                    // finally block removes the progress page in both cases.
                    AddPage(new UpdateSuccessfulPage());
                }
                finally
                {
                    RemovePage(progressPage);
                    // RemovePage has already unhooked Disposed, so this Dispose does not run
                    // RemovePage a second time.
                    progressPage.Dispose();
                }
            }
            catch (Exception ex)
            {
                Controller.ShowError(ex);
            }
        }

        private void btnRecovery_Click(object sender, EventArgs e)
        {
            try
            {
                var page = new RecoveryPage();
                AddPage(page);
            }
            catch (Exception ex)
            {
                Controller.ShowError(ex);
            }
        }

        public void AddPage(Control page)
        {
            // Index 0 brings the page in front of panelPage and of earlier pages, so the newest
            // page is the visible one.
            page.Dock = DockStyle.Fill;
            // Lets a page close itself just by disposing, as RecoveryPage does.
            page.Disposed += Page_Disposed;
            Controls.Add(page);
            Controls.SetChildIndex(page, 0);
            pages.Add(page);
        }

        public void RemovePage(Control page)
        {
            page.Disposed -= Page_Disposed;
            Controls.Remove(page);
            pages.Remove(page);
        }

        private void Page_Disposed(object? sender, EventArgs e) => RemovePage((Control)sender);

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // While the controller forbids closing, the close is cancelled after a warning.
            if (controller.ForbidClosing)
            {
                Controller.ShowMessage(Strings.NotClosingAppWhileUpdate, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
                return;
            }

            try
            {
                // Disabled so no further input reaches the form while the device app is started; a
                // failure is shown, but the close still goes ahead.
                Enabled = false;

                if (controller.IsConnected)
                    controller.StartBsmApp();
            }
            catch (Exception ex)
            {
                Controller.ShowError(ex);
            }
        }

        private void tbtnInfo_Click(object sender, EventArgs e)
        {
            using var aboutBox = new AboutBox();
            aboutBox.ShowDialog(this);
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribed here because the singleton controller would otherwise keep calling into
            // this disposed form.
            controller.FwVersionChanged -= OnFwVersionChanged;
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UpdateForm));
            txtUpdatefile = new TextBox();
            btnBrowse = new Button();
            lblImageVersion = new Label();
            btnUpdate = new Button();
            label1 = new Label();
            txtCurrentVersion = new TextBox();
            txtUpdateFileVersion = new TextBox();
            label3 = new Label();
            panelUpdateOverview = new Panel();
            txtCurrentImageVersion = new TextBox();
            label2 = new Label();
            toolStrip = new ToolStrip();
            tbtnRecovery = new ToolStripButton();
            tbtnInfo = new ToolStripButton();
            panelPage = new Panel();
            txtCurrentImageName = new TextBox();
            lblImageName = new Label();
            groupCurrentStates = new GroupBox();
            panelUpdateOverview.SuspendLayout();
            toolStrip.SuspendLayout();
            panelPage.SuspendLayout();
            groupCurrentStates.SuspendLayout();
            SuspendLayout();
            // 
            // txtUpdatefile
            // 
            resources.ApplyResources(txtUpdatefile, "txtUpdatefile");
            txtUpdatefile.Name = "txtUpdatefile";
            txtUpdatefile.ReadOnly = true;
            // 
            // btnBrowse
            // 
            resources.ApplyResources(btnBrowse, "btnBrowse");
            btnBrowse.Name = "btnBrowse";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += btnBrowse_Click;
            // 
            // lblImageVersion
            // 
            resources.ApplyResources(lblImageVersion, "lblImageVersion");
            lblImageVersion.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            lblImageVersion.Name = "lblImageVersion";
            // 
            // btnUpdate
            // 
            resources.ApplyResources(btnUpdate, "btnUpdate");
            btnUpdate.Name = "btnUpdate";
            btnUpdate.UseVisualStyleBackColor = true;
            btnUpdate.Click += btnUpdate_Click;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = System.Drawing.SystemColors.ControlDark;
            label1.Name = "label1";
            // 
            // txtCurrentVersion
            // 
            resources.ApplyResources(txtCurrentVersion, "txtCurrentVersion");
            txtCurrentVersion.Name = "txtCurrentVersion";
            txtCurrentVersion.ReadOnly = true;
            // 
            // txtUpdateFileVersion
            // 
            resources.ApplyResources(txtUpdateFileVersion, "txtUpdateFileVersion");
            txtUpdateFileVersion.Name = "txtUpdateFileVersion";
            txtUpdateFileVersion.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.ForeColor = System.Drawing.SystemColors.ControlDark;
            label3.Name = "label3";
            // 
            // panelUpdateOverview
            // 
            panelUpdateOverview.BackColor = System.Drawing.Color.White;
            panelUpdateOverview.Controls.Add(groupCurrentStates);
            panelUpdateOverview.Controls.Add(label2);
            panelUpdateOverview.Controls.Add(btnUpdate);
            panelUpdateOverview.Controls.Add(txtUpdateFileVersion);
            panelUpdateOverview.Controls.Add(label3);
            panelUpdateOverview.Controls.Add(txtUpdatefile);
            panelUpdateOverview.Controls.Add(btnBrowse);
            resources.ApplyResources(panelUpdateOverview, "panelUpdateOverview");
            panelUpdateOverview.Name = "panelUpdateOverview";
            // 
            // txtCurrentImageVersion
            // 
            resources.ApplyResources(txtCurrentImageVersion, "txtCurrentImageVersion");
            txtCurrentImageVersion.Name = "txtCurrentImageVersion";
            txtCurrentImageVersion.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // toolStrip
            // 
            toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            toolStrip.Items.AddRange(new ToolStripItem[] { tbtnRecovery, tbtnInfo });
            resources.ApplyResources(toolStrip, "toolStrip");
            toolStrip.Name = "toolStrip";
            // 
            // tbtnRecovery
            // 
            tbtnRecovery.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(tbtnRecovery, "tbtnRecovery");
            tbtnRecovery.Name = "tbtnRecovery";
            tbtnRecovery.Padding = new Padding(10, 5, 10, 5);
            tbtnRecovery.Click += btnRecovery_Click;
            // 
            // tbtnInfo
            // 
            tbtnInfo.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(tbtnInfo, "tbtnInfo");
            tbtnInfo.Name = "tbtnInfo";
            tbtnInfo.Click += tbtnInfo_Click;
            // 
            // panelPage
            // 
            panelPage.Controls.Add(panelUpdateOverview);
            panelPage.Controls.Add(toolStrip);
            resources.ApplyResources(panelPage, "panelPage");
            panelPage.Name = "panelPage";
            // 
            // txtCurrentImageName
            // 
            resources.ApplyResources(txtCurrentImageName, "txtCurrentImageName");
            txtCurrentImageName.Name = "txtCurrentImageName";
            txtCurrentImageName.ReadOnly = true;
            // 
            // lblImageName
            // 
            resources.ApplyResources(lblImageName, "lblImageName");
            lblImageName.ForeColor = System.Drawing.SystemColors.ButtonShadow;
            lblImageName.Name = "lblImageName";
            // 
            // groupCurrentStates
            // 
            resources.ApplyResources(groupCurrentStates, "groupCurrentStates");
            groupCurrentStates.Controls.Add(txtCurrentVersion);
            groupCurrentStates.Controls.Add(txtCurrentImageName);
            groupCurrentStates.Controls.Add(label1);
            groupCurrentStates.Controls.Add(lblImageName);
            groupCurrentStates.Controls.Add(lblImageVersion);
            groupCurrentStates.Controls.Add(txtCurrentImageVersion);
            groupCurrentStates.Name = "groupCurrentStates";
            groupCurrentStates.TabStop = false;
            // 
            // UpdateForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelPage);
            ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UpdateForm";
            panelUpdateOverview.ResumeLayout(false);
            panelUpdateOverview.PerformLayout();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            panelPage.ResumeLayout(false);
            panelPage.PerformLayout();
            groupCurrentStates.ResumeLayout(false);
            groupCurrentStates.PerformLayout();
            ResumeLayout(false);
        }
    }
}
