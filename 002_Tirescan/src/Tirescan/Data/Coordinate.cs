/*
 * Holds a point as three float components and compares points by their values. A component of
 * float.MinValue means no value. The default constructor leaves every component at that marker, so
 * both a new instance and the shared Empty instance report IsValid as false. Equals, the equality
 * operators and GetHashCode all work from the three components.
 */
using System;
using System.Numerics;

namespace Tirescan.Data
{
    [Serializable]
    public class Coordinate
    {
        public float X { get; set; } = float.MinValue;

        public float Y { get; set; } = float.MinValue;

        public float Z { get; set; } = float.MinValue;
        public Coordinate()
        {
        }

        public Coordinate(float x, float y, float z) : this()
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static float _invalidValue = float.MinValue;

        public static float InvalidValue => _invalidValue;

        /// <summary>
        /// True only when none of the three components equals InvalidValue; for example (1, 2,
        /// float.MinValue) is not valid.
        /// </summary>
        public bool IsValid => X != InvalidValue && Y != InvalidValue && Z != InvalidValue;

        private static Coordinate _empty = new Coordinate();
        public static Coordinate Empty => _empty;

        public override bool Equals(object? obj)
        {
            // The exact-type check means a Coordinate never equals an instance of a derived type,
            // even when all components match.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            return this == obj as Coordinate;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode();
        }

        /// <summary>
        /// Two nulls or the same reference count as equal. Components are then compared with float
        /// ==, so two distinct instances holding NaN in X are unequal.
        /// </summary>
        public static bool operator ==(Coordinate? obj1, Coordinate? obj2)
        {
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }

            // Null-Prüfung: Wenn eine der beiden null ist, sind sie nicht gleich.
            if (obj1 is null || obj2 is null)
            {
                return false;
            }

            // Vergleich der Properties: Z, Y und X müssen gleich sein.
            return obj1.Z == obj2.Z && obj1.Y == obj2.Y && obj1.X == obj2.X;
        }

        public static bool operator !=(Coordinate obj1, Coordinate obj2)
        {
            return !(obj1 == obj2);
        }

        public override string ToString()

            => "X: " + this.X.ToString() + "\t Y: " + this.Y.ToString() + "\t Z: " + this.Z.ToString();
    }
}
