/*
 * Holds loose 3-D coordinates rather than a grid. Min and Max scan the raw values for the point
 * with the extreme component on one axis, skipping components equal to Coordinate.InvalidValue.
 * ParseMap reads the points from text lines and stores them as one row.
 */
using System;
using LANNELIO;

namespace Tirescan.Data
{
    public class UnrasteredMap : BaseMap<Coordinate>
    {
        public override Coordinate Min(EAxis axis)
        {
            // An empty map yields Coordinate.Empty instead of scanning.
            if (Length == 0)
                return Coordinate.Empty;

            // Starting at float.MaxValue lets any valid component replace it. The strict < keeps
            // the first of equal minima. For example, X values 3, invalid, 1, 1 return the third
            // point.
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
                    // Any axis value other than X, Y or Z throws.
                    throw new InvalidOperationException();
            }

            // If erg is unchanged, every component on that axis was invalid, so the result is
            // Coordinate.Empty.
            if (erg == float.MaxValue)
                return (Coordinate.Empty);

            return cErg;
        }

        public override Coordinate Max(EAxis axis)
        {
            if (Length == 0)
                return Coordinate.Empty;

            // float.MinValue is the most negative finite float, so any valid component, including
            // negative ones, can replace it.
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

            // If erg is unchanged, no valid component was found and the result is
            // Coordinate.Empty.
            if (erg == float.MinValue)
                return (Coordinate.Empty);

            return cErg;
        }

        /// <summary>
        /// Reads one point per line as "x y z" (blank or ';' separated, decimal point). The map
        /// becomes one row of all points.
        /// </summary>
        public override bool ParseMap(string rawData, bool logError)
        {
            try
            {
                // Splitting on both CR and LF with empty entries removed handles CRLF line
                // endings. Lines holding only separators split to nothing and are filtered out
                // before the three-value check.
                var points = (rawData ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(line => line.Split(new[] { ' ', '\t', ';' }, StringSplitOptions.RemoveEmptyEntries))
                    .Where(values => values.Length > 0)
                    .Select(values =>
                    {
                        // Each point needs exactly three values. For example, "1.5;2 3" is
                        // accepted, while "1 2" throws and fails the whole parse.
                        if (values.Length != 3)
                            throw new FormatException("A point needs three values.");
                        // The invariant culture makes the decimal point "." regardless of the
                        // machine's culture settings.
                        var v = values.Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                        return new Coordinate(v[0], v[1], v[2]);
                    })
                    .ToArray();
                // The last argument is 1 when there are points and 0 when the text held none,
                // matching the single row described in the summary.
                Set(points, points.Length, points.Length > 0 ? 1 : 0);
                return true;
            }
            catch (Exception ex)
            {
                if (logError)
                    Logger.Log(ex, "Failed to parse map data", ELogType.Error);
                // Any parse error ends here before Set is reached, so this call leaves the map's
                // data unchanged and returns false.
                return false;
            }
        }
    }
}
