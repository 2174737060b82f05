/*
 * Numeric text box that keeps a double Value and its text in step. OnTextChanged filters typing
 * down to digits, separators and a leading negative sign. Validating parses the text into Value,
 * whose setter clamps, optionally rounds, rewrites Text, writes any "Value" binding and raises
 * ValueChanged. EmptyValue, NaN by default, stands for a blank box.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Media;
using System.Security.Permissions;
using Tirescan.Forms.Properties;


namespace Tirescan.Forms
{
	public class ValueChangedEventArgs : EventArgs
	{
		public double NewValue { get; }

		public double OldValue { get; }

		public ValueChangedEventArgs(double newValue, double oldValue)
		{
			NewValue = newValue;
			OldValue = oldValue;
		}
	}

	public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);

	public partial class NumericTextBox : TsTextBox
	{
		public event ValueChangedEventHandler ValueChanged;
		/// <summary>
		/// Set while this class edits Text itself, so OnTextChanged ignores the change it caused
		/// instead of filtering it again recursively.
		/// </summary>
		bool skipTextChanged;
		protected double _value;

		[DefaultValue(0)]
		public double Value
		{
			get { return _value; }
			set
			{
				// Equals rather than == so that assigning NaN when the value is already NaN counts
				// as no change and raises no event.
				if (!value.Equals(Value))
				{

					// Both bounds default to 0, so clamping stays off until a caller gives them
					// different values.
					if (Minimum != Maximum)
					{
						if (value < Minimum)
							value = Minimum;
						if (value > Maximum)
							value = Maximum;
					}
					var oldValue = this.Value;


					if (RoundByDecimalPlaces && !double.IsNaN(value))
					{
						// NaN is excluded because casting it to decimal throws. Rounding is away
						// from zero: with DecimalPlaces 0, 2.5 becomes 3.
						value = (double)Math.Round((decimal)value, DecimalPlaces, MidpointRounding.AwayFromZero);
					}
					_value = value;
					// Text is rewritten before the binding write and the event, so handlers see
					// matching text. oldValue was read before _value changed.
					UpdateTextByValue();
					DataBindings["Value"]?.WriteValue();
					ValueChanged?.Invoke(this, new ValueChangedEventArgs(value, oldValue));
				}
			}
		}

		bool _showEmptyValue;

		#region Behavior
		[DefaultValue(double.NaN)]
		public double EmptyValue { get; set; } = Double.NaN;

		[DefaultValue(2)]
		public int DecimalPlaces { get; set; } = 2;

		[DefaultValue(false)]
		public bool ShowEmptyValue
		{
			get { return _showEmptyValue; }
			set
			{
				if (_showEmptyValue != value)
				{
					_showEmptyValue = value;
					UpdateTextByValue();
				}
			}
		}

		[DefaultValue(false)]
		public bool RoundByDecimalPlaces { get; set; }
		#endregion

		#region Validation
		ErrorProvider errorProvider = new ErrorProvider() { BlinkStyle = ErrorBlinkStyle.NeverBlink };

		[DefaultValue(true)]
		public bool EnableValidation { get; set; } = true;
		#endregion

		[DefaultValue(0)]
		public double Minimum { get; set; }

		[DefaultValue(0)]
		public double Maximum { get; set; }

		[DefaultValue("")]
		[Bindable(true)]
		[Localizable(false)]
		public new string Text
		{
			get
			{
				return base.Text;
			}
			[param: AllowNull]
			set
			{
				base.Text = value;
			}
		}



		public NumericTextBox()
		{
			InitializeComponent();
		}

		protected bool UpdateTextByValue()
		{
			return UpdateTextByValue(this.Value);
		}

		
		/// <summary>
		/// Returns true only when Text actually changed. A value equal to EmptyValue (double.Equals
		/// treats NaN as equal to NaN) gives a blank box unless ShowEmptyValue is set and
		/// EmptyValue is a real number.
		/// </summary>
		protected bool UpdateTextByValue(double value)
		{
			
			string newText;
			if (!value.Equals(this.EmptyValue)) //not empty
			{
			
				if (!double.IsNaN(value))
				{
					newText = Math.Round((decimal)value, DecimalPlaces, MidpointRounding.AwayFromZero).ToString();
				}
				else
					newText = String.Empty;
			}
			else //empty
			{
				if (double.IsNaN(this.EmptyValue) || !this.ShowEmptyValue)
					newText = string.Empty;
				else
					newText = this.EmptyValue.ToString();
			}

			if (Text.Equals(newText))
				return false;

			Text = newText;
			return true;
		}
		

		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
		}

		public void AppendText(string text)
		{
			// Goes through the Text setter, so appended characters pass the same filter as typed
			// ones.
			Text += text;
		}

		private void OnTextChanged(object sender, EventArgs e)
		{
			if (skipTextChanged)
				return;

			if (string.IsNullOrEmpty(Text))
				return;

			// Only allow digits and one decimal point.
			int selectionpos = SelectionStart;

			List<Int32> decimalsToRemove = new List<int>();
			// Walks from the end so removing the character at i never shifts the indices still to
			// be visited.
			for (int i = Text.Length - 1; i > -1; i--)
			{
				char currentChar = Text[i];
				var currentCharString = currentChar.ToString();
				if (!char.IsDigit(currentChar)
					&& currentCharString != NumberFormatInfo.CurrentInfo.NumberDecimalSeparator
					&& currentCharString != NumberFormatInfo.CurrentInfo.NegativeSign)
				{
					bool separatorReplaced = false;
					skipTextChanged = true;
					try
					{
						
						// A '.' or ',' becomes the culture's separator only while the text has
						// none. Otherwise it is dropped with a beep, and the saved caret moves
						// left if it sat after it. A replaced separator falls through and is
						// recorded below.
						if (!Text.Contains(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator))
							if (currentChar == '.' && NumberFormatInfo.CurrentInfo.NumberDecimalSeparator == ","
								|| currentChar == ',' && NumberFormatInfo.CurrentInfo.NumberDecimalSeparator == ".")
							{
								Text = Text.Remove(i, 1).Insert(i, NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
								separatorReplaced = true;
							}

						if (!separatorReplaced)
						{
							Text = Text.Remove(i, 1);
							SystemSounds.Beep.Play();

							if (i < selectionpos) selectionpos--;
						}
					}
					finally
					{
						skipTextChanged = false;
						if (Focused)
							SelectionStart = Math.Min(selectionpos, Text.Length);
					}

					if (!separatorReplaced)
						continue;
				}

				if (currentCharString == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
					decimalsToRemove.Add(i);

				// A negative sign is kept only at index 0.
				if (currentCharString == NumberFormatInfo.CurrentInfo.NegativeSign && i > 0)
				{
					skipTextChanged = true;
					Text = Text.Remove(i, 1);
					skipTextChanged = false;

					if (Focused)
						SelectionStart = Math.Min(selectionpos, Text.Length);
				}
			}


			//remove count - 1 decimal separators
			if (decimalsToRemove.Count > 1)
			{
				// The first entry is the rightmost separator, and it is kept. The others are
				// removed right to left, so earlier indices stay valid: "1.2.3" gives [3, 1] and
				// becomes "12.3".
				decimalsToRemove.RemoveAt(0);
				var newText = Text;
				foreach (var i in decimalsToRemove)
				{
					newText = newText.Remove(i, 1);
					if (i < selectionpos) selectionpos--;
				}

				skipTextChanged = true;
				Text = newText;
				skipTextChanged = false;
				if (Focused)
					//excel-like behavior. Removing the first entered decimal separator moves the cursor after the second separator
					SelectionStart = Math.Min(selectionpos, Text.Length);

			}
		}

		private void NumericTextBox_Validating(object sender, CancelEventArgs e)
		{
			if (!this.EnableValidation)
				return;

			// Parsing uses the current culture. UpdateTextByValue reformats the text even when the
			// setter skipped an unchanged value, so with '.' as the separator "2.50" becomes
			// "2.5".
			if (Double.TryParse(Text, out var value)) //not empty
			{
				errorProvider.SetError(this, "");
				Value = value;
				UpdateTextByValue();
			}
			else if (string.IsNullOrEmpty(Text) || Text.Trim().Equals(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator))
			{
				// A blank box or a lone separator counts as empty and stores EmptyValue.
				Value = this.EmptyValue;
			}
			else // numbers could not be parsed
			{
				errorProvider.SetError(this, ErrorStrings.InputMustBeANumber);
				// Cancelling keeps focus in the box until its text parses.
				e.Cancel = true;
			}
		}
	}
}
