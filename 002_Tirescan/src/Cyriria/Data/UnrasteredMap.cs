using System;
using LANNELIO;

namespace Cyriria.Data
{
    public class UnrasteredMap : BaseMap<Coordinate>
    {
        /// <summary>
        /// Points whose value on the given axis equals InvalidValue are skipped. The whole
        /// coordinate holding the smallest value is returned.
        /// </summary>
        public override Coordinate Min(EAxis axis)
        {
            if (Length == 0)
                return Coordinate.Empty;

            float erg = float.MaxValue;
            Coordinate cErg = Coordinate.Empty;

            switch (axis)
            {
                case EAxis.X:
                    for (int i = 0; i < Length; i++)
                        if (RawValues[i].X != Coordinate.InvalidValue && RawValues[i].X < erg)
                        {
                            erg = RawValues[i].X;
                            cErg = RawValues[i];
                        }
                    break;
                case EAxis.Y:
                    for (int i = 0; i < Length; i++)
                        if (RawValues[i].Y != Coordinate.InvalidValue && RawValues[i].Y < erg)
                        {
                            erg = RawValues[i].Y;
                            cErg = RawValues[i];
                        }
                    break;
                case EAxis.Z:
                    for (int i = 0; i < Length; i++)
                        if (RawValues[i].Z != Coordinate.InvalidValue && RawValues[i].Z < erg)
                        {
                            erg = RawValues[i].Z;
                            cErg = RawValues[i];
                        }
                    break;
                default:
                    // An axis other than X, Y or Z throws an exception.
                    throw new InvalidOperationException();
            }

            // If every point was invalid, erg keeps its start value and Empty is returned. A
            // genuine value equal to float.MaxValue would also be reported as Empty.
            if (erg == float.MaxValue)
                return (Coordinate.Empty);

            return cErg;
        }

        public override Coordinate Max(EAxis axis)
        {
            if (Length == 0)
                return Coordinate.Empty;

            float erg = float.MinValue;
            Coordinate cErg = Coordinate.Empty;

            switch (axis)
            {
                case EAxis.X:
                    for (int i = 0; i < Length; i++)
                        if (RawValues[i].X != Coordinate.InvalidValue && RawValues[i].X > erg)
                        {
                            erg = RawValues[i].X;
                            cErg = RawValues[i];
                        }
                    break;
                case EAxis.Y:
                    for (int i = 0; i < Length; i++)
                        if (RawValues[i].Y != Coordinate.InvalidValue && RawValues[i].Y > erg)
                        {
                            erg = RawValues[i].Y;
                            cErg = RawValues[i];
                        }
                    break;
                case EAxis.Z:
                    for (int i = 0; i < Length; i++)
                        if (RawValues[i].Z != Coordinate.InvalidValue && RawValues[i].Z > erg)
                        {
                            erg = RawValues[i].Z;
                            cErg = RawValues[i];
                        }
                    break;
                default:
                    throw new InvalidOperationException();
            }

            // If every point was invalid, Empty is returned. A genuine value equal to
            // float.MinValue would also be reported as Empty.
            if (erg == float.MinValue)
                return (Coordinate.Empty);

            return cErg;
        }
    }
}
