namespace Tirescan.Core.Cpp
{
    /// <summary>Resampling of measured lines onto a regular grid.</summary>
    public static class ControllerCppWrapper
    {
        /// <summary>
        /// Resamples one line whose positions and values start at the same index.
        /// </summary>
        public static void Rasterize2D(float[] positions, float[] values, uint start, uint length, float[] output, uint outputStart, uint outputLength, float rasterBegin, float raster, float invalidValue)
        {
            Rasterize2D(positions, start, values, start, length, output, outputStart, outputLength, rasterBegin, raster, invalidValue);
        }

        /// <summary>
        /// Resamples a line of samples (ascending or descending <paramref name="positions"/> with their
        /// <paramref name="values"/>) onto the grid rasterBegin + k * raster, k = 0 ..
        /// outputLength - 1, by linear interpolation between the two valid samples around each grid
        /// position. A grid position outside the samples, or in a gap between them, gets
        /// <paramref name="invalidValue"/>.
        /// </summary>
        public static void Rasterize2D(float[] positions, uint positionsStart, float[] values, uint valuesStart, uint length, float[] output, uint outputStart, uint outputLength, float rasterBegin, float raster, float invalidValue)
        {
            if (positions == null || values == null || output == null)
            {
                throw new ArgumentNullException(positions == null ? nameof(positions) : values == null ? nameof(values) : nameof(output));
            }
            // Only samples with a valid position and a valid value take part.
            var xs = new List<float>((int)length);
            var ys = new List<float>((int)length);
            for (uint i = 0; i < length; i++)
            {
                float x = positions[positionsStart + i], y = values[valuesStart + i];
                if (x != invalidValue && y != invalidValue && !float.IsNaN(x) && !float.IsNaN(y))
                {
                    xs.Add(x);
                    ys.Add(y);
                }
            }
            // A line may run either way (the flipped lines of a sensor descend): it is resampled in ascending order.
            if (xs.Count > 1 && xs[0] > xs[xs.Count - 1])
            {
                xs.Reverse();
                ys.Reverse();
            }
            // Gaps left by invalid samples stay invalid: samples further apart than twice the raster
            // (or twice their mean spacing, if that is coarser) are not joined.
            float meanSpacing = xs.Count > 1 ? (xs[xs.Count - 1] - xs[0]) / (xs.Count - 1) : 0;
            float maxGap = 2 * Math.Max(Math.Abs(raster), meanSpacing);
            int s = 0;
            for (uint k = 0; k < outputLength; k++)
            {
                float p = rasterBegin + k * raster;
                while (s + 1 < xs.Count && xs[s + 1] <= p)
                {
                    s++;
                }
                float result = invalidValue;
                if (xs.Count > 0 && p == xs[s])
                {
                    result = ys[s];
                }
                else if (s + 1 < xs.Count && xs[s] <= p && p <= xs[s + 1] && xs[s + 1] - xs[s] <= maxGap)
                {
                    float t = xs[s + 1] == xs[s] ? 0 : (p - xs[s]) / (xs[s + 1] - xs[s]);
                    result = ys[s] + t * (ys[s + 1] - ys[s]);
                }
                output[outputStart + k] = result;
            }
        }
    }
}
