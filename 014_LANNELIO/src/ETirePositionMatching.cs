using System;

namespace LANNELIO;

/// <summary>
/// What <see cref="TirePosition.Equals(object, ETirePositionMatching)"/> leaves out of the comparison.
/// Spare flag, axle and side are always compared.
/// </summary>
[Flags]
public enum ETirePositionMatching
{
    ExactMatch = 0,
    IgnoreVehiclePos = 1,
    IgnoreTwinPos = 2,

    All = ExactMatch, Single = ExactMatch,
    Default = IgnoreVehiclePos, IgnoreVehicleSegment = IgnoreVehiclePos,
    WithoutTireType = IgnoreTwinPos, AxisLocation = IgnoreTwinPos, SingleSupport = IgnoreTwinPos, AllowOppositeTire = IgnoreTwinPos,
    IgnoreLocation = IgnoreVehiclePos | IgnoreTwinPos,
}
