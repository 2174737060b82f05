using LANNELIO.Devices;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using System;
using System.Windows.Forms;

namespace Tirescan.Gui
{
  public class DevicePageBsmStationary : DevicePageBsm
  {
    private System.ComponentModel.IContainer components;
    private ToolTip toolTip1;
    private Button btnOpenTireCamCalibration;

    #region Properties

    /// <summary>
    /// Re-exposes the inherited device typed as BaseBsmDevice; both accessors go through
    /// base.Device, so both views share one value.
    /// </summary>
    public new BaseBsmDevice Device
    {
      get { return base.Device; }
      protected set { base.Device = value; }
    }

    #endregion

    #region Contructor

    protected DevicePageBsmStationary()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Chains to the parameterless constructor so the designer controls exist before Device is
    /// assigned.
    /// </summary>
    public DevicePageBsmStationary(BaseBsmDevice device)
      : this()
    {
      Device = device;
    }

    #endregion

    #region Overrides

    protected override void ConnectedStateUpdated(bool isConnected)
    {
      if (InvokeRequired)
      {
        // Re-enters on the UI thread and returns, so the body below runs only there.
        Invoke((MethodInvoker) (() => ConnectedStateUpdated(isConnected)));
        return;
      }

      try
      {
        // On disconnect the button's Enabled state is left unchanged here.
        if (isConnected)
        {
          btnOpenTireCamCalibration.Enabled = Device is ITireCameraDevice cameraDevice && cameraDevice.HasTireCamera;
        }
      }
      catch (Exception ex)
      {
        // After an error is reported, the base update below still runs.
        GuiController.HandleErrors(ex, ErrorStrings.ERROR_FROM_DEVICE + " " + Device.Name);
      }

      base.ConnectedStateUpdated(isConnected);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    private void btnOpenTireCamCalibration_Click(object sender, EventArgs e)
    {
      if (Device is ITireCameraDevice cameraDevice)
      {
        // Skips opening the form if a TireCamCalibForm is already shown.
        if (!GuiController.Instance.IsDialogShown<TireCamCalibForm>())
        {
          var calibForm = new TireCamCalibForm {CameraDevice = cameraDevice};
          if (calibForm.CameraDevice is BaseBsmDevice bsmDevice)
          {
            if (cameraDevice.TireCamera is BsmTireCamera bsmTireCamera && bsmDevice.FmVersion >= new Version(1, 18, 0, 1))
            {
              var item = new ToolStripMenuItem(Properties.Strings.AutoFocusWithPhaseDetection);
              item.Name = "tbtnAutoFocusPhaseDetection";
              item.Margin = new Padding(0, 5, 0, 5);
              item.Click += async (s, ea) =>
              {
                // Autofocus failures are caught and reported here rather than escaping the async
                // void handler.
                try
                {
                  await WaitingForm.StartShowDialog(Tirescan.Forms.Properties.Strings.FocusingCamera, () => bsmTireCamera.StartAutofocusWithPhaseDetection(), ParentForm);
                }
                catch (Exception exc)
                {
                  FormMessageHandler.HandleError(exc);
                }
              };

              var extendedMenu = new ToolStripDropDownButton();
              extendedMenu.DisplayStyle = ToolStripItemDisplayStyle.None;
              extendedMenu.DropDownItems.Add(item);
              extendedMenu.Name = "toolStripExtendedMenu";
              calibForm.ToolStrip.Items.Add(extendedMenu);
            }
          }

          GuiController.Instance.ShowForm(calibForm);
        }
      }
    }

    #region Component Designer generated code

    /// <summary>
    /// Applies localized resources and tooltips to the inherited controls and inserts the new
    /// button at child index 0 of groupService.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DevicePageBsmStationary));
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.btnOpenTireCamCalibration = new System.Windows.Forms.Button();
      this.groupPosition.SuspendLayout();
      this.groupMotor.SuspendLayout();
      this.panelDriving.SuspendLayout();
      this.groupService.SuspendLayout();
      this.panelServiceMotor.SuspendLayout();
      this.panelConnectedContent.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupPosition
      // 
      resources.ApplyResources(this.groupPosition, "groupPosition");
      this.toolTip1.SetToolTip(this.groupPosition, resources.GetString("groupPosition.ToolTip"));
      // 
      // groupMotor
      // 
      resources.ApplyResources(this.groupMotor, "groupMotor");
      this.toolTip1.SetToolTip(this.groupMotor, resources.GetString("groupMotor.ToolTip"));
      // 
      // btnStartReference
      // 
      resources.ApplyResources(this.btnStartReference, "btnStartReference");
      this.toolTip1.SetToolTip(this.btnStartReference, resources.GetString("btnStartReference.ToolTip"));
      // 
      // btnGotoHome
      // 
      resources.ApplyResources(this.btnGotoHome, "btnGotoHome");
      this.toolTip1.SetToolTip(this.btnGotoHome, resources.GetString("btnGotoHome.ToolTip"));
      // 
      // btnGotoEnd
      // 
      resources.ApplyResources(this.btnGotoEnd, "btnGotoEnd");
      this.toolTip1.SetToolTip(this.btnGotoEnd, resources.GetString("btnGotoEnd.ToolTip"));
      // 
      // numDriveToPos
      // 
      resources.ApplyResources(this.numDriveToPos, "numDriveToPos");
      this.toolTip1.SetToolTip(this.numDriveToPos, resources.GetString("numDriveToPos.ToolTip"));
      // 
      // btnDriveAbs
      // 
      resources.ApplyResources(this.btnDriveAbs, "btnDriveAbs");
      this.toolTip1.SetToolTip(this.btnDriveAbs, resources.GetString("btnDriveAbs.ToolTip"));
      // 
      // btnDriveForward
      // 
      resources.ApplyResources(this.btnDriveForward, "btnDriveForward");
      this.toolTip1.SetToolTip(this.btnDriveForward, resources.GetString("btnDriveForward.ToolTip"));
      // 
      // btnDriveBackward
      // 
      resources.ApplyResources(this.btnDriveBackward, "btnDriveBackward");
      this.toolTip1.SetToolTip(this.btnDriveBackward, resources.GetString("btnDriveBackward.ToolTip"));
      // 
      // btnDriveBackRel
      // 
      resources.ApplyResources(this.btnDriveBackRel, "btnDriveBackRel");
      this.toolTip1.SetToolTip(this.btnDriveBackRel, resources.GetString("btnDriveBackRel.ToolTip"));
      // 
      // btnDriveForRel
      // 
      resources.ApplyResources(this.btnDriveForRel, "btnDriveForRel");
      this.toolTip1.SetToolTip(this.btnDriveForRel, resources.GetString("btnDriveForRel.ToolTip"));
      // 
      // numDriveRelWay
      // 
      resources.ApplyResources(this.numDriveRelWay, "numDriveRelWay");
      this.toolTip1.SetToolTip(this.numDriveRelWay, resources.GetString("numDriveRelWay.ToolTip"));
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.toolTip1.SetToolTip(this.label8, resources.GetString("label8.ToolTip"));
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.toolTip1.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
      // 
      // btnSetEndpos
      // 
      resources.ApplyResources(this.btnSetEndpos, "btnSetEndpos");
      this.toolTip1.SetToolTip(this.btnSetEndpos, resources.GetString("btnSetEndpos.ToolTip"));
      // 
      // btnSetHomepos
      // 
      resources.ApplyResources(this.btnSetHomepos, "btnSetHomepos");
      this.toolTip1.SetToolTip(this.btnSetHomepos, resources.GetString("btnSetHomepos.ToolTip"));
      // 
      // numAutoStopGuardDistance
      // 
      resources.ApplyResources(this.numAutoStopGuardDistance, "numAutoStopGuardDistance");
      this.toolTip1.SetToolTip(this.numAutoStopGuardDistance, resources.GetString("numAutoStopGuardDistance.ToolTip"));
      // 
      // checkAutoStopGuardEnabled
      // 
      resources.ApplyResources(this.checkAutoStopGuardEnabled, "checkAutoStopGuardEnabled");
      this.toolTip1.SetToolTip(this.checkAutoStopGuardEnabled, resources.GetString("checkAutoStopGuardEnabled.ToolTip"));
      // 
      // btnShutdown
      // 
      resources.ApplyResources(this.btnShutdown, "btnShutdown");
      this.toolTip1.SetToolTip(this.btnShutdown, resources.GetString("btnShutdown.ToolTip"));
      // 
      // lblSpeedUnit
      // 
      resources.ApplyResources(this.lblSpeedUnit, "lblSpeedUnit");
      this.toolTip1.SetToolTip(this.lblSpeedUnit, resources.GetString("lblSpeedUnit.ToolTip"));
      // 
      // numSpeed
      // 
      resources.ApplyResources(this.numSpeed, "numSpeed");
      this.toolTip1.SetToolTip(this.numSpeed, resources.GetString("numSpeed.ToolTip"));
      // 
      // lblSpeedName
      // 
      resources.ApplyResources(this.lblSpeedName, "lblSpeedName");
      this.toolTip1.SetToolTip(this.lblSpeedName, resources.GetString("lblSpeedName.ToolTip"));
      // 
      // checkIsReferenced
      // 
      resources.ApplyResources(this.checkIsReferenced, "checkIsReferenced");
      this.toolTip1.SetToolTip(this.checkIsReferenced, resources.GetString("checkIsReferenced.ToolTip"));
      // 
      // checkLaser
      // 
      resources.ApplyResources(this.checkLaser, "checkLaser");
      this.toolTip1.SetToolTip(this.checkLaser, resources.GetString("checkLaser.ToolTip"));
      // 
      // numMeasureCounter
      // 
      resources.ApplyResources(this.numMeasureCounter, "numMeasureCounter");
      this.toolTip1.SetToolTip(this.numMeasureCounter, resources.GetString("numMeasureCounter.ToolTip"));
      // 
      // panelDriving
      // 
      resources.ApplyResources(this.panelDriving, "panelDriving");
      this.toolTip1.SetToolTip(this.panelDriving, resources.GetString("panelDriving.ToolTip"));
      // 
      // label11
      // 
      resources.ApplyResources(this.label11, "label11");
      this.toolTip1.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
      // 
      // label10
      // 
      resources.ApplyResources(this.label10, "label10");
      this.toolTip1.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
      // 
      // btnResetEndPos
      // 
      resources.ApplyResources(this.btnResetEndPos, "btnResetEndPos");
      this.toolTip1.SetToolTip(this.btnResetEndPos, resources.GetString("btnResetEndPos.ToolTip"));
      // 
      // btnResetHomePos
      // 
      resources.ApplyResources(this.btnResetHomePos, "btnResetHomePos");
      this.toolTip1.SetToolTip(this.btnResetHomePos, resources.GetString("btnResetHomePos.ToolTip"));
      // 
      // btnResetMeasurementCounter
      // 
      resources.ApplyResources(this.btnResetMeasurementCounter, "btnResetMeasurementCounter");
      this.toolTip1.SetToolTip(this.btnResetMeasurementCounter, resources.GetString("btnResetMeasurementCounter.ToolTip"));
      // 
      // groupService
      // 
      resources.ApplyResources(this.groupService, "groupService");
      this.groupService.Controls.Add(this.btnOpenTireCamCalibration);
      this.toolTip1.SetToolTip(this.groupService, resources.GetString("groupService.ToolTip"));
      this.groupService.Controls.SetChildIndex(this.btnOpenTireCamCalibration, 0);
      // 
      // panelServiceMotor
      // 
      resources.ApplyResources(this.panelServiceMotor, "panelServiceMotor");
      this.toolTip1.SetToolTip(this.panelServiceMotor, resources.GetString("panelServiceMotor.ToolTip"));
      // 
      // lblMeasureSpeedUnit
      // 
      resources.ApplyResources(this.lblMeasureSpeedUnit, "lblMeasureSpeedUnit");
      this.toolTip1.SetToolTip(this.lblMeasureSpeedUnit, resources.GetString("lblMeasureSpeedUnit.ToolTip"));
      // 
      // lblMeasureSpeed
      // 
      resources.ApplyResources(this.lblMeasureSpeed, "lblMeasureSpeed");
      this.toolTip1.SetToolTip(this.lblMeasureSpeed, resources.GetString("lblMeasureSpeed.ToolTip"));
      // 
      // numMeasureSpeed
      // 
      resources.ApplyResources(this.numMeasureSpeed, "numMeasureSpeed");
      this.toolTip1.SetToolTip(this.numMeasureSpeed, resources.GetString("numMeasureSpeed.ToolTip"));
      // 
      // btnSetMaxHomepos
      // 
      resources.ApplyResources(this.btnSetMaxHomepos, "btnSetMaxHomepos");
      this.toolTip1.SetToolTip(this.btnSetMaxHomepos, resources.GetString("btnSetMaxHomepos.ToolTip"));
      // 
      // groupDeviceInformation
      // 
      resources.ApplyResources(this.groupDeviceInformation, "groupBox1");
      this.toolTip1.SetToolTip(this.groupDeviceInformation, resources.GetString("groupBox1.ToolTip"));
      // 
      // panelConnectedContent
      // 
      resources.ApplyResources(this.panelConnectedContent, "panelConnectedContent");
      this.toolTip1.SetToolTip(this.panelConnectedContent, resources.GetString("panelConnectedContent.ToolTip"));
      // 
      // btnOpenTireCamCalibration
      // 
      resources.ApplyResources(this.btnOpenTireCamCalibration, "btnOpenTireCamCalibration");
      this.btnOpenTireCamCalibration.Name = "btnOpenTireCamCalibration";
      this.toolTip1.SetToolTip(this.btnOpenTireCamCalibration, resources.GetString("btnOpenTireCamCalibration.ToolTip"));
      this.btnOpenTireCamCalibration.UseVisualStyleBackColor = true;
      this.btnOpenTireCamCalibration.Click += new System.EventHandler(this.btnOpenTireCamCalibration_Click);
      // 
      // DevicePageBsmStationary
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Name = "DevicePageBsmStationary";
      this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
      this.groupPosition.ResumeLayout(false);
      this.groupPosition.PerformLayout();
      this.groupMotor.ResumeLayout(false);
      this.groupMotor.PerformLayout();
      this.panelDriving.ResumeLayout(false);
      this.panelDriving.PerformLayout();
      this.groupService.ResumeLayout(false);
      this.groupService.PerformLayout();
      this.panelServiceMotor.ResumeLayout(false);
      this.panelServiceMotor.PerformLayout();
      this.panelConnectedContent.ResumeLayout(false);
      this.panelConnectedContent.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
