/*
 * Hosts two tire boxes in panels that both fill the same area, and two radio buttons choose which
 * panel is in front. The selection is kept in step three ways: by a radio click, by a tire box
 * gaining focus, or by assigning SelectedTireBox. Each way updates the others through the
 * selection setter. RightToLeft is passed on to both boxes, and the outer-side setting swaps the
 * two radio images.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tirescan.Gui
{
	public partial class TwinTireContainer : UserControl
	{
		private TireBox _outerTireBox;
		private TireBox _innerTireBox;
		private TireBox _selectedTireBox;
		private LANNELIO.ESide _outerTireSide = LANNELIO.ESide.Right;

		public TireBox OuterTireBox
		{
			get => _outerTireBox;
			set
			{
				// The handler is removed from the box being replaced, so that box can no longer
				// change the selection.
				if (OuterTireBox != null)
					OuterTireBox.GotFocus -= TireBox_GotFocus;
				_outerTireBox = value;
				panelTireBoxOuter.Controls.Clear();
				if (value != null)
				{
					value.RightToLeft = RightToLeft;
					value.GotFocus += TireBox_GotFocus;
					panelTireBoxOuter.Controls.Add(value);
				}
				// The outer radio is checked by default, so a newly assigned outer box becomes the
				// selection without needing focus. The inner setter has no such step.
				if (radioOuterTire.Checked)
					SelectedTireBox = value;
			}
		}
		public TireBox InnerTireBox
		{
			get => _innerTireBox;
			set
			{
				if (InnerTireBox != null)
					InnerTireBox.GotFocus -= TireBox_GotFocus;
				_innerTireBox = value;
				panelTireBoxInner.Controls.Clear();
				if (value != null)
				{
					value.RightToLeft = RightToLeft;
					value.GotFocus += TireBox_GotFocus;
					panelTireBoxInner.Controls.Add(value);
				}
			}
		}
		public TireBox SelectedTireBox
		{
			get => _selectedTireBox;
			set
			{
				// This guard ends the loop in which setting Checked raises CheckedChanged, which
				// assigns the same value here again. SetChildIndex 0 brings the chosen panel to
				// the front. A value that matches neither box is stored, but the radios and panel
				// order stay unchanged.
				if (value != SelectedTireBox)
				{
					_selectedTireBox = value;
					if (value == OuterTireBox)
					{
						radioOuterTire.Checked = true;
						panelTireBox.Controls.SetChildIndex(panelTireBoxOuter, 0);
					}
					else if (value == InnerTireBox)
					{
						radioInnerTire.Checked = true;
						panelTireBox.Controls.SetChildIndex(panelTireBoxInner, 0);
					}
				}
			}
		}
		private void TireBox_GotFocus(object sender, EventArgs e)
		{
			SelectedTireBox = sender as TireBox;
		}

		public LANNELIO.ESide OuterTireSide
		{
			get => _outerTireSide;
			set
			{
				_outerTireSide = value;
				// A value other than Right or Left is stored but leaves the images as they were.
				if (value == LANNELIO.ESide.Right)
				{
					radioInnerTire.Image = Properties.Resources.Tire_Twin_Right_27x36;
					radioOuterTire.Image = Properties.Resources.Tire_Twin_Left_27x36;
				}
				else if (value == LANNELIO.ESide.Left)
				{
					radioInnerTire.Image = Properties.Resources.Tire_Twin_Left_27x36;
					radioOuterTire.Image = Properties.Resources.Tire_Twin_Right_27x36;
				}
			}
		}

		public override RightToLeft RightToLeft
		{
			get => base.RightToLeft;
			set
			{
				base.RightToLeft = value;
				if (InnerTireBox != null)
					InnerTireBox.RightToLeft = value;
				if (OuterTireBox != null)
					OuterTireBox.RightToLeft = value;
			}
		}

		public TwinTireContainer()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Both buttons share this handler, and it runs on uncheck as well as check, so it reads
		/// the current states rather than the sender.
		/// </summary>
		private void radioTire_CheckedChanged(object sender, EventArgs e)
		{
			if (radioOuterTire.Checked)
				SelectedTireBox = OuterTireBox;
			else if (radioInnerTire.Checked)
				SelectedTireBox = InnerTireBox;
		}
	}
}
