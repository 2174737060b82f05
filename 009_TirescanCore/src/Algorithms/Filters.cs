namespace LANNELIO.Algorithms.Wrapper
{
    /// <summary>Filters of the measurement algorithms.</summary>
    public static class Filters
    {
        /// <summary>
        /// Median of <paramref name="count"/> values starting at <paramref name="start"/>; for an
        /// even count the mean of the two middle values. NaN when the range is empty.
        /// </summary>
        public static float Median1D(float[] values, int start, int count)
        {
            if (values == null || count <= 0 || start < 0 || start + count > values.Length)
            {
                return float.NaN;
            }
            var sorted = new float[count];
            Array.Copy(values, start, sorted, 0, count);
            Array.Sort(sorted);
            int mid = count / 2;
            return count % 2 == 1 ? sorted[mid] : (sorted[mid - 1] + sorted[mid]) / 2f;
        }
    }
}
