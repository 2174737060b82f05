/*
 * Boolean custom property whose text form is the Checked flag. The StringValue setter parses text
 * into Checked and the getter returns Checked as text. Only a real change of Checked raises
 * ValueChanged through the base class.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Tirescan.Data
{
	[DataContract(Name = "CustomCheckProperty")]
	public class CustomCheckProperty : CustomPropertyBase
	{
		#region Constructors
		public CustomCheckProperty()
		{
		}

		public CustomCheckProperty(string name)
			: this()
		{
			this.Name = name;
		}

		public CustomCheckProperty(string name, bool value)
			: this(name)
		{
			this.StringValue = value.ToString();
		}
		#endregion Constructors

		#region Members
		public override string? StringValue
		{
			get
			{
				return this.Checked.ToString();
			}

			set
			{
				// Integer text is tried first, so "0" unchecks and any other number, such as "7",
				// checks. Next "true" or "false" in any letter case is tried. Any other text,
				// including null, unchecks.
				if (Int32.TryParse(value, out int intCheckedValue))
				{
					this.Checked = Convert.ToBoolean(intCheckedValue);
				}
				else if (Boolean.TryParse(value, out bool boolCheckedValue))
				{
					this.Checked = boolCheckedValue;
				}
                else
                    this.Checked = false;
			}
		}

		[DataMember(Name = "Checked")]
		public bool Checked
		{
			get
			{
				return this._checked;
			}

			set
			{
				if (value != this._checked)
				{
					this._checked = value;
					RaiseValueChangedEvent(EventArgs.Empty);
				}
			}
		}
		private bool _checked;

		/// <summary>
		/// True only when checked, so an unchecked property counts as having no value.
		/// </summary>
		public override bool HasValue => this.Checked;

        public override ICustomProperty ClearValue()
        {
			this.Checked = false;

			return this;
        }

        public override object Clone()
        {
			return MemberwiseClone();
        }
        #endregion Members
    }
}
