/*
 * Splits a map holding several tires side by side into one rectangle per tire and copies each out
 * as its own map. FindSeparations(RasteredMap) reduces the map to a cross section with
 * CrossSection, which keeps the most frequent height of each column and smooths it with
 * MovingAverage. It then passes that line, with the map's valid-point share, to the array
 * overload. That overload cuts the line into overlapping segments, marks runs of flat,
 * well-covered segments as tire profile, and widens each run to the lowest nearby points with the
 * two flank searches. Separate then copies each resulting rectangle into a caller-supplied map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tirescan.Data;
using LANNELIO;

using System.Drawing;
using static System.Formats.Asn1.AsnWriter;
using System.Reflection.Metadata;

namespace Tirescan.Core
{
    public class TiresSeparator
    {
        /// <summary>
        /// A column of the cross section is used only when more than this share of its rows is
        /// valid.
        /// </summary>
        public static float MapPercentageValidForXToCount { get; set; } = 0.06f;

        /// <summary>
        /// Window used to smooth the cross section; for an odd size the filter averages that many
        /// positions centred on each point.
        /// </summary>
        public static int WindowSizeForMovingAverageFilter { get; set; } = 15;

        /// <summary>
        /// Width of one segment in mm, converted to points with factorX, e.g. 35 mm at 0.5 mm/pt
        /// gives 70 points.
        /// </summary>
        public int SegmentWidthInMM { get; set; } = 35;

        /// <summary>
        /// Minimum point Height in Segment to separate.
        /// </summary>
        public float ProfileThresholdHightInMM { get; set; } = 14;

        /// <summary>
        /// Made to make sure the Separation stops, where tire ends. Because of the Pliers or Rack.
        /// </summary>
        public int InvalidGapCounterInMM { get; set; } = 2;

        /// <summary>
        /// Used to define the most left and most right Separation borders when separating the tires.
        /// </summary>
        public float MaxAscentAfterLowPointInMM { get; set; } = 20;

        /// <summary>
        /// Used by the flank searches; FindSeparations declares its own local with the same value.
        /// </summary>
        private float invalid = Coordinate.InvalidValue;

        public TiresSeparator()
            : base()
        {
        }

        #region Smoothing

        /// <summary>A Filter to smooth out the Data</summary>
        /// <param name="rawData">data from each profile of the measurement in raw format(besides detrended and unmirrored)</param>
        /// <param name="windowSize">the windowSize that is used to apply this filter</param>
        /// <returns>filtered data</returns>
        public static float[] MovingAverage(float[] rawData, float invalidValue = float.MinValue, int windowSize = 3)
        {
            // Out-of-range neighbours and invalid samples are skipped, so edge points average
            // fewer values. A point that is invalid in the input stays invalid in the output.
            float[] data = new float[rawData.Length];

            // Window offsets relative to index 0; both shift by one per output index, e.g.
            // windowSize 3 gives -1..1 at k = 0 and 0..2 at k = 1.
            int i = (int)Math.Ceiling(-windowSize / 2d);
            int E = (int)Math.Floor(windowSize / 2d);

            for (int k = 0; k < rawData.Length; k++)
            {
                float sum = 0f;

                float count = 0;

                for (int j = i; j <= E; j++)
                {
                    if (j >= 0 && j < rawData.Length && rawData[j] != invalidValue)
                    {
                        sum += rawData[j];
                        ++count;
                    }
                    // This assignment runs for every j, so data[k] is overwritten at each step and
                    // ends as the average over the full window.
                    if (count > 0 && rawData[k] != invalidValue)
                    {

                        data[k] = sum / count;
                    }
                    else
                    {

                        data[k] = invalidValue;
                    }
                }

                i++;
                E++;
            }
            return data;
        }
        #endregion

        /// <summary>
        /// Generates a cross section data array from a given <see cref="RasteredMap"/>, by using the data with the highest frequency in each radial cut.
        /// </summary>
        public static float[] CrossSection(RasteredMap map)
        {
            // Each column reduces to one representative height; columns that are too sparse become
            // InvalidValue.
            float[] data = new float[map.Width];
            
            for(int x = 0; x < map.Width; x++)
            {
                float min = float.MaxValue, max = float.MinValue;
                List<float> values = new List<float>();

                for(int y = 0; y < map.Height; y++)
                {
                    float value = map[x,y];
                    if(value != Coordinate.InvalidValue)
                    {
                        values.Add(value);
                        if(value < min)
                            min = value;
                        if(value > max)
                            max = value;
                    }
                }

                float index = Coordinate.InvalidValue;

                if(values.Count / (float)map.Height > MapPercentageValidForXToCount && values.Count > 0)
                {
                    // Histogram bins are 0.25 wide, e.g. heights 10.0 to 11.0 give 4 bins and the
                    // middle of the fullest bin is used. If all heights are equal, the bin count
                    // is 0 and that single height is used.
                    int size = (int)Math.Ceiling((max-min) / 0.25f);
                    if(size > 0)
                    {
                        Histogram<float> histo = new(size, min, max);
                        foreach(float value in values)
                            histo.AddDataPoint(value);
                        index = histo.GetBinMidValue(histo.MaxFreqBin);
                    }
                    else
                        index = (min + max) / 2;
                }

                data[x] = index;
            }

            return MovingAverage(data, Coordinate.InvalidValue, WindowSizeForMovingAverageFilter);
        }


        /// <summary>
        /// Find Separations in an data array by a given x Factor.
        /// </summary>
        /// <param name="dataLine">A data array, e.g.: data generated by <see cref="CrossSection(RasteredMap)"/></param>
        /// <param name="separations">The <see cref="MapSeparations"/> struct, which contains the generated separations.</param>
        /// <param name="factorX">The x factor, by which the given data was scanned.</param>
        /// <exception cref="ArgumentException"></exception>
        public void FindSeparations(float[] dataLine, ref MapSeparations separations, float factorX, float MapQualityinPercent)
        {
            // factorX is mm per point and divides every mm setting, so zero or negative values are
            // rejected.
            if (factorX <= 0f)
                throw new ArgumentException("factorX must be greater than 0.");

            float invalid = Coordinate.InvalidValue;

            List<Rectangle> rects = new();

            float segmentInMM = SegmentWidthInMM;
            var segmentLenghPoints = (int)Math.Ceiling(segmentInMM / factorX);
            // A segment wider than the line is shrunk to Length - 1 points, and segmentInMM is
            // recomputed from the line length.
            if (segmentLenghPoints >= dataLine.Length)
            {
                segmentLenghPoints = dataLine.Length - 1;
                segmentInMM = dataLine.Length * factorX;
            }

            List<Segment> segments1 = new List<Segment>();

            // segments1 tiles the line into consecutive blocks of segmentLenghPoints, e.g. 70
            // points give [0,69], [70,139] and so on, with a shorter last block when the length is
            // not a multiple.
            for (var i = 0; i < dataLine.Length; i += segmentLenghPoints)
            {
                if (segments1.Count == 0)
                {
                    // Add first segment
                    segments1.Add(new Segment(0, segmentLenghPoints - 1, dataLine, invalid, MapQualityinPercent));
                } else  if (i + segmentLenghPoints - 1 < dataLine.Length)
                {
                    // Add next segment
                    segments1.Add(new Segment(segments1.Last().endIndex + 1, i + segmentLenghPoints - 1, dataLine, invalid, MapQualityinPercent));
                } else
                {
                    // Add last segment with smaller width
                    segments1.Add(new Segment(segments1.Last().endIndex + 1, dataLine.Length - 1, dataLine, invalid, MapQualityinPercent));
                }                
            }

            var segmentLenghPointsOffset = (int)Math.Ceiling(segmentInMM / factorX);
            List<Segment> segments2 = new List<Segment>();

            // segments2 is the same tiling shifted by half a segment: a half-width first block,
            // then full blocks starting at L/2, e.g. [0,34], [35,104], [105,174] for L = 70.
            segments2.Add(new Segment(0, (segmentLenghPointsOffset / 2) - 1, dataLine, invalid, MapQualityinPercent));
            for (var i = (segmentLenghPointsOffset / 2); i < dataLine.Length; i += segmentLenghPointsOffset)
            {
                if (segments2.Count == 0)
                {
                    // Add first segment
                    segments2.Add(new Segment(0, segmentLenghPointsOffset - 1, dataLine, invalid, MapQualityinPercent));
                }
                else if (i + segmentLenghPointsOffset - 1 < dataLine.Length)
                {
                    // Add next segment
                    segments2.Add(new Segment(segments2.Last().endIndex + 1, i + segmentLenghPointsOffset - 1, dataLine, invalid, MapQualityinPercent));
                }
                else
                {
                    // Add last segment with smaller width
                    segments2.Add(new Segment(segments2.Last().endIndex + 1, dataLine.Length - 1, dataLine, invalid, MapQualityinPercent));
                }
            }

            // Half a segment in mm and in points; the half-segment point width sizes the flank
            // search windows.
            var segmentInMMOffset = segmentInMM / 2;
            var segmentLenghPointsOffsetHalf = (int)Math.Ceiling(segmentInMMOffset / factorX);

            List<Segment> segments = new List<Segment>();

            // The combined list holds half-width pieces where one block of each tiling overlaps,
            // alternating [s1 start, s2 end] and [next s2 start, s1 end], e.g. [0,34], [35,69],
            // [70,104] for L = 70.
            for (int j = 0; j < segments1.Count; j++)
            {
                segments.Add(new Segment(  segments1[j].startIndex, segments2[j].endIndex, dataLine, invalid, MapQualityinPercent));

                if (j + 1 < segments2.Count)
                {
                    segments.Add(new Segment(segments2[j + 1].startIndex, segments1[j].endIndex, dataLine, invalid, MapQualityinPercent));
                }
            }

            // The IsProfile setter can only switch true to false, so these two assignments leave
            // IsProfile true only when the 10-90 percentile spread is below
            // ProfileThresholdHightInMM and IsValid holds. A NaN spread does not fail the first
            // test, but IsValid is then false.
            for (var i = 0; i < segments1.Count; i++)
            {
                if (segments1[i].RangePercentile >= ProfileThresholdHightInMM)
                {
                    segments1[i].IsProfile = false;
                }
                else
                {
                    segments1[i].IsProfile = true;
                }
                
                if (segments1[i].IsValid)
                {                    
                    segments1[i].IsProfile = true;
                }
                else
                {
                    segments1[i].IsProfile = false;
                }
            }
            for (var i = 0; i < segments2.Count; i++)
            {
                if (segments2[i].RangePercentile >= ProfileThresholdHightInMM)
                {
                    segments2[i].IsProfile = false;
                }
                else
                {
                    segments2[i].IsProfile = true;
                }

                if (segments2[i].IsValid)
                {
                    segments2[i].IsProfile = true;
                }
                else
                {
                    segments2[i].IsProfile = false;
                }
            }

            var idxSeg1 = 0;
            var idxSeg2 = 0;
            // Piece i lies in segments1[idxSeg1] and segments2[idxSeg2] and counts as profile only
            // if both do; the indices step so that piece 0 uses (0,0), piece 1 (0,1), piece 2
            // (1,1), piece 3 (1,2) and so on.
            for (var i = 0; i < segments.Count; i++)
            {
                if (segments1[idxSeg1].IsProfile && segments2[idxSeg2].IsProfile)
                {
                    segments[i].IsProfile = (true);
                } else {
                    segments[i].IsProfile = false;
                }

                // prüfen ob es ist wie in Segmente Aufgeteilt nach zuordnung weitermachen
                if (i == 0)
                {
                    idxSeg2++;
                } else if (i % 2 == 0)
                {
                    // gerade Zahl
                    idxSeg2++;
                } else
                {
                    // ungerade Zahlen
                    idxSeg1++;
                }               
            }

            Segment s = null;
            Segment s2 = null;
            var count = 0;
            // Gap budget of ceil(InvalidGapCounterInMM / factorX) points for the flank searches,
            // e.g. 4 at 2 mm and 0.5 mm/pt.
            var invalidGapCounter = (int)Math.Ceiling(InvalidGapCounterInMM / factorX);
            // s marks the first piece of the current run of profile pieces and count holds its
            // length; a run ends at a non-profile piece or at the last piece.
            foreach (Segment seg in segments)
            {
                if (seg.IsProfile)
                {
                    if (s == null)
                    {
                        s = seg;
                        count = 1;
                    }
                    else
                        count++;
                } else
                {
                    // A run must span at least 60 mm of half-segments, e.g. with 17.5 mm pieces 60
                    // / 17.5 ≈ 3.4, so four pieces (70 mm) are needed.
                    if (count >= (60 / segmentInMMOffset))
                    {
                        // s2 is the last profile piece of the run, the one before the current
                        // piece.
                        s2 = segments[segments.IndexOf(seg) - 1];
                        // The left edge is searched from three half-segments before the run's
                        // start to half a half-segment into it. The right edge is searched from
                        // half a half-segment into the last piece to three half-segments past its
                        // end, e.g. start 140 with a half of 35 gives the left window 35 to 157.
                        int left = LinkeFlankeIndex(dataLine, s.startIndex - (segmentLenghPointsOffsetHalf * 3), s.startIndex + (segmentLenghPointsOffsetHalf / 2), invalidGapCounter);
                        int right = RechteFlankeIndex(dataLine, s2.startIndex + (segmentLenghPointsOffsetHalf / 2), s2.endIndex + (segmentLenghPointsOffsetHalf * 3), invalidGapCounter);
                        // Each tire becomes a full-height rectangle from left to right, using the
                        // source map's height.
                        rects.Add(new Rectangle(left, 0, right - left, separations.Data.Height));

                        Console.WriteLine("LinkeFlanke: {0,6} RechteFlanke: {1,6}", left, right);
                    }
                    count = 0;
                    s2 = null;
                    s = null;
                }

                if (seg.IsProfile)
                {
                    // A run still open at the last piece is closed here, with that piece as its
                    // end.
                    if (segments.Last() == seg && count >= (60 / segmentInMMOffset))
                    {
                        s2 = seg;
                        int left = LinkeFlankeIndex(dataLine, s.startIndex - (segmentLenghPointsOffsetHalf * 3), s.startIndex + (segmentLenghPointsOffsetHalf / 2), invalidGapCounter);
                        int right = RechteFlankeIndex(dataLine, s2.startIndex + (segmentLenghPointsOffsetHalf / 2), s2.endIndex + (segmentLenghPointsOffsetHalf * 3), invalidGapCounter);
                        rects.Add(new Rectangle(left, 0, right - left, separations.Data.Height));

                        Console.WriteLine("LinkeFlanke: {0,6} RechteFlanke: {1,6}", left, right);
                        count = 0;
                        s2 = null;
                        s = null;
                    }
                }
            }



            // The result keeps the source map and replaces the rectangles.
            separations = new MapSeparations(separations.Data, rects.ToArray());
        }

        // Find left flank
        private int LinkeFlankeIndex(float[] dataLine, int startIndex, int endIndex, int invalidGapCounter)
        {

            // Walks from endIndex down to startIndex (both clamped to the line) tracking the
            // lowest value; a point counts only if it is at most MaxAscentAfterLowPointInMM above
            // the current minimum.
            var invalidGapCounterStart = invalidGapCounter;

            if (endIndex >= dataLine.Length)
            {
                endIndex = dataLine.Length-1;
            }
            if (startIndex < 0)
            {
                startIndex = 0;
            }

            int minIndex = endIndex;
            // An invalid starting point gives int.MaxValue as the minimum, so the first valid
            // point replaces it.
            float refMin = ((dataLine[endIndex]) != invalid) ? (dataLine[endIndex]) : int.MaxValue;
            for (int i = endIndex; i >= startIndex; i--)
            {
                // Invalid points that pass the ascent test use up the gap budget, and each new
                // minimum refills it. Once the budget is below zero, the rest of the window is
                // ignored, so the search stops at a gap.
                if (invalidGapCounter >= 0)
                {
                    if (refMin + MaxAscentAfterLowPointInMM >= dataLine[i])
                    {
                        if (dataLine[i] == invalid)
                        {
                            invalidGapCounter--;
                        }
                        else
                        {
                            if (dataLine[i] < refMin)
                            {
                                invalidGapCounter = invalidGapCounterStart;
                                refMin = dataLine[i];
                                minIndex = i;
                            }
                        }
                    }
                }
            }
            return minIndex;
        }
        // Find right flank
        private int RechteFlankeIndex(float[] dataLine, int startIndex, int endIndex, int invalidGapCounter)
        {
            // Mirror of the left search: walks from startIndex up to endIndex, with startIndex
            // also clamped to the last index, and returns the lowest point reached.
            var invalidGapCounterStart = invalidGapCounter;

            if (endIndex >= dataLine.Length)
            {
                endIndex = dataLine.Length - 1;
            }
            if (startIndex < 0)
            {
                startIndex = 0;
            }
            if (startIndex >= dataLine.Length)
            {
                startIndex = dataLine.Length - 1;
            }

            int minIndex = startIndex;
            float refMin = ((dataLine[startIndex]) != invalid) ? (dataLine[startIndex]) : int.MaxValue;
            for (int i = startIndex; i <= endIndex; i++)
            {
                if (invalidGapCounter >= 0)
                {
                    if (refMin + MaxAscentAfterLowPointInMM >= dataLine[i])
                    {
                        if (dataLine[i] == invalid)
                        {
                            invalidGapCounter--;
                        }
                        else
                        {
                            if (dataLine[i] < refMin)
                            {
                                invalidGapCounter = invalidGapCounterStart;
                                refMin = dataLine[i];
                                minIndex = i;
                            }
                        }
                    }
                }
            }
            return minIndex;
        }

        /// <summary>
        /// Generates a cross section array from a given map, then find the separations ( <see cref="FindSeparations(float[], ref MapSeparations, float, float)"/> ).
        /// </summary>
        /// <param name="map">the data map</param>
        /// <param name="separations">The resulting <see cref="MapSeparations"/> instance.</param>
        public void FindSeparations(RasteredMap map, out MapSeparations separations)
        {
            // separations starts with the map and no rectangles, which is what a null or empty map
            // returns.
            separations = new MapSeparations(map, null);
            if (map == null || map.Length == 0)
                return;

            float[] data = CrossSection(map);

            float invalid = Coordinate.InvalidValue;
            int invalids = map.Values.Count(v => v == invalid);
            // Quality is the valid share of the whole map, e.g. 200 invalid out of 1000 values
            // give 0.8. It becomes each segment's threshold, so a segment is valid only if its
            // share of valid cross-section points is at least that.
            float quality = 1 - invalids / (float)map.Length;

            FindSeparations(data, ref separations, map.FactorX, quality);
        }

        /// <summary>
        /// Extracts the tires from the original <see cref="MapSeparations.Data"/> given the <see cref="MapSeparations"/>.
        /// maps are created with the dimensions given by the <see cref="MapSeparations.Data"/> <see cref="Tirescan.Data.RasteredMap.FactorX">FactorX</see> and <see cref="Tirescan.Data.RasteredMap.FactorY">FactorY</see>.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public static void Separate(MapSeparations separations, RasteredMap[] maps)
        {
            Rectangle[] seps = separations.Separations;
            if (separations.Data == null)
                throw new ArgumentNullException("measurement");
            if (seps == null)
                throw new ArgumentNullException(nameof(separations));
            List<float[]> values = new(seps.Length);
            for (int n = 0; n < seps.Length; n++)
            {
                // Each rectangle is copied into a buffer of Width * Height values, indexing the
                // source as y * Width + x; rectangles must lie inside the source map.
                float[] data = new float[seps[n].Width * seps[n].Height];
                for (int x0 = seps[n].Left, x1 = 0; x0 < seps[n].Right; x0++, x1++)
                    for (int y0 = seps[n].Top, y1 = 0; y0 < seps[n].Bottom; y0++, y1++)
                        data[y1 * seps[n].Width + x1] = separations.Data[y0 * separations.Data.Width + x0];
                values.Add(data);
            }


            // Only the first min(seps.Length, maps.Length) maps are filled; null entries are
            // skipped, and each map takes the source map's scale factors.
            for (int i = 0; i < seps.Length && i < maps.Length; i++)
                if (maps[i] != null)
                    maps[i].Set(seps[i].Width, seps[i].Height, separations.Data.FactorX, separations.Data.FactorY, values[i]);
        }


        /// <summary>
        /// A closed index range [startIndex, endIndex] over a shared data line; its statistics are
        /// computed on each access and skip invalid samples.
        /// </summary>
        public class Segment
        {
            //Indizes
            public int startIndex, endIndex;
            
            private readonly float[] data;

            private readonly float value_of_invalids;

            /// <summary>
            /// Percentage a Map is valid to use or not.
            /// </summary>
            private readonly float validThreshold;

            /// <summary>
            /// Starts true and, through the setter, can only be cleared.
            /// </summary>
            private bool _isprofile = true;

            public Segment(int start, int end, float[] dataLine, float invalid = float.NaN, float MapQuality = 0)
            {
                startIndex = start;
                endIndex = end;
                data = dataLine;
                value_of_invalids = invalid;
                validThreshold = MapQuality;
            }

            /// <summary>
            /// Calculates the Percentage of valid Points in a Segments.
            /// </summary>
            /// <value>Percentage of valid Points in a Segments.</value>
            public float PercentageOfValidPoints
            {
                get
                {
                    int valid = 0;

                    for(int i = startIndex; i <= endIndex; i++)
                    {
                        if(data[i] != value_of_invalids)
                            valid++;
                    }

                    // Returns NaN when no valid point exists, which makes IsValid false because
                    // comparisons with NaN are false.
                    if(valid > 0 && endIndex+1 - startIndex > 0)
                        return (float)valid / (float)(endIndex+1 - startIndex);
                    else
                        return float.NaN;
                }
            }
            /// <summary>
            /// Is true if Percentage of valid Points is equal or higher then the validThreshold.
            /// </summary>
            /// <value>true or false</value>
            public bool IsValid
            {
                get
                {
                    if(PercentageOfValidPoints >= validThreshold)
                        return true;
                    else
                        return false;
                }
            }

            public bool IsProfile
            {
                get
                {
                    return _isprofile;
                }
                set
                {
                    // Once false, the value is latched; assigning true afterwards has no effect.
                    if (!_isprofile) return;
                    _isprofile = value;
                }
            }

            /// <summary>
            /// Calculates the Height Difference between 90 and 10 % of all Points of the data Array of a Segment.
            /// </summary>
            public float RangePercentile
            {
                get
                {
                    //Returns the range between percentile 90 and 10.
                    return this.Percentile(90) - this.Percentile(10);
                }
            }

            /// <summary>
            /// Calculates the percentile.
            /// </summary>
            /// <param name="prozent">in which you want to calculate</param>
            public float Percentile(int prozent)
            {
                List<float> floatlist= new List<float>();
                for (int i = startIndex; i <= endIndex; i++)
                {
                    if(data[i] != value_of_invalids)
                    {
                        floatlist.Add(data[i]);
                    }
                }
                floatlist.Sort((float x, float y) => x.CompareTo(y));

                if(floatlist.Count > 0)
                {
                    // The position is count * p/100. An integer position selects that element;
                    // otherwise the element at the truncated position is averaged with the next
                    // one, or the last element is used. E.g. 15 values at 90 give 13.5 and average
                    // elements 13 and 14, while 10 values give 9 and take element 9.
                    if(((floatlist.Count * (prozent / 100f)) % 1) == 0)
                    {
                        return floatlist[(int)(floatlist.Count * (prozent / 100f))];
                    }else if ((int)(floatlist.Count * (prozent / 100f)) + 1 < floatlist.Count)
                    {
                        return ((floatlist[(int)(floatlist.Count * (prozent / 100f))] + floatlist[(int)(floatlist.Count * (prozent / 100f)) + 1]) / 2);
                    }
                    else
                    {
                        return floatlist.Last();
                    }
                } else
                {                    
                    return float.NaN;
                }
            }

            public override string ToString()
            {
                return $"{nameof(Segment)}: Idx={startIndex}-{endIndex}, {nameof(IsValid)}={IsValid}, {nameof(IsProfile)}={IsProfile}";
            }
        }
    }
}
