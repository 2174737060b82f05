namespace LANNELIO;

/// <summary>
/// Tires on each side of an axle: one (single) or two (twin/dual).
/// </summary>
public enum EAxleTireType
{
    None = 0,
    Single = 1,
    Twin = 2,

    SingleTires = Single, profiled = Single,
    TwinTires = Twin, Dual = Twin,
}
