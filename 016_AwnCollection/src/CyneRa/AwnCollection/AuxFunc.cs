using System.Runtime.CompilerServices;

namespace CyneRa.AwnCollection
{
    /// <summary>
    /// Accessors of this library's hidden strings and flags. The hidden strings are not decoded
    /// here: every property name reads as empty (PropertyChangedEventArgs then means "all
    /// properties"). The one flag (RemoveItem's guard) is on, so removals take place.
    /// </summary>
    internal static class AuxFunc
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetPropertyName(int index)
        {
            return string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetFlag(int index)
        {
            return true;
        }
    }
}
