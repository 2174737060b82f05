using System.Runtime.CompilerServices;

namespace CyneRa.AwnClient
{
    /// <summary>
    /// Protection runtime hook that the exception constructors call; it checks nothing here.
    /// </summary>
    internal sealed class RuntimeGuard
    {
        internal static readonly RuntimeGuard Instance = new RuntimeGuard();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Run()
        {
        }
    }
}
