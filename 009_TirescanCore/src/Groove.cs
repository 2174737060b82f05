/*
 * Detects grooves that run along the map's Y axis and fills in their measurements in three steps.
 * FindCirculatingGrooves scans columns left to right and returns Groove objects holding only
 * Position (a column index) and the collected Points. CalculateGrooveLocation then derives Width
 * and Line from those points, and AssignGroovesDepths derives Depth from the map values under
 * them. A Groove keeps Position NaN and Depth -1 until the matching step has run. Equality
 * compares Position, Line, Width and Depth but not Points.
 */
using LANNELIO;
using LANNELIO.Algorithms.Wrapper;
using System;
using System.Collections.Generic;
using System.Linq;
using Tirescan.Data;
using System.Drawing;
using Range = LANNELIO.Range;

namespace Tirescan.Core
{
    public struct GrooveParams
    {
        public float MinDist { get; set; }
        public float MinWidth { get; set; }
        public float MaxWidth { get; set; }
        public float MinDepth { get; set; }
        public float MinLength { get; set; }

        public bool IsEmpty => MinDist == 0 && MinWidth == 0 && MaxWidth == 0 && MinDepth == 0 && MinLength == 0;
    }



    public class Groove
    {
        public float Position { get; set; } = float.NaN;
        public Line Line { get; set; }
        public float Width { get; set; }
        public float Depth { get; set; } = -1;
        public System.Drawing.Point[] Points { get; set; }

        public static bool operator ==(Groove obj1, Groove obj2)
        {
            if (ReferenceEquals(obj1, obj2)) return true;
            if (obj1 is null || obj2 is null) return false;
            return obj1.Position == obj2.Position && obj1.Line == obj2.Line && obj1.Width == obj2.Width && obj1.Depth == obj2.Depth;
        }

