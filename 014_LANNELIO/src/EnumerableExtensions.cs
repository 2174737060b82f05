/*
 * Returns a sequence's minimum or maximum, or a supplied fallback when the sequence is null or
 * empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace LANNELIO
{
    public static class EnumerableExtensions
    {
        public static T? MinOrDefault<T>(this IEnumerable<T>? sequence, T? @default = default) =>
            sequence?.Any() ?? false ? sequence.Min() : @default;

        public static T? MaxOrDefault<T>(this IEnumerable<T>? sequence, T? @default = default) =>
            sequence?.Any() ?? false ? sequence.Max() : @default;
    }
}
