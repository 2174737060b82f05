/*
 * Text custom property whose value may be picked from a list of choices. StringValue holds the
 * chosen text, and SelectedIndex maps that text to and from a position in DropDownList. Both
 * setters raise ValueChanged only when the text actually changes. The backing text, the list and
 * the OnlyAllowListElements flag are data contract members.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;


namespace Tirescan.Data
{
	[DataContract(Name = "CustomDropDownProperty")]
	public class CustomDropDownProperty : CustomPropertyBase
	{
		[DataMember(Name = "StringValue")]
		private String _stringValue = String.Empty;

		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public CustomDropDownProperty()
		{
		}

		public CustomDropDownProperty(String name)
			: this()
		{
			this.Name = name;
		}

		public CustomDropDownProperty(String name, String value)
			: this(name)
		{
			this.StringValue = value.ToString();
		}

		public override string? StringValue
		{
			get => this._stringValue;

			set
			{
				if (this._stringValue != value)
				{
					// Null is stored as an empty string, so text set through this setter is never
					// null.
					this._stringValue = value ?? String.Empty;
					RaiseValueChangedEvent(EventArgs.Empty);
				}
			}
		}

		[XmlIgnore]
		public virtual int SelectedIndex
		{
			// Returns -1 when there is no list or the current text is not one of its entries.
			get => IndexOf(this.StringValue);

			set
			{
				// A negative index clears the text. A non-negative index needs a list, and an
				// index past its end makes the array access throw. For example, with the list
				// {"A","B"}, setting 1 stores "B" and setting -1 stores an empty string.
				if ((value > -1) && this.DropDownList is null)
					throw new IndexOutOfRangeException();

				string? elem;
				if (value > -1)
					elem = this.DropDownList![value];
				else
					elem = String.Empty;

				if (elem != this.StringValue)
				{
					this._stringValue = elem;
					RaiseValueChangedEvent(EventArgs.Empty);
				}
			}
		}

		[DataMember(Name = "DropDownList")]
		public virtual String[]? DropDownList
		{
			get;
			set;
		}

		[DataMember(Name = "OnlyAllowListElements")]
		public bool OnlyAllowListElements
		{
			get;
			set;
		}

		public override bool HasValue => !String.IsNullOrEmpty(this.StringValue);

		public virtual bool HasListElements => (this.DropDownList is not null) && (this.DropDownList.Length > 0);

		public int IndexOf(String value)
		{
			if (this.DropDownList is null)
				return -1;

			// Array.IndexOf uses default string equality, so the match is ordinal and
			// case-sensitive.
			return Array.IndexOf(this.DropDownList, value);
		}

        public override ICustomProperty ClearValue()
        {
			this.StringValue = String.Empty;

			return this;
        }

        public override object Clone()
        {
			return MemberwiseClone();
        }
    }
}
