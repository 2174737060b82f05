/*
 * Adds an ellipse to a GraphicsPath, optionally rotated about the ellipse's centre. The method
 * does this by transforming the whole path around the add.
 */
#region Imports

using System.Drawing;
using System.Drawing.Drawing2D;

#endregion

namespace LANNELIO
{
    public static class GraphicsPathExtensions
    {
        #region Methods

        /// <summary>
        /// A positive angle applies a rotation about the ellipse centre to every point already in
        /// the path. The ellipse is then added, and finally the whole path gets the opposite
        /// rotation about that centre.
        /// </summary>
        public static void AddEllipse(this GraphicsPath source, float x, float y, float width, float height, float angle = 0)
        {
            Matrix mat = null;
            PointF midPoint = PointF.Empty;

            if (angle > 0)
            {
                mat = new Matrix();
                midPoint = new PointF(x + width / 2, y + height / 2);
                mat.RotateAt(angle, midPoint);
                source.Transform(mat);
            }

            source.AddEllipse(x, y, width, height);

            if (mat != null)
            {
                // Reset clears the first rotation so the matrix holds only the opposite rotation.
                mat.Reset();
                mat.RotateAt(-angle, midPoint);
                source.Transform(mat);
            }
        }

        #endregion
    }
}
