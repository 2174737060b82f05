/*
 * Reverses an array in place by swapping mirrored pairs.
 */
using System.Diagnostics.CodeAnalysis;
using System.Numerics;

namespace LANNELIO
{
    public static class ArrayExtensions
    {
        public static void ReverseFast<T>(this T[] array)
        {
            T swap;
            // Length 5 swaps 0↔4 and 1↔3, leaving the middle element in place.
            for (int i = 0; i < array.Length / 2; i++)
            {
                swap = array[i];
                array[i] = array[(array.Length - i) - 1];
                array[(array.Length - i) - 1] = swap;
            }
        }
    }
}
