/*
 * Builds a closed GraphicsPath for a rectangle, rounding only the corners selected in a
 * RectangleCorners flag set. The outline runs clockwise from the top-left. Each corner gets either
 * an arc or two straight lines meeting at the sharp corner, joined by straight edges. The
 * overloads fill in the defaults: all corners and radius 5.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace LANNELIO;

public static class GraphicsRoundedRectangle
{
    public static GraphicsPath Create(int x, int y, int width, int height, int radius, RectangleCorners corners)
    {
        int xw = x + width;
        int yh = y + height;
        int xwr = xw - radius;
        int yhr = yh - radius;
        int xr = x + radius;
        int yr = y + radius;
        // Arcs are drawn inside a square of side 2*radius. For x=0, y=0, width=100, radius=10, the
        // top-right arc box starts at x=80.
        int r2 = radius * 2;
        int xwr2 = xw - r2;
        int yhr2 = yh - r2;

        GraphicsPath p = new GraphicsPath();
        p.StartFigure();

        //Top Left Corner
        if ((RectangleCorners.TopLeft & corners) == RectangleCorners.TopLeft)
        {
            // Sweeps 90 degrees from the left side (180) to the top (270), ending at (xr, y),
            // where the top edge begins.
            p.AddArc(x, y, r2, r2, 180, 90);
        }
        else
        {
            // A sharp corner is traced through the corner point. The lines start and end at the
            // same points an arc would, so the edges connect the same way either way.
            p.AddLine(x, yr, x, y);
            p.AddLine(x, y, xr, y);
        }

        // Each straight edge runs between the radius-inset points. With width 100 and radius 10,
        // the top edge is (10,0) to (90,0).
        p.AddLine(xr, y, xwr, y);

        //Top Right Corner
        if ((RectangleCorners.TopRight & corners) == RectangleCorners.TopRight)
        {
            p.AddArc(xwr2, y, r2, r2, 270, 90);
        }
        else
        {
            p.AddLine(xwr, y, xw, y);
            p.AddLine(xw, y, xw, yr);

        }

        p.AddLine(xw, yr, xw, yhr);

        //Bottom Right Corner
        if ((RectangleCorners.BottomRight & corners) == RectangleCorners.BottomRight)
        {
            p.AddArc(xwr2, yhr2, r2, r2, 0, 90);
        }
        else
        {
            p.AddLine(xw, yhr, xw, yh);
            p.AddLine(xw, yh, xwr, yh);
        }

        p.AddLine(xwr, yh, xr, yh);

        //Bottom Left Corner
        if ((RectangleCorners.BottomLeft & corners) == RectangleCorners.BottomLeft)
        {
            p.AddArc(x, yhr2, r2, r2, 90, 90);
        }
        else
        {
            p.AddLine(xr, yh, x, yh);
            p.AddLine(x, yh, x, yhr);
        }

        p.AddLine(x, yhr, x, yr);

        p.CloseFigure();
        return p;
    }

    /// <summary>
    /// Every overload ends in the six-argument Create; calls without a radius use 5, and calls
    /// without corners round all four.
    /// </summary>
    public static GraphicsPath Create(Rectangle rect, int radius, RectangleCorners c) => Create(rect.X, rect.Y, rect.Width, rect.Height, radius, c);
    public static GraphicsPath Create(int x, int y, int width, int height, int radius) => Create(x, y, width, height, radius, RectangleCorners.All);
    public static GraphicsPath Create(Rectangle rect, int radius) => Create(rect.X, rect.Y, rect.Width, rect.Height, radius);
    public static GraphicsPath Create(int x, int y, int width, int height) => Create(x, y, width, height, 5);
    public static GraphicsPath Create(Rectangle rect) => Create(rect.X, rect.Y, rect.Width, rect.Height);
}
