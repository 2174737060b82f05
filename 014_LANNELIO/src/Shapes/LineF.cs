/*
 * Float line segment stored as two PointF endpoints, with read-only shortcuts for each coordinate.
 */
using System.Drawing;

namespace LANNELIO.Shapes
{
    public struct LineF
    {
        public PointF Point1 { get; set; }
        public PointF Point2 { get; set; }

        /// <summary>
        /// Shortcuts only read the endpoints; to change a coordinate, set Point1 or Point2.
        /// </summary>
        public float X1 => Point1.X;
        public float Y1 => Point1.Y;
        public float X2 => Point2.X;
        public float Y2 => Point2.Y;

        public LineF(PointF point1, PointF point2)
        {
            this.Point1 = point1;
            this.Point2 = point2;
        }

        public LineF(float x1, float y1, float x2, float y2) : this(new PointF(x1, y1), new PointF(x2, y2))
        { }

        /// <summary>
        /// Doubled braces print as literal braces, so the text reads {Point1:{p1}; Point2:{p2}.
        /// </summary>
        public override string ToString() => $"{{Point1:{{{Point1}}}; Point2:{{{Point2}}}";
    }
}
