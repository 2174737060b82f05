using System;
using System.Globalization;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Tirescan.Data
{
	/// <summary>
	/// Decimal custom property; Decimal.MinValue stands for "no value".
	/// </summary>
	[DataContract(Name = "CustomNumberProperty")]
	public class CustomNumberProperty : CustomPropertyBase
	{
		#region Constructors

		public CustomNumberProperty()
		{
		}

		public CustomNumberProperty(String name)
			: this()
		{
			this.Name = name;
		}

		public CustomNumberProperty(String name, decimal value)
			: this(name)
		{
			this.Value = value;
		}
		#endregion Constructors

		#region Members

		/// <summary>
		/// Represents the number in the string property.
		/// </summary>
		/// <remarks>If no number is set, an empty string will be returned. The value <see cref="EmptyValue"/> cannot be applied to the property as it indicates no value.</remarks>
		public override string? StringValue
		{
			get
			{
				if (this.Value != CustomNumberProperty.EmptyValue)
					return this.Value.ToString()!;
				else
					return String.Empty;
			}

			// Current culture is tried first, then invariant, so "1.5" still parses where the
			// comma is the separator; unparsable text clears the value.
			set
			{
				if (!String.IsNullOrEmpty(value))
				{
					if (Decimal.TryParse(value, NumberStyles.Number & ~NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out decimal number))
					{
						this.Value = number;
					}
					else if (Decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
					{
						this.Value = number;
					}
					else
                        this.Value = CustomNumberProperty.EmptyValue;
				}
				else
                    this.Value = CustomNumberProperty.EmptyValue;
			}
		}

		/// <summary>
		/// Gets the property value. 
		/// </summary>
		/// <remarks>The value <see cref="EmptyValue"/> cannot be applied to the property as it indicates no value.</remarks>
		[DataMember(Name = "Value")]
		public decimal Value
		{
			get
			{
				return this._value;
			}

			set
			{
				// Raises ValueChanged only when the number actually differs.
				if (value != this._value)
				{
					this._value = value;
					RaiseValueChangedEvent(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Starts at 0, not EmptyValue, so a new property without a value counts as having the
		/// value 0.
		/// </summary>
		private decimal _value;

		/// <summary>
		/// Derived from StringValue, so only EmptyValue counts as missing; 0 is a value.
		/// </summary>
		public override bool HasValue => !String.IsNullOrEmpty(this.StringValue);

		public static readonly decimal EmptyValue = Decimal.MinValue;

        #endregion Members

        public override ICustomProperty ClearValue()
        {
			this.Value = CustomNumberProperty.EmptyValue;

			return this;
        }

        /// <summary>
        /// Shallow copy; event subscribers are shared with the source.
        /// </summary>
        public override object Clone()
        {
            return MemberwiseClone();
        }
    }
}
