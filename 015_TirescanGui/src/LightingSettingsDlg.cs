/*
 * Hosts a single lighting settings control for a lighting device in a dialog with OK, Apply and
 * Cancel buttons. OK and Apply write the changed light profiles back before the base button
 * handling runs.
 */
using LANNELIO.Devices;
using Tirescan.Forms;

namespace Tirescan.Gui
{
	public class LightingSettingsDlg : DefaultButtonDialog
	{
		private System.ComponentModel.IContainer components = null;
		private DuoLightingSettingControl duoLightingSettingControl;
		private Panel panel1;

		public ITireCameraLightingDevice LightingDevice { get => duoLightingSettingControl.LightingDevice; set => duoLightingSettingControl.LightingDevice = value; }

		public LightingSettingsDlg()
		{
			InitializeComponent();
		}

        /// <summary>
        /// If accepting the changed profiles throws, the error is shown and the base OK handling is
        /// skipped.
        /// </summary>
        protected override void OnOkPressed()
        {
            try
            {
                duoLightingSettingControl.AcceptChangedProfiles();
                base.OnOkPressed();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Cancel forwards to the base handling without accepting any changed profiles.
        /// </summary>
        protected override void OnCancelPressed()
        {
            base.OnCancelPressed();
        }

        /// <summary>
        /// Works like OK: profiles are accepted first, and the base Apply handling runs only if
        /// that succeeds.
        /// </summary>
        protected override void OnApplyPressed()
        {
            try
            {
                duoLightingSettingControl.AcceptChangedProfiles();
                base.OnApplyPressed();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LightingSettingsDlg));
			duoLightingSettingControl = new DuoLightingSettingControl();
			panel1 = new Panel();
			panel1.SuspendLayout();
			SuspendLayout();
			// 
			// duoLightingSettingControl
			// 
			resources.ApplyResources(duoLightingSettingControl, "duoLightingSettingControl");
			duoLightingSettingControl.LightProfileCanBeChanged = true;
			duoLightingSettingControl.Name = "duoLightingSettingControl";
			// 
			// panel1
			// 
			panel1.Controls.Add(duoLightingSettingControl);
			resources.ApplyResources(panel1, "panel1");
			panel1.Name = "panel1";
			// 
			// LightingSettingsDlg
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(panel1);
			Name = "LightingSettingsDlg";
			ShowApplyButton = true;
			ShowCancelButton = true;
			ShowOkButton = true;
			Controls.SetChildIndex(panel1, 0);
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
