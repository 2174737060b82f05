/*
 * Common base for named custom properties. It keeps the name, an optional display text and the two
 * change events, and leaves value handling, clearing and cloning to each derived class. The
 * XmlInclude attributes list the derived types so that XmlSerializer can read and write them
 * through the base type. Derived setters report value changes with RaiseValueChangedEvent, while
 * the Name setter raises NameChanged itself.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using LANNELIO;
using System.Diagnostics.CodeAnalysis;

namespace Tirescan.Data
{
    [Serializable]
	[XmlInclude(typeof(CustomPropertyBase))]
	[XmlInclude(typeof(CustomTextProperty))]
	[XmlInclude(typeof(CustomNumberProperty))]
	[XmlInclude(typeof(CustomCheckProperty))]
	[XmlInclude(typeof(CustomDropDownProperty))]
	[XmlInclude(typeof(CustomSynchronizedDropDownProperty))]
	public abstract class CustomPropertyBase : ICustomProperty
	{
		#region Constructors
		protected CustomPropertyBase()
		{
		}
		#endregion Constructors
		#region Members

		[DataMember(Name = "Name")]
        [AllowNull]
		public virtual string Name
		{
			get
			{
				return this._name;
			}

			set
			{
                // Null becomes an empty string before the comparison, so Name never returns null,
                // and setting null on an already empty name raises no event.
                if (value is null)
					value = String.Empty;

				if (value != this._name)
				{
					this._name = value;
					NameChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}
		private String _name = String.Empty;

		[DataMember(Name = "DisplayText")]
		public String? DisplayName
		{
			get;
			set;
		}

		[MemberNotNullWhen(returnValue:true, nameof(DisplayName))]
		public virtual bool HasDisplayName => !String.IsNullOrWhiteSpace(this.DisplayName);

		public event EventHandler? NameChanged;

		public event EventHandler? ValueChanged;

		public String? GetTranslatedDisplayName() => GetTranslatedDisplayName(CultureInfo.CurrentUICulture);

		/// <summary>
		/// The display text is used as the key when it has non-whitespace content, otherwise the
		/// name is used. That key is passed to the default translation table for the given culture.
		/// For example, with DisplayName "  " the name is translated.
		/// </summary>
		public String? GetTranslatedDisplayName(CultureInfo language) => TranslationTableHandler.Default.Translate(this.HasDisplayName ? this.DisplayName : this.Name, language);

		[DataMember(Name = "HasValue")]
		public abstract bool HasValue 
		{ 
			get; 
		}

		public abstract String? StringValue
		{
			get; set;
		}

		protected void RaiseNameChangedEvent(EventArgs e) => NameChanged?.Invoke(this, e);

		protected void RaiseValueChangedEvent(EventArgs e) => ValueChanged?.Invoke(this, e);

		public abstract ICustomProperty ClearValue();
		#endregion Members

		/// <summary>
		/// {ICloneable.Clone}
		/// Intented to clone properties across projects.
		/// </summary>
		/// <remarks>This shallow, memberwise copy can also be used as a substitute for 'normal' shallow copy operations.</remarks>
		public abstract object Clone();

        public override string ToString() => GetType().Name + " \"" + this.Name + "\"";
    }
}
