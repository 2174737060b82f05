using System;

namespace LANNELIO;

/// <summary>
/// Corners of a rectangle that <see cref="GraphicsRoundedRectangle"/> rounds.
/// </summary>
[Flags]
public enum RectangleCorners
{
    None = 0,
    TopLeft = 1,
    TopRight = 2,
    BottomLeft = 4,
    BottomRight = 8,
    All = TopLeft | TopRight | BottomLeft | BottomRight,
}
