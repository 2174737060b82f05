/*
 * Modal prompt for a single number. It passes description, unit, value, bounds and decimal places
 * straight through to its labels and its NumericTextBox, and puts the caret in the box when shown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace Tirescan.Forms
{
	public partial class NumericDlg : DefaultButtonDialog
	{
		public string Description
		{
			get { return lblDescription.Text; }
			set { lblDescription.Text = value; }
		}

		public string Unit
		{
			get { return lblUnit.Text; }
			set { lblUnit.Text = value; }
		}

		public double Value
		{
			get { return numValue.Value; }
			set { numValue.Value = value; }
		}
		public double Minimum
		{
			get { return numValue.Minimum; }
			set { numValue.Minimum = value; }
		}
		public double Maximum
		{
			get { return numValue.Maximum; }
			set { numValue.Maximum = value; }
		}

		public int DecimalPlaces
		{
			get { return numValue.DecimalPlaces; }
			set { numValue.DecimalPlaces = value; }
		}

		public NumericDlg()
		{
			InitializeComponent();

			// Clears the designer's placeholder texts so labels the caller never sets stay blank.
			Description = "";
			Unit = "";
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			
			// Selecting all lets the first keystroke replace the preset value.
			numValue.Focus();
			numValue.SelectAll();
		}

	}
}
