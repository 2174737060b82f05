/*
 * Declares startup hooks whose bodies are empty: Initialize and Log, which ignores its message,
 * return at once, and neither constructor runs any setup.
 */
using System.Runtime.CompilerServices;
using Protection.Startup;
using Protection.Attributes;

namespace Protection.Startup
{
	internal class ModuleInitializer
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Log(string message)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ModuleInitializer()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ModuleInitializer()
		{
		}

		private static bool initialized;
	}
}
