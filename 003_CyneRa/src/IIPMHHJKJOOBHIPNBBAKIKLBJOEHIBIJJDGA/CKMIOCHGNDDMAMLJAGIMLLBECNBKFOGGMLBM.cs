using System.Runtime.CompilerServices;

namespace IIPMHHJKJOOBHIPNBBAKIKLBJOEHIBIJJDGA
{
	/// <summary>
	/// Hooks of the protection runtime that constructors call (003 AwnLen, 018 OrderListViewModel).
	/// Like ProtectionRuntime.GuardHooks they do nothing here.
	/// </summary>
	internal static class CKMIOCHGNDDMAMLJAGIMLLBECNBKFOGGMLBM
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DKBmrRIsrLwwbFYaAbm41()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SLV0fFIsptsZtjvFft17()
		{
		}
	}
}
