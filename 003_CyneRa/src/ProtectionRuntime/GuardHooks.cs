using System.Runtime.CompilerServices;
namespace ProtectionRuntime
{
	/// <summary>
	/// Every member has an empty body, so calls to these hooks have no effect here.
	/// </summary>
	internal class GuardHooks
	{
		/// <summary>
		/// NoInlining keeps each call site as a distinct call.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Trace(string s)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Enter()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public GuardHooks()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static GuardHooks()
		{
		}

		private static bool active;
	}
}
