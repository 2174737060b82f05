using System.Windows.Forms;

namespace Tirescan.Gui
{
    partial class DevicePageBsm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblIp;
        private System.Windows.Forms.TextBox txtIp;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblConnectionType;
        private System.Windows.Forms.Label label3;
        #region Motor
        protected GroupBox groupPosition;
        protected GroupBox groupMotor;
        protected Button btnStartReference;
        protected Button btnGotoHome;
        protected Button btnGotoEnd;

        protected Tirescan.Forms.NumericTextBox numDriveToPos;
        protected Button btnDriveAbs;
        protected Tirescan.Forms.TouchButton btnDriveForward;
        protected Tirescan.Forms.TouchButton btnDriveBackward;
        protected Button btnDriveBackRel;
        protected Button btnDriveForRel;
        protected Tirescan.Forms.NumericTextBox numDriveRelWay;

        protected Label label8;
        protected Label label7;
        protected Button btnSetEndpos;
        protected Button btnSetHomepos;

        protected Tirescan.Forms.NumericTextBox numAutoStopGuardDistance;
        protected CheckBox checkAutoStopGuardEnabled;
        protected Button btnShutdown;
        private Label lblAutoStopGuardUnit;
        protected Label lblSpeedUnit;
        protected Tirescan.Forms.NumericTextBox numSpeed;
        protected Label lblSpeedName;
        protected CheckBox checkIsReferenced;
        protected CheckBox checkLaser;
        protected Panel panelDriving;
        private CheckBox checkIgnoreLimits;
        private Label label5;
        private Label lblPosCurrent;
        private Label label15;
        private Label lblPosHome;
        private Label label13;
        private Label lblPosEnd;
        private System.Windows.Forms.Timer timerGetMotorPos;
        protected Label label11;
        protected Label label10;
        protected Button btnResetEndPos;
        protected Button btnResetHomePos;
        protected Button btnResetMeasurementCounter;
        private Button btnTestBeep;
        protected GroupBox groupService;
        private Button btnMotorTest;
        private Button btnMotorStop;
        #endregion
        public Panel panelServiceMotor;
        public TableLayoutPanel tableLayoutPanel1;
        protected Label lblMeasureSpeedUnit;
        protected Label lblMeasureSpeed;
        protected Tirescan.Forms.NumericTextBox numMeasureSpeed;
        private ToolStrip toolStripReplace;
        private ToolStripButton tbtnReboot;
        private ToolStripButton tbtnUpdateFw;
        protected Button btnSetMaxHomepos;
        private TableLayoutPanel tableLayoutPanel2;
        private Button btnTestIOs;
        private ToolStripButton btnRestartApp;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DevicePageBsm));
            this.btnStartReference = new System.Windows.Forms.Button();
            this.btnGotoHome = new System.Windows.Forms.Button();
            this.btnGotoEnd = new System.Windows.Forms.Button();
            this.groupPosition = new System.Windows.Forms.GroupBox();
            this.lblAutoStopGuardUnit = new System.Windows.Forms.Label();
            this.btnShutdown = new System.Windows.Forms.Button();
            this.checkLaser = new System.Windows.Forms.CheckBox();
            this.numAutoStopGuardDistance = new Tirescan.Forms.NumericTextBox();
            this.checkAutoStopGuardEnabled = new System.Windows.Forms.CheckBox();
            this.btnResetMeasurementCounter = new System.Windows.Forms.Button();
            this.checkIsReferenced = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblIp = new System.Windows.Forms.Label();
            this.txtIp = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnDriveBackward = new Tirescan.Forms.TouchButton();
            this.btnDriveForward = new Tirescan.Forms.TouchButton();
            this.btnSetHomepos = new System.Windows.Forms.Button();
            this.btnSetEndpos = new System.Windows.Forms.Button();
            this.btnResetEndPos = new System.Windows.Forms.Button();
            this.btnResetHomePos = new System.Windows.Forms.Button();
            this.btnSetMaxHomepos = new System.Windows.Forms.Button();
            this.lblConnectionType = new System.Windows.Forms.Label();
            this.numDriveToPos = new Tirescan.Forms.NumericTextBox();
            this.groupMotor = new System.Windows.Forms.GroupBox();
            this.btnMotorStop = new System.Windows.Forms.Button();
            this.panelDriving = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label13 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblPosEnd = new System.Windows.Forms.Label();
            this.btnDriveAbs = new System.Windows.Forms.Button();
            this.lblPosCurrent = new System.Windows.Forms.Label();
            this.btnDriveBackRel = new System.Windows.Forms.Button();
            this.numDriveRelWay = new Tirescan.Forms.NumericTextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.btnDriveForRel = new System.Windows.Forms.Button();
            this.lblPosHome = new System.Windows.Forms.Label();
            this.panelServiceMotor = new System.Windows.Forms.Panel();
            this.btnTestIOs = new System.Windows.Forms.Button();
            this.btnTestBeep = new System.Windows.Forms.Button();
            this.lblMeasureSpeedUnit = new System.Windows.Forms.Label();
            this.lblMeasureSpeed = new System.Windows.Forms.Label();
            this.numMeasureSpeed = new Tirescan.Forms.NumericTextBox();
            this.btnMotorTest = new System.Windows.Forms.Button();
            this.checkIgnoreLimits = new System.Windows.Forms.CheckBox();
            this.lblSpeedName = new System.Windows.Forms.Label();
            this.numSpeed = new Tirescan.Forms.NumericTextBox();
            this.lblSpeedUnit = new System.Windows.Forms.Label();
            this.groupService = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.toolStripReplace = new System.Windows.Forms.ToolStrip();
            this.tbtnUpdateFw = new System.Windows.Forms.ToolStripButton();
            this.tbtnReboot = new System.Windows.Forms.ToolStripButton();
            this.timerGetMotorPos = new System.Windows.Forms.Timer(this.components);
            this.btnRestartApp = new System.Windows.Forms.ToolStripButton();
            this.panelConnectedContent.SuspendLayout();
            this.groupPosition.SuspendLayout();
            this.groupMotor.SuspendLayout();
            this.panelDriving.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panelServiceMotor.SuspendLayout();
            this.groupService.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.toolStripReplace.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelConnectedContent
            // 
            this.panelConnectedContent.Controls.Add(this.groupService);
            this.panelConnectedContent.Controls.Add(this.groupMotor);
            this.panelConnectedContent.Controls.Add(this.groupPosition);
            resources.ApplyResources(this.panelConnectedContent, "panelConnectedContent");
            // 
            // groupDeviceInformation
            // 
            resources.ApplyResources(this.groupDeviceInformation, "groupDeviceInformation");
            // 
            // btnStartReference
            // 
            resources.ApplyResources(this.btnStartReference, "btnStartReference");
            this.btnStartReference.Name = "btnStartReference";
            this.btnStartReference.UseVisualStyleBackColor = true;
            this.btnStartReference.Click += new System.EventHandler(this.btnStartReference_Click);
            // 
            // btnGotoHome
            // 
            resources.ApplyResources(this.btnGotoHome, "btnGotoHome");
            this.btnGotoHome.Name = "btnGotoHome";
            this.btnGotoHome.UseVisualStyleBackColor = true;
            this.btnGotoHome.Click += new System.EventHandler(this.btnGotoHome_Click);
            // 
            // btnGotoEnd
            // 
            resources.ApplyResources(this.btnGotoEnd, "btnGotoEnd");
            this.btnGotoEnd.Name = "btnGotoEnd";
            this.btnGotoEnd.UseVisualStyleBackColor = true;
            this.btnGotoEnd.Click += new System.EventHandler(this.btnGotoEnd_Click);
            // 
            // groupPosition
            // 
            resources.ApplyResources(this.groupPosition, "groupPosition");
            this.groupPosition.Controls.Add(this.lblAutoStopGuardUnit);
            this.groupPosition.Controls.Add(this.btnShutdown);
            this.groupPosition.Controls.Add(this.checkLaser);
            this.groupPosition.Controls.Add(this.numAutoStopGuardDistance);
            this.groupPosition.Controls.Add(this.checkAutoStopGuardEnabled);
            this.groupPosition.Name = "groupPosition";
            this.groupPosition.TabStop = false;
            // 
            // lblAutoStopGuardUnit
            // 
            resources.ApplyResources(this.lblAutoStopGuardUnit, "lblAutoStopGuardUnit");
            this.lblAutoStopGuardUnit.Name = "lblAutoStopGuardUnit";
            // 
            // btnShutdown
            // 
            resources.ApplyResources(this.btnShutdown, "btnShutdown");
            this.btnShutdown.Name = "btnShutdown";
            this.toolTip.SetToolTip(this.btnShutdown, resources.GetString("btnShutdown.ToolTip"));
            this.btnShutdown.UseVisualStyleBackColor = true;
            this.btnShutdown.Click += new System.EventHandler(this.btnShutdown_Click);
            // 
            // checkLaser
            // 
            resources.ApplyResources(this.checkLaser, "checkLaser");
            this.checkLaser.Checked = true;
            this.checkLaser.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.checkLaser.Name = "checkLaser";
            this.checkLaser.ThreeState = true;
            this.checkLaser.UseVisualStyleBackColor = true;
            // 
            // numAutoStopGuardDistance
            // 
            this.numAutoStopGuardDistance.EmptyValue = double.NaN;
            resources.ApplyResources(this.numAutoStopGuardDistance, "numAutoStopGuardDistance");
            this.numAutoStopGuardDistance.Maximum = 1000D;
            this.numAutoStopGuardDistance.Minimum = 0D;
            this.numAutoStopGuardDistance.Name = "numAutoStopGuardDistance";
            this.numAutoStopGuardDistance.Value = 0D;
            this.numAutoStopGuardDistance.Validated += new System.EventHandler(this.numAutoStopGuardDistance_Validated);
            // 
            // checkAutoStopGuardEnabled
            // 
            resources.ApplyResources(this.checkAutoStopGuardEnabled, "checkAutoStopGuardEnabled");
            this.checkAutoStopGuardEnabled.Name = "checkAutoStopGuardEnabled";
            this.checkAutoStopGuardEnabled.UseVisualStyleBackColor = true;
            this.checkAutoStopGuardEnabled.CheckedChanged += new System.EventHandler(this.checkAutoStopGuardEnabled_CheckedChanged);
            // 
            // btnResetMeasurementCounter
            // 
            resources.ApplyResources(this.btnResetMeasurementCounter, "btnResetMeasurementCounter");
            this.btnResetMeasurementCounter.Name = "btnResetMeasurementCounter";
            this.btnResetMeasurementCounter.UseVisualStyleBackColor = true;
            this.btnResetMeasurementCounter.Click += new System.EventHandler(this.btnResetMeasurementCounter_Click);
            // 
            // checkIsReferenced
            // 
            resources.ApplyResources(this.checkIsReferenced, "checkIsReferenced");
            this.checkIsReferenced.Name = "checkIsReferenced";
            this.checkIsReferenced.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lblIp
            // 
            resources.ApplyResources(this.lblIp, "lblIp");
            this.lblIp.Name = "lblIp";
            // 
            // txtIp
            // 
            resources.ApplyResources(this.txtIp, "txtIp");
            this.txtIp.Name = "txtIp";
            this.txtIp.ReadOnly = true;
            // 
            // btnDriveBackward
            // 
            resources.ApplyResources(this.btnDriveBackward, "btnDriveBackward");
            this.btnDriveBackward.Name = "btnDriveBackward";
            this.toolTip.SetToolTip(this.btnDriveBackward, resources.GetString("btnDriveBackward.ToolTip"));
            this.btnDriveBackward.UseVisualStyleBackColor = true;
            this.btnDriveBackward.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnDriveBackward_MouseDown);
            this.btnDriveBackward.MouseLeave += new System.EventHandler(this.OnDrive_MouseLeave);
            this.btnDriveBackward.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnDrive_MouseUp);
            // 
            // btnDriveForward
            // 
            resources.ApplyResources(this.btnDriveForward, "btnDriveForward");
            this.btnDriveForward.Name = "btnDriveForward";
            this.toolTip.SetToolTip(this.btnDriveForward, resources.GetString("btnDriveForward.ToolTip"));
            this.btnDriveForward.UseVisualStyleBackColor = true;
            this.btnDriveForward.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnDriveForward_MouseDown);
            this.btnDriveForward.MouseLeave += new System.EventHandler(this.OnDrive_MouseLeave);
            this.btnDriveForward.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnDrive_MouseUp);
            // 
            // btnSetHomepos
            // 
            resources.ApplyResources(this.btnSetHomepos, "btnSetHomepos");
            this.tableLayoutPanel2.SetColumnSpan(this.btnSetHomepos, 2);
            this.btnSetHomepos.Name = "btnSetHomepos";
            this.toolTip.SetToolTip(this.btnSetHomepos, resources.GetString("btnSetHomepos.ToolTip"));
            this.btnSetHomepos.UseVisualStyleBackColor = true;
            this.btnSetHomepos.Click += new System.EventHandler(this.btnSetHomepos_Click);
            // 
            // btnSetEndpos
            // 
            resources.ApplyResources(this.btnSetEndpos, "btnSetEndpos");
            this.tableLayoutPanel2.SetColumnSpan(this.btnSetEndpos, 2);
            this.btnSetEndpos.Name = "btnSetEndpos";
            this.toolTip.SetToolTip(this.btnSetEndpos, resources.GetString("btnSetEndpos.ToolTip"));
            this.btnSetEndpos.UseVisualStyleBackColor = true;
            this.btnSetEndpos.Click += new System.EventHandler(this.btnSetEndpos_Click);
            // 
            // btnResetEndPos
            // 
            resources.ApplyResources(this.btnResetEndPos, "btnResetEndPos");
            this.btnResetEndPos.Name = "btnResetEndPos";
            this.toolTip.SetToolTip(this.btnResetEndPos, resources.GetString("btnResetEndPos.ToolTip"));
            this.btnResetEndPos.UseVisualStyleBackColor = true;
            this.btnResetEndPos.Click += new System.EventHandler(this.btnResetEndPos_Click);
            // 
            // btnResetHomePos
            // 
            resources.ApplyResources(this.btnResetHomePos, "btnResetHomePos");
            this.btnResetHomePos.Name = "btnResetHomePos";
            this.toolTip.SetToolTip(this.btnResetHomePos, resources.GetString("btnResetHomePos.ToolTip"));
            this.btnResetHomePos.UseVisualStyleBackColor = true;
            this.btnResetHomePos.Click += new System.EventHandler(this.btnResetHomePos_Click);
            // 
            // btnSetMaxHomepos
            // 
            resources.ApplyResources(this.btnSetMaxHomepos, "btnSetMaxHomepos");
            this.btnSetMaxHomepos.Name = "btnSetMaxHomepos";
            this.btnSetMaxHomepos.UseVisualStyleBackColor = true;
            this.btnSetMaxHomepos.Click += new System.EventHandler(this.btnSetMaxHomepos_Click);
            // 
            // lblConnectionType
            // 
            resources.ApplyResources(this.lblConnectionType, "lblConnectionType");
            this.lblConnectionType.Name = "lblConnectionType";
            // 
            // numDriveToPos
            // 
            resources.ApplyResources(this.numDriveToPos, "numDriveToPos");
            this.numDriveToPos.DecimalPlaces = 1;
            this.numDriveToPos.Maximum = 0D;
            this.numDriveToPos.Minimum = 0D;
            this.numDriveToPos.Name = "numDriveToPos";
            this.numDriveToPos.Value = 0D;
            this.numDriveToPos.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numDriveToPos_KeyPress);
            // 
            // groupMotor
            // 
            resources.ApplyResources(this.groupMotor, "groupMotor");
            this.groupMotor.Controls.Add(this.btnMotorStop);
            this.groupMotor.Controls.Add(this.panelDriving);
            this.groupMotor.Controls.Add(this.checkIsReferenced);
            this.groupMotor.Controls.Add(this.btnStartReference);
            this.groupMotor.Name = "groupMotor";
            this.groupMotor.TabStop = false;
            // 
            // btnMotorStop
            // 
            resources.ApplyResources(this.btnMotorStop, "btnMotorStop");
            this.btnMotorStop.Name = "btnMotorStop";
            this.btnMotorStop.UseVisualStyleBackColor = true;
            this.btnMotorStop.Click += new System.EventHandler(this.btnMotorStop_Click);
            // 
            // panelDriving
            // 
            resources.ApplyResources(this.panelDriving, "panelDriving");
            this.panelDriving.Controls.Add(this.tableLayoutPanel2);
            this.panelDriving.Controls.Add(this.btnGotoHome);
            this.panelDriving.Controls.Add(this.btnGotoEnd);
            this.panelDriving.Controls.Add(this.btnDriveBackward);
            this.panelDriving.Controls.Add(this.btnDriveForward);
            this.panelDriving.Name = "panelDriving";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.btnResetEndPos, 5, 3);
            this.tableLayoutPanel2.Controls.Add(this.btnResetHomePos, 5, 1);
            this.tableLayoutPanel2.Controls.Add(this.label13, 2, 3);
            this.tableLayoutPanel2.Controls.Add(this.label11, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.btnSetEndpos, 3, 3);
            this.tableLayoutPanel2.Controls.Add(this.label8, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label10, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.label5, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.label7, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.numDriveToPos, 3, 2);
            this.tableLayoutPanel2.Controls.Add(this.lblPosEnd, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.btnDriveAbs, 4, 2);
            this.tableLayoutPanel2.Controls.Add(this.lblPosCurrent, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.btnDriveBackRel, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.numDriveRelWay, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.label15, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.btnDriveForRel, 4, 0);
            this.tableLayoutPanel2.Controls.Add(this.lblPosHome, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.btnSetHomepos, 3, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // lblPosEnd
            // 
            resources.ApplyResources(this.lblPosEnd, "lblPosEnd");
            this.lblPosEnd.Name = "lblPosEnd";
            // 
            // btnDriveAbs
            // 
            resources.ApplyResources(this.btnDriveAbs, "btnDriveAbs");
            this.tableLayoutPanel2.SetColumnSpan(this.btnDriveAbs, 2);
            this.btnDriveAbs.Name = "btnDriveAbs";
            this.btnDriveAbs.UseVisualStyleBackColor = true;
            this.btnDriveAbs.Click += new System.EventHandler(this.btnDriveAbs_Click);
            // 
            // lblPosCurrent
            // 
            resources.ApplyResources(this.lblPosCurrent, "lblPosCurrent");
            this.lblPosCurrent.Name = "lblPosCurrent";
            // 
            // btnDriveBackRel
            // 
            resources.ApplyResources(this.btnDriveBackRel, "btnDriveBackRel");
            this.btnDriveBackRel.Name = "btnDriveBackRel";
            this.btnDriveBackRel.UseVisualStyleBackColor = true;
            this.btnDriveBackRel.Click += new System.EventHandler(this.btnDriveBackRel_Click);
            // 
            // numDriveRelWay
            // 
            this.numDriveRelWay.DecimalPlaces = 1;
            this.numDriveRelWay.EmptyValue = 0D;
            resources.ApplyResources(this.numDriveRelWay, "numDriveRelWay");
            this.numDriveRelWay.Maximum = 9999999D;
            this.numDriveRelWay.Minimum = 0D;
            this.numDriveRelWay.Name = "numDriveRelWay";
            this.numDriveRelWay.Value = 0D;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // btnDriveForRel
            // 
            resources.ApplyResources(this.btnDriveForRel, "btnDriveForRel");
            this.btnDriveForRel.Name = "btnDriveForRel";
            this.btnDriveForRel.UseVisualStyleBackColor = true;
            this.btnDriveForRel.Click += new System.EventHandler(this.btnDriveForRel_Click);
            // 
            // lblPosHome
            // 
            resources.ApplyResources(this.lblPosHome, "lblPosHome");
            this.lblPosHome.Name = "lblPosHome";
            // 
            // panelServiceMotor
            // 
            resources.ApplyResources(this.panelServiceMotor, "panelServiceMotor");
            this.panelServiceMotor.Controls.Add(this.btnTestIOs);
            this.panelServiceMotor.Controls.Add(this.btnTestBeep);
            this.panelServiceMotor.Controls.Add(this.btnSetMaxHomepos);
            this.panelServiceMotor.Controls.Add(this.lblMeasureSpeedUnit);
            this.panelServiceMotor.Controls.Add(this.lblMeasureSpeed);
            this.panelServiceMotor.Controls.Add(this.numMeasureSpeed);
            this.panelServiceMotor.Controls.Add(this.btnMotorTest);
            this.panelServiceMotor.Controls.Add(this.checkIgnoreLimits);
            this.panelServiceMotor.Controls.Add(this.lblSpeedName);
            this.panelServiceMotor.Controls.Add(this.numSpeed);
            this.panelServiceMotor.Controls.Add(this.lblSpeedUnit);
            this.panelServiceMotor.Name = "panelServiceMotor";
            // 
            // btnTestIOs
            // 
            resources.ApplyResources(this.btnTestIOs, "btnTestIOs");
            this.btnTestIOs.Name = "btnTestIOs";
            this.btnTestIOs.UseVisualStyleBackColor = true;
            this.btnTestIOs.Click += new System.EventHandler(this.btnTestIOs_Click);
            // 
            // btnTestBeep
            // 
            resources.ApplyResources(this.btnTestBeep, "btnTestBeep");
            this.btnTestBeep.Name = "btnTestBeep";
            this.btnTestBeep.UseVisualStyleBackColor = true;
            this.btnTestBeep.Click += new System.EventHandler(this.btnTestLights_Click);
            // 
            // lblMeasureSpeedUnit
            // 
            resources.ApplyResources(this.lblMeasureSpeedUnit, "lblMeasureSpeedUnit");
            this.lblMeasureSpeedUnit.Name = "lblMeasureSpeedUnit";
            // 
            // lblMeasureSpeed
            // 
            resources.ApplyResources(this.lblMeasureSpeed, "lblMeasureSpeed");
            this.lblMeasureSpeed.Name = "lblMeasureSpeed";
            // 
            // numMeasureSpeed
            // 
            this.numMeasureSpeed.DecimalPlaces = 0;
            resources.ApplyResources(this.numMeasureSpeed, "numMeasureSpeed");
            this.numMeasureSpeed.Maximum = 0D;
            this.numMeasureSpeed.Minimum = 0D;
            this.numMeasureSpeed.Name = "numMeasureSpeed";
            this.numMeasureSpeed.Value = 0D;
            // 
            // btnMotorTest
            // 
            resources.ApplyResources(this.btnMotorTest, "btnMotorTest");
            this.btnMotorTest.Name = "btnMotorTest";
            this.btnMotorTest.UseVisualStyleBackColor = true;
            this.btnMotorTest.Click += new System.EventHandler(this.btnMotorTest_Click);
            // 
            // checkIgnoreLimits
            // 
            resources.ApplyResources(this.checkIgnoreLimits, "checkIgnoreLimits");
            this.checkIgnoreLimits.Name = "checkIgnoreLimits";
            this.checkIgnoreLimits.UseVisualStyleBackColor = true;
            this.checkIgnoreLimits.CheckedChanged += new System.EventHandler(this.checkIgnoreLimits_CheckedChanged);
            // 
            // lblSpeedName
            // 
            resources.ApplyResources(this.lblSpeedName, "lblSpeedName");
            this.lblSpeedName.Name = "lblSpeedName";
            // 
            // numSpeed
            // 
            this.numSpeed.DecimalPlaces = 0;
            resources.ApplyResources(this.numSpeed, "numSpeed");
            this.numSpeed.Maximum = 0D;
            this.numSpeed.Minimum = 0D;
            this.numSpeed.Name = "numSpeed";
            this.numSpeed.Value = 0D;
            this.numSpeed.Validated += new System.EventHandler(this.numSpeed_Validated);
            // 
            // lblSpeedUnit
            // 
            resources.ApplyResources(this.lblSpeedUnit, "lblSpeedUnit");
            this.lblSpeedUnit.Name = "lblSpeedUnit";
            // 
            // groupService
            // 
            resources.ApplyResources(this.groupService, "groupService");
            this.groupService.Controls.Add(this.tableLayoutPanel1);
            this.groupService.Name = "groupService";
            this.groupService.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btnResetMeasurementCounter, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelServiceMotor, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // toolStripReplace
            // 
            this.toolStripReplace.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtnUpdateFw,
            this.tbtnReboot,
            this.btnRestartApp});
            resources.ApplyResources(this.toolStripReplace, "toolStripReplace");
            this.toolStripReplace.Name = "toolStripReplace";
            // 
            // tbtnUpdateFw
            // 
            this.tbtnUpdateFw.Image = global::Tirescan.Gui.Properties.Resources.ArrowTop_16x16;
            resources.ApplyResources(this.tbtnUpdateFw, "tbtnUpdateFw");
            this.tbtnUpdateFw.Name = "tbtnUpdateFw";
            this.tbtnUpdateFw.Padding = new System.Windows.Forms.Padding(5);
            this.tbtnUpdateFw.Click += new System.EventHandler(this.btnUpdateFw_Click);
            // 
            // tbtnReboot
            // 
            this.tbtnReboot.Image = global::Tirescan.Gui.Properties.Resources.Reload_16x16;
            resources.ApplyResources(this.tbtnReboot, "tbtnReboot");
            this.tbtnReboot.Name = "tbtnReboot";
            this.tbtnReboot.Padding = new System.Windows.Forms.Padding(5);
            this.tbtnReboot.Click += new System.EventHandler(this.btnReboot_Click);
            // 
            // timerGetMotorPos
            // 
            this.timerGetMotorPos.Interval = 1000;
            this.timerGetMotorPos.Tick += new System.EventHandler(this.timerGetMotorPos_Tick);
            // 
            // btnRestartApp
            // 
            this.btnRestartApp.Image = global::Tirescan.Forms.Properties.Resources.Reload_16x16;
            resources.ApplyResources(this.btnRestartApp, "btnRestartApp");
            this.btnRestartApp.Name = "btnRestartApp";
            this.btnRestartApp.Click += new System.EventHandler(this.btnRestartApp_Click);
            // 
            // DevicePageBsm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.toolStripReplace);
            this.Name = "DevicePageBsm";
            this.Load += new System.EventHandler(this.OnLoad);
            this.Controls.SetChildIndex(this.toolStripReplace, 0);
            this.Controls.SetChildIndex(this.groupDeviceInformation, 0);
            this.Controls.SetChildIndex(this.panelConnectedContent, 0);
            this.panelConnectedContent.ResumeLayout(false);
            this.panelConnectedContent.PerformLayout();
            this.groupPosition.ResumeLayout(false);
            this.groupPosition.PerformLayout();
            this.groupMotor.ResumeLayout(false);
            this.groupMotor.PerformLayout();
            this.panelDriving.ResumeLayout(false);
            this.panelDriving.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panelServiceMotor.ResumeLayout(false);
            this.panelServiceMotor.PerformLayout();
            this.groupService.ResumeLayout(false);
            this.groupService.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.toolStripReplace.ResumeLayout(false);
            this.toolStripReplace.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
