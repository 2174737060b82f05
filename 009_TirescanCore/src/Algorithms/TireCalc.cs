using System.Drawing;

namespace LANNELIO.Algorithms.Wrapper
{
    /// <summary>Calculations on tire profiles.</summary>
    public static class TireCalc
    {
        /// <summary>
        /// Replaces the values (Y) of the line by its upper envelope: the upper convex hull over the
        /// highest value of every <paramref name="window"/> samples, so grooves and other dips are
        /// bridged from one tread top to the next. Invalid values are ignored and stay invalid.
        /// </summary>
        public static void Envelope2D(ref PointF[] line, uint window, float invalidValue)
        {
            if (line == null || line.Length == 0 || window == 0)
            {
                return;
            }
            // The highest valid point of each step.
            var tops = new List<PointF>();
            for (int begin = 0; begin < line.Length; begin += (int)window)
            {
                int best = -1;
                for (int i = begin; i < Math.Min(line.Length, begin + (int)window); i++)
                {
                    if (line[i].Y != invalidValue && !float.IsNaN(line[i].Y) && (best < 0 || line[i].Y > line[best].Y))
                        best = i;
                }
                if (best >= 0)
                    tops.Add(line[best]);
            }
            // Upper hull (monotone chain; the points are ordered by X).
            var hull = new List<PointF>();
            foreach (var p in tops)
            {
                while (hull.Count >= 2 && Cross(hull[hull.Count - 2], hull[hull.Count - 1], p) >= 0)
                    hull.RemoveAt(hull.Count - 1);
                hull.Add(p);
            }
            int segment = 0;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i].Y == invalidValue || float.IsNaN(line[i].Y) || hull.Count == 0)
                    continue;
                float x = line[i].X;
                while (segment + 1 < hull.Count - 1 && hull[segment + 1].X < x)
                    segment++;
                float top;
                if (hull.Count == 1 || x <= hull[0].X)
                    top = hull[0].Y;
                else if (x >= hull[hull.Count - 1].X)
                    top = hull[hull.Count - 1].Y;
                else
                {
                    var a = hull[segment];
                    var b = hull[segment + 1];
                    top = a.Y + (x - a.X) * (b.Y - a.Y) / (b.X - a.X);
                }
                line[i].Y = Math.Max(top, line[i].Y);
            }
        }

        private static float Cross(PointF o, PointF a, PointF b) => (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);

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
    }
}
