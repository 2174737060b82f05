/*
 * Describes a four-cornered shape with integer corners, stored as four named points rather than as
 * a rectangle, so skewed or rotated outlines can be held. GetPoints returns the corners clockwise
 * from top left, and Width, Height and ToRectangle all reduce the shape to its axis-aligned
 * bounding box. Round builds one from the float variant TetragonF.
 */
using System;
using System.Drawing;
using System.Linq;

namespace LANNELIO
{
    /// <summary>
    /// Provides a tetragon instead of a rectangle
    /// </summary>
    /// <remarks>
    /// <para>
    /// targetPoints[0] = topLeftCorner.
    /// targetPoints[1] = topRightCorner.
    /// targetPoints[2] = bottomRightCorner.
    /// targetPoints[3] = bottomLeftCorner.
    /// </para>
    /// </remarks>
    public struct Tetragon
    {
        public Point TopLeft { get; set; }

        public Point TopRight { get; set; }

        public Point BottomRight { get; set; }

        public Point BottomLeft { get; set; }

        /// <summary>
        /// Width and Height are bounding-box extents over all four corners, not edge lengths; for
        /// corners (0,0), (10,2), (12,8), (1,9) Width is 12 and Height is 9.
        /// </summary>
        public float Width
        {
            get
            {
                float left = this.GetPoints().Min(pt => pt.X);
                float right = this.GetPoints().Max(pt => pt.X);
                return right - left;
            }
        }

        public float Height
        {
            get
            {
                float top = this.GetPoints().Min(pt => pt.Y);
                float bottom = this.GetPoints().Max(pt => pt.Y);
                return bottom - top;
            }
        }

        /// <summary>
        /// Checks all six corner pairs, so true means only that the four corners are distinct; it
        /// does not check their order or convexity.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return TopLeft != TopRight && TopLeft != BottomRight && TopLeft != BottomLeft
                      && TopRight != BottomRight && TopRight != BottomLeft && BottomLeft != BottomRight;
            }
        }

        public Tetragon(Point topLeft, Point topRight, Point bottomRight, Point bottomLeft)
        {
            this.TopLeft = topLeft;
            this.TopRight = topRight;
            this.BottomRight = bottomRight;
            this.BottomLeft = bottomLeft;
        }

        public Tetragon(int topLeftX, int topLeftY, int topRightX, int topRightY,
            int bottomRightX, int bottomRightY, int bottomLeftX, int bottomLeftY)
            : this(new Point(topLeftX, topLeftY), new Point(topRightX, topRightY), new Point(bottomRightX, bottomRightY), new Point(bottomLeftX, bottomLeftY))
        {
        }

        /// <summary>
        /// Right and Bottom are X + Width and Y + Height, so the corners sit on the rectangle's
        /// outer edges and ToRectangle returns the same rectangle; a zero width or height makes
        /// corners coincide and the result invalid.
        /// </summary>
        public Tetragon(Rectangle rect)
        {
            this.TopLeft = new Point(rect.Left, rect.Top);
            this.TopRight = new Point(rect.Right, rect.Top);
            this.BottomRight = new Point(rect.Right, rect.Bottom);
            this.BottomLeft = new Point(rect.Left, rect.Bottom);
        }

        public Point[] GetPoints()
        {
            return new[] { TopLeft, TopRight, BottomRight, BottomLeft };
        }

        public Rectangle ToRectangle()
        {
            // Any coinciding corners yield Rectangle.Empty instead of a zero-sized box.
            if (!IsValid)
                return Rectangle.Empty;

            Point[] points = GetPoints();
            if (!points.Any())
                return Rectangle.Empty;
            // The first corner seeds all four bounds, then the loop widens them to the bounding
            // box.
            var minX = points[0].X;
            var minY = points[0].Y;
            var maxX = minX;
            var maxY = minY;
            foreach (Point point in GetPoints())
            {
                if (point.X < minX)
                    minX = point.X;
                if (point.Y < minY)
                    minY = point.Y;
                if (point.X > maxX)
                    maxX = point.X;
                if (point.Y > maxY)
                    maxY = point.Y;
            }
            return new Rectangle(minX, minY, maxX - minX, maxY - minY);
        }

        /// <summary>
        /// Rounds each corner's coordinates to the nearest integer.
        /// </summary>
        public static Tetragon Round(TetragonF tetragonF)
        {
            return new Tetragon(
                    Point.Round(tetragonF.TopLeft),
                    Point.Round(tetragonF.TopRight),
                    Point.Round(tetragonF.BottomRight),
                    Point.Round(tetragonF.BottomLeft));
        }

        /// <summary>
        /// Gets the max length of width of the point set.
        /// </summary>
        /// <returns></returns>
        public int GetSideLengthHorizontal()
        {
            // Differences of the top and bottom edges' X values, not Euclidean lengths; for
            // TL(0,0), TR(10,2), BR(12,8), BL(1,9) this is max(10, 11) = 11, and mirrored corners
            // give negative values.
            return Math.Max(TopRight.X - TopLeft.X, BottomRight.X - BottomLeft.X);
        }

        /// <summary>
        /// Gets the max length of height of the point set.
        /// </summary>
        /// <returns></returns>
        public int GetSideLengthVertical()
        {
            // Same rule vertically: for those corners max(9 - 0, 8 - 2) = 9.
            return Math.Max(BottomLeft.Y - TopLeft.Y, BottomRight.Y - TopRight.Y);
        }

        public static TetragonF Empty;
    }
}
