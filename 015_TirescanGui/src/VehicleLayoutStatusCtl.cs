/*
 * Hosts the vehicle layout view beside radio-button groups for the scan order's start corner,
 * direction and twin-tire priority, and keeps the two in step. The layout control's ScanSequence
 * holds the state: the ScanSequenceWay property reads and writes through it, and UpdateControls
 * mirrors its way back into the radios and enables or hides groups by custom-sequence state. Radio
 * changes flow through UpdateOrderWay into that property. Tire and order-sign clicks add to or
 * remove from the custom sequence via the controllers. Assigning VehicleProject builds a new
 * sequence for that project.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LANNELIO;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;

namespace Tirescan.Gui
{
	/// <summary>
	///   VehicleLayoutControl with groupbox for tire ordering (start position, direction).
	/// </summary>
	public partial class VehicleLayoutStatusCtl : UserControl
	{
		private TireMapProject _vehicleProject;

		/// <summary>
		/// DefaultValue only tells the designer which value to leave out of serialization; it does
		/// not set AutoSize.
		/// </summary>
		[DefaultValue(true)]
		public override bool AutoSize
		{
			get => base.AutoSize;
			set => base.AutoSize = value;
		}

		/// <summary>
		/// The getter yields Empty while no sequence exists. In that case the setter changes
		/// nothing but still refreshes the controls.
		/// </summary>
		public ScanSequenceWay ScanSequenceWay
		{
			get => GetScanSequenceWay();

			set
			{
				SetOrderWay(value);
				UpdateControls();
			}
		}

		public TireMapProject VehicleProject
		{
			get => _vehicleProject;

			set
			{
				_vehicleProject = value;

				// The way is read before the sequence is replaced, so the current ordering choice
				// carries over to the new project.
				var sequenceWay = GetScanSequenceWay();

				vehicleLayoutCtl.ScanSequence = new VehicleScanSequence(sequenceWay, value);

				// The twin-tire group is shown only for LkwProject instances.
				groupTwinTires.Visible = value is LkwProject;

				UpdateControls();
			}
		}

        public VehicleLayoutCtl VehicleLayoutControl => vehicleLayoutCtl;
        
        public bool IgnoreMeasurementStatus
        {
            get => VehicleLayoutControl.IgnoreMeasurementStatus;
            set => VehicleLayoutControl.IgnoreMeasurementStatus = value;
        }

		public bool ShowSelected {
			get => vehicleLayoutCtl.HighlightNextOrder;
            set => VehicleLayoutControl.HighlightNextOrder = value;
        }

		public Color CustomSequenceSignColor
        {
			get => vehicleLayoutCtl.CustomSequenceSignColor;
			set
            {
				vehicleLayoutCtl.CustomSequenceSignColor = value;
				lblDotCustomSeq.ForeColor = value;
            }
        }
	    
		public VehicleLayoutStatusCtl()
		{
			InitializeComponent();

			// event handler for order group-box controls
			radioOrderClockwise.CheckedChanged += OrderRadioButton_CheckedChanged;
			radioOrderCounterclockwise.CheckedChanged += OrderRadioButton_CheckedChanged;
			radioOrderLeftRight.CheckedChanged += OrderRadioButton_CheckedChanged;
			radioOrderStartFrontLeft.CheckedChanged += OrderRadioButton_CheckedChanged;
			radioOrderStartFrontRight.CheckedChanged += OrderRadioButton_CheckedChanged;
			radioOrderStartRearLeft.CheckedChanged += OrderRadioButton_CheckedChanged;
			radioOrderStartRearRight.CheckedChanged += OrderRadioButton_CheckedChanged;
			radioInnerFirst.CheckedChanged += OrderRadioButton_CheckedChanged;
			radioOuterFirst.CheckedChanged += OrderRadioButton_CheckedChanged;

			// At runtime the layout starts with an empty way and no project, so ScanSequence is
			// non-null from construction on.
			if (!this.IsDesignMode(true))
			{
				vehicleLayoutCtl.ScanSequence = new VehicleScanSequence(ScanSequenceWay.Empty, null);
			}
			else
			{
				// In design mode the layout control is removed
				vehicleLayoutCtl.Parent.Controls.Remove(vehicleLayoutCtl);
			}

			// This starts the legend dot in the sign color set by the designer; afterwards the
			// CustomSequenceSignColor setter keeps the two in step.
			lblDotCustomSeq.ForeColor = CustomSequenceSignColor;
		}

		private void SetOrderWay(ScanSequenceWay orderWay)
		{
			var sequence = vehicleLayoutCtl.ScanSequence;
			if (sequence != null)
			{
				sequence.SequenceWay = orderWay;
			}
		}

		private ScanSequenceWay GetScanSequenceWay()
		{
			var sequence = GetScanSequence();
			if (sequence == null)
            {
				return ScanSequenceWay.Empty;
            }
			return sequence.SequenceWay;
		}

		private VehicleScanSequence GetScanSequence()
		{
			return vehicleLayoutCtl.ScanSequence;
		}

		private void UpdateControls()
		{
			var sequenceWay = ScanSequenceWay;
			var sequence = GetScanSequence();
			var hasCustomSequence = sequenceWay.HasCustomSequence;
			var customSequenceComplete = sequence?.IsCustomSequenceComplete == true;

			// Setting Checked on a wired radio raises CheckedChanged when the value actually
			// changes. That calls UpdateOrderWay, which re-enters this method through the
			// ScanSequenceWay setter. A value that matches no case leaves the radios untouched.
			switch (sequenceWay.DefaultStartLocation)
			{
				case ESequenceStartLocation.FrontLeft:
					radioOrderStartFrontLeft.Checked = true;
					break;
				case ESequenceStartLocation.FrontRight:
					radioOrderStartFrontRight.Checked = true;
					break;
				case ESequenceStartLocation.RearLeft:
					radioOrderStartRearLeft.Checked = true;
					break;
				case ESequenceStartLocation.RearRight:
					radioOrderStartRearRight.Checked = true;
					break;
			}

			switch (sequenceWay.Direction)
			{
				case ESequenceDirection.AxleWise:
					radioOrderAxleWise.Checked = true;
					break;
				case ESequenceDirection.Clockwise:
					radioOrderClockwise.Checked = true;
					break;
				case ESequenceDirection.Counterclockwise:
					radioOrderCounterclockwise.Checked = true;
					break;
				case ESequenceDirection.Left_Right:
					radioOrderLeftRight.Checked = true;
					break;
			}

			switch (sequenceWay.TwinPriority)
			{
				case ETwinPriority.InnerFirst:
					radioInnerFirst.Checked = true;
					break;
				case ETwinPriority.OuterFirst:
					radioOuterFirst.Checked = true;
					break;
			}

			// While a custom sequence exists, start position and twin priority are locked.
			// Direction stays editable until the custom sequence is complete.
			panelCustomSeqInfo.Visible = hasCustomSequence;
			groupStartPosition.Enabled = !hasCustomSequence;
			groupTwinTires.Enabled = !hasCustomSequence;
			groupDirection.Enabled = !customSequenceComplete;
			vehicleLayoutCtl.UpdateControlLayout();

		}

        public void UpdateOrderWay()
		{
			// Beginnposition des Cursors
			var newSequenceWay = ScanSequenceWay;

			if (radioOrderStartFrontLeft.Checked)
				newSequenceWay.DefaultStartLocation = ESequenceStartLocation.FrontLeft;

			else if (radioOrderStartFrontRight.Checked)
				newSequenceWay.DefaultStartLocation = ESequenceStartLocation.FrontRight;

			else if (radioOrderStartRearLeft.Checked)
				newSequenceWay.DefaultStartLocation = ESequenceStartLocation.RearLeft;

			else if (radioOrderStartRearRight.Checked)
				newSequenceWay.DefaultStartLocation = ESequenceStartLocation.RearRight;

			// Richtung des Cursors
			if (radioOrderClockwise.Checked)
				newSequenceWay.Direction = ESequenceDirection.Clockwise;

			else if (radioOrderCounterclockwise.Checked)
				newSequenceWay.Direction = ESequenceDirection.Counterclockwise;

			else if (radioOrderLeftRight.Checked)
				newSequenceWay.Direction = ESequenceDirection.Left_Right;

			else if (radioOrderAxleWise.Checked)
				newSequenceWay.Direction = ESequenceDirection.AxleWise;

			// Twin Reifen
			if (radioInnerFirst.Checked)
				newSequenceWay.TwinPriority = ETwinPriority.InnerFirst;

			else if (radioOuterFirst.Checked)
				newSequenceWay.TwinPriority = ETwinPriority.OuterFirst;

			ScanSequenceWay = newSequenceWay;
		}

		private void OrderRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			UpdateOrderWay();
		}
		
		/// <summary>
		/// A left click adds the position to the custom sequence and a right click removes it.
		/// Returns false only when that add or remove reports failure. Other buttons or a missing
		/// sequence count as success, and the controls refresh only after a successful change.
		/// </summary>
		private bool HandleLayoutTireClicked(TireClickedEventArgs eventArgs)
        {
			if (eventArgs.Button == MouseButtons.Left || eventArgs.Button == MouseButtons.Right)
            {
				var sequence = GetScanSequence();
				if (sequence != null)
                {
					if (eventArgs.Button == MouseButtons.Left)
					{
						if (!GuiController.Instance.AddToCustomSequence(eventArgs.TirePosition, sequence))
							return false;
					}
					else if (eventArgs.Button == MouseButtons.Right)
					{
						if (!Controller.Instance.RemoveFromCustomScanSequence(eventArgs.TirePosition, sequence))
							return false;
					}
					UpdateControls();
				}
            }
			return true;
        }

		private void vehicleLayoutCtl_TireClicked(object sender, TireClickedEventArgs e)
		{
			try
			{
				// The result is not needed here; any exception goes to the shared error handler.
				HandleLayoutTireClicked(e);
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

		private void vehicleLayoutCtl_OrderSignClicked(object sender, TireClickedEventArgs e)
        {
			var tirePosition = e.TirePosition;
			if (tirePosition.TwinTirePos == ETwinType.NoTwin)
            {
				HandleLayoutTireClicked(e);
				return;
            }

			// A twin sign stands for both tires. The click is applied to the inner and outer
			// positions in the order of the current twin priority, and to the second only if the
			// first succeeded. If neither priority is set, nothing happens.
			var tirePositionInner = e.TirePosition;
			tirePositionInner.TwinTirePos = ETwinType.InnerTwin;
			var tirePositionOuter = e.TirePosition;
			tirePositionOuter.TwinTirePos = ETwinType.OuterTwin;
			if (ScanSequenceWay.TwinPriority == ETwinPriority.InnerFirst)
            {
				if (HandleLayoutTireClicked(new TireClickedEventArgs(tirePositionInner, e.Button, e.Clicks, e.X, e.Y, e.Delta)))
					HandleLayoutTireClicked(new TireClickedEventArgs(tirePositionOuter, e.Button, e.Clicks, e.X, e.Y, e.Delta));
			} else if (ScanSequenceWay.TwinPriority == ETwinPriority.OuterFirst)
			{
				if (HandleLayoutTireClicked(new TireClickedEventArgs(tirePositionOuter, e.Button, e.Clicks, e.X, e.Y, e.Delta)))
					HandleLayoutTireClicked(new TireClickedEventArgs(tirePositionInner, e.Button, e.Clicks, e.X, e.Y, e.Delta));
			}

		}

        private void btnResetCustomSequence_Click(object sender, EventArgs e)
        {
            try
            {
				var sequence = GetScanSequence();
				if (sequence != null)
                {
					// Clears the custom sequence, then refreshes the radios and group states from
					// the cleared sequence.
					Controller.Instance.ClearCurrentCustomScanSequence(sequence);
					UpdateControls();
                }
            }
            catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}
    }
}
