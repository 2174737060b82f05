using System;

namespace LANNELIO;

/// <summary>
/// Sides of an axle that carry tires; combined with | (Left | Right = Both).
/// </summary>
[Flags]
public enum EAxleSides
{
    None = 0,
    Left = 1,
    Right = 2,
    Both = Left | Right,
    Center = 4,

    both = Both,
}
