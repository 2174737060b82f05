using System.Drawing;

namespace LANNELIO.Algorithms.Wrapper
{
    /// <summary>General numeric helpers of the measurement algorithms.</summary>
    public static class GeneralCalc
    {
        /// <summary>
        /// Value at <paramref name="x"/> on the straight line through (x1, y1) and (x2, y2). Outside
        /// the two points the line is extended.
        /// </summary>
        public static float LinearInterpolation(float x1, float y1, float x2, float y2, float x)
        {
            if (x2 == x1)
            {
                return y1;
            }
            return y1 + (x - x1) * (y2 - y1) / (x2 - x1);
        }

        /// <summary>
        /// Least-squares line y = Slope * x + Offset through the points. Null for fewer than two
        /// points or when all points share one x.
        /// </summary>
        public static Line LineareRegression(PointF[] points)
        {
            if (points == null || points.Length < 2)
            {
                return null;
            }
            double meanX = points.Average(p => (double)p.X);
            double meanY = points.Average(p => (double)p.Y);
            double sxx = 0, sxy = 0;
            foreach (var p in points)
            {
                sxx += (p.X - meanX) * (p.X - meanX);
                sxy += (p.X - meanX) * (p.Y - meanY);
            }
            if (sxx == 0)
            {
                return null;
            }
            double slope = sxy / sxx;
            return new Line((float)slope, (float)(meanY - slope * meanX));
        }

        /// <summary>
        /// Circle that fits the points best (algebraic least squares): center in the plane of the
        /// points and radius. Empty for fewer than three points or points on a straight line.
        /// </summary>
        public static Radius RadiusMeasurementAutomatic(PointF[] points)
        {
            if (points == null || points.Length < 3)
            {
                return Radius.Empty;
            }
            // Shift to the mean for numerical stability, then solve
            // [suu suv; suv svv] * [uc; vc] = 0.5 * [suuu + suvv; svvv + svuu].
            double mx = points.Average(p => (double)p.X), my = points.Average(p => (double)p.Y);
            double suu = 0, svv = 0, suv = 0, suuu = 0, svvv = 0, suvv = 0, svuu = 0;
            foreach (var p in points)
            {
                double u = p.X - mx, v = p.Y - my;
                suu += u * u; svv += v * v; suv += u * v;
                suuu += u * u * u; svvv += v * v * v; suvv += u * v * v; svuu += v * u * u;
            }
            double det = suu * svv - suv * suv;
            if (Math.Abs(det) < 1e-12)
            {
                return Radius.Empty;
            }
            double b1 = 0.5 * (suuu + suvv), b2 = 0.5 * (svvv + svuu);
            double uc = (b1 * svv - b2 * suv) / det;
            double vc = (suu * b2 - suv * b1) / det;
            double r = Math.Sqrt(uc * uc + vc * vc + (suu + svv) / points.Length);
            return new Radius(new PointF((float)(uc + mx), (float)(vc + my)), (float)r);
        }
    }

    /// <summary>A straight line y = Slope * x + Offset.</summary>
    public class Line
    {
        public float Slope { get; }
        public float Offset { get; }

        /// <summary>Angle to the x axis in degrees.</summary>
        public float Angle => (float)(Math.Atan(Slope) * 180 / Math.PI);

        public Line(float slope, float offset)
        {
            Slope = slope;
            Offset = offset;
        }
    }
}
