/*
 * Runs the header strip of the touch UI: product title, version text and an optional customer
 * logo. Outside the designer, OnLoad binds the title and logo-panel visibility to application
 * settings, subscribes to controller events, fills the version and starts a logo load. Each load
 * sizes the logo panel to the logo's aspect ratio and shows the panel only when an image ended up
 * in the picture box. Dispose removes the controller subscriptions again.
 */
using System;
using System.Windows.Forms;
using Tirescan.Forms;

namespace Tirescan.Gui
{
    public partial class TouchUiHeader : UserControl
    {
        /// <summary>
        /// Cached by the constructor so OnLoad can skip all binding and controller wiring while
        /// hosted in the designer.
        /// </summary>
        private bool designTime = false;

        public TouchUiHeader ()
        {
            InitializeComponent();
            designTime = this.IsDesignMode(true);
        }

        /// <summary>
        /// Initialize 
        /// </summary>
        private void OnLoad (object sender, EventArgs e)
        {
            if (designTime)
                return; // bail

            this.lblProductName.DataBindings.Add("Text", Properties.Settings.Default, "ApplicationTitle");
            this.panelCustomerLogo.DataBindings.Add("Visible", Properties.Settings.Default, "ShowAppCustomerLogo");
            // Hooked after the Visible binding, so showing the panel starts a fresh logo load.
            this.panelCustomerLogo.VisibleChanged+=new EventHandler(PanelCustomerLogo_VisibleChanged);

            GuiController.Instance.AppCustomerLogoChanged += new EventHandler(OnAppCustomerLogoChanged);
            GuiController.Instance.ServiceModeChanged += new EventHandler(OnAdminModeChanged);

            UpdateVersionInfo();
            LoadCustomerLogoAsync();
        }

        private void OnAdminModeChanged (object sender, EventArgs e)
        {
            // Service-mode events may arrive off the UI thread; the handler re-posts itself there
            // and returns, so the label is only written on the UI thread.
            if (InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    OnAdminModeChanged(sender, e);
                }));
                return;
            }
            UpdateVersionInfo();
        }

        protected void UpdateVersionInfo() 
        {
            // Prefers the informational version; when it is null or empty, the formatted numeric
            // version is shown.
            if (!string.IsNullOrEmpty(GuiController.TireScanInformationalVersion))
            {
                this.lblVersion.Text = GuiController.TireScanInformationalVersion;
            }
            else
            {
                this.lblVersion.Text = GuiController.GetFormattedVersion(GuiController.TireScanVersion);
            }
        }


        private async void LoadCustomerLogoAsync ()
        {
            try
            {
                System.Drawing.Image logo = null;
                if (Properties.Settings.Default.ShowAppCustomerLogo)
                {
                    // Requests twice the picture box size, e.g. 368 by 148 at the designer size of
                    // 184 by 74.
                    logo = await GuiController.Instance.GetAppCustomerLogoAsync(new System.Drawing.Size(this.pbCustomerLogo.Width * 2, this.pbCustomerLogo.Height * 2));
                    if (logo is not null)
                    {
                        // Panel width follows the logo's aspect ratio at full header height: a 400
                        // by 200 logo gives ratio 2, so an 80-pixel header yields a 160-pixel
                        // panel.
                        float ratio = (float)logo.Width / (float)logo.Height;
                        this.panelCustomerLogo.Size = new System.Drawing.Size((int)(Math.Ceiling(this.panelHeader.Height * ratio)), this.panelHeader.Height);
                    }
                    else
                    {
                        logo = Tirescan.Gui.Properties.Resources.CustomerLogo;
                    }
                }

                // Null when the setting is off, which clears the picture box.
                this.pbCustomerLogo.Image = logo;
            }
            catch (Exception)
            { }

            // Runs after success or a caught failure; on failure the previous image stays, and
            // visibility follows whether one is present.
            this.panelCustomerLogo.Visible = this.pbCustomerLogo.Image != null;
        }

        private void PanelCustomerLogo_VisibleChanged (object sender, EventArgs e)
        {
            if (this.panelCustomerLogo.Visible) { LoadCustomerLogoAsync(); }
        }

        private void OnAppCustomerLogoChanged (object sender, EventArgs e)
        {
            LoadCustomerLogoAsync();
        }

        private void pbCustomerLogo_Click (object sender, EventArgs e)
        {
            Tirescan.Gui.GuiController.Instance.ShowSettingsDlg(Tirescan.Gui.ESettingsTabs.SettCustomerLogo);
        }

        private void panelColorStripe_Paint (object sender, PaintEventArgs e)
        {
        }

        #region IDisposable override

        /// <summary>
        /// A new delegate built from the same method and target compares equal, so these lines
        /// remove the handlers added in OnLoad.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (GuiController.IsInitialised)
            {
                GuiController.Instance.AppCustomerLogoChanged -= new EventHandler(OnAppCustomerLogoChanged);
                GuiController.Instance.ServiceModeChanged -= new EventHandler(OnAdminModeChanged);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion // IDisposable override
    }
}
