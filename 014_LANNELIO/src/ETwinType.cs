namespace LANNELIO;

/// <summary>
/// Place of a tire in a twin (dual) set on one axle side; Single for a tire without twin.
/// </summary>
public enum ETwinType
{
    Single = 0,
    InnerPos = 1,
    OuterPos = 2,

    None = Single, none = Single, NoTwin = Single,
    Inner = InnerPos, InnerTwin = InnerPos, Inside = InnerPos, InnerLeft = InnerPos, Outer1 = InnerPos,
    Outer = OuterPos, OuterTwin = OuterPos, Outside = OuterPos, OuterRight = OuterPos, Outer2 = OuterPos,
}
