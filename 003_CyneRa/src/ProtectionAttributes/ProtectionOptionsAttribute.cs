using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ProtectionAttributes
{
	/// <summary>
	/// AllowMultiple lets one target carry several instances. Inherited=false keeps the attribute
	/// off derived types and overriding members.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Assembly | System.AttributeTargets.Class | System.AttributeTargets.Struct | System.AttributeTargets.Enum | System.AttributeTargets.Method | System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Event | System.AttributeTargets.Interface | System.AttributeTargets.Parameter | System.AttributeTargets.Delegate, AllowMultiple=true, Inherited=false)]
    [global::System.Runtime.InteropServices.ComVisible(true)]
	internal sealed class ProtectionOptionsAttribute : Attribute
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
        public bool GetFirstOption()
		{
			return this.firstOption;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
        public void SetFirstOption(bool value)
		{
			this.firstOption = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
        public bool GetSecondOption()
		{
			return this.secondOption;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
        public void SetSecondOption(bool value)
		{
			this.secondOption = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
        public string GetText()
		{
			return this.text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
        public void SetText(string value)
		{
			// Stored as-is. A null value is kept and returned unchanged by GetText.
			this.text = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
        public bool GetThirdOption()
		{
			return this.thirdOption;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
        public void SetThirdOption(bool value)
		{
			this.thirdOption = value;
		}

		private bool firstOption;

		private bool secondOption;

		private string text;

		private bool thirdOption;

		/// <summary>
		/// These return constants and take no state, so a call can stand in for a fixed condition.
		/// </summary>
		internal static bool AlwaysTrue()
		{
			return true;
		}

		internal static bool AlwaysFalse()
		{
			return false;
		}
	}
}
