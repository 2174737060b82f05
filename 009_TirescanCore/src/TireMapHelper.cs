using Tirescan.Data;

namespace Tirescan.Core;

/// <summary>
/// Provides common helper methods for <see cref="TireMap"/> and <see cref="TireMapSegment"/>
/// </summary>
public static class TireMapHelper
{
    /// <summary>
    /// Returns the tire map where the base tire map is associated with (e.g. measurements, ...)
    /// </summary>
    /// <returns>Returns the <see cref="TireMap"/> to the given <paramref name="baseTireMap"/>. Otherwise returns null</returns>
    public static TireMap? GetSourceTireMap(IBaseMap? baseTireMap)
    {
        TireMap? tireMap = null;

        if (baseTireMap is TireMap srcTireMap)
        {
            tireMap = srcTireMap;
        }
        else if (baseTireMap is TireMapSegment tireSegment)
        {
            tireMap = tireSegment.ParentTire;
        }

        return tireMap;
    }
}
