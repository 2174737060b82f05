using LANNELIO;
using LANNELIO.Algorithms.Wrapper;
using LANNELIO.Devices;
using LANNELIO.Devices.Bsm;
using LANNELIO.Devices.Cameras;
using LANNELIO.Print;
using System.Diagnostics;
using Tirescan;
using Tirescan.Data;
using Tirescan.Ocr;
using static LANNELIO.Logger;
using Range = System.Range;

namespace Tirescan.Core
{
    /// <summary>
    /// Tirescan mapping and lasermeasurement application controller
    /// </summary>
    public sealed partial class Controller : IDisposable
    {
        #region Measurement

        /// <summary>
        /// Calculates the distance between the point and a plane.
        /// </summary>
        /// <param name="map">A <see cref="RasteredMap"/> which is <see cref="IEnvelope"/></param>
        /// <param name="measurePoint"><see cref="MeasurePointDepth"/></param>
        public void MeasureStraigth(RasteredMap map, MeasurePointDepth measurePoint)
        {
            // Only maps that implement IEnvelope can be measured this way, because the straight
            // measurement is taken against the envelope of the map. Any other map type is rejected
            // before any work is done.
            if (!typeof(IEnvelope).IsAssignableFrom(map.GetType()))
            {
                throw new ArgumentException("Map is not assignable from IEnvelope", nameof(map));
            }

            // The point is held in absolute coordinates, but the measurement works on raster
            // indices. It is converted to a fractional index here.
            PointF id = map.GetIndex(measurePoint.Point.Location);

            measurePoint.Result.Result.Value = MeasureStraigth(map, id);
        }

        /// <summary>
        /// Measures the distance between two points.
        /// </summary>
        /// <param name="map">A <see cref="RasteredMap"/> map</param>
        /// <param name="measurePoint"><see cref="MeasurePointPt2Pt"/></param>
        public void MeasurePointToPoint(RasteredMap map, MeasurePointPt2Pt measurePoint)
        {
            var pt0 = measurePoint.Point1;
            var pt1 = measurePoint.Point2;
            float length = float.NaN;

            // If either point is empty, the length stays NaN and the result shows that nothing was
            // measured.
            if (!pt0.IsEmpty && !pt1.IsEmpty)
            {
                // Assume and correct missing Z-Values according to pointtypes
                switch (pt0.PinType)
                {
                    case EPinType.DataPoint:
                        pt0.Z = map.GetZbyAbs(pt0.X, pt0.Y);
                        break;
                    case EPinType.OrthogonalPoint:
                        var env = GetEnvelope(map);
                        if (env != null)
                        {
                            PointF index = map.GetIndex(pt0.Location);
                            pt0.Z = env[index.X, index.Y];
                        }
                        break;
                }

                switch (pt1.PinType)
                {
                    case EPinType.DataPoint:
                        pt1.Z = map.GetZbyAbs(pt1.X, pt1.Y);
                        break;
                    case EPinType.OrthogonalPoint:
                        var env = GetEnvelope(map);
                        if (env != null)
                        {
                            PointF index = map.GetIndex(pt1.Location);
                            pt1.Z = env[index.X, index.Y];
                        }
                        break;
                }

                // Update map values
                measurePoint.Point1 = pt0;
                measurePoint.Point2 = pt1;

                // If either Z is still invalid, for example an OrthogonalPoint on a map without an
                // envelope, the length stays NaN. No distance is computed against the invalid
                // marker.
                if (pt0.Z != Coordinate.InvalidValue && pt1.Z != Coordinate.InvalidValue)
                {
                    length = MeasurePointToPoint(pt0.X, pt0.Y, pt0.Z, pt1.X, pt1.Y, pt1.Z);
                }
            }
            measurePoint.Result.Result.Value = length;
        }

        /// <summary>
        /// Measures the distance between two points.
        /// </summary>
        /// <param name="map">A <see cref="RasteredMap"/> map</param>
        /// <param name="pt0"><see cref="DataPoint"/> P0</param>
        /// <param name="pt1"><see cref="DataPoint"/> P1</param>
        /// <returns>measurement result in mm</returns>
        public float MeasurePointToPoint(RasteredMap map, DataPoint pt0, DataPoint pt1)
        {
            // Empty points, or points outside the absolute bounds of the map, give NaN and no
            // coordinate is read.
            if (pt0.IsEmpty || pt1.IsEmpty)
            {
                return float.NaN;
            }

            // Check if points are within the bounds of the map
            if (!map.RectAbs.Contains(pt0.Location) || !map.RectAbs.Contains(pt1.Location))
            {
                return float.NaN;
            }

            // The coordinates stay null for pin types that this method does not handle, and for an
            // OrthogonalPoint when there is no envelope. Either case ends in NaN below.
            Coordinate? p0 = null, p1 = null;
            switch (pt0.PinType)
            {
                // An OriginalPoint is trusted as given and keeps its own Z. Nothing is looked up
                // in the map or the envelope.
                case EPinType.OriginalPoint:
                    p0 = new Coordinate(pt0.X, pt0.Y, pt0.Z);
                    break;

                case EPinType.DataPoint:
                    p0 = new Coordinate(pt0.X, pt0.Y, map.GetZbyAbs(pt0.X, pt0.Y));
                    break;

                case EPinType.OrthogonalPoint:
                    var env = GetEnvelope(map);
                    if (env != null)
                    {
                        PointF index = map.GetIndex(pt0.Location);
                        p0 = new Coordinate(pt0.X, pt0.Y, env[index.X, index.Y]);
                    }
                    break;
            }

            switch (pt1.PinType)
            {
                case EPinType.OriginalPoint:
                    p1 = new Coordinate(pt1.X, pt1.Y, pt1.Z);
                    break;

                case EPinType.DataPoint:
                    p1 = new Coordinate(pt1.X, pt1.Y, map.GetZbyAbs(pt1.X, pt1.Y));
                    break;

                case EPinType.OrthogonalPoint:
                    var env = GetEnvelope(map);
                    if (env != null)
                    {
                        PointF index = map.GetIndex(pt1.Location);
                        p1 = new Coordinate(pt1.X, pt1.Y, env[index.X, index.Y]);
                    }
                    break;
            }

            // Both coordinates must exist and be valid. Otherwise a missing or invalid Z would go
            // into the distance formula.
            if (p0 != null && p1 != null && p0.IsValid && p1.IsValid)
            {
                return MeasurePointToPoint(p0.X, p0.Y, p0.Z, p1.X, p1.Y, p1.Z);
            }
            return float.NaN;
        }

