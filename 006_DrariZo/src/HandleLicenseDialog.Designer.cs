using System;
using System.Drawing;
using System.Windows.Forms;
using DrariZo.License;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;

namespace DrariZo
{
    public class HandleLicenseDialog : DefaultDialog
    {
        #region Fields
        private System.ComponentModel.IContainer components;
        private Button bt_DeactivateLicense;
        private Button bt_deactivate_offline;
        private GroupBox group_licensed_modules;
        private TableLayoutPanel tableLayoutPanel1;
        private Label lb_Extended_License_Value;
        private Label label2;
        private Label lb_valmetix_assist_basic_module;
        private Label lb_VALMETIX_Assist_Basic_Value;
        #endregion

        public HandleLicenseDialog()
        {
            InitializeComponent();
            InitLicencedModules();
        }

        #region Init Layout
        private void InitLicencedModules()
        {
            try
            {
                string licensedText = '✓'.ToString();
                if (Controller._Instance.IsExtendedModuleLicensed)
                {
                    this.lb_Extended_License_Value.Text = licensedText;
                }

                if (Controller._Instance.IsAssistantLicensed)
                {
                    this.lb_VALMETIX_Assist_Basic_Value.Text = licensedText;
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }
        #endregion

        #region Event Handling
        private async void bt_DeactivateLicense_Click(object sender, EventArgs e)
        {
            if (FormMessageHandler.ShowMessageBox(Strings.RemoveLicenseQ, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, null) == DialogResult.OK)
            {
                try
                {
                    await WaitingForm.StartShowDialog(Strings.DeactivatingLicense, () => Controller._Instance.LicenseController.DeactivateLicenseAsync(new System.Threading.CancellationToken()), this);
                    Controller._Instance.CloseApplication();
                }
                catch (Exception ex)
                {
                    FormMessageHandler.HandleError(ex);
                }
            }
        }

        private void bt_deactivate_offline_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new DrariZo.License.LicenseOfflineDeactivationDlg())
                {
                    if (dlg.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                }
                this.Close(); // close showing form of license
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }
        #endregion
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HandleLicenseDialog));
            this.bt_DeactivateLicense = new System.Windows.Forms.Button();
            this.bt_deactivate_offline = new System.Windows.Forms.Button();
            this.group_licensed_modules = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lb_Extended_License_Value = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lb_valmetix_assist_basic_module = new System.Windows.Forms.Label();
            this.lb_VALMETIX_Assist_Basic_Value = new System.Windows.Forms.Label();
            this.group_licensed_modules.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bt_DeactivateLicense
            // 
            resources.ApplyResources(this.bt_DeactivateLicense, "bt_DeactivateLicense");
            this.bt_DeactivateLicense.Name = "bt_DeactivateLicense";
            this.bt_DeactivateLicense.UseVisualStyleBackColor = true;
            this.bt_DeactivateLicense.Click += new System.EventHandler(this.bt_DeactivateLicense_Click);
            // 
            // bt_deactivate_offline
            // 
            resources.ApplyResources(this.bt_deactivate_offline, "bt_deactivate_offline");
            this.bt_deactivate_offline.Name = "bt_deactivate_offline";
            this.bt_deactivate_offline.UseVisualStyleBackColor = true;
            this.bt_deactivate_offline.Click += new System.EventHandler(this.bt_deactivate_offline_Click);
            // 
            // group_licensed_modules
            // 
            this.group_licensed_modules.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.group_licensed_modules, "group_licensed_modules");
            this.group_licensed_modules.Name = "group_licensed_modules";
            this.group_licensed_modules.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lb_Extended_License_Value, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lb_valmetix_assist_basic_module, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lb_VALMETIX_Assist_Basic_Value, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lb_Extended_License_Value
            // 
            resources.ApplyResources(this.lb_Extended_License_Value, "lb_Extended_License_Value");
            this.lb_Extended_License_Value.Name = "lb_Extended_License_Value";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lb_valmetix_assist_basic_module
            // 
            resources.ApplyResources(this.lb_valmetix_assist_basic_module, "lb_valmetix_assist_basic_module");
            this.lb_valmetix_assist_basic_module.Name = "lb_valmetix_assist_basic_module";
            // 
            // lb_VALMETIX_Assist_Basic_Value
            // 
            resources.ApplyResources(this.lb_VALMETIX_Assist_Basic_Value, "lb_VALMETIX_Assist_Basic_Value");
            this.lb_VALMETIX_Assist_Basic_Value.Name = "lb_VALMETIX_Assist_Basic_Value";
            // 
            // HandleLicenseDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.group_licensed_modules);
            this.Controls.Add(this.bt_deactivate_offline);
            this.Controls.Add(this.bt_DeactivateLicense);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "HandleLicenseDialog";
            this.group_licensed_modules.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
