/*
 * Declares an internal sealed attribute that may sit on an assembly and on most kinds of type and
 * member, may be repeated on one target, and is not inherited by derived types. It stores four
 * settings, three flags and a text feature, each in a private field read and written only through
 * a paired get and set method instead of a property. Until a setter runs, the flags stay false and
 * the feature stays null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Protection.Attributes;

namespace Protection.Attributes
{
	[ComVisible(true)]
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
	internal sealed class ObfuscationOptionsAttribute : Attribute
	{
		/// <summary>
		/// NoInlining keeps each accessor a separate call rather than letting the JIT fold it into
		/// its caller.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public bool GetStripAfterObfuscation()
		{
			return stripAfterObfuscation;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void SetStripAfterObfuscation(bool value)
		{
			stripAfterObfuscation = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public bool GetExclude()
		{
			return exclude;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void SetExclude(bool value)
		{
			exclude = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public string GetFeature()
		{
			return feature;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void SetFeature(string value)
		{
			feature = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public bool GetApplyToMembers()
		{
			return applyToMembers;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[SpecialName]
		public void SetApplyToMembers(bool value)
		{
			applyToMembers = value;
		}

		/// <summary>
		/// Returns a fixed true and reads no state.
		/// </summary>
		internal static bool AlwaysTrue()
		{
			return true;
		}

		internal static bool AlwaysFalse()
		{
			return false;
		}

		/// <summary>
		/// The flags are plain fields with no validation, so any sequence of setter calls is
		/// accepted and the last value wins.
		/// </summary>
		private bool stripAfterObfuscation;

		private bool exclude;

		private bool applyToMembers;

		private string feature;
	}
}
