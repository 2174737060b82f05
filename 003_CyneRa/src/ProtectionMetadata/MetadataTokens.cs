using System;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace ProtectionMetadata
{
	internal class MetadataTokens
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeTypeHandle GetTypeHandle(int a1)
		{
			// Resolves a type token against the first module of this assembly only. A token from
			// another module resolves wrongly or throws.
			return MetadataTokens.MainModule.GetRuntimeTypeHandleFromMetadataToken(a1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeFieldHandle GetFieldHandle(int a1)
		{
			// Uses the same single-module rule as GetTypeHandle, here for field tokens.
			return MetadataTokens.MainModule.GetRuntimeFieldHandleFromMetadataToken(a1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public MetadataTokens()
		{
		}

		/// <summary>
		/// Captured once when the type initializes. GetModules()[0] is the manifest module.
		/// </summary>
		internal static ModuleHandle MainModule = typeof(MetadataTokens).Assembly.GetModules()[0].ModuleHandle;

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
