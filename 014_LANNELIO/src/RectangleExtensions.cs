/*
 * Returns corner, edge-midpoint and centre points of Rectangle and RectangleF, plus their aspect
 * ratios.
 */
#region Imports

using System.Drawing;

#endregion

namespace LANNELIO
{
    public static class RectangleExtensions
    {
        #region Methods

        public static Point GetTopLeft(this Rectangle rect)
        {
            return rect.Location;
        }

        public static PointF GetTopLeft(this RectangleF rect)
        {
            return rect.Location;
        }

        public static PointF GetCenterLeft(this RectangleF rect)
        {
            return new PointF(rect.Left, rect.Top + rect.Height / 2);
        }

        /// <summary>
        /// Right equals X + Width, so this point lies just outside the pixels covered by an integer
        /// rectangle. The same holds for Bottom in the other getters.
        /// </summary>
        public static Point GetTopRight(this Rectangle rect)
        {
            return new Point(rect.Right, rect.Top);
        }

        public static PointF GetTopRight(this RectangleF rect)
        {
            return new PointF(rect.Right, rect.Top);
        }

        public static PointF GetCenterRight(this RectangleF rect)
        {
            return new PointF(rect.Right, rect.Top + rect.Height / 2);
        }

        public static PointF GetTopCenter(this RectangleF rect)
        {
            return new PointF(rect.Left + rect.Width / 2, rect.Top);
        }

        public static Point GetBottomRight(this Rectangle rect)
        {
            return new Point(rect.Right, rect.Bottom);
        }

        public static PointF GetBottomRight(this RectangleF rect)
        {
            return new PointF(rect.Right, rect.Bottom);
        }

        public static Point GetBottomLeft(this Rectangle rect)
        {
            return new Point(rect.Left, rect.Bottom);
        }

        public static PointF GetBottomLeft(this RectangleF rect)
        {
            return new PointF(rect.Left, rect.Bottom);
        }

        public static PointF GetBottomCenter(this RectangleF rect)
        {
            return new PointF(rect.Left + rect.Width / 2, rect.Bottom);
        }

        /// <summary>
        /// Dividing by 2f keeps the half-pixel centre of odd sizes. For example, a 0,0,5,5
        /// rectangle gives (2.5, 2.5) instead of (2, 2).
        /// </summary>
        public static PointF GetMid(this Rectangle rect)
        {
            return new PointF(rect.Left + rect.Width / 2f, rect.Top + rect.Height / 2f);
        }

        public static PointF GetMid(this RectangleF rect)
        {
            return new PointF(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
        }

        /// <summary>
        /// RectangleF.IsEmpty is true when either side is zero or negative, so the guard returns 0
        /// in those cases. A 16x9 rectangle gives about 1.78.
        /// </summary>
        public static double GetAspactRatio(this RectangleF rectangle)
        {
            if (rectangle.IsEmpty)
            {
                return 0;
            }

            return rectangle.Width / rectangle.Height;
        }

        /// <summary>
        /// Rectangle.IsEmpty is true only when location and size are all zero. Any other rectangle
        /// reaches the division, which is done in double.
        /// </summary>
        public static double GetAspactRatio(this Rectangle rectangle)
        {
            if (rectangle.IsEmpty)
            {
                return 0;
            }

            return (double)rectangle.Width / rectangle.Height;
        }

        #endregion
    }
}