        /// <summary>
        /// Measures the distance between two points.
        /// </summary>
        /// <param name="x0">The X coordinate of the first point.</param>
        /// <param name="y0">The Y coordinate of the first point.</param>
        /// <param name="z0">The Z coordinate of the first point.</param>
        /// <param name="x1">The X coordinate of the second point.</param>
        /// <param name="y1">The Y coordinate of the second point.</param>
        /// <param name="z1">The Z coordinate of the second point.</param>
        /// <returns>The distance between the two points.</returns>
        public float MeasurePointToPoint(float x0, float y0, float z0, float x1, float y1, float z1)
        {
            // Plain 3D Euclidean distance in map units. For example, (0,0,0) to (3,4,0) gives 5.
            return (float)Math.Abs(Math.Sqrt(Math.Pow(x1 - x0, 2) + Math.Pow(y1 - y0, 2) + Math.Pow(z1 - z0, 2)));
        }

        /// <summary>
        /// Measures the tread depth with a <see cref="MeasureStampDepth"/> on a <see cref="RasteredMap"/>.
        /// </summary>
        /// <param name="map">A <see cref="RasteredMap"/> as <see cref="IEnvelope"/></param>
        /// <param name="measurePoint">the <see cref="MeasureStampDepth"/></param>
        public void MeasureDepthStamp(RasteredMap map, MeasureStampDepth measurePoint)
        {
            DataPoint pt;
            float length = MeasureDepthStamp(map, measurePoint, out pt);
            measurePoint.TargetPoint = pt;
            measurePoint.Result.Result.Value = length;
        }

        ///<inheritdoc cref="MeasureDepthStamp(RasteredMap, MeasureStampDepth)"/>
        ///<param name="targetPoint">target <see cref="DataPoint"/> of the depth calculation</param>
        public float MeasureDepthStamp(RasteredMap map, MeasureStampDepth measurePoint, out DataPoint targetPoint)
        {
            // The stamp search returns a point with X, Y and Z all invalid when it finds no
            // target. That point is turned into an empty-location point whose Z is marked invalid.
            DataPoint pt2 = Measurement.MeasureDepthWithStamp(map, GetEnvelope(map), measurePoint);
            if (pt2.X == Coordinate.InvalidValue && pt2.Y == Coordinate.InvalidValue && pt2.Z == Coordinate.InvalidValue)
            {
                pt2 = new DataPoint { Z = Coordinate.InvalidValue };
            }

            // Calculate Length
            float length = float.NaN;
            DataPoint pt1 = measurePoint.Point;
            // The length is computed only when both the stamp point and the target point exist.
            // Otherwise it stays NaN, and the target point is still handed back to the caller.
            if (!pt1.IsEmpty && !pt2.IsEmpty)
            {
                // The distance goes through the map-aware overload. That overload checks the
                // bounds and resolves Z from each point's pin type, so an out-of-range target also
                // gives NaN.
                length = MeasurePointToPoint(map, measurePoint.Point, pt2);
            }

            targetPoint = pt2;
            return length;
        }

        /// <summary>
        /// Measures the all tread depths with a <see cref="MeasurementPoints"/> on a <see cref="RasteredMap"/>.
        /// </summary>
        /// <param name="map">A <see cref="RasteredMap"/> as <see cref="IEnvelope"/></param>
        /// <returns>all depth values of the whole map</returns>
        public float[] MeasureAllDepth(RasteredMap map)
        {
            return Measurement.MeasureAllDepth(map, GetEnvelope(map));
        }

        #endregion Measurement

        #region MeasurePoint_Methodes
        /// <summary>
        /// Adds a measurepoint to map
        /// </summary>
        /// <param name="map">The <see cref="IBaseMap"/></param>
        /// <param name="mPoint">A <see cref="IUserMeasure"/></param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public void AddMeasurePoint(IBaseMap map, IUserMeasure mPoint)
        {
            try
            {
                ArgumentNullException.ThrowIfNull(map, nameof(map));
                ArgumentNullException.ThrowIfNull(mPoint, nameof(mPoint));
                Log($"MeasurePoint of type \"{mPoint.GetType()}\" added");
                // New points are named P1, P2, and so on, using the lowest free number that has
                // not been taken yet.
                int i = 1;
                mPoint.Name = $"P{i}";

                // When a name clash is found, the number goes up and b is set to -1, which
                // restarts the scan from the first entry. This makes sure the final name clashes
                // with no existing point, not just with the ones after the clash. For example,
                // with P1, P3 and P2 already present, the new point ends up as P4.
                for (int b = 0; b < map.MeasurePoints.Count; b++)
                {
                    if (map.MeasurePoints[b].Name == mPoint.Name)
                    {
                        mPoint.Name = $"P{++i}";
                        b = -1;
                    }
                }
                map.MeasurePoints.Add(mPoint);
            }
            catch (Exception ex)
            {
                // The error is logged and then thrown again, so the caller still sees it,
                // including a null argument.
                Log(ex);
                throw;
            }
        }

