namespace LANNELIO;

/// <summary>
/// Side of the axle a tire sits on. Files before version 1.5 stored Right as 3.
/// LeftInner is the step between the two sides when a scan sequence walks around the vehicle.
/// </summary>
public enum ESide
{
    None = 0,
    Left = 1,
    LeftInner = 2,
    Center = 3,
    Right = 4,
    Both = 5,

    left = Left,
    right = Right,
}
