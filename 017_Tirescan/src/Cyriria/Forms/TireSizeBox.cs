/*
 * Edits a tire size such as 205 / 55 R 16 as width, ratio and rim numbers in one masked box,
 * keeping three float fields and the text in step both ways. Setting a number rewrites its slot in
 * the text, and any text change reparses all three slots and raises PropertyChanged for each one
 * that moved. TireSizeInputHelper separately appends '/' and 'R' to a plain text box as digits are
 * typed, and a listener can cancel each insertion.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace Tirescan.Forms
{
	public partial class TireSizeBox : UserControl, INotifyPropertyChanged
	{

		#region Fields 
		private float _tireWidth;
		private float _ratio;
		private float _rimRadius;

		/// <summary>
		/// Character offsets into the masked text: for 205 / 55 R 16 they are 4, 5, 3 and 10, so
		/// width reads chars 0–3, ratio chars 5–7 and rim from char 10 to the end.
		/// </summary>
		private int posTireWidth = -1;
		private int posRatioBegin = -1;
		private int posRatioLength = -1;
		private int posRimRadius = -1;

		#endregion Fields

		#region Properties 

		public float TireWidth
		{
			get { return _tireWidth; }
			set
			{
				// The field is written before UpdateText because UpdateText formats from the
				// property value.
				_tireWidth = value;
				UpdateText();
				OnPropertyChanged();
			}
		}
		public float Ratio
		{
			get { return _ratio; }
			set
			{
				_ratio = value;
				UpdateText();
				OnPropertyChanged();
			}
		}
		public float RimRadius
		{
			get { return _rimRadius; }
			set
			{
				_rimRadius = value;
				UpdateText();
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// A slot that fails to parse yields 0, so an incomplete text makes this false.
		/// </summary>
		public bool IsValid => !float.IsNaN(TireWidth) && !float.IsNaN(Ratio) && !float.IsNaN(RimRadius) && TireWidth > 0 && Ratio > 0 && RimRadius > 0;

		public override string Text
		{
			get => txtTireSize.Text;
			set
			{
				txtTireSize.Text = value;
				UpdateSize();
				OnPropertyChanged();
			}
		}

		#endregion Properties

		#region Events 

		/// <summary>
		/// Hides Control.TextChanged and is raised only after the inner box's new text has been
		/// parsed.
		/// </summary>
		[Browsable(true)]
		public new event EventHandler TextChanged;

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion Events

		#region Constructors 

		public TireSizeBox()
		{
			InitializeComponent();
			// Offsets come from the empty masked text, which already holds the mask literals; a
			// mask lacking '/' or 'R' makes at least one offset negative and throws.
			posTireWidth = txtTireSize.Text.IndexOf('/');
			posRatioBegin = txtTireSize.Text.IndexOf('/') + 1;
			posRatioLength = txtTireSize.Text.IndexOf('R') - 1 - posRatioBegin;
			posRimRadius = txtTireSize.Text.IndexOf('R') + 1;
			if (posTireWidth < 0 || posRatioBegin < 0 || posRatioLength < 0 || posRimRadius < 0)
			{
				throw new Exception("Cannot find all values of TextMask.");
			}
		}

		#endregion Constructors

		#region Methods 

		/// <summary>
		/// Writes the backing fields instead of calling the setters, because a setter calls
		/// UpdateText, which assigns the text again and re-enters this method through TextChanged.
		/// </summary>
		void UpdateSize()
		{
			float tireWidth = GetTireWidth(txtTireSize.Text);
			float ratio = GetRatio(txtTireSize.Text);
			float rimRadius = GetRimRadius(txtTireSize.Text);
			if (tireWidth != TireWidth)
			{
				_tireWidth = tireWidth;
				OnPropertyChanged(nameof(TireWidth));
			}
			if (ratio != Ratio)
			{
				_ratio = ratio;
				OnPropertyChanged(nameof(Ratio));
			}
			if (rimRadius != RimRadius)
			{
				_rimRadius = rimRadius;
				OnPropertyChanged(nameof(RimRadius));
			}
		}

		private float GetTireWidth(string str)
		{
			float num = 0;
			// TryParse leaves num at 0 for a blank or partial slot, and the default float style
			// accepts the spaces around the digits.
			float.TryParse(str.Substring(0, posTireWidth), out num);
			return num;
		}

		private float GetRatio(string str)
		{
			float num = 0;
			float.TryParse(str.Substring(posRatioBegin, posRatioLength), out num);
			return num;
		}
		private float GetRimRadius(string str)
		{
			float num = 0;
			float.TryParse(str.Substring(posRimRadius), out num);
			return num;
		}

		void UpdateText()
		{
			string text = txtTireSize.Text;
			// Each number is fitted to its slot width: 205 formatted "000" and padded right to 4
			// gives "205 ", and 55 formatted "00" and padded left to 3 gives " 55". A zero becomes
			// blanks, so the slot shows as empty.
			text = ReplaceSegment(text, 0, posTireWidth, (TireWidth != 0 ? TireWidth.ToString("000") : "   ").PadRight(posTireWidth));
			text = ReplaceSegment(text, posRatioBegin, posRatioLength, (Ratio != 0 ? Ratio.ToString("00") : "  ").PadLeft(posRatioLength));
			text = ReplaceSegment(text, posRimRadius, text.Length - posRimRadius, (RimRadius != 0 ? RimRadius.ToString("00") : "  ").PadLeft(text.Length - posRimRadius));
			// Assigning the text raises TextChanged, so UpdateSize parses the result back.
			txtTireSize.Text = text;
		}

		private static string ReplaceSegment(string s, int start, int length, string part)
		{
			return s.Remove(start, length).Insert(start, part);
		}

		/// <summary>
		/// Parses first, so TextChanged subscribers already see the updated numbers.
		/// </summary>
		private void txtTireSize_TextChanged(object sender, EventArgs e)
		{
			UpdateSize();
			TextChanged?.Invoke(this, e);
		}

		private void TireSizeBox_Leave(object sender, EventArgs e)
		{
			UpdateSize();
		}
		public void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Enter is swallowed and replaced with a Tab keystroke, which moves focus to the next
		/// control.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Enter)
			{
				SendKeys.Send("{TAB}");
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		#endregion Methods
	}

	public class TireSizeInputHelper
	{
		public event TextAddingEventHandler TextIsAdding;

		#region Fields 

		private int lastTextSize;

		/// <summary>
		/// One helper per box, keyed by the box. The entry must be removed on Disposed, or this
		/// static dictionary keeps the box referenced.
		/// </summary>
		private static Dictionary<TextBoxBase, TireSizeInputHelper> helperList
			= new Dictionary<TextBoxBase, TireSizeInputHelper>();

		#endregion Fields

		#region Properties 

		private TextBoxBase TextBox { get; }

		#endregion Properties

		#region Constructors 

		private TireSizeInputHelper(TextBoxBase textBox)
		{
			ArgumentNullException.ThrowIfNull(textBox, nameof(textBox));

			this.TextBox = textBox;

			textBox.TextChanged += TextBox_TextChanged;
			textBox.KeyPress += TextBox_KeyPress;
			textBox.Disposed += TextBox_Disposed;
		}

		private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Blocks a second '/' or 'R' typed directly after the same character. Otherwise it
			// records the length before the key, so TextChanged can tell whether the text grew.
			if(TextBox.Text.Length > 0)
			if ((e.KeyChar == '/' && TextBox.Text.Last() == '/') || (e.KeyChar == 'R' && TextBox.Text.Last() == 'R'))
			{
				e.Handled = true;
				return;
			}
			lastTextSize = TextBox.TextLength;
		}

		#endregion Constructors

		#region Methods 

		public static TireSizeInputHelper AddInputHelper(TextBoxBase textBox)
		{
			// Removing first stops Dictionary.Add from throwing for a box that already has a
			// helper, and detaches the old handlers.
			RemoveInputHelper(textBox);

			var helper = new TireSizeInputHelper(textBox);
			helperList.Add(textBox, helper);

			return helper;
		}

		public static bool RemoveInputHelper(TextBoxBase textBox)
		{
			if (textBox is null)
				return false;

			if (helperList.Remove(textBox, out TireSizeInputHelper helper))
			{
				helper.RemoveEventHandlers();
				return true;
			}

			return false;
		}

		private void TextBox_TextChanged(object sender, EventArgs e)
		{
			var box = TextBox;
			var text = box.Text;
			// Acts only when the text grew since the last key press and the caret is at the end,
			// so deletions and mid-text edits never get a character appended.
			if (lastTextSize < text.Length && box.SelectionStart == box.TextLength && text.Length >= 3)
			{
				if (!text.Contains("/"))
				{
					// Matches an optional LT, C, T or P prefix followed by three digits that end
					// the word, so P205 matches and 2055 does not.
					if (Regex.Match(text, "^(LT|C|T|P)?\\d{3}\\b").Success)
					{
						string addChar = "/";
						var evt = new TextAddingEventArgs(addChar);
						TextIsAdding?.Invoke(this, evt);
						// A listener that sets DontAddChar cancels the insertion.
						if (evt.DontAddChar)
							return;

						box.Text += addChar;
						box.SelectionStart = box.TextLength;
					}
				}
				else if (Regex.Match(text, "^(LT|C|T|P)?\\d{3}\\s*\\/\\s*\\d{2}\\b").Success)
				{
					string addChar = "R";
					var evt = new TextAddingEventArgs(addChar);
					TextIsAdding?.Invoke(this, evt);
					if (evt.DontAddChar)
						return;

					// Assigning Text re-enters this handler, but neither pattern matches again:
					// 205/ has no ratio digits, and in 205/55R the R removes the word boundary
					// after 55.
					box.Text += addChar;
					box.SelectionStart = box.TextLength;
				}
			}
		}

		private void RemoveEventHandlers()
		{
			TextBox.TextChanged -= TextBox_TextChanged;
			TextBox.KeyPress -= TextBox_KeyPress;
			TextBox.Disposed -= TextBox_Disposed;
		}

		private void TextBox_Disposed(object sender, EventArgs e)
		{
			RemoveInputHelper(sender as TextBoxBase);
        }

	#endregion Methods
    }


	public delegate void TextAddingEventHandler(object sender, TextAddingEventArgs e);

	public class TextAddingEventArgs : EventArgs
	{
		public string TextAdding { get; private set; }
		public bool DontAddChar { get; set; }

		public TextAddingEventArgs(string text)
		{
			TextAdding = text;
		}
	}
}
