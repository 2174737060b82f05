/*
 * Treats the first SectorsMeasurePoint in a tire map's MeasurePoints as its tread depths, for
 * reading, testing and replacing them. A null map reads as having none, and setting on it does
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Tirescan.Data;

namespace Tirescan.Core
{
    public static class BaseTireMapExtensions
    {
        public static bool HasTreadDepths(this BaseTireMap tireMap)
        {
            return GetTreadDepths(tireMap) != null;
        }

        public static SectorsMeasurePoint? GetTreadDepths(this BaseTireMap tireMap)
        {
            if (tireMap == null)
            {
                return null;
            }
            // OfType skips points of other types, and FirstOrDefault yields null when the map has
            // no sectors point.
            return tireMap.MeasurePoints.OfType<SectorsMeasurePoint>().FirstOrDefault();
        }

        public static void SetTreadDepths(this BaseTireMap tireMap, SectorsMeasurePoint mpoint)
        {
            if (tireMap == null)
            {
                return;
            }
            var point = tireMap.GetTreadDepths();
            if (point != null)
            {
                // Only the first sectors point is removed before the new one is appended at the
                // end.
                tireMap.MeasurePoints.Remove(point);
            }

            tireMap.MeasurePoints.Add(mpoint);
        }
    }
}