        /// <summary>
        /// Removes a measure point from the collection
        /// </summary>
        /// <param name="map">The <see cref="IBaseMap"/></param>
        /// <param name="mPoint">A <see cref="IUserMeasure"/></param>
        public bool RemoveMeasurePoint(IBaseMap map, IUserMeasure mPoint)
        {
            // A null map or a null point gives false instead of throwing.
            if (map == null || mPoint == null) { return false; }
            return map.MeasurePoints.Remove(mPoint);
        }

        /// <summary>
        /// Removes all measure points from the collection
        /// </summary>
        /// <param name="map">The <see cref="IBaseMap"/></param>
        public void RemoveAllMeasurePoints(IBaseMap map)
        {
            if (map == null) { return; }
            // The points are copied into an array first, because removing them one by one changes
            // the collection while it is being enumerated. Only entries that are IUserMeasure are
            // removed.
            foreach (var item in map.MeasurePoints.OfType<IUserMeasure>().ToArray())
            {
                RemoveMeasurePoint(map, item);
            }
        }
        #endregion

        #region Rating Rendering

        /// <summary>
        /// Shrinks an image to fit into the given maximum size.
        /// </summary>
        /// <param name="maxWidth">Maximum width</param>
        /// <param name="maxHeight">Maximum height</param>
        /// <param name="image">The <see cref="Image"/> to shrink</param>
        /// <returns>the shrinked image</returns>
        public static Image ShrinkImage(int maxWidth, int maxHeight, Image image)
        {
            return PrintBase.ShrinkImage(maxWidth, maxHeight, image);
        }

        /// <summary>
        /// Renders the tread depth rating image of a <see cref="BaseTireMap"/>.
        /// </summary>
        /// <param name="tire">The <see cref="BaseTireMap"/></param>
        /// <param name="size">Size of the image, empty for full size</param>
        /// <param name="showAnnotations">Draws the annotations</param>
        /// <param name="showInnerOuterSides">Shows inner and outer sides</param>
        /// <param name="showOffsets">Shows the offsets</param>
        /// <param name="displayUnplausibeValues">Display style of unplausible values</param>
        public TreadDepthRatingMapImage RenderTireRatingImage(BaseTireMap tire, Size size, bool showAnnotations = true, bool showInnerOuterSides = false, bool showOffsets = false, UnplausibleDisplaySyle displayUnplausibeValues = UnplausibleDisplaySyle.ShowValue)
        {
            // A tire with data is drawn on the invalid-color background, so cells without a value
            // show up. A null or empty tire gets a transparent background.
            Color backColor = tire != null && !tire.IsEmpty ? InvalidColor : Color.Transparent;
            return RenderTireRatingImage(tire, size, backColor, showAnnotations, showInnerOuterSides, showOffsets, displayUnplausibeValues);
        }

        ///<inheritdoc cref="RenderTireRatingImage(BaseTireMap, Size, bool, bool, bool, UnplausibleDisplaySyle)"/>
        ///<param name="backColor">Background color of the image</param>
        public TreadDepthRatingMapImage RenderTireRatingImage(BaseTireMap tire, Size size, Color backColor, bool showAnnotations = true, bool showInnerOuterSides = false, bool showOffsets = false, UnplausibleDisplaySyle displayUnplausibeValues = UnplausibleDisplaySyle.ShowValue)
        {
            return DoDrawingAction(() => RenderTireRatingImage(tire, size, backColor, (uint)ShownDecimalPlaces, showAnnotations, showInnerOuterSides, showOffsets, displayUnplausibeValues));
        }

        ///<inheritdoc cref="RenderTireRatingImage(BaseTireMap, Size, Color, bool, bool, bool, UnplausibleDisplaySyle)"/>
        ///<param name="shownDecimalPlaces">Number of shown decimal places</param>
        public static TreadDepthRatingMapImage RenderTireRatingImage(BaseTireMap tire, Size size, Color backColor, uint shownDecimalPlaces, bool showAnnotations = true, bool showInnerOuterSides = false, bool showOffsets = false, UnplausibleDisplaySyle displayUnplausibeValues = UnplausibleDisplaySyle.ShowValue)
        {
            // A null tire still returns an image object, which carries no tire data, so callers
            // never receive null.
            if (tire == null)
            {
                return new TreadDepthRatingMapImage(tire, null, backColor);
            }
            TireRatingRenderer renderer = new TireRatingRenderer(tire);
            // An empty size means the image is rendered at the renderer's full native size.
            if (size.IsEmpty)
            {
                size = renderer.GetFullSize();
            }
            renderer.ShownDecimals = shownDecimalPlaces;
            renderer.ShowShoulderValues = true;
            renderer.EnableDrawGrooves = false;
            renderer.EnableDrawSectors = true;
            renderer.EnableDrawAnnotations = showAnnotations;
            renderer.ShowInnerOuterSides = showInnerOuterSides;
            renderer.ShowOffsets = showOffsets;
            renderer.UnplausibleValuesDisplayStyle = displayUnplausibeValues;
            return renderer.Render(size, backColor);
        }

