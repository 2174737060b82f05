namespace Tirescan.Gui {
	partial class VehicleLayoutStatusCtl {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VehicleLayoutStatusCtl));
			this.radioOrderStartRearRight = new System.Windows.Forms.RadioButton();
			this.radioOrderStartRearLeft = new System.Windows.Forms.RadioButton();
			this.radioOrderStartFrontRight = new System.Windows.Forms.RadioButton();
			this.radioOrderStartFrontLeft = new System.Windows.Forms.RadioButton();
			this.radioOrderLeftRight = new System.Windows.Forms.RadioButton();
			this.radioOrderCounterclockwise = new System.Windows.Forms.RadioButton();
			this.radioOrderClockwise = new System.Windows.Forms.RadioButton();
			this.radioOrderAxleWise = new System.Windows.Forms.RadioButton();
			this.radioInnerFirst = new System.Windows.Forms.RadioButton();
			this.radioOuterFirst = new System.Windows.Forms.RadioButton();
			this.groupTwinTires = new System.Windows.Forms.GroupBox();
			this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
			this.groupStartPosition = new System.Windows.Forms.GroupBox();
			this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
			this.groupDirection = new System.Windows.Forms.GroupBox();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.vehicleLayoutCtl = new global::Tirescan.Gui.VehicleLayoutCtl();
			this.label1 = new System.Windows.Forms.Label();
			this.panelCustomSeqInfo = new System.Windows.Forms.FlowLayoutPanel();
			this.lblDotCustomSeq = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnResetCustomSequence = new System.Windows.Forms.Button();
			this.groupTwinTires.SuspendLayout();
			this.flowLayoutPanel3.SuspendLayout();
			this.groupStartPosition.SuspendLayout();
			this.flowLayoutPanel4.SuspendLayout();
			this.groupDirection.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.panelCustomSeqInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// radioOrderStartRearRight
			// 
			resources.ApplyResources(this.radioOrderStartRearRight, "radioOrderStartRearRight");
			this.radioOrderStartRearRight.Name = "radioOrderStartRearRight";
			this.radioOrderStartRearRight.UseVisualStyleBackColor = true;
			// 
			// radioOrderStartRearLeft
			// 
			resources.ApplyResources(this.radioOrderStartRearLeft, "radioOrderStartRearLeft");
			this.radioOrderStartRearLeft.Name = "radioOrderStartRearLeft";
			this.radioOrderStartRearLeft.UseVisualStyleBackColor = true;
			// 
			// radioOrderStartFrontRight
			// 
			resources.ApplyResources(this.radioOrderStartFrontRight, "radioOrderStartFrontRight");
			this.radioOrderStartFrontRight.Name = "radioOrderStartFrontRight";
			this.radioOrderStartFrontRight.UseVisualStyleBackColor = true;
			// 
			// radioOrderStartFrontLeft
			// 
			resources.ApplyResources(this.radioOrderStartFrontLeft, "radioOrderStartFrontLeft");
			this.radioOrderStartFrontLeft.Name = "radioOrderStartFrontLeft";
			this.radioOrderStartFrontLeft.UseVisualStyleBackColor = true;
			// 
			// radioOrderLeftRight
			// 
			resources.ApplyResources(this.radioOrderLeftRight, "radioOrderLeftRight");
			this.radioOrderLeftRight.Name = "radioOrderLeftRight";
			this.radioOrderLeftRight.UseVisualStyleBackColor = true;
			// 
			// radioOrderCounterclockwise
			// 
			resources.ApplyResources(this.radioOrderCounterclockwise, "radioOrderCounterclockwise");
			this.radioOrderCounterclockwise.Name = "radioOrderCounterclockwise";
			this.radioOrderCounterclockwise.UseVisualStyleBackColor = true;
			// 
			// radioOrderClockwise
			// 
			resources.ApplyResources(this.radioOrderClockwise, "radioOrderClockwise");
			this.radioOrderClockwise.Name = "radioOrderClockwise";
			this.radioOrderClockwise.UseVisualStyleBackColor = true;
			// 
			// radioOrderAxleWise
			// 
			resources.ApplyResources(this.radioOrderAxleWise, "radioOrderAxleWise");
			this.radioOrderAxleWise.Name = "radioOrderAxleWise";
			this.radioOrderAxleWise.UseVisualStyleBackColor = true;
			// 
			// radioInnerFirst
			// 
			resources.ApplyResources(this.radioInnerFirst, "radioInnerFirst");
			this.radioInnerFirst.Name = "radioInnerFirst";
			this.radioInnerFirst.TabStop = true;
			this.radioInnerFirst.UseVisualStyleBackColor = true;
			// 
			// radioOuterFirst
			// 
			resources.ApplyResources(this.radioOuterFirst, "radioOuterFirst");
			this.radioOuterFirst.Name = "radioOuterFirst";
			this.radioOuterFirst.TabStop = true;
			this.radioOuterFirst.UseVisualStyleBackColor = true;
			// 
			// groupTwinTires
			// 
			resources.ApplyResources(this.groupTwinTires, "groupTwinTires");
			this.groupTwinTires.Controls.Add(this.flowLayoutPanel3);
			this.groupTwinTires.Name = "groupTwinTires";
			this.groupTwinTires.TabStop = false;
			// 
			// flowLayoutPanel3
			// 
			resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
			this.flowLayoutPanel3.Controls.Add(this.radioInnerFirst);
			this.flowLayoutPanel3.Controls.Add(this.radioOuterFirst);
			this.flowLayoutPanel3.Name = "flowLayoutPanel3";
			// 
			// groupStartPosition
			// 
			resources.ApplyResources(this.groupStartPosition, "groupStartPosition");
			this.groupStartPosition.Controls.Add(this.flowLayoutPanel4);
			this.groupStartPosition.Name = "groupStartPosition";
			this.groupStartPosition.TabStop = false;
			// 
			// flowLayoutPanel4
			// 
			resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
			this.flowLayoutPanel4.Controls.Add(this.radioOrderStartFrontLeft);
			this.flowLayoutPanel4.Controls.Add(this.radioOrderStartFrontRight);
			this.flowLayoutPanel4.Controls.Add(this.radioOrderStartRearLeft);
			this.flowLayoutPanel4.Controls.Add(this.radioOrderStartRearRight);
			this.flowLayoutPanel4.Name = "flowLayoutPanel4";
			// 
			// groupDirection
			// 
			resources.ApplyResources(this.groupDirection, "groupDirection");
			this.groupDirection.Controls.Add(this.flowLayoutPanel2);
			this.groupDirection.Name = "groupDirection";
			this.groupDirection.TabStop = false;
			// 
			// flowLayoutPanel2
			// 
			resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
			this.flowLayoutPanel2.Controls.Add(this.radioOrderClockwise);
			this.flowLayoutPanel2.Controls.Add(this.radioOrderCounterclockwise);
			this.flowLayoutPanel2.Controls.Add(this.radioOrderLeftRight);
			this.flowLayoutPanel2.Controls.Add(this.radioOrderAxleWise);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.groupTwinTires, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.groupStartPosition, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.groupDirection, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.vehicleLayoutCtl, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.panelCustomSeqInfo, 0, 2);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel1.SetRowSpan(this.tableLayoutPanel2, 3);
			// 
			// vehicleLayoutCtl
			// 
			resources.ApplyResources(this.vehicleLayoutCtl, "vehicleLayoutCtl");
			this.vehicleLayoutCtl.CustomSequenceSignColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
			this.vehicleLayoutCtl.HighlightNextOrder = false;
			this.vehicleLayoutCtl.IgnoreMeasurementStatus = false;
			this.vehicleLayoutCtl.Name = "vehicleLayoutCtl";
			this.vehicleLayoutCtl.TireClicked += new Tirescan.Gui.TireClickedEventHandler(this.vehicleLayoutCtl_TireClicked);
			this.vehicleLayoutCtl.OrderSignClicked += new Tirescan.Gui.TireClickedEventHandler(this.vehicleLayoutCtl_OrderSignClicked);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.ForeColor = System.Drawing.Color.Gray;
			this.label1.Name = "label1";
			// 
			// panelCustomSeqInfo
			// 
			resources.ApplyResources(this.panelCustomSeqInfo, "panelCustomSeqInfo");
			this.panelCustomSeqInfo.Controls.Add(this.lblDotCustomSeq);
			this.panelCustomSeqInfo.Controls.Add(this.label2);
			this.panelCustomSeqInfo.Controls.Add(this.btnResetCustomSequence);
			this.panelCustomSeqInfo.Name = "panelCustomSeqInfo";
			// 
			// lblDotCustomSeq
			// 
			resources.ApplyResources(this.lblDotCustomSeq, "lblDotCustomSeq");
			this.lblDotCustomSeq.ForeColor = System.Drawing.Color.CornflowerBlue;
			this.lblDotCustomSeq.Name = "lblDotCustomSeq";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// btnResetCustomSequence
			// 
			resources.ApplyResources(this.btnResetCustomSequence, "btnResetCustomSequence");
			this.btnResetCustomSequence.Name = "btnResetCustomSequence";
			this.btnResetCustomSequence.UseVisualStyleBackColor = true;
			this.btnResetCustomSequence.Click += new System.EventHandler(this.btnResetCustomSequence_Click);
			// 
			// VehicleLayoutStatusCtl
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "VehicleLayoutStatusCtl";
			this.groupTwinTires.ResumeLayout(false);
			this.groupTwinTires.PerformLayout();
			this.flowLayoutPanel3.ResumeLayout(false);
			this.flowLayoutPanel3.PerformLayout();
			this.groupStartPosition.ResumeLayout(false);
			this.groupStartPosition.PerformLayout();
			this.flowLayoutPanel4.ResumeLayout(false);
			this.flowLayoutPanel4.PerformLayout();
			this.groupDirection.ResumeLayout(false);
			this.groupDirection.PerformLayout();
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel2.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.panelCustomSeqInfo.ResumeLayout(false);
			this.panelCustomSeqInfo.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.RadioButton radioOrderStartRearRight;
		private System.Windows.Forms.RadioButton radioOrderStartRearLeft;
		private System.Windows.Forms.RadioButton radioOrderStartFrontRight;
		private System.Windows.Forms.RadioButton radioOrderStartFrontLeft;
		private System.Windows.Forms.RadioButton radioOrderLeftRight;
		private System.Windows.Forms.RadioButton radioOrderCounterclockwise;
		private System.Windows.Forms.RadioButton radioOrderClockwise;
		private System.Windows.Forms.RadioButton radioOrderAxleWise;
		private System.Windows.Forms.RadioButton radioInnerFirst;
		private System.Windows.Forms.RadioButton radioOuterFirst;
		private System.Windows.Forms.GroupBox groupTwinTires;
		private System.Windows.Forms.GroupBox groupStartPosition;
		private System.Windows.Forms.GroupBox groupDirection;
		private VehicleLayoutCtl vehicleLayoutCtl;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.Button btnResetCustomSequence;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblDotCustomSeq;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.FlowLayoutPanel panelCustomSeqInfo;
    }
}
