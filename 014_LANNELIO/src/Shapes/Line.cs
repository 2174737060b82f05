/*
 * Integer line segment given by two System.Drawing points, with a conversion from the float LineF.
 */
using System.Drawing;

namespace LANNELIO.Shapes
{
    public struct Line
    {
        public Point Point1 { get; set; }
        public Point Point2 { get; set; }

        public Line(Point point1, Point point2)
        {
            this.Point1 = point1;
            this.Point2 = point2;
        }

        public Line(int x1, int y1, int x2, int y2) : this (new Point(x1, y1),  new Point(x2, y2))
        {
        }

        public static Line FromLineF(LineF lineF)
        {
            // Point.Round rounds each coordinate to the nearest integer, so endpoint (1.6, 2.4)
            // becomes (2, 2).
            return new Line(Point.Round(lineF.Point1), Point.Round(lineF.Point2));
        }

        public override string ToString() => $"Point1:{Point1}; Point2:{Point2}";
    }
}
