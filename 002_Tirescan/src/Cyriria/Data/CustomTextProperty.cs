/*
 * A custom property that holds free text, where a value only counts as present when it is
 * non-empty, and ValueChanged is raised only when the text actually differs.
 */
using System;

namespace Tirescan.Data
{
	[Serializable]
	public class CustomTextProperty : CustomPropertyBase
    {
		private string? _stringValue;

		public override string? StringValue
		{
			get => _stringValue;
            set
			{
				if (value != _stringValue)
                {
					_stringValue = value;
					RaiseValueChangedEvent(EventArgs.Empty);
                }
			}
		}

		public override bool HasValue => !string.IsNullOrEmpty(StringValue);

		public CustomTextProperty() : base() { }
        public CustomTextProperty(string? name) : this() { Name = name; }
        public CustomTextProperty(string? name, string? value) : this(name) { StringValue = value; }

        public override ICustomProperty ClearValue()
        {
            // Clearing stores an empty string rather than null. HasValue is false either way, and
            // ValueChanged fires only if text was present.
            StringValue = string.Empty;
            return this;
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }
    }
}
