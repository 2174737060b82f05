using System.Drawing;

namespace LANNELIO
{
    /// <summary>
    /// Radius - describes a circle by its center point and its radius value.
    /// </summary>
    public struct Radius
    {
        public PointF CenterPoint { get; set; }

        public float Value { get; set; }
        #region Operations and Properties

        public bool IsEmpty
        {
            get
            {
                // A circle centered at the origin with radius 0 reads as empty, whether or not it
                // was set explicitly.
                return this.CenterPoint.IsEmpty && this.Value == 0;
            }
        }

        /// <value>
        /// Returns a Radius struct that has both center point and value set to zero.
        /// </value>
        public static Radius Empty
        {
            get
            {
                return new Radius();
            }
        }

        public Radius(PointF centerPoint, float value)
        {
            this.CenterPoint = centerPoint;
            this.Value = value;
        }
        #endregion
    }
}
