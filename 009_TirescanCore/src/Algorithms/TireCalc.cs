using System.Drawing;

namespace LANNELIO.Algorithms.Wrapper
{
    /// <summary>Calculations on tire profiles.</summary>
    public static class TireCalc
    {
        /// <summary>
        /// Replaces the values (Y) of the line by its upper envelope: a morphological closing
        /// (maximum, then minimum) over <paramref name="window"/> samples, which bridges grooves
        /// narrower than the window and keeps the shape of the tread. Invalid values are ignored and
        /// stay invalid.
        /// </summary>
        public static void Envelope2D(ref PointF[] line, uint window, float invalidValue)
        {
            if (line == null || line.Length == 0 || window == 0)
            {
                return;
            }
            int half = Math.Max(1, (int)window / 2);
            var values = line.Select(p => p.Y).ToArray();
            var dilated = SlidingExtreme(values, half, invalidValue, true);
            var closed = SlidingExtreme(dilated, half, invalidValue, false);
            for (int i = 0; i < line.Length; i++)
            {
                line[i].Y = closed[i];
            }
        }

        /// <summary>
        /// Finds the tread (running surface) in one row of the map: the part around the highest point
        /// where the surface rises or falls less steeply than <paramref name="flankAngle"/> degrees.
        /// Returns the first and last column of the tread, or an empty range when the tread is
        /// narrower than <paramref name="minWidthRatio"/> of the row. <paramref name="treadAngle"/> is
        /// the tilt of the tread between its two edges in degrees.
        /// </summary>
        public static Range FindTireTread(float[] values, int width, int height, int row, float factorX, float flankAngle, float minWidthRatio, out float treadAngle)
        {
            treadAngle = 0;
            if (values == null || width < 2 || row < 0 || row >= height || values.Length < width * height || factorX <= 0)
            {
                return Range.Empty;
            }
            float invalid = Tirescan.Data.Coordinate.InvalidValue;
            int offset = row * width;
            int top = -1;
            for (int x = 0; x < width; x++)
            {
                float v = values[offset + x];
                if (v != invalid && !float.IsNaN(v) && (top < 0 || v > values[offset + top]))
                {
                    top = x;
                }
            }
            if (top < 0)
            {
                return Range.Empty;
            }
            // The slope is taken over about 2 mm so that single noisy samples do not end the tread.
            int step = Math.Max(1, (int)Math.Round(2 / factorX));
            double maxSlope = Math.Tan(Math.Min(Math.Abs(flankAngle), 89) * Math.PI / 180);
            int begin = Walk(values, offset, width, top, -step, factorX, maxSlope, invalid);
            int end = Walk(values, offset, width, top, step, factorX, maxSlope, invalid);
            if (end - begin + 1 < width * minWidthRatio)
            {
                return Range.Empty;
            }
            treadAngle = (float)(Math.Atan((values[offset + end] - values[offset + begin]) / ((end - begin) * factorX)) * 180 / Math.PI);
            return new Range(begin, end - begin);
        }

        private static int Walk(float[] values, int offset, int width, int start, int step, float factorX, double maxSlope, float invalid)
        {
            int x = start;
            while (true)
            {
                int next = x + step;
                if (next < 0 || next >= width)
                {
                    // The last samples up to the border count as long as they are valid.
                    next = step < 0 ? 0 : width - 1;
                    if (next == x || values[offset + next] == invalid)
                    {
                        return x;
                    }
                }
                float v0 = values[offset + x], v1 = values[offset + next];
                if (v1 == invalid || float.IsNaN(v1) || Math.Abs(v1 - v0) / (Math.Abs(next - x) * factorX) > maxSlope)
                {
                    return x;
                }
                x = next;
            }
        }

        private static float[] SlidingExtreme(float[] values, int half, float invalidValue, bool maximum)
        {
            var result = new float[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] == invalidValue)
                {
                    result[i] = invalidValue;
                    continue;
                }
                float extreme = values[i];
                for (int j = Math.Max(0, i - half); j <= Math.Min(values.Length - 1, i + half); j++)
                {
                    float v = values[j];
                    if (v != invalidValue && (maximum ? v > extreme : v < extreme))
                    {
                        extreme = v;
                    }
                }
                result[i] = extreme;
            }
            return result;
        }
    }
}
