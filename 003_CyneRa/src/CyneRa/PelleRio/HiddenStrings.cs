using System.Runtime.CompilerServices;

namespace CyneRa.PelleRio
{
    // The accessors through which this part reads its hidden strings and resources. The encoded
    // data is not in the delivery and none is decoded here: every string reads as empty (README:
    // what is left without its strings).

    internal static class Strings
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string Get(int id) => string.Empty;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetMessage(int id) => string.Empty;
    }

    internal static class StringTable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string Get(int id) => string.Empty;

        /// <summary>The table is never loaded, so it is never ready.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsReady(int id) => false;
    }

    internal static class AwnStrings
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string Get(int id) => string.Empty;
    }

    internal sealed class AwnResourceStore
    {
        internal static AwnResourceStore Current { get; } = new AwnResourceStore();

        /// <summary>
        /// Guard in front of AwnVehicle's load (248) and save (252). Like the runtime's check in
        /// EIJK…, it answers so that the guarded code runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool GetFlag(int id) => id == 248;
    }
}
