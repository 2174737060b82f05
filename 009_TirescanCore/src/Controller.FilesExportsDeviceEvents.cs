/*
 * Provides the controller's map editing, project file handling, export and device event handling.
 * Map edits run through MapDataHandler, TsCoreFilter or local flood fills and then usually raise
 * MapDataChanged. Opening a GUF file loads the project through SaveAndLoad, fills missing rating
 * depths from the selected parameter set and lets ProjectIsOpening subscribers abort. It then
 * restores OCR results, rates all tires in parallel tasks while map data notifications are
 * disabled, and finally raises rating events. Device handlers forward device events, auto-connect
 * listed devices with one task per serial number, and unsubscribe and drop a device when it
 * disconnects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LANNELIO;
using LANNELIO.Devices;
using Tirescan.Data;
using Tirescan.Ocr;

namespace Tirescan.Core
{
    public sealed partial class Controller : IDisposable
    {
        /// <summary>
        /// Analyzes and rates a <see cref="BaseTireMap"/>.
        /// </summary>
        /// <param name="tire">The tire.</param>
        /// <param name="manually">if the given tread wear pattern is rated manually.</param>
        /// <param name="wear">The tread wear pattern.</param>
        /// <param name="ratingLevel">The rating level of the wear pattern.</param>
        public void SetTireWearPattern(BaseTireMap tire, EWearPattern wear, ERatingLevel ratingLevel, bool manually)
        {
            // A null tire is ignored silently and nothing is rated.
            if (tire == null)
                return;

            // The wear fields are written before RateTire so that the rating runs with the new
            // pattern and level.
            tire.Rating.WearRating.Manually = manually;
            tire.Rating.WearRating.RatingLevel = ratingLevel;
            tire.Rating.WearRating.WearPattern = wear;
            this.RateTire(tire, true);
        }
        /// <summary>
        /// Clears a map's data, with special cases for tire segments and tires that have segments.
        /// </summary>
        public void ClearMap(IBaseMap map)
        {
            if (map == null)
                return;

            // A segment is first unlinked from its parent tire; it still falls through to have its
            // own points and data cleared below.
            if (map is TireMapSegment segment && segment.ParentTire != null)
                segment.ParentTire.RemoveTireSegment(segment);


            if (map is TireMap tire)
            {
                // The radius is reset even when the tire is only replaced by its first segment
                // below.
                tire.Radius = Radius.Empty;
                TireMapSegment seg = tire.TreadSegments.FirstOrDefault();
                if (seg != null)
                {
                    // When the tire has tread segments, the first one is handed to
                    // MakeSegmentToPrimary and removed from the tire, and the method returns
                    // without clearing measure points or raising MapDataChanged.
                    MakeSegmentToPrimary(seg);
                    tire.RemoveTireSegment(seg);
                    return;
                }
            }

            // Measure points go first, then the raster data, then subscribers are notified with
            // the cleared map.
            map.MeasurePoints.Clear();
            map.Clear();
            RaiseMapDataChanged(new MapEventArgs(map));
        }
        public void ClearAllMaps()
        {
            // Does nothing without a project; each map goes through ClearMap, so segment and tire
            // handling applies to every map.
            if (Project != null)
                foreach (IBaseMap map in Project.GetAllMapsAscending())
                    this.ClearMap(map);
        }

        public BaseTireMap[] GetAllTires(bool includeSegments = true)
        {
            // If Project is not a TireMapProject the cast yields null and an empty array comes
            // back.
            return GetAllTires(Project as TireMapProject, includeSegments);
        }

        public BaseTireMap[] GetAllTires(TireMapProject project, bool includeSegments = true)
        {
            var tires = new List<BaseTireMap>();

            if (project != null)
            {
                // Each tire contributes itself plus its segments, in the order given by
                // GetAllSegmentsIncludePrimary.
                foreach (var tire in project.Tires)
                    tires.AddRange(tire.GetAllSegmentsIncludePrimary());
            }

            // With includeSegments false the list is filtered by type, keeping only TireMap
            // instances.
            return includeSegments ? tires.ToArray() : tires.OfType<TireMap>().ToArray();
        }

        public BaseTireMap[] GetTiresOnAxle(int axle)
        {
            return GetTiresOnAxle(Project as TireMapProject, axle);
        }

        public BaseTireMap[] GetTiresOnAxle(TireMapProject project, int axle)
        {
            var tires = new List<BaseTireMap>();

            if (project != null)
            {
                foreach (var tire in project.Tires)
                {
                    // Only the axle of the tire's location is compared; a matching tire adds
                    // itself and all of its segments.
                    if (tire.GetLocation().Axle == axle)
                        tires.AddRange(tire.GetAllSegmentsIncludePrimary());
                }
            }

            return tires.ToArray();
        }

        public void ReflectMap(RasteredMap map, bool vertical, bool horizontal)
        {
            // The map is changed in place, then subscribers are told.
            MapDataHandler.ReflectMap(map, vertical, horizontal);
            RaiseMapDataChanged(new MapEventArgs(map));
        }
        public void RotateTire(RasteredMap tire, ERotation rotation)
        {
            MapDataHandler.RotateMap(tire, rotation);
            RaiseMapDataChanged(new MapEventArgs(tire));
        }
        /// <summary>
        /// Removes connected regions of valid samples smaller than minAreaCount by setting them to
        /// the invalid value. For example, with minAreaCount 5 a 3-sample island is filled to 2,
        /// never reaches 3, and is invalidated, while a 10-sample region becomes 3 and stays.
        /// </summary>
        public void FilterSmallAreas(RasteredMap map, int minAreaCount)
        {
            int[] values = new int[map.Length];

            // Builds a mask: 1 for a valid sample, 0 for an invalid one.
            for (int i = 0; i < map.Length; i++)
                if (map[i] != Coordinate.InvalidValue) values[i] = 1;

            for (int y = 0; y < map.Height; y++)
            {
                for (int x = 0; x < map.Width; x++)
                {
                    // Each fill turns a region's 1s into 2s, so a later start inside an already
                    // visited region finds no 1 and returns an empty array; every region is
                    // measured once.
                    var foundPoints = Controller.FindAreaAndFill(values, map.Width, map.Height, x, y, 1, 2, 0);
                    // Regions at least minAreaCount in size are marked 3 to keep them.
                    if(foundPoints.Length >= minAreaCount)
                        foreach (var point in foundPoints)
                            values[point.Y * map.Width + point.X] = 3;
                }
            }

            // Everything not marked 3 is invalidated: originally invalid samples (0) and small
            // regions (2).
            for (int i = 0; i < map.Length; i++)
                if (values[i] != 3)
                    map[i] = Coordinate.InvalidValue;
        }
        /// <summary>
        /// Converts a length per side into whole samples, rounding up, then runs the sample-based
        /// overload. For example, 1.0 divided by a factor of 0.3 gives 3.33, so 4 samples per side
        /// are used.
        /// </summary>
        public void FilterMedian(RasteredMap map, float filterLengthPerSide, IterationOrientation orientation,
            FilterRestriction filterRestriction = FilterRestriction.NoRestriction)
        {
            // A null map throws; a zero or negative length leaves the map unchanged.
            if (map == null) throw new ArgumentNullException("map");
            if (filterLengthPerSide <= 0) return;

            int filterLengthInSamples;

            if (orientation == IterationOrientation.Vertical)
                filterLengthInSamples = (int)Math.Ceiling(filterLengthPerSide / map.FactorX);
            else
                filterLengthInSamples = (int)Math.Ceiling(filterLengthPerSide / map.FactorY);

            FilterMedian(map, filterLengthInSamples, orientation, filterRestriction);
        }
        public void FilterMedian(RasteredMap map, int filterLengthPerSide, IterationOrientation orientation,
            FilterRestriction filterRestriction = FilterRestriction.NoRestriction)
        {
            // Zero or negative lengths are skipped without raising an event.
            if (filterLengthPerSide > 0)
            {
                // The invalid coordinate value is passed to the filter parameters together with
                // length, orientation and restriction.
                MedianFilterParams p = new MedianFilterParams(filterLengthPerSide, orientation, filterRestriction, Coordinate.InvalidValue);

                var data = TsCoreFilter.Median1D(map.Values, map.Width, map.Height, p);
                // The filtered values replace the map data with the same width and height before
                // the change event.
                map.Set(data, map.Width, map.Height);
                RaiseMapDataChanged(new MapEventArgs(map));
            }
        }

        /// <summary>
        /// Stack-based 4-neighbour flood fill that marks hits in dataCopy but counts neighbours in
        /// data. Vertical steps are allowed only if the horizontal window of ±minNabour around the
        /// point holds at least minNabour in-range samples; horizontal steps need the same in the
        /// vertical window. With minNabour 0 both counts stay 0 and every step is allowed.
        /// </summary>
        public static Point[] FindArea(int[] data, int[] dataCopy, int width, int height, int x, int y, int valueToEdit, int editValue, int tolerance, int minNabour)
        {
            List<Point> list = new List<Point>();
            Stack<Point> stack = new Stack<Point>();
            stack.Push(new Point(x, y));

            int index;

            // The accepted band is inclusive: valueToEdit 1 with tolerance 0 accepts only 1.
            // editValue must lie outside this band, otherwise marked points match again and the
            // loop never ends.
            int valueToEditMin = valueToEdit - tolerance;
            int valueToEditMax = valueToEdit + tolerance;

            while (stack.Count != 0)
            {
                Point p = stack.Pop();
                index = p.Y * width + p.X;

                // Points already marked with editValue no longer match, which stops revisits of
                // points pushed more than once.
                if (dataCopy[index] >= valueToEditMin && dataCopy[index] <= valueToEditMax)
                {
                    dataCopy[index] = editValue;
                    list.Add(p);

                    int minNabourChecked = 0;
                    int minNabourChecked2 = 0;

                    if (minNabour != 0)
                    {
                        // The window includes offset 0, so the point itself counts when data still
                        // holds an in-range value there. For example, with minNabour 2 at least
                        // one other in-range sample within two columns (or rows) is needed.
                        for (int nabour = -minNabour; nabour <= minNabour; nabour++)
                        {
                            int index2 = p.Y * width + p.X + nabour;
                            // Bounds are checked before data is read; the short-circuit keeps
                            // out-of-range indices from being accessed.
                            if (p.X + nabour < width && p.X + nabour >= 0 && data[index2] >= valueToEditMin && data[index2] <= valueToEditMax)
                            {
                                minNabourChecked++;
                            }

                            index2 = (p.Y + nabour) * width + p.X;
                            if (p.Y + nabour < height && p.Y + nabour >= 0 && data[index2] >= valueToEditMin && data[index2] <= valueToEditMax)
                            {
                                minNabourChecked2++;
                            }
                        }
                    }

                    // Up and down moves depend on the horizontal neighbour count.
                    if (p.Y + 1 < height && minNabourChecked >= minNabour)
                        stack.Push(new Point(p.X, p.Y + 1));

                    if (p.Y - 1 >= 0 && minNabourChecked >= minNabour)
                        stack.Push(new Point(p.X, p.Y - 1));

                    // Left and right moves depend on the vertical neighbour count.
                    if (p.X + 1 < width && minNabourChecked2 >= minNabour)
                        stack.Push(new Point(p.X + 1, p.Y));

                    if (p.X - 1 >= 0 && minNabourChecked2 >= minNabour)
                        stack.Push(new Point(p.X - 1, p.Y));
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Assigns a <see cref="BaseTireMap"/> to a <see cref="TirePosition"/>.
        /// </summary>
        /// <param name="tire">The tire.</param>
        /// <param name="targetTirePos">The target tire pos.</param>
        public void AssignTirePosToTire(BaseTireMap tire, TirePosition targetTirePos)
        {
            // Nothing happens for a tire without vehicle project or one already at the target
            // position.
            if (tire?.VehicleProject == null || tire.GetLocation() == targetTirePos) return;

            // The data orientation expected at the target position decides whether the scan must
            // be turned around.
            EInnerOuterPos targetOrientation = GetTireDataTargetOrientation(tire.VehicleProject, targetTirePos);

            // When target and current side differ, the map is rotated by 180 degrees and the side
            // is flipped; Unspecified on either side means no rotation.
            if (targetOrientation == EInnerOuterPos.Inner && tire.InnerOuterPosition == EInnerOuterPos.Outer)
            {
                // Invert data
                RotateTire(tire, ERotation.Rotate180);
                tire.InnerOuterPosition = EInnerOuterPos.Inner;
            }
            else if (targetOrientation == EInnerOuterPos.Outer && tire.InnerOuterPosition == EInnerOuterPos.Inner)
            {
                // Invert data
                RotateTire(tire, ERotation.Rotate180);
                tire.InnerOuterPosition = EInnerOuterPos.Outer;
            }

            // The position is set first, because depths, the tire rating and the vehicle rating
            // are then recalculated in that order for the new location.
            tire.VehicleProject.SetPositionOfTire(tire, targetTirePos);
            this.CalculateTreadDepths(tire);
            this.RateTire(tire, true);
            RateVehicle(tire.VehicleProject);
        }

        /// <summary>
        /// Plain stack-based 4-neighbour flood fill that writes editValue into data in place and
        /// returns the filled points in visit order. The same rule holds: editValue must be outside
        /// the tolerance band, or the fill does not terminate.
        /// </summary>
        public static Point[] FindAreaAndFill(int[] data, int width, int height, int x, int y, int valueToEdit, int editValue, int tolerance)
        {
            List<Point> list = new List<Point>();
            Stack<Point> stack = new Stack<Point>();
            stack.Push(new Point(x, y));

            int valueToEditMin = valueToEdit - tolerance;
            int valueToEditMax = valueToEdit + tolerance;

            while (stack.Count != 0)
            {
                Point p = stack.Pop();
                int index = p.Y * width + p.X;

                // A start point or neighbour outside the band is dropped, so a non-matching start
                // returns an empty array.
                if (data[index] >= valueToEditMin && data[index] <= valueToEditMax)
                {
                    data[index] = editValue;
                    list.Add(p);

                    if (p.Y + 1 < height) stack.Push(new Point(p.X, p.Y + 1));
                    if (p.Y - 1 >= 0) stack.Push(new Point(p.X, p.Y - 1));

                    if (p.X + 1 < width) stack.Push(new Point(p.X + 1, p.Y));
                    if (p.X - 1 >= 0) stack.Push(new Point(p.X - 1, p.Y));
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Opens the project from GUF.
        /// </summary>
        /// <param name="filepath">The filepath.</param>
        public IMapProject OpenProjectFromGuf(string filepath)
        {
            // Any exception is logged and rethrown; a cancelled load returns null instead.
            try
            {
                Log("Open file \"" + filepath + "\".", ELogType.Info);

                ProjectInfo p = null;
                using (SaveAndLoad save = new SaveAndLoad(filepath))
                {
                    // User questions from the loader are routed to ShowUserDecisionDlg only while
                    // OpenProject runs; the finally block unsubscribes again.
                    save.MessageOccurred += ShowUserDecisionDlg;
                    try
                    {
                        p = save.OpenProject();
                        Log("File opened successfully.", ELogType.Info);
                    }
                    catch (OperationCanceledException)
                    {
                        // Returning here still disposes the loader through the using block.
                        return null;
                    }
                    finally
                    {
                        save.MessageOccurred -= ShowUserDecisionDlg;
                    }
                }

                IMapProject project = p?.Project;

                // Only TireMapProject results are post-processed and returned; any other project
                // type gives null.
                if (p != null && project is TireMapProject tMapProject)
                {
                    // Changes are accepted before the rating parameters and ratings below are
                    // filled in.
                    tMapProject.AcceptChanges();
                    // A depth of -1 marks a value not stored in the file; such values are taken
                    // from the selected parameter set and written back as a whole.
                    TireRatingParams ratingParams = tMapProject.RatingParams;
                    Parameterset p2 = this.GetSelectedParameterset();
                    if (tMapProject.RatingParams.CriticalDepth == -1)
                        ratingParams.CriticalDepth = p2.CriticalDepth;
                    if (tMapProject.RatingParams.MarginalDepth == -1)
                        ratingParams.MarginalDepth = p2.MarginalDepth;
                    if (tMapProject.RatingParams.CriticalShoulderDepth == -1)
                        ratingParams.CriticalShoulderDepth = p2.CriticalShoulderDepth;
                    if (tMapProject.RatingParams.MarginalShoulderDepth == -1)
                        ratingParams.MarginalShoulderDepth = p2.MarginalShoulderDepth;
                    tMapProject.RatingParams = ratingParams;

                    // Subscribers can abort the opening; the method then returns null.
                    ProjectOpeningEventArgs e = new ProjectOpeningEventArgs(project);
                    this.ProjectIsOpening?.Invoke(this, e);
                    if (e.Abort)
                        return null;

                    // Stored OCR results are reattached to the tires they belong to; null entries
                    // or ones without a source tire are skipped.
                    var ocrResults = p.AdditionalInformation?.OcrResults;
                    if (ocrResults != null && ocrResults.Length > 0)
                        foreach (TireMapOcrResult ocrRes in ocrResults)
                            if (ocrRes != null && ocrRes.SourceTire != null)
                                AddOcrResult(ocrRes, ocrRes.SourceTire);

                    // One task per tire and segment does the post-processing in parallel.
                    List<Task> rateTires = new List<Task>();
                    foreach (BaseTireMap tire in GetAllTires(tMapProject))
                    {
                        if (tire == null)
                            continue;

                        // Map data notifications stay off while the tasks run; the finally block
                        // after WaitAll turns them back on even when a task fails.
                        DisableMapDataNotification = true;

                        // Tires without a side are treated as Inner.
                        if (tire.InnerOuterPosition == EInnerOuterPos.Unspecified)
                            tire.InnerOuterPosition = EInnerOuterPos.Inner;

                        rateTires.Add(Task.Run(() =>
                        {
                            // Missing sector measurements are produced by calculating tread
                            // depths, then fetched again.
                            SectorsMeasurePoint sectorMeasure = GetSectorsMeasurePoint(tire);
                            if (sectorMeasure == null)
                            {
                                CalculateTreadDepths(tire);
                                sectorMeasure = GetSectorsMeasurePoint(tire);
                            }

                            // An invalid running tread area is recomputed from the tire's
                            // envelope; if that fails the area stays invalid.
                            if (!tire.RunningTreadArea.IsValid)
                            {
                                if (GetTreadArea(GetEnvelope(tire), out TetragonF tetragon, out float marginangle))
                                    tire.RunningTreadArea = Tetragon.Round(tetragon);
                            }

                            // Tires without sector data or not yet rated get a full rating and
                            // skip the groove matching.
                            if (sectorMeasure == null || tire.IsRated == false)
                            {
                                this.RateTire(tire, true);
                                return;
                            }

                            if (sectorMeasure != null)
                            {
                                // Stored groove results that lack point data get points and line
                                // from a detected groove whose position lies within half the
                                // stored width. For example, a stored groove at 50 with width 8
                                // accepts detected grooves from 46 to 54; the first match wins.
                                var results = sectorMeasure.Sectors.Select(s => s.Result).OfType<SectorGrooveResult>();
                                if (results.Any())
                                {
                                    Groove[] grooves = GetAllTreadGrooves(tire);

                                    foreach (SectorGrooveResult result in results)
                                    {
                                        if (result?.Groove != null && result.Groove.Points == null)
                                        {
                                            foreach (Groove groove in grooves)
                                            {
                                                float maxGrooveWidthMm = result.Groove.Width / 2;

                                                if (groove.Position >= result.Groove.Position - maxGrooveWidthMm && groove.Position <= result.Groove.Position + maxGrooveWidthMm)
                                                {
                                                    result.Groove.Points = groove.Points;
                                                    result.Groove.Line = groove.Line;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }));
                    }
                    try
                    {
                        // A failing task makes WaitAll throw, which the outer catch logs and
                        // rethrows.
                        Task.WaitAll(rateTires.ToArray());
                    }
                    finally
                    {
                        DisableMapDataNotification = false;
                    }

                    // Rating events are raised for top-level tires only, after all tasks have
                    // finished.
                    foreach (TireMap tire in tMapProject.Tires)
                        this.RaiseTireRatingChanged(new MapEventArgs(tire));

                    // The vehicle is rated only when no rating exists; the braking distance is
                    // rated when its level is still None.
                    if (tMapProject.Rating == null)
                        this.RateVehicle(tMapProject);

                    if (tMapProject.Rating != null && tMapProject.Rating.BrakingDistanceRatingLevel == ERatingLevel.None)
                        VehicleRater.RateBrakingDistance(tMapProject, tMapProject.Rating);

                    return project;
                }

                return null;
            }
            catch (Exception exception)
            {
                Log(exception, ELogType.Error);
                throw;
            }
        }

        /// <summary>
        /// Saves the current project as GUF into the file path.
        /// </summary>
        /// <param name="filepath">The filepath.</param>
        public void SaveProjectAsGuf(string filepath)
        {
            SaveProjectAsGuf(Project, filepath);
        }

        /// <summary>
        /// Writes the project with OCR results and translation table, then records the path and
        /// accepts changes. A null project or blank path throws; every exception is logged and
        /// rethrown.
        /// </summary>
        public void SaveProjectAsGuf(IMapProject project, string filepath)
        {
            try
            {
                if (project == null)
                    throw new InvalidOperationException("No project available to save");

                if (string.IsNullOrWhiteSpace(filepath))
                {
                    throw new Exception("No save path specified.");
                }

                using (SaveAndLoad save = new SaveAndLoad(filepath))
                {
                    save.TireScanVersion = this.TireScanVersion;
                    save.MessageOccurred += ShowUserDecisionDlg;
                    var additionalInformation = new AdditionalSaveLoadInformation();
                    additionalInformation.OcrResults = GetAllTireOcrResults(project as TireMapProject);
                    additionalInformation.TranslationTableHandler = TranslationTableHandler.Default;
                    save.SaveProject(project, additionalInformation, OutputLanguage);
                }

                // Path and accepted state are only updated after the save block has finished
                // without an exception.
                project.FilePath = filepath;
                project.AcceptChanges();
            }
            catch (Exception exception)
            {
                Log(exception, ELogType.Error);
                throw;
            }
        }
        public void ExportToSTL(string filepath, RasteredMap map, float quality)
        {
            // Writes binary STL at the given quality.
            new ExportStl() { Binary = true, Quality = quality }.Save(filepath, map);
        }
        public void ExportRawdata(RasteredMap map, string path, bool saveInvalids)
        {
            Exporter.ExportRawdata(map, path, saveInvalids);
        }
        public void ExportTreadContour(RasteredMap map, int y, string path)
        {
            Exporter.ExportTreadContour(map, y, path, false);
        }
        public void ExportUserMeasurePoints(BaseTireMap tire, string path)
        {
            if (tire == null)
                return;

            // Only measure points that implement IUserMeasure are exported.
            Exporter.ExportMeasurePoints(tire.MeasurePoints.Where(p => p is IUserMeasure), path, 2u);
        }
        public ExportXmlSettings CreateDefaultExportXmlSettings()
        {
            ExportXmlSettings settings = new ExportXmlSettings();

            // The major export version is overridden only when ExportVersion is set and its major
            // part is positive.
            if (this.ExportVersion != null && this.ExportVersion.Major > 0)
                settings.ExportMajorVersion = this.ExportVersion.Major;

            settings.DecimalPlaces = ShownDecimalPlaces;

            return settings;
        }
        public void ExportXmlFile(IMapProject project, string filename, ExportInfo exportInfo, ExportXmlSettings exportSettings)
        {
            // A null project or any type other than TireMapProject throws before anything is
            // written.
            ArgumentNullException.ThrowIfNull(project, nameof(project));

            if (project is not TireMapProject tProject)
                throw new InvalidOperationException("Invalid project type.");

            // The target directory is created before the export runs within the output language.
            Exporter.CreateDirectoryIfNotExists(Path.GetDirectoryName(filename));

            this.DoActionWithOutputLanguage(() =>
            {
                ExportXml export = new ExportXml(tProject, exportInfo, OutputLanguage);
                AdditionalXmlInfos additionalInfo = new AdditionalXmlInfos();

                Parameterset p = this.GetSelectedParameterset();
                // The parameter set name is written only when the project's rating parameters
                // equal those created from the selected set.
                if (project is TireMapProject tireProject)
                    if (tireProject.RatingParams == p.CreateTireRatingParams())
                        additionalInfo.SelectedParameterSetName = p.Name;

                export.Save(filename, additionalInfo, exportSettings);
            });
        }

        public bool ExportTreadRatingImage(string filename, BaseTireMap map, ImageFormat format, bool showInnerOuterSides)
        {
            if (map == null)
                return false;

            Color backColor;
            string fileExt = Path.GetExtension(filename) ?? string.Empty;

            // A non-empty map uses InvalidColor as background; an empty map uses the configured
            // color. For .jpg or .jpeg that color is made fully opaque, since JPEG stores no alpha
            // channel.
            if (!map.IsEmpty)
                backColor = InvalidColor;
            else if (fileExt.Contains(".jpg", StringComparison.CurrentCultureIgnoreCase) ||
                fileExt.Contains(".jpeg", StringComparison.CurrentCultureIgnoreCase))
                backColor = Color.FromArgb(255, Properties.Settings.Default.TreadImageSimpleViewBackColor);
            else
                backColor = Properties.Settings.Default.TreadImageSimpleViewBackColor;

            // Returns the result of DoDrawingAction.
            return DoDrawingAction(() => Exporter.ExportTreadRatingImage(filename, map, format, backColor, (uint)this.ShownDecimalPlaces, showInnerOuterSides));
        }
        public bool ExportMapColorImage(string filename, RasteredMap map, ImageFormat format)
        {
            // Returns false without writing when no image can be rendered.
            FalseColorMapImage img = GetFalseColorImage(map);
            if (img == null || img.Image == null)
                return false;

            Exporter.ExportImage(filename, img.Image, format, 80);
            return true;
        }
        public bool ExportMapGrayscaleImage(string filename, RasteredMap map, ImageFormat format)
        {
            // Same flow as the color export, with a grayscale image.
            GrayScaleMapImage img = GetGrayscaleImage(map);
            if (img == null || img.Image == null)
                return false;

            Exporter.ExportImage(filename, img.Image, format, 80);
            return true;
        }
        public void ExportToTstMappingFile(BaseTireMap baseTireMap, TireMapProject project, string path, Rectangle cutAreaPercentage)
        {
            // Builds the scan map from the cut area, writes the file, then renders a false color
            // image of the same map.
            TriScanTireMap tsTireMap = Exporter.CreateTriScanTireMap(baseTireMap, cutAreaPercentage);
            Exporter.ExportTriScanTireFile(tsTireMap, project, path);

            FalseColorMapImage imgCreator = MapImageRenderer.RenderFalseColorMapImage(tsTireMap);
            if (imgCreator.Image != null)
            {
                // The PNG sits next to the exported file with the same base name.
                string imgFile = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + ".png");
                imgCreator.Image.Save(imgFile, ImageFormat.Png);
            }
        }

        /// <summary>
        /// Asks subscribers of UserDecisionNeeded; when nobody sets a decision, or there are no
        /// subscribers, the answer is Cancel.
        /// </summary>
        private EDecisions ShowUserDecisionDlg(UserDecisionEventArgs messageArgs)
        {
            if (this.UserDecisionNeeded != null)
            {
                this.UserDecisionNeeded?.Invoke(this, messageArgs);
            }

            if (!messageArgs.Decided)
                messageArgs.Decision = EDecisions.Cancel;

            return messageArgs.Decision;
        }

        /// <summary>
        /// Adapter so the same decision logic can be attached as an event handler.
        /// </summary>
        private void ShowUserDecisionDlg(object sender, UserDecisionEventArgs e)
        {
            this.ShowUserDecisionDlg(e);
        }

        private void OnNewDeviceAvailable(object sender, DeviceEventArgs e)
        {
            // The event is forwarded before any auto-connect attempt starts.
            this.NewDeviceAvailable?.Invoke(this, e); 
            Log("New device available: " + e.Device?.ProductType + ' ' + e.Device?.Serialnumber, ELogType.Debug);

            // Auto-connect needs: feature enabled, no current device, a linked device, and the
            // device's serial in the auto-connect list while it is neither connected nor
            // connecting.
            if (this.AutoConnectEnabled && GetDevice() == null && HasLinkedDevice && DeviceAutoConnectList.Any(dev => dev.SerialNumber == e.Device.Serialnumber && e.Device.IsConnected == false && e.Device.IsConnecting == false))
            {
                // A device that uses Wi-Fi but reports itself as not connectable is skipped.
                if (e.Device is IWifiDevice wifiDevice && (wifiDevice.IsWifiUsed && wifiDevice.IsWifiConnectable == false))
                    return;

                // Up to 4 attempts; failures are only logged.
                this.StartAutoConnectDevice(e.Device, 4, false);
            }
        }

        /// <summary>
        /// Runs at most one connection task per serial number, tracked in connectingTasks under
        /// lockConnecting. Each attempt waits up to 4000 ms, and each failed attempt is followed by
        /// a 2 s pause, even the last one. With throwIfFailed the first failure ends the task with
        /// an exception.
        /// </summary>
        private void StartAutoConnectDevice(LANNELIO.Devices.Device device, int maxTrys, bool throwIfFailed)
        {
            if (device == null)
                return;

            lock (lockConnecting)
            {
                // A second call for a serial that is still connecting returns without starting
                // another task.
                if (connectingTasks.ContainsKey(device.Serialnumber))
                    return;

                connectingTasks.Add(device.Serialnumber, Task.Run(() =>
                {
                    try
                    {
                        for (int i = 0; i < maxTrys; i++)
                        {
                            try
                            {
                                this.ConnectDevice(device, CancellationToken.None, 4000);
                                // A successful connection ends the task without further tries.
                                return;
                            }
                            catch (Exception ex)
                            {
                                Log("Failed to auto connect device " + device.Serialnumber + ": " + ex.Message, ELogType.Info);
                                if (throwIfFailed)
                                    throw new Exception("Failed to connect device \"" + device.Serialnumber + "\": " + ex.Message);
                            }
                            Thread.Sleep(2000);
                        }
                    }
                    finally
                    {
                        // Removal takes the same lock as the Add above, so it cannot run before
                        // the entry exists; afterwards a new auto-connect for this serial is
                        // possible.
                        lock (lockConnecting)
                        {
                            connectingTasks.Remove(device.Serialnumber);
                        }
                    }
                }));
            }
        }

        private void OnDeviceConnectionChanged(object sender, EventArgs e)
        {
            // Events from senders that are not a Device are ignored.
            Device device = sender as Device;
            if (device == null)
                return;

            if (device.IsConnected)
            {
                this.RaiseDeviceConnected(new DeviceEventArgs(device));
            }
            else
            {
                // On disconnect all handlers attached to the device are detached before it leaves
                // the device list, so it raises no further controller events.
                device.ConnectionChanged -= OnDeviceConnectionChanged;
                device.Removed -= OnDeviceRemoved;
                device.NotificationOccured -= OnDeviceNotification;
                device.StartButtonPressed -= OnStartButtonPressed;
                device.StartButtonReleased -= OnStartButtonReleased;

                if (device is IEmergencyStopDevice emStopDev)
                {
                    emStopDev.EmergencyStopChanged -= OnEmergencyStopChanged;
                }

                // The list is locked on itself while checking and removing the device.
                lock (Devices)
                {
                    if (Devices.Contains(device))
                    {
                        Log(device.ProductType + " " + device.Serialnumber + " removed from device list.", ELogType.Debug);
                        Devices.Remove(device);
                    }
                }

                this.RaiseDeviceDisconnected(new DeviceEventArgs(device));
            }
        }

        private void RaiseDeviceConnected(DeviceEventArgs e)
        {
            this.DeviceConnected?.Invoke(this, e);
            // DeviceConnectChanged follows each specific connect, disconnect or remove event.
            this.DeviceConnectChanged?.Invoke(this, e);
        }

        private void RaiseDeviceDisconnected(DeviceEventArgs e)
        {
            this.DeviceDisconnected?.Invoke(this, e);
            this.DeviceConnectChanged?.Invoke(this, e);
        }

        private void RaiseDeviceRemoved(DeviceEventArgs e)
        {
            this.DeviceRemoved?.Invoke(this, e);
            this.DeviceConnectChanged?.Invoke(this, e);
        }

        private void OnDeviceRemoved(object sender, EventArgs e)
        {
            // Wraps the sender into DeviceEventArgs; a sender that is not a Device gives args with
            // a null device.
            OnDeviceRemoved(sender, new DeviceEventArgs(sender as Device));
        }

        private void OnDeviceRemoved(object sender, DeviceEventArgs e)
        {
            RaiseDeviceRemoved(e);
        }

        private void OnDeviceNotification(object sender, DeviceNotificationEventArgs e)
        {
            // The device, not the controller, is passed on as sender.
            this.DeviceNotificationOccured?.Invoke(sender, e);
        }

        private void OnEmergencyStopChanged(object sender, EmergencyEventArgs e)
        {
            // The state change is logged before subscribers are informed.
            Log(e.EmergencyPushed ? "Emergency stop pushed." : "Emergency stop released.", ELogType.Info);
            this.EmergencyStopChanged?.Invoke(sender, e);
        }
        private void OnStartButtonPressed(object sender, EventArgs e)
        {
            // Start button events are forwarded with the device as sender and in the args.
            this.StartButtonPressed?.Invoke(sender, new DeviceEventArgs(sender as Device));
        }

        private void OnStartButtonReleased(object sender, EventArgs e)
        {
            this.StartButtonReleased?.Invoke(sender, new DeviceEventArgs(sender as Device));
        }

        public void OnProjectChanging(ProjectChangingEventArgs e)
        {
            this.ProjectChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Clears the printout and the old project's map additions, marks the project untouched and
        /// raises ProjectChanged. Then it resets the scan sequence and selects its current map; a
        /// failed OCR temp cleanup is only logged as a warning.
        /// </summary>
        public void OnProjectChanged(ProjectChangedEventArgs e)
        {
            this.ClearPrintout();

            var removeMaps = e.OldProject?.GetAllMapsAscending();
            if (removeMaps != null)
                mapAdditions.RemoveMaps(removeMaps);

            this.IsProjectUntouched = true;
            this.ProjectChanged?.Invoke(this, e);
            // The scan sequence is reset after subscribers have seen the new project, and
            // selection then follows the reset sequence.
            this.ScanSequenceReset();
            this.SelectedMap = this.GetCurrentFromScanSequence();

            if (!ocr.TryCleanupOcrTempDir())
                Log("Failed to delete OCR temp directory.", ELogType.Warning);
        }

        public void OnSelectedMapChanging(SelectedMapChangingEventArgs e)
        {
            this.SelectedMapChanging?.Invoke(this, e);
        }

        public void OnSelectedMapChanged(SelectedMapChangedEventArgs e)
        {
            this.SelectedMapChanged?.Invoke(this, e);
        }

        private void OnIdChanged(object sender, EventArgs e)
        {
            this.ProjectIdChanged?.Invoke(sender, e);
        }
    }
}
