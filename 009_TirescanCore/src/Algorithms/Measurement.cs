using Tirescan.Data;

namespace LANNELIO.Algorithms.Wrapper
{
    /// <summary>Depth measurements on a map against its envelope.</summary>
    public static class Measurement
    {
        /// <summary>
        /// Depth of every cell: envelope minus surface. Cells where either is invalid get
        /// <see cref="Coordinate.InvalidValue"/>.
        /// </summary>
        public static float[] MeasureAllDepth(RasteredMap map, EnvelopeMap envelope)
        {
            if (map == null)
            {
                return Array.Empty<float>();
            }
            float invalid = Coordinate.InvalidValue;
            var depths = new float[map.Length];
            for (int i = 0; i < depths.Length; i++)
            {
                float surface = map[i];
                float top = envelope != null && i < envelope.Length ? envelope[i] : invalid;
                depths[i] = surface == invalid || top == invalid ? invalid : Math.Max(0, top - surface);
            }
            return depths;
        }

        /// <summary>
        /// Places a round stamp of the point's diameter on the envelope at the measure point and
        /// returns the deepest surface point under it (location in mm, Z from the surface). When no
        /// cell under the stamp has a depth, X, Y and Z are all invalid.
        /// </summary>
        public static DataPoint MeasureDepthWithStamp(RasteredMap map, EnvelopeMap envelope, MeasureStampDepth measurePoint)
        {
            float invalid = Coordinate.InvalidValue;
            var none = new DataPoint(invalid, invalid, invalid);
            if (map == null || envelope == null || measurePoint == null || map.FactorX <= 0 || map.FactorY <= 0)
            {
                return none;
            }
            var center = map.GetIndex(measurePoint.Point.Location);
            float radius = Math.Max(measurePoint.StampDiameter / 2, Math.Max(map.FactorX, map.FactorY) / 2);
            int rx = (int)Math.Ceiling(radius / map.FactorX), ry = (int)Math.Ceiling(radius / map.FactorY);
            int bestX = -1, bestY = -1;
            float bestDepth = float.MinValue;
            for (int y = (int)Math.Round(center.Y) - ry; y <= (int)Math.Round(center.Y) + ry; y++)
            {
                for (int x = (int)Math.Round(center.X) - rx; x <= (int)Math.Round(center.X) + rx; x++)
                {
                    if (x < 0 || y < 0 || x >= map.Width || y >= map.Height)
                        continue;
                    float dx = (x - center.X) * map.FactorX, dy = (y - center.Y) * map.FactorY;
                    if (dx * dx + dy * dy > radius * radius)
                        continue;
                    int i = y * map.Width + x;
                    float surface = map[i], top = i < envelope.Length ? envelope[i] : invalid;
                    if (surface == invalid || top == invalid || top - surface <= bestDepth)
                        continue;
                    bestDepth = top - surface;
                    bestX = x;
                    bestY = y;
                }
            }
            if (bestX < 0)
            {
                return none;
            }
            return new DataPoint(map.GetAbsolute(bestX, bestY), EPinType.Surface) { Z = map[bestY * map.Width + bestX] };
        }
    }
}