        /// <summary>
        /// Erases data on the <see cref="RasteredMap"/> witch is located in the <paramref name="area"/>.
        /// </summary>
        /// <param name="map">A <see cref="RasteredMap"/> </param>
        /// <param name="area">The area which will be erased</param>
        public void EraseMapRegion(RasteredMap map, Rectangle area)
        {
            EraseMapRegion(map, new Rectangle[] { area });
        }
        /// <summary>
        /// Erases data on the <see cref="RasteredMap"/> witch is located in the <paramref name="areas"/>.
        /// </summary>
        /// <param name="map">A <see cref="RasteredMap"/> </param>
        /// <param name="areas">Array of area's wich will be erased</param>
        public void EraseMapRegion(RasteredMap map, Rectangle[] areas)
        {
            // Nothing is done, and no change event is raised, for a null map or an empty area
            // list.
            if (map == null || areas == null || areas.Length == 0)
            {
                return;
            }
            foreach (var area in areas)
            {
                // Negative left and top edges are clamped to 0. Right and bottom are bounded by
                // the map size in the loop conditions, so any partly overlapping rectangle erases
                // only its part inside the map.
                int iLeft = area.Left;
                if (iLeft < 0)
                {
                    iLeft = 0;
                }
                int iTop = area.Top;
                if (iTop < 0)
                {
                    iTop = 0;
                }

                for (int i = iLeft; i < area.Right && i < map.Width; i++)
                {
                    for (int j = iTop; j < area.Bottom && j < map.Height; j++)
                    {
                        // Erasing means setting cells to the invalid marker. The envelope, rating
                        // and density code all skip these cells.
                        map.Set(Coordinate.InvalidValue, i, j);
                    }
                }
            }
            // Update rating
            RaiseMapDataChanged(new MapEventArgs(map));
        }

        /// <summary>
        /// Cuts the <see cref="SelectedMap"/> to the specified <paramref name="area"/> in .
        /// </summary>
        /// <param name="area"><see cref="Rectangle"/> of cut area</param>
        public void CutMap(Rectangle area)
        {
            // This works only when the selected map is a raster map. Any other selection is
            // ignored.
            if (SelectedMap is RasteredMap rasterMap)
            {
                CutMap(rasterMap, area);
            }
        }
        /// <summary>
        /// Cuts a <see cref="RasteredMap"/> to the specified <paramref name="area"/> in .
        /// </summary>
        /// <param name="map">The <see cref="RasteredMap"/> to cut</param>
        /// <param name="area">
        /// <see cref="Rectangle"/> of cut area
        /// </param>
        public void CutMap(RasteredMap map, Rectangle area)
        {
            CutMapIntern(map, area);
            // Update rating
            RaiseMapDataChanged(new MapEventArgs(map));
        }
        private static void CutMapIntern(RasteredMap map, Rectangle area)
        {
            if (map == null) { return; }
            // Only the right and bottom edges are checked against the map size. The area is
            // expected to start at a non-negative position.
            if (area.X + area.Width > map.Width || area.Y + area.Height > map.Height)
            {
                throw new ArgumentOutOfRangeException("Cutting area is out of range.");
            }
            #region Values
            // The kept values are packed in row order into consecutive linear indices starting at
            // 0, in the same buffer. The map is shrunk to the area size afterward, so the packed
            // values must be in place before Resize is called.
            int iV = 0; // Index new value
            for (int i = 0, iU = area.Y;
                 i < area.Height; i++, iU++)
            {
                for (int j = 0, jU = area.X;
                     j < area.Width; j++, jU++)
                {
                    map.Set(map[jU, iU], iV++);
                }
            }
            int iCutArea = area.Width * area.Height;
            // When the area covers the whole map, nothing is resized and nothing is logged.
            if (map.Length > iCutArea)
            {
                Logger.Log($"Map cutted from W:{map.Width} H:{map.Height} to X:{area.X} Y:{area.Y} W:{area.Width} H:{area.Height}");
                map.Resize(area.Width, area.Height);
            }
            #endregion

            // Messpunkte anpassen
            if (map.MeasurePoints.Count > 0)
            {
                // Measure points are in absolute units, so the cut offset in pixels is scaled by
                // the raster factor. For example, cutting from X = 40 with FactorX = 0.5 moves
                // every point 20 to the left.
                float moveX = area.X * map.FactorX;
                float moveY = area.Y * map.FactorY;
                foreach (IMeasure measure in map.MeasurePoints)
                {
                    DataPoint[] pts = measure.GetPoints();
                    for (int i = 0; i < pts.Length; i++)
                    {
                        pts[i] = new DataPoint(pts[i].X - moveX, pts[i].Y - moveY, pts[i].PinType);
                    }
                    measure.SetPoints(pts);
                }
            }
        }

        /// <summary>
        /// Automatcally cut Values in dependeny of invalid values
        /// </summary>
        /// <param name="map"></param>
        public static void AutoCutInvalids(RasteredMap map)
        {
            if (map == null || map.IsEmpty) return;
            // The map is cut to the bounding area found by CalculateAutoCutArea. No change event
            // is raised here.
            CutMapIntern(map, CalculateAutoCutArea(map));
        }

        /// <summary>
        /// tries to recognize and select one object (tire) of the <paramref name="map"/>
        /// this object must be Square shaped in contrast to the background, and
        /// must horizontal touch the bounds of the <paramref name="map"/>
        /// </summary>
        /// <param name="map">
        /// Measurement data
        /// </param>
        /// <param name="objectsMinGap">
        /// Minimum horizontal gap between objects in mm
        /// </param>
        public static bool AutoCutTire(RasteredMap map, float objectsMinGap)
        {
            if (map == null || map.IsEmpty) return false;
            // An empty area means either that nothing was found or that no cut is needed. In that
            // case the map is left unchanged and false is returned.
            Rectangle area = CalculateAutoTireCutArea(map, objectsMinGap);
            if (!area.IsEmpty)
            {
                CutMapIntern(map, area);
                return true;
            }
            return false;
        }

