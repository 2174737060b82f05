/*
 * Holds a mutable 3D point as three floats. Empty returns a new (0, 0, 0) on each access, equal in
 * value to default(Point3D). ToString prints the coordinates as "X; Y; Z".
 */
namespace LANNELIO.Devices
{
    public struct Point3D
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        private static Point3D _empty => new Point3D(0, 0, 0);

        public static Point3D Empty => _empty;

        public Point3D(float x, float y, float z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public override string ToString()
        {
            return $"{X}; {Y}; {Z}";
        }
    }
}
