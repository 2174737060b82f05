/*
 * Float-precision four-corner shape matching the integer Tetragon, with corners held as PointF in
 * clockwise order from top left. Width and Height measure the bounding box of the corners, and
 * ToRectangle returns that box as a RectangleF. Unlike the integer version, ToRectangle does not
 * consult IsValid, so coinciding corners produce a zero-sized box rather than an empty result.
 */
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
    public struct TetragonF
    {
        public PointF TopLeft { get; set; }

        public PointF TopRight { get; set; }

        public PointF BottomRight { get; set; }

        public PointF BottomLeft { get; set; }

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

        public bool IsValid
        {
            get
            {
                // Compares every pair of the four corners with exact float equality, so corners
                // differing by any tiny amount count as distinct.
                return TopLeft != TopRight && TopLeft != BottomRight && TopLeft != BottomLeft
                      && TopRight != BottomRight && TopRight != BottomLeft && BottomLeft != BottomRight;
            }
        }

        public TetragonF(PointF topLeft, PointF topRight, PointF bottomRight, PointF bottomLeft)
        {
            this.TopLeft = topLeft;
            this.TopRight = topRight;
            this.BottomRight = bottomRight;
            this.BottomLeft = bottomLeft;
        }

        public TetragonF(float topLeftX, float topLeftY, float topRightX, float topRightY,
            float bottomRightX, float bottomRightY, float bottomLeftX, float bottomLeftY)
            : this(new PointF(topLeftX, topLeftY), new PointF(topRightX, topRightY), new PointF(bottomRightX, bottomRightY), new PointF(bottomLeftX, bottomLeftY))
        {
        }

        /// <summary>
        /// Corners land on Right and Bottom, which are Left + Width and Top + Height, so
        /// ToRectangle returns the same rectangle.
        /// </summary>
        public TetragonF(RectangleF rect)
        {
            this.TopLeft = new PointF(rect.Left, rect.Top);
            this.TopRight = new PointF(rect.Right, rect.Top);
            this.BottomRight = new PointF(rect.Right, rect.Bottom);
            this.BottomLeft = new PointF(rect.Left, rect.Bottom);
        }

        public PointF[] GetPoints()
        {
            return new[] { TopLeft, TopRight, BottomRight, BottomLeft };
        }

        public RectangleF ToRectangle()
        {
            // NaN marks a bound not yet set, so the first corner seeds all four bounds and later
            // corners only widen them.
            float minX = float.NaN;
            float minY = float.NaN;
            float maxX = float.NaN;
            float maxY = float.NaN;
            foreach (var point in GetPoints())
            {
                if (float.IsNaN(minX) || point.X < minX)
                    minX = point.X;
                if (float.IsNaN(minY) || point.Y < minY)
                    minY = point.Y;
                if (float.IsNaN(maxX) || point.X > maxX)
                    maxX = point.X;
                if (float.IsNaN(maxY) || point.Y > maxY)
                    maxY = point.Y;
            }
            // For corners (0.5,0), (10,2), (12,8), (1,9.5) this gives RectangleF(0.5, 0, 11.5,
            // 9.5).
            return new RectangleF(minX, minY, maxX - minX, maxY - minY);
        }

        /// <summary>
        /// Left at its default, so all four corners are (0,0) and IsValid is false.
        /// </summary>
        public static TetragonF Empty;
    }
}