        public static bool operator !=(Groove obj1, Groove obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            // Überprüfen, ob das übergebene Objekt vom gleichen Typ ist
            if (!(obj is Groove)) return false;

            // Vergleich der Koordinaten
            return (Groove)obj == this;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    class GrooveAnalyser
    {
        /// <summary>
        /// Sucht die im Uhrzeigersinn umlaufende Rillen auf der map und gibt sie als Array der Schwerpunktsdaten zurück.
        /// </summary>
        public static Groove[] FindCirculatingGrooves(RasteredMap tireDepthMap, GrooveParams param)
        {
            // params
            var distance = param.MinDist;
            var minWidth = param.MinWidth; 
            var maxWidth = param.MaxWidth;
            var minDepth = param.MinDepth; 
            var minLenght = param.MinLength;


            List<Groove> grooves = new List<Groove>();
            // x is also advanced inside the body: past MinWidth whenever a column starts a
            // candidate, and past the whole groove when one is accepted, so one groove is not
            // reported again from its neighbouring columns.
            for (int x = 2; x < tireDepthMap.Width - 2; x++)
            {
                double xPositionSum = 0;
                double widthSum = 0;

                // Finde Profil Anfang
                int yPosition = 1;
                // The groove's top is the first valid row in the upper half, starting at row 1; if
                // none is valid, startIndex ends at the first row at or past half the height.
                for (; yPosition < (tireDepthMap.Height * 0.5d); yPosition++)
                    if (tireDepthMap[x, yPosition] != Coordinate.InvalidValue)
                        break;

                int startIndex = yPosition;

                // The following loop skips rows where the column value is below MinDepth, for at
                // most (Height - startIndex) * (1 - MinLength) rows, so MinLength acts as a
                // fraction, e.g. height 1000, startIndex 10 and MinLength 0.8 allow 198 skipped
                // rows.
                int endIndex = yPosition;

                // Depth check
                for (; yPosition < tireDepthMap.Height; yPosition++)
                    if (!(((yPosition - startIndex) < (tireDepthMap.Height - startIndex) * (1f - minLenght)) && tireDepthMap[x,yPosition] < minDepth)) 
                        break;

                List<System.Drawing.Point> points = new List<System.Drawing.Point>();

                int xBasePositionOld = x;

                // The candidate spans MinWidth in columns from the original x, and the search
                // starts at its middle, e.g. MinWidth 3 mm at FactorX 0.5 mm/pt jumps 6 columns
                // and centres on the old x + 3.
                x = xBasePositionOld + (int)(minWidth / tireDepthMap.FactorX);

                int xBasePositionCurrent = (int)((xBasePositionOld + x) / 2d);

                // cs counts rows whose tracked width reached MinWidth; it is subtracted in the row
                // loop's limit, so only rows that fail the width test use up the allowance.
                int cs = 0;

                // Remembered left and right edges, seeded from the first scanned row; InvalidValue
                // marks them as not yet set.
                float xBasePositionOldMem = Coordinate.InvalidValue;
                float xBasePositionNewMem = Coordinate.InvalidValue;

                for (; yPosition < tireDepthMap.Height && ((yPosition - startIndex - cs) < (((tireDepthMap.Height - startIndex) * (1f - minLenght)))); yPosition++)
                {
                    endIndex = yPosition;

                    // Width check
                    int xPPos = xBasePositionCurrent;
                    // Scans left from the centre until MaxWidth mm is covered, stopping at the
                    // first value below MinDepth, so every collected point has a value of at least
                    // MinDepth.
                    for (; xPPos >= 0 && ((xBasePositionCurrent - xPPos) * tireDepthMap.FactorX) < (maxWidth); xPPos--)
                    {
                        float value = tireDepthMap[xPPos, yPosition];

                        if (value == Coordinate.InvalidValue)
                        {
                            // Extend scan to check for 5 points in from and abort if invalid
                            bool abort = true;
                            // An invalid point only ends the scan when none of the four points
                            // beyond it to the left is valid; otherwise it goes on to the MinDepth
                            // test like any other value.
                            for (int _x = (xPPos - 1); _x >= 0 && _x > (xPPos - 5); _x--)
                            {
                                if (tireDepthMap[_x, yPosition] != Coordinate.InvalidValue)
                                {
                                    abort = false;
                                }
                            }
                            if (abort)
                            {
                                break;
                            }
                        }

                        if (value < minDepth)
                        {
                            break;
                        }

                        points.Add(new System.Drawing.Point(xPPos, yPosition));
                    }

                    // Width check
                    int xPNeg = xBasePositionCurrent;
                    for (; xPNeg < tireDepthMap.Width && (xPNeg - xBasePositionCurrent) * tireDepthMap.FactorX < maxWidth; xPNeg++)
                    {
                        float value = tireDepthMap[xPNeg, yPosition];

                        if (value == Coordinate.InvalidValue)
                        {
                            // Extend scan to check for 5 points in from and abort if invalid
                            bool abort = true;
                            // Here the window runs from one point before xPNeg to four points past
                            // it.
                            for(int _x = (xPNeg -1); _x < tireDepthMap.Width && _x < (xPNeg + 5); _x++)
                            {
                                if(tireDepthMap[_x, yPosition] != Coordinate.InvalidValue)
                                {
                                    abort = false;
                                }
                            }
                            if(abort)
                            {
                                break;
                            }
                        }   

                        if (value < minDepth)
                        {
                            break;
                        }

                        points.Add(new System.Drawing.Point(xPNeg, yPosition));
                    }

                    if (xBasePositionOldMem == Coordinate.InvalidValue) xBasePositionOldMem = xPPos;
                    if (xBasePositionNewMem == Coordinate.InvalidValue) xBasePositionNewMem = xPNeg;

                    // check is diagonal
                    if (xPPos > (xBasePositionOldMem+0.5f))
                    {
                        // Each edge memory moves toward the found edge by at most 0.5 * FactorY /
                        // FactorX columns per row, so the tracked groove can drift diagonally but
                        // one row cannot make it jump, e.g. FactorY 1 mm and FactorX 0.5 mm allow
                        // 1 column per row.
                        xBasePositionOldMem += ((0.5f) * tireDepthMap.FactorY / tireDepthMap.FactorX);
                    } else if (xPPos < (xBasePositionOldMem - 0.5f))
                    {
                        xBasePositionOldMem -= ((0.5f) * tireDepthMap.FactorY / tireDepthMap.FactorX);
                    }

                    if (xPNeg > (xBasePositionNewMem + 0.5f))
                    {
                        xBasePositionNewMem += ((0.5f) * tireDepthMap.FactorY / tireDepthMap.FactorX);
                    }
                    else if (xPNeg < (xBasePositionNewMem - 0.5f))
                    {
                        xBasePositionNewMem -= ((0.5f) * tireDepthMap.FactorY / tireDepthMap.FactorX);
                    }

                    // Width in columns between the remembered edges, excluding one edge column; a
                    // row counts only if this reaches MinWidth in mm.
                    var width = xBasePositionNewMem - xBasePositionOldMem - 1;

                    if (width * tireDepthMap.FactorX >= minWidth)
                    {
                        xPositionSum += xBasePositionCurrent;
                        widthSum += width;
                        cs++;
                    }

                    // Re-centring on the tracked edges lets the next row's scans follow the
                    // groove.
                    xBasePositionCurrent = (int)((xBasePositionOldMem + xBasePositionNewMem) / 2);
                }
                // Accepts when enough rows had full width and the scan ran past the middle row,
                // e.g. startIndex 10, endIndex 910 and MinLength 0.8 need cs of at least 720.
                if (cs > 0 && cs >= (endIndex - startIndex) * minLenght && (endIndex > (tireDepthMap.Height / 2)))
                {
                    // Skips past the accepted groove by its mean width plus (MinWidth + MinDist)
                    // in columns, so the next search starts beyond it.
                    x += ((int)((widthSum / cs) + ((minWidth + distance) / tireDepthMap.FactorX)));

                    Groove gr = new Groove();

                    // Position is the mean centre column over the counted rows, in points rather
                    // than millimetres.
                    gr.Position = ((float)xPositionSum / cs);

                    // Points cover all scanned rows, including those that failed the width test.
                    gr.Points = points.ToArray();

                    grooves.Add(gr);
                }
            }

            return grooves.ToArray();
        }

        public static void CalculateGrooveLocation(Groove groove, BaseTireMap tire)
        {
            // Collapses the points into one X span per row, keyed by Y, widening a row's span
            // whenever a point lies outside it.
            Dictionary<int, Range> origins = new Dictionary<int, Range>();
            foreach (var p in groove.Points ?? Array.Empty<System.Drawing.Point>())
            {
                if (origins.ContainsKey(p.Y))
                {
                    Range t = origins[p.Y];

                    if (p.X < t.Begin)
                        origins[p.Y] = new Range(p.X, t.End - p.X + 1);
                    if (p.X > t.End - 1)
                        origins[p.Y] = new Range(t.Begin, p.X - t.Begin + 1);
                }
                else
                    origins[p.Y] = new Range(p.X, 1);
            }
            float[] widths = new float[origins.Count];
            PointF[] points = new PointF[origins.Count];
            // Each row yields a width in mm and a (Y mm, centre X mm) point, e.g. row 100 covering
            // x 40 to 45 at FactorX 0.5 gives width 3 mm and centre 21.5 mm.
            for (int i = 0; i < origins.Count; i++)
            {
                var entry = origins.ElementAt(i);
                Range range = entry.Value;
                widths[i] = range.Length * tire.FactorX;

                // The row position uses the original Y value stored as the dictionary key.
                points[i] = new PointF(entry.Key * tire.FactorY, (range.Begin + range.Length / 2f) * tire.FactorX);
            }

            
            // The median keeps single outlier rows from shifting the width, and the regression
            // gives the groove's centre X as a function of Y.
            groove.Width = Filters.Median1D(widths, 0, widths.Length);
            groove.Line = GeneralCalc.LineareRegression(points);
        }

        /// <summary>
        /// Only points whose Y lies within treadArea's Top to Bottom (inclusive), or the point
        /// (0,0), contribute; a groove with no such points keeps Depth -1.
        /// </summary>
        public static void AssignGroovesDepths(IEnumerable<Groove> grooves, RasteredMap depthMap, System.Drawing.Rectangle treadArea)
        {
            // check param error
            if (grooves == null || depthMap == null) return;

            foreach (Groove groove in grooves)
            {
                if(groove != null)
                {
                    float min = float.MaxValue, max = float.MinValue;
                    List<float> values = new List<float>();
                    foreach (var p in groove.Points ?? Array.Empty<System.Drawing.Point>())
                    {
                        if((p.Y >= treadArea.Top && p.Y <= treadArea.Bottom) || p.IsEmpty)
                        {
                            float v = depthMap[p.X, p.Y];

                            if (v < min)
                                min = v;
                            if (v > max)
                                max = v;

                            values.Add(v);
                        }
                    }
                    if (values.Count > 0)
                    {
                        // Bins are 0.025 wide over the observed min to max, e.g. values from 5.0
                        // to 5.5 give 20 bins; the depth is then read from this histogram by
                        // TreadAnalyser.GetWeightedValue.
                        Histogram<float> histo = new Histogram<float>((int)Math.Ceiling((max - min) / 0.025f), min, max);
                        foreach (float value in values)
                        {
                            histo.AddDataPoint(value);
                        }
                        groove.Depth = TreadAnalyser.GetWeightedValue(histo, 0.75f, 0.98f).DepthValue;  // geändert 0.95 auf 0.98 damit auch die maximale Tiefe reicht.
                    }
                }
            }
        }
    }
}
