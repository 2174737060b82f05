using System.Drawing;
using System.Windows.Forms;

namespace Tirescan.Gui
{
    partial class ConnectableDevicePage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolTip toolTip1;
        public System.Windows.Forms.Panel panelConnectedContent;
        private System.Windows.Forms.ToolStripButton btnDisconnect;
        protected System.Windows.Forms.ToolStrip toolStrip;


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            SelectNextControl(ActiveControl, true, true, true, true);

            // Gui and Core unabhängig halten
            Core.Controller.Instance.DeviceConnected -= OnDeviceConnected;
            Core.Controller.Instance.DeviceDisconnected -= OnDeviceDisconnected;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectableDevicePage));
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            panelConnectedContent = new System.Windows.Forms.Panel();
            toolStrip = new System.Windows.Forms.ToolStrip();
            btnDisconnect = new System.Windows.Forms.ToolStripButton();
            toolStrip.SuspendLayout();
            SuspendLayout();
            // 
            // panelConnectedContent
            // 
            resources.ApplyResources(panelConnectedContent, "panelConnectedContent");
            panelConnectedContent.Name = "panelConnectedContent";
            // 
            // toolStrip
            // 
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] { btnDisconnect });
            resources.ApplyResources(toolStrip, "toolStrip");
            toolStrip.Name = "toolStrip";
            // 
            // btnDisconnect
            // 
            btnDisconnect.Image = Properties.Resources.Disconnected_16x16;
            resources.ApplyResources(btnDisconnect, "btnDisconnect");
            btnDisconnect.Name = "btnDisconnect";
            btnDisconnect.Padding = new Padding(5);
            btnDisconnect.Click += btnDisconnect_Click;
            // 
            // ConnectableDevicePage
            // 
            AutoScaleMode = AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            BackColor = Color.White;
            Controls.Add(panelConnectedContent);
            Controls.Add(toolStrip);
            Controls.SetChildIndex(groupDeviceInformation, 0);
            Name = "ConnectableDevicesPage";
            Load += OnLoad;
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