        /// <summary>
        /// tries to recognize and calculate area of an object (tire) of the <paramref name="map"/>
        /// this object must be Square shaped in contrast to the background, and
        /// must horizontal touch the bounds of the <paramref name="map"/>
        /// </summary>
        /// <param name="map">
        /// Measurement data
        /// </param>
        /// <param name="objectsMinGapMm">
        /// Minimum horizontal gap between objects in mm
        /// </param>
        public static Rectangle CalculateAutoTireCutArea(RasteredMap map, float objectsMinGapMm)
        {
            if (map == null || map.IsEmpty) return Rectangle.Empty;
            // The gap is converted from mm to columns. For example, 20 mm with FactorX = 0.5 gives
            // 40 columns. A result below 1 column would split at every single empty column, so no
            // area is returned in that case.
            int objectMinGap = (int)Math.Round(objectsMinGapMm / map.FactorX); //Calculate minimum horizontal gap in Pix
            if (objectMinGap < 1) return Rectangle.Empty; // failsave guard
            List<Range> segmentList = new List<Range>();
            int startX = -1;
            int endX = -1;
            // A column counts as part of an object only when it has more valid values than 5 % of
            // the map height. For example, a height of 1000 needs more than 50 valid values.
            // Sparse data such as text is ignored this way.
            int textcount = (int)Math.Round(map.Height * 0.05); //Liegen hier mehr als 5% Textdaten und kein Reifen auf der Map?
            for (int x = 0; x < map.Width; x++)
            {
                bool found = false;
                int yCount = 0;
                for (int y = 0; y < map.Height; y++)
                {
                    if (map[x, y] != Coordinate.InvalidValue)
                    {
                        yCount += 1;
                        if (yCount > textcount) //Kommen hier mehr als 5% Textdaten an, besteht der Reifen auf der ganzen höhe der Map und ist somit gültig
                        {
                            found = true;
                            break;
                        }
                    }
                }
                if (found)
                {
                    // startX marks the first object column of the current segment, and endX marks
                    // its last object column seen so far.
                    if (startX == -1)
                    {
                        startX = x;
                    }
                    endX = x;
                }
                else if (endX != -1 && x - endX > objectMinGap)
                {
                    // Found a gap, so we have a segment
                    segmentList.Add(new Range(startX, endX));
                    startX = -1;
                    endX = -1;
                }
            }
            // A segment that is still open at the right edge of the map is closed here.
            if (startX != -1 && endX != -1)
            {
                segmentList.Add(new Range(startX, endX));
            }
            if (segmentList.Count > 0)
            {
                // The widest segment is chosen. If two segments are equally wide, the leftmost one
                // wins, because the sort is stable.
                var result = segmentList.OrderByDescending((range => Math.Abs(range.End.Value - range.Start.Value))).First();
                if (result.Start.Value != result.End.Value)
                {
                    if (result.Start.Value != 0 ||
                        result.End.Value != map.Length) //if we have just one segment (the measured object has "InvalidValue"s at its bounds) and there are no other segments (on it is not necessary to make a auto-cutt) return empty rectangle to avoid unnecessary operations
                    {
                        Logger.Log($"{segmentList.Count} object(s) in measurement found: {string.Join(", ", segmentList.Select(range => $"{range.Start.Value}-{range.End.Value} ({(range.End.Value - range.Start.Value + 1) * map.FactorX:n2}mm length)"))}. Biggest object selected.", ELogType.Info);
                        // The cut keeps the full height and only trims the width. The width is
                        // inclusive: columns 10 to 59 give a width of 50.
                        return new Rectangle(result.Start.Value, 0, result.End.Value - result.Start.Value + 1, map.Height);
                    }
                }
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// tries to recognize and calculate area of an object (tire) of the <paramref name="map"/>
        /// this object must be Square shaped in contrast to the background, and
        /// must horizontal touch the bounds of the <paramref name="map"/>
        /// </summary>
        /// <param name="map">
        /// Measurement data
        /// </param>
        public static Rectangle CalculateAutoCutArea(RasteredMap map)
        {
            if (map == null || map.IsEmpty) return Rectangle.Empty;

            Rectangle area = new(0, 0, map.Width, map.Height);
            // A row or column counts as data once it has more valid values than this threshold.
            // The threshold is 5 % of the smaller map side, but at least 10. For example, a 400 ×
            // 1000 map gives 20, and a 100 × 100 map gives 10.
            int maxInvalids = (int)Math.Max(Math.Min(map.Width, map.Height) * 0.05f, 10);
            int cntInvalids;
            int i;

            #region Offset top
            bool found = false;
            // The for loop still runs i++ after the inner break, before it checks !found. This is
            // why the first data row is i - 1. If no row qualifies, top ends up at the bottom edge
            // and the height becomes 0.
            for (i = area.Top; i < area.Bottom && !found; i++)
            {
                cntInvalids = 0;
                for (int j = area.Left; j < area.Right; j++)
                {
                    if (map[j, i] != Coordinate.InvalidValue)
                    {
                        cntInvalids++;
                        if (cntInvalids > maxInvalids)
                        {
                            found = true; break;
                        }
                    }
                }
            }
            int top = found ? i - 1 : i;
            area.Y = top;
            area.Height = map.Height - top;
            #endregion

            #region Offset bottom
            found = false;
            // The bottom scan searches only from the bottom up to the trimmed top. The loop's i--
            // after the break is undone by i + 1.
            for (i = area.Bottom - 1; i >= area.Top && !found; i--)
            {
                cntInvalids = 0;
                for (int j = area.Left; j < area.Right; j++)
                {
                    if (map[j, i] != Coordinate.InvalidValue)
                    {
                        cntInvalids++;
                        if (cntInvalids > maxInvalids)
                        {
                            found = true; break;
                        }
                    }
                }
            }
            int bottom = found ? i + 1 : i;
            // The height is inclusive of the last data row. For example, top 5 and bottom 94 give
            // a height of 90.
            area.Height = bottom + 1 - area.Top;
            #endregion

            #region Offset left
            found = false;
            for (i = area.Left; i < area.Right && !found; i++)
            {
                cntInvalids = 0;
                // The left and right scans count only the rows inside the already trimmed vertical
                // range. Data in cut-off rows therefore does not keep a column.
                for (int j = area.Top; j < area.Bottom; j++)
                {
                    if (map[i, j] != Coordinate.InvalidValue)
                    {
                        cntInvalids++;
                        if (cntInvalids > maxInvalids)
                        {
                            found = true; break;
                        }
                    }
                }
            }
            int left = found ? i - 1 : i;
            area.X = left;
            area.Width = map.Width - left;
            #endregion

            #region Offset right
            found = false;
            for (i = area.Right - 1; i >= area.Left && !found; i--)
            {
                cntInvalids = 0;
                for (int j = area.Top; j < area.Bottom; j++)
                {
                    if (map[i, j] != Coordinate.InvalidValue)
                    {
                        cntInvalids++;
                        if (cntInvalids > maxInvalids)
                        {
                            found = true; break;
                        }
                    }
                }
            }
            // As with the bottom scan, i + 1 undoes the loop's last decrement, and the width
            // includes the last data column.
            int right = found ? i + 1 : i;
            area.Width = right + 1 - area.Left;
            #endregion

            return area;
        }

        /// <summary>
        /// Calculates amount of non invalid <see cref="Coordinate"/> Points in a <see cref="RasteredMap"/> of all <see cref="Coordinate"/>s
        /// </summary>
        /// <param name="map">A <see cref="RasteredMap"/> to calculate the point density</param>
        /// <returns>point density between 0 and 1</returns>
        public float CalculatePointDensity(RasteredMap map)
        {
            // A null or empty map gives density 0, so the division below never divides by zero.
            if (map == null || map.IsEmpty) return 0;
            int total = map.Length; int count = 0;
            for (int i = 0; i < total; i++)
            {
                if (map[i] != Coordinate.InvalidValue)
                {
                    count++;
                }
            }
            // This is the share of valid cells. For example, 750 valid cells out of 1000 give
            // 0.75.
            return (float)count / total;
        }

        #endregion rating

        /// <summary>
        /// Processes a envelope curve.
        /// </summary>
        /// <param name="map">A <see cref="RasteredMap "/> wich is <see cref="IEnvelope"/></param>
        /// <exception cref="ArgumentException"></exception>
        public void CreateEnvelope(RasteredMap map)
        {
            // A zero raster factor would make the mm-to-pixel step conversion divide by zero, so
            // no envelope is built.
            if (map == null || map.FactorX == 0 || map.FactorY == 0)
            {
                return;
            }
            if (!typeof(IEnvelope).IsAssignableFrom(map.GetType()))
            {
                throw new ArgumentException("Map is not assignable from IEnvelope", nameof(map));
            }

            IEnvelope env = map;
            // Step widths stored on the map take priority. A value of 0 or less falls back to the
            // global settings.
            float stepAxial = env.EnvStepWidthAxial > 0 ? env.EnvStepWidthAxial : StepWidthEnvelopeAxialMM;
            float stepRadial = env.EnvStepWidthRadial > 0 ? env.EnvStepWidthRadial : StepWidthEnvelopeRadialMM;

            CreateEnvelope(map, stepAxial, stepRadial);
        }

        /// <summary>
        /// Processes a envelope curve.
        /// </summary>
        /// <param name="map">A <see cref="RasteredMap "/> wich is <see cref="IEnvelope"/></param>
        /// <param name="stepWidthAxial">Axial step width </param>
        /// <param name="stepWidthRadial">Radial step width </param>
        public void CreateEnvelope(RasteredMap map, float stepWidthAxial, float stepWidthRadial)
        {
            // The step widths and the envelope are stored only after the calculation. Measure
            // points are then told to recalculate against the new envelope.
            EnvelopeMap? envMap = CreateEnvelope(map, stepWidthAxial, stepWidthRadial, Coordinate.InvalidValue);

            // Store envelope settings
            map.EnvStepWidthAxial = stepWidthAxial;
            map.EnvStepWidthRadial = stepWidthRadial;
            map.Envelope = envMap;

            // Recalculate messpoints
            if (map.MeasurePoints.Count > 0)
            {
                RaiseMeasurePointsDataChanged(new MapEventArgs(map));
            }
            // Recalculate MeasureTireDepths
            if (map is BaseTireMap tireMap)
            {
                if (envMap is not null) { envMap.ParentMap = tireMap; }
                // The cached depth map of the tire is cleared, because it was derived from the
                // previous envelope.
                SetDepthMap(tireMap, null);
            }
        }

        /// <summary>
        /// Processes a envelope curve.
        /// </summary>
        /// <param name="map">A <see cref="RasteredMap "/> wich is <see cref="IEnvelope"/></param>
        /// <param name="stepWidthAxial">Axial step width in mm</param>
        /// <param name="stepWidthRadial">Radial step width in mm</param>
        /// <param name="invalidValue">Invalid value to ignore</param>
        /// <returns>a caltulated <see cref="EnvelopeMap"/></returns>
        public static EnvelopeMap? CreateEnvelope(RasteredMap map, float stepWidthAxial, float stepWidthRadial, float invalidValue)
        {
            if (map == null || map.FactorX == 0 || map.FactorY == 0)
            {
                return null;
            }
            if (!typeof(IEnvelope).IsAssignableFrom(map.GetType()))
            {
                throw new ArgumentException("Map is not assignable from IEnvelope", nameof(map));
            }

            int width = map.Width;
            int height = map.Height;

            EnvelopeMap result = new EnvelopeMap(stepWidthAxial, stepWidthRadial);
            // The envelope starts as a copy of the surface values with the same size and factors.
            // Cells stay unchanged in any direction whose pass is skipped.
            result.Set(width, height, map.FactorX, map.FactorY, map.Values);

            // The step widths in mm are converted to pixel windows. For example, 5 mm with FactorX
            // = 0.25 gives a window of 20. A window of 0 skips that pass.
            uint wAxial = (uint)Math.Round(stepWidthAxial / map.FactorX);
            uint wRadial = (uint)Math.Round(stepWidthRadial / map.FactorY);

            if (wAxial > 0)
            {
                PointF[] line = new PointF[width];
                // The axial pass runs row by row. The radial pass reads the result of the axial
                // pass, so the order of the two passes affects the final envelope.
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        line[x] = new PointF(x, result[x, y]);
                    }
                    // Cells with the invalid value are passed through so that the envelope
                    // calculation can ignore them.
                    TireCalc.Envelope2D(ref line, wAxial, invalidValue);
                    for (int x = 0; x < width; x++)
                    {
                        result.Set(line[x].Y, x, y);
                    }
                }
            }

            if (wRadial > 0)
            {
                PointF[] line = new PointF[height];
                for (int x = 0; x < width; x++)
                {
                    for (int y = 0; y < height; y++)
                    {
                        line[y] = new PointF(y, result[x, y]);
                    }
                    TireCalc.Envelope2D(ref line, wRadial, invalidValue);
                    for (int y = 0; y < height; y++)
                    {
                        result.Set(line[y].Y, x, y);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Creates <see cref="EnvelopeMap"/> of <see cref="RasteredMap"/> asynchronous
        /// </summary>
        /// <param name="map">a <see cref="RasteredMap"/></param>
        /// <returns>a <see cref="Task"/></returns>
        public Task CreateEnvelopeAsync(RasteredMap map)
        {
            // This runs on a thread-pool thread, so any change events raised from CreateEnvelope
            // arrive off the UI thread.
            return Task.Run(() => CreateEnvelope(map));
        }

        #region Tirescan tire rating

        ///<summary>
        /// Tauscht die Daten der angegeben Tires. Berechtung der Bewertungen wird ausgelöst.
        /// Neu berechnung der VisualEvaluations und Messpunkte ausgelöst.
        ///</summary>
        public void SwitchMapData(BaseTireMap tire1, BaseTireMap tire2)
        {
            if (tire1 == null || tire2 == null) return;

            tire1.SwitchMapData(tire2);

            // Switch additions
            MapAddition? add1 = mapAdditions.GetAdditions(tire1);
            MapAddition? add2 = mapAdditions.GetAdditions(tire2);

            // Both addition sets are copied before either one is cleared. Without these copies,
            // clearing add1 would lose the data that add2 needs to receive.
            KeyValuePair<string, object>[] add1_pammars = add1 != null ? add1.GetAll() : new KeyValuePair<string, object>[0];
            KeyValuePair<string, object>[] add2_pammars = add2 != null ? add2.GetAll() : new KeyValuePair<string, object>[0];

            // A tire with no additions gets a new, empty addition entry, so that the other tire's
            // data always has a place to go.
            if (add1 == null)
            {
                add1 = new MapAddition(tire1);
                mapAdditions.Set(add1);
            }

            add1.Clear();
            add1.SetRange(add2_pammars);


            if (add2 == null)
            {
                add2 = new MapAddition(tire2);
                mapAdditions.Set(add2);
            }

            add2.Clear();
            add2.SetRange(add1_pammars);

            // Both tires raise their own data-changed and rating-changed events, so that views and
            // ratings for each one refresh.
            MapDataChanged?.Invoke(this, new MapEventArgs(tire1));
            OnTireRatingChanged(tire1);
            MapDataChanged?.Invoke(this, new MapEventArgs(tire2));
            OnTireRatingChanged(tire2);
        }

        ///<summary>
        /// Macht aus einer <see cref="TireMapSegment"/> die Main <see cref="TireMap"/> und vice versa.
        ///</summary>
        ///<param name="tireSegement">Referenz auf ein <see cref="TireMapSegment"/></param>
        public void MakeSegmentToPrimary(TireMapSegment tireSegement)
        {
            // A segment without a parent tire cannot be swapped, so nothing happens.
            if (tireSegement == null || tireSegement.ParentTire == null) return;
            TireMap parent = tireSegement.ParentTire;

            // Move VisualEvaluations to primary
            var vis = parent.Rating.VisualInspections.ToArray();
            if (vis.Any())
            {
                foreach (var v in vis)
                {
                    parent.Rating.VisualInspections.Remove(v);
                    tireSegement.Rating.VisualInspections.Add(v);
                }
            }
            SwitchMapData(tireSegement.ParentTire, tireSegement);
            //Rename Tires
            string buffer = tireSegement.Name;
            tireSegement.Name = tireSegement.ParentTire.Name;
            tireSegement.ParentTire.Name = buffer;
        }

        #region Mitte der Reifenprofil
        ///<summary>
        /// Erkennt das höchste Loch im Reifen und setzt den Radius im Reifen.
        /// ACHTUNG: Die Erkennung ist nicht ganz fehlerfrei
        /// da aber der Wert im Satus nicht verändert wird ist dies nicht weiter schlimm.
        ///</summary>
        public LANNELIO.Radius GetTireCenterLine(float radius)
        {
            // Only raster maps are handled. For any other selection, the default Radius is
            // returned.
            if (SelectedMap != null && typeof(RasteredMap).IsAssignableFrom(SelectedMap.GetType())) return GetTireCenterLine((RasteredMap)SelectedMap, radius);
            return default;
        }

        ///<inheritdoc cref="GetTireCenterLine(RasteredMap, float)"/>
        public static LANNELIO.Radius GetTireCenterLine(RasteredMap map, float radius)
        {
            if (map == null || map.IsEmpty || radius <= 0) return Radius.Empty;

            Radius result = new Radius();

            if (map != null)
            {
                Point high = GetHighestPoint(map);
                Coordinate coo = map.GetCooAt(high.X, high.Y);
                // The circle lies in the Y/Z plane. Its center sits one radius below the highest
                // point, so the circle touches the tread at that point. For example, with Z = 300
                // and radius 310, the center is at Z = -10.
                result.CenterPoint = new PointF(coo.Y, coo.Z - radius);
                result.Value = radius;
            }
            return result;
        }

        /// <summary>
        /// Calculated the point and radius on the xz plane
        /// to lie above the center line of tire running surface.
        /// </summary>
        /// <param name="map"></param>
        public static Radius GetTireCenterLineAutomatic(RasteredMap map)
        {
            // A null map also gives an empty point here, so it returns Radius.Empty without any
            // extra check.
            Point high = GetHighestPoint(map);
            if (high != Point.Empty)
            {
                List<PointF> result = new(0);
                // The fit uses every valid cell in the column of the highest point along the whole
                // height. Invalid cells are skipped.
                for (int h = 0; h < map.Height; h++)
                {
                    Coordinate coo = map.GetCooAt(high.X, h);
                    if (coo.IsValid)
                    {
                        result.Add(new PointF(coo.Y, coo.Z));
                    }
                }
                return GeneralCalc.RadiusMeasurementAutomatic(result.ToArray());
            }
            return Radius.Empty;
        }
        ///<summary>
        /// Erkennt den höchsten Loch im Reifen.
        ///</summary>
        ///<param name="map">Die <see cref="RasteredMap"/></param>
        public static Point GetHighestPoint(RasteredMap map)
        {
            Point result = new();
            if (map != null)
            {
                // Calculate inner area
                Rectangle area = new((int)(map.Width * 0.25), (int)(map.Height * 0.25),
                                     (int)(map.Width * 0.5), (int)(map.Height * 0.5));
                float max = float.MinValue;
                for (int x = area.Left; x < area.Right; x++)
                {
                    for (int y = area.Top; y < area.Bottom; y++)
                    {
                        float v = map[x, y];
                        if (v > max)
                        {
                            max = v;
                            result.X = x;
                            result.Y = y;
                        }
                    }
                }
                // Exit when no values found
                if (max == float.MinValue || max == Coordinate.InvalidValue) { return Point.Empty; }
            }
            return result;
        }

        #endregion mitte reifenprofil

        ///<summary>
        /// Gibt die Reifengröße k zurück die an einem TA-Felgendurchmesser montiert werden kann
        ///</summary>
        ///<param name="tireWidth">Die Reifengröße die gesucht werden soll (bsp. 195))</param>
        ///<param name="ratio">Das seitenverhältnis des Reifens.(bsp. 65))</param>
        ///<param name="rimRadius">Der Felgenumfang des Reifens (bsp. 15))</param>
        ///<returns>Der Außendurchmesser des Reifens (bsp 613.5))</returns>
        public static float GetTireDiameter(float tireWidth, float ratio, float rimRadius)
        {
            return TireSize.GetTireDiameter(tireWidth, ratio, rimRadius);
        }

        /// <summary>
        /// Converts cartesian depthmap to radial
        /// </summary>
        /// <remarks>
        /// The <paramref name="map"/> must be <see cref="IEnvelope"/>
        /// </remarks>
        /// <param name="map">
        /// A <see cref="BaseTireMap"/> is <see cref="IEnvelope"/>.
        /// </param>
        /// <param name="midPoint">
        /// Mid point of the radius
        /// </param>
        public void ConvertToRadial(BaseTireMap map, Radius midPoint)
        {
            // Listeners are notified only after the conversion has finished, so a refresh never
            // sees a half-converted map.
            MapDataHandler.ConvertToRadial(map, midPoint);
            RaiseMapDataChanged(new MapEventArgs(map));
        }

        #endregion Tirescan tire rating

        #region Manual tread depth

        ///<summary>
        /// Setzt eine manuelle Bewertung für einen Tread.
        ///</summary>
        ///<param name="sector"></param>
        ///<param name="depth"></param>
        public static void SetTreadDepthManually(TreadSector sector, float depth)
        {
            // Any calculated result of the sector is replaced by a manual one. The depth is stored
            // unchanged as the raw value.
            sector.Result = new SectorAreaResult { CalcType = ECalcType.ManualyResult, ValueRaw = depth }; ;
        }
        #endregion
    }
}
