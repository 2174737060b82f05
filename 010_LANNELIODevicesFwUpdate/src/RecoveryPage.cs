/*
 * Lets the user list, create, delete and restore firmware backups, all through the shared
 * Controller singleton. Loading fills the header and the list, and every change to the backups
 * ends with UpdateList, which also re-syncs the Recovery button. Long operations run on the thread
 * pool while a ProgressPage is docked over the page at z-order index 0. The backupCreated flag,
 * set by CreateBackup, makes a later restore skip its backup question once a backup has been made
 * on this page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using LANNELIO;
using LANNELIO.Devices.FwUpdate.Properties;

namespace LANNELIO.Devices.FwUpdate
{
    public class RecoveryPage : UserControl
    {
        /// <summary>
        /// Shared singleton taken in the constructor; it carries out every backup operation on this
        /// page.
        /// </summary>
        private Controller controller;
        /// <summary>
        /// Becomes true once a backup returns a non-empty name; later restores then skip the
        /// create-backup question.
        /// </summary>
        private bool backupCreated;
        /// <summary>
        /// The designer text of lblHeader, kept as a format template whose {0} receives the
        /// firmware version, so the header can be reformatted any number of times.
        /// </summary>
        private string headerText;

        private System.ComponentModel.IContainer components;
        private ListBox listBackups;
        private Label lblHeader;
        private ToolTip toolTip;
        private Panel panel2;
        private Panel panel3;
        private ToolStrip toolStrip1;
        private ToolStripButton tbtnRecovery;
        private ToolStripButton tbtnGoBack;
        private ToolStripButton tbtnCreateBackup;
        private Panel panelMain;

        public RecoveryPage()
        {
            InitializeComponent();
            // Must be read before UpdateHeader overwrites the label text, or the placeholder would
            // be lost.
            headerText = lblHeader.Text;
            controller = Controller.Instance;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            try
            {
                UpdateHeader();
                UpdateList();
            }
            catch (Exception x)
            {
                Controller.ShowError(x);
            }
        }

        private void UpdateList()
        {
            listBackups.Items.Clear();
            listBackups.Items.AddRange(controller.ListBackups());
            // Called by hand so the Recovery button follows the selection left after the refresh.
            listBackups_SelectedIndexChanged(listBackups, EventArgs.Empty);
        }

        private void UpdateHeader()
        {
            Version currentFwVersion = controller.CurrentFwVersion;
            string arg;
            if (currentFwVersion != null)
            {
                Version version = currentFwVersion;
                arg = version.ToString();
            }
            else
            {
                // With no known firmware version the header shows the short not-available text
                // instead.
                arg = Strings.NotAvailableShort;
            }
            lblHeader.Text = string.Format(headerText, arg);
        }

        private void btnGoBack_Click(object sender, EventArgs e)
        {
            // Takes the page out of its parent's stack; in UpdateForm the Disposed hook set by
            // AddPage also drops it from the page list.
            Parent.Controls.Remove(this);
            Dispose();
        }

        private async void btnRecovery_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a string selection counts; with nothing selected the handler returns before
                // any dialog.
                string backupEntry = listBackups.SelectedItem as string;
                if (string.IsNullOrEmpty(backupEntry))
                {
                    return;
                }
                ProgressInfo progressInfo = new ProgressInfo();
                ProgressPage page2;
                using (page2 = new ProgressPage(progressInfo))
                {
                    bool createBackup = false;
                    if (!backupCreated)
                    {
                        // Yes backs up first and No restores at once. Cancel leaves before the
                        // progress page is shown, and the using block still disposes it.
                        DialogResult dialogResult = Controller.ShowMessage(string.Format(Strings.CreateBackupBeforeRestoringQuestion, backupEntry), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                        if (dialogResult == DialogResult.Cancel)
                        {
                            return;
                        }
                        if (dialogResult == DialogResult.Yes)
                        {
                            createBackup = true;
                        }
                    }
                    page2.Dock = DockStyle.Fill;
                    base.Controls.Add(page2);
                    // Index 0 puts the progress page in front, covering the list while the work
                    // runs.
                    base.Controls.SetChildIndex(page2, 0);
                    if (createBackup)
                    {
                        await CreateBackupAsync(progressInfo);
                        // Refreshes the list so the new backup appears before the restore starts.
                        UpdateList();
                    }
                    // The restored entry is deleted only after RestoreBackup returns; if it
                    // throws, the delete is skipped and the catch shows the error.
                    await Task.Run(delegate
                    {
                        controller.RestoreBackup(backupEntry, progressInfo);
                        controller.DeleteBackup(backupEntry);
                    });
                }
                UpdateHeader();
                UpdateList();
                // Disposes this page after a finished restore, which closes it.
                Dispose();
            }
            catch (Exception x)
            {
                Controller.ShowError(x);
            }
        }

        private void listBackups_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool enabled = listBackups.SelectedItem != null;
            tbtnRecovery.Enabled = enabled;
        }

        private string CreateBackup(ProgressInfo progressInfo)
        {
            string text = controller.CreateBackup(progressInfo);
            // A null or empty name counts as no backup made. This runs on the thread pool through
            // CreateBackupAsync.
            backupCreated = !string.IsNullOrEmpty(text);
            return text;
        }

        private Task<string> CreateBackupAsync(ProgressInfo progressInfo)
        {
            return Task.Run(() => CreateBackup(progressInfo));
        }

        private async void btnCreateBackup_Click(object sender, EventArgs e)
        {
            try
            {
                string text = null;
                ProgressInfo progressInfo = new ProgressInfo();
                using (ProgressPage progressPage = new ProgressPage(progressInfo))
                {
                    progressPage.Dock = DockStyle.Fill;
                    progressPage.SetProgress(Strings.CreatingBackup, -1);
                    base.Controls.Add(progressPage);
                    base.Controls.SetChildIndex(progressPage, 0);
                    try
                    {
                        text = await CreateBackupAsync(progressInfo);
                    }
                    finally
                    {
                        // Removed even when the backup throws, so the list is visible again when
                        // the error appears.
                        base.Controls.Remove(progressPage);
                    }
                }
                UpdateList();
                // Selects the new backup by name; a null name from a failed backup selects
                // nothing.
                listBackups.SelectedItem = text;
            }
            catch (Exception x)
            {
                Controller.ShowError(x);
            }
        }

        private void listBackups_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                string text = listBackups.SelectedItem as string;
                // The Delete key asks for OK before removing; Cancel or an empty selection changes
                // nothing.
                if (!string.IsNullOrEmpty(text) && Controller.ShowMessage(string.Format(Strings.RemoveBackupQuestion, text), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
                {
                    controller.DeleteBackup(text);
                    UpdateList();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecoveryPage));
            listBackups = new ListBox();
            toolStrip1 = new ToolStrip();
            tbtnGoBack = new ToolStripButton();
            tbtnCreateBackup = new ToolStripButton();
            tbtnRecovery = new ToolStripButton();
            lblHeader = new Label();
            toolTip = new ToolTip(components);
            panel2 = new Panel();
            panel3 = new Panel();
            panelMain = new Panel();
            toolStrip1.SuspendLayout();
            panel2.SuspendLayout();
            panel3.SuspendLayout();
            panelMain.SuspendLayout();
            SuspendLayout();
            // 
            // listBackups
            // 
            listBackups.BorderStyle = BorderStyle.None;
            resources.ApplyResources(listBackups, "listBackups");
            listBackups.Name = "listBackups";
            listBackups.SelectedIndexChanged += listBackups_SelectedIndexChanged;
            listBackups.KeyDown += listBackups_KeyDown;
            // 
            // toolStrip1
            // 
            toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            toolStrip1.Items.AddRange(new ToolStripItem[] { tbtnGoBack, tbtnCreateBackup, tbtnRecovery });
            resources.ApplyResources(toolStrip1, "toolStrip1");
            toolStrip1.Name = "toolStrip1";
            // 
            // tbtnGoBack
            // 
            tbtnGoBack.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(tbtnGoBack, "tbtnGoBack");
            tbtnGoBack.Name = "tbtnGoBack";
            tbtnGoBack.Padding = new Padding(5);
            tbtnGoBack.Click += btnGoBack_Click;
            // 
            // tbtnCreateBackup
            // 
            tbtnCreateBackup.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(tbtnCreateBackup, "tbtnCreateBackup");
            tbtnCreateBackup.Name = "tbtnCreateBackup";
            tbtnCreateBackup.Padding = new Padding(5);
            tbtnCreateBackup.Click += btnCreateBackup_Click;
            // 
            // tbtnRecovery
            // 
            tbtnRecovery.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(tbtnRecovery, "tbtnRecovery");
            tbtnRecovery.Name = "tbtnRecovery";
            tbtnRecovery.Padding = new Padding(5);
            tbtnRecovery.Click += btnRecovery_Click;
            // 
            // lblHeader
            // 
            lblHeader.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(lblHeader, "lblHeader");
            lblHeader.Name = "lblHeader";
            // 
            // panel2
            // 
            panel2.BackColor = System.Drawing.SystemColors.Window;
            panel2.Controls.Add(listBackups);
            resources.ApplyResources(panel2, "panel2");
            panel2.Name = "panel2";
            // 
            // panel3
            // 
            panel3.Controls.Add(panel2);
            panel3.Controls.Add(lblHeader);
            resources.ApplyResources(panel3, "panel3");
            panel3.Name = "panel3";
            // 
            // panelMain
            // 
            panelMain.Controls.Add(panel3);
            panelMain.Controls.Add(toolStrip1);
            resources.ApplyResources(panelMain, "panelMain");
            panelMain.Name = "panelMain";
            // 
            // RecoveryPage
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelMain);
            Name = "RecoveryPage";
            Load += OnLoad;
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            panel2.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panelMain.ResumeLayout(false);
            panelMain.PerformLayout();
            ResumeLayout(false);
        }
    }
}
