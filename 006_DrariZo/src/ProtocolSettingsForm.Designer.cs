using System;
using System.Windows.Forms;
using Tirescan.Core;
using Tirescan.Forms;
using Tirescan.Gui;

namespace DrariZo
{
    public class ProtocolSettingsForm : DefaultDialogButtonForm
    {
        #region Properties
        public ProtocolListEntry[] PrintoutListEntryList
        {
            get
            {
                return this.protocolSettingsControl.ProtocolListEntries;
            }
        }
        #endregion

        #region Fields
        private System.ComponentModel.IContainer components;
        private ProtocolSettingsControl protocolSettingsControl = new ProtocolSettingsControl();
        private Panel panelContent;
        #endregion

        public ProtocolSettingsForm() : base()
        {
            InitializeComponent();
            this.btnCancel.Visible = false;

            this.protocolSettingsControl.SuspendLayout();
            this.protocolSettingsControl.Dock = DockStyle.Fill;
            this.protocolSettingsControl.AutoSize = true;
            this.protocolSettingsControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.protocolSettingsControl.ShowPrinterSettings = false;
            this.panelContent.Controls.Add(this.protocolSettingsControl);
            this.protocolSettingsControl.ResumeLayout(false);
        }


        protected override void OnOkPressed()
        {
            base.OnOkPressed();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                Tirescan.Core.Controller.Instance.SetPrintoutListKeys(this.PrintoutListEntryList);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            base.OnFormClosing(e);
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtocolSettingsForm));
            this.panelContent = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Name = "panelContent";
            // 
            // ProtocolSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelContent);
            this.Name = "ProtocolSettingsForm";
            this.Controls.SetChildIndex(this.panelContent, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
