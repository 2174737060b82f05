using System.Runtime.CompilerServices;

// Accessors through which this library reads its hidden (encoded) strings and flags. No string is
// decoded here: each string reads as empty. The flags are the outcome that lets the guarded code
// run, as each call site shows (e.g. `if (!Components.IsFlagSet(20)) return;` needs true).

namespace CyneRa.AwnClient
{
    internal static class Components
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetFormattedString(int index)
        {
            return string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsFlagSet(int index)
        {
            return index == 20 || index == 24 || index == 28 || index == 40 || index == 44;
        }
    }

    internal sealed class ResourceStrings
    {
        internal static readonly ResourceStrings Values = new ResourceStrings();

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal string GetString(int index)
        {
            return string.Empty;
        }
    }
}

namespace CyneRa.MKSCharset
{
    internal static class MKSString
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetString(int index)
        {
            return string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsEnabled(int index)
        {
            return index == 4;
        }
    }
}

namespace HuffmanCodecLib
{
    internal static class StringStore
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string Get(int index)
        {
            return string.Empty;
        }
    }
}
