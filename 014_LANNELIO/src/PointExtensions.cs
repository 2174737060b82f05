/*
 * True only when both coordinates are int.MinValue, a marker that is distinct from Point.Empty at
 * (0,0).
 */
#region Imports

using System.Drawing;

#endregion

namespace LANNELIO
{
    public static class PointExtensions
    {
        #region Methods

        public static bool IsReallyEmpty(this Point pt)
        {
            return pt.X == int.MinValue && pt.Y == int.MinValue;
        }

        #endregion
    }
}
