/*
 * Static entry points that write tire scan data to disk in several forms: a rendered tread rating
 * image, semicolon-separated text of raw points, a single profile row or measurement results, and
 * a binary tire file built from a resampled grid. CreateTriScanTireMap resamples a BaseTireMap
 * into a TriScanTireMap. ExportTriScanTireFile then serializes that map as a tag, UTF-16 property
 * keys and a column-major block of floats. TriScanTireMinRadius and TriScanTireMinLaneDistance are
 * shared static settings read by both steps, so they must be set before either is called. Image
 * exports create the target directory before saving.
 */
using LANNELIO;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using Tirescan.Data;

namespace Tirescan.Core;

/// <summary>
/// Calls multiple other specialized exporters to make it easier to get something exported.
/// </summary>
public static class Exporter
{
    /// <summary>
    /// The version that all files are saved in.
    /// </summary>
    public static Version NewestVersion => new Version(3, 12, 0);

    /// <summary>
    /// All these versions supported.
    /// </summary>
    public static Version[] SupportedVersions { get; } = new Version[] { new Version(1, 0), new Version(2, 0), NewestVersion };

    /// <summary>
    /// Lower limit on the tire radius checked by CreateTriScanTireMap and ExportTriScanTireFile.
    /// With the default of 0, only an empty radius or one below 0 is rejected.
    /// </summary>
    public static float TriScanTireMinRadius { get; set; }
    /// <summary>
    /// Minimum lane spacing in CreateTriScanTireMap. A tire map FactorX below this value is raised
    /// to it.
    /// </summary>
    public static float TriScanTireMinLaneDistance { get; set; }

    /// <summary>
    /// Tries to create a tread rating image and returns true if successful.
    /// </summary>
    public static bool ExportTreadRatingImage(string filename, BaseTireMap map, ImageFormat format, Color invalidColor, uint shownDecimalsPlaces, bool showInnerOuterSides)
    {
        ArgumentNullException.ThrowIfNull(map);

        TireRatingRenderer ratingRenderer = new(map);
        ratingRenderer.ShownDecimals = shownDecimalsPlaces;
        ratingRenderer.ShowShoulderValues = true;
        ratingRenderer.EnableDrawGrooves = false;
        ratingRenderer.EnableDrawSectors = true;
        ratingRenderer.EnableDrawAnnotations = false;
        ratingRenderer.ShowInnerOuterSides = showInnerOuterSides;
        ratingRenderer.UnplausibleValuesDisplayStyle = UnplausibleDisplaySyle.ShowValue;

        // When the renderer uses simple view and the map has no rating, nothing is rendered and
        // false is returned.
        if (ratingRenderer.SimpleViewUsed && map.Rating.IsEmpty)
            return false;

        TreadDepthRatingMapImage? image = ratingRenderer.Render(invalidColor);

        if (image?.Image is null)
            return false;

        // Saves at quality 95 through the System.Drawing overload, which also creates the target
        // directory.
        ExportImage(filename, image.Image, format, 95);

        return true;
    }
    public static void ExportRawdata(RasteredMap map, string path, bool saveInvalids)
    {
        using (StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8))
        {
            // Walks the raster by flat index and writes one X;Y;Z line per point. ToString uses
            // the current culture, so decimal separators follow the system locale.
            for (int i = 0; i < map.Length; i++)
            {
                Coordinate coo = map.GetCooAt(i);
                if (saveInvalids || coo.IsValid)
                    sw.WriteLine(coo.X.ToString() + ";" + coo.Y.ToString() + ";" + coo.Z.ToString());
            }
        }
    }
    public static void ExportTreadContour(RasteredMap map, int y, string path, bool saveInvalids = false)
    {
        if (map is null || string.IsNullOrEmpty(path))
            return;

        // A y at or beyond Height throws. A null map or an empty path returns earlier without
        // writing anything.
        if (y >= map.Height)
            throw new Exception("Y is out of range");

        using (StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8))
        {
            // Writes one row of the map as X;Z pairs, one line per column.
            for (int x = 0; x < map.Width; x++)
            {
                Coordinate pt = map.GetCooAt(x, y);
                if (saveInvalids || pt.IsValid)
                    sw.WriteLine(pt.X.ToString() + ";" + pt.Z.ToString());
            }
        }
    }
    public static void ExportMeasurePoints(IEnumerable<IMeasure>? measurePoints, string path, uint decimalPlaces)
    {
        if (measurePoints is null || string.IsNullOrEmpty(path))
            return;

        using (StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8))
        {
            // Header line first, then one line per measure. Measures whose GetResult returns null
            // are skipped.
            sw.WriteLine("NAME;VALUE");
            foreach (IMeasure mp in measurePoints)
            {
                var result = mp.GetResult();
                if (result is not null)
                {
                    // The format is "n" plus the decimal places. For example, n2 writes 1234.5 as
                    // 1,234.50 under an English culture, group separators included.
                    sw.WriteLine(mp.Name + ";" + result.Value.ToString("n" + decimalPlaces));
                }
            }
        }
    }
    public static TriScanTireMap CreateTriScanTireMap(BaseTireMap tireMap, Rectangle cutAreaPercentage)
    {
        if (tireMap is null)
            throw new ArgumentNullException(nameof(tireMap));
        if (tireMap.Radius.IsEmpty || tireMap.Radius.Value < TriScanTireMinRadius)
            throw new Exception("Tire radius is too small or tire is not rolled off (Minimum radius: " + TriScanTireMinRadius + ", Radius of tire: " + tireMap.Radius.Value + ").");

        float width, height, laneDistance, circumferenceSensorSize;
        float cropTop = 0, cropBottom = 0, cropLeft = 0, cropRight = 0;
        // cutAreaPercentage describes the kept region in percent. Top and Left are the cuts from
        // the start, while Bottom and Right are edge positions, so 100 - Bottom is the cut at the
        // far end. Example: Top 10 and Bottom 90 give cropTop 0.1 and cropBottom 0.1.
        if (!cutAreaPercentage.IsEmpty)
        {
            cropTop = cutAreaPercentage.Top / 100.0f;
            cropBottom = (100 - cutAreaPercentage.Bottom) / 100.0f;
            cropLeft = cutAreaPercentage.Left / 100.0f;
            cropRight = (100 - cutAreaPercentage.Right) / 100.0f;
            // Negative fractions are raised to 0.
            if (cropTop < 0)
                cropTop = 0;
            if (cropTop > 100)
                cropTop = 100;
            if (cropBottom < 0)
                cropBottom = 0;
            if (cropBottom > 100)
                cropBottom = 100;
            if (cropLeft < 0)
                cropLeft = 0;
            if (cropLeft > 100)
                cropLeft = 0;
            if (cropRight < 0)
                cropRight = 0;
            if (cropRight > 100)
                cropRight = 100;
        }

        // The width keeps the fraction 1 - cropLeft - cropRight of WidthAbs. For example, WidthAbs
        // 200 with 0.1 cut from each side gives 160.
        width = tireMap.WidthAbs - (tireMap.WidthAbs * (cropLeft + cropRight));
        height = tireMap.HeightAbs - (tireMap.HeightAbs * (cropTop + cropBottom));

        // Lane spacing comes from the map's X factor, raised to the minimum. A result of 0,
        // possible only when both are 0, throws because this value is the divisor below.
        laneDistance = tireMap.FactorX;
        if (laneDistance < TriScanTireMinLaneDistance)
            laneDistance = TriScanTireMinLaneDistance;
        if (laneDistance == 0)
            throw new Exception("Invalid factor of X");

        // The number of circumferential samples grows with the arc angle asin(height / diameter),
        // scaled by a fixed constant and truncated. It is then capped at 8192, which matches the
        // fixed count announced in ExportTriScanTireFile.
        int circumferenceSensorCount = (int)(Math.Asin(height / (tireMap.Radius.Value * 2d)) * 2607.590087890625);
        if (circumferenceSensorCount > 8192f)
            circumferenceSensorCount = 8192;

        circumferenceSensorSize = height / circumferenceSensorCount;

        // The lane count is truncated. For example, width 160 and spacing 3 give 53 lanes.
        int laneCount = (int)(width / laneDistance);

        int w = laneCount;
        int h = circumferenceSensorCount;

        TriScanTireMap triTire = new TriScanTireMap();
        // Set allocates a w * h grid with both spacings. The values are filled in by the loop
        // below.
        triTire.Set(w, h, laneDistance, circumferenceSensorSize, new float[w * h]);
        // The section count is one less than the number of samples.
        triTire.CircumferenceSectionCount = circumferenceSensorCount - 1;
        triTire.Radius = tireMap.Radius;
        triTire.Position = tireMap.GetLocation();
        // Descriptive metadata comes from the map TireMapHelper returns, while radius and position
        // come from tireMap itself.
        var sourceTire = TireMapHelper.GetSourceTireMap(tireMap);
        triTire.TireSize = sourceTire.TireSize;
        triTire.RimDesignation = sourceTire.RimDesignation;
        triTire.Manufacturer = sourceTire.Manufacturer;
        triTire.Model = sourceTire.Model;
        triTire.Pressure = sourceTire.Pressure;
        triTire.Comment = sourceTire.Comment;

        // Crop offsets in absolute units. They are added to every sample position so the grid
        // starts at the corner of the kept region.
        float cropPixelsY = cropTop * tireMap.HeightAbs;
        float cropPixelsX = cropLeft * tireMap.WidthAbs;

        for (int y = 0; y < triTire.Height; y++)
        {
            for (int x = 0; x < triTire.Width; x++)
            {
                // Each grid cell samples tireMap at its absolute position, using the factors
                // triTire holds after Set.
                float srcX = cropPixelsX + x * triTire.FactorX;
                float srcY = cropPixelsY + y * triTire.FactorY;
                float z = tireMap.GetZbyAbs(srcX, srcY);
                triTire.Set(z, x, y);
            }
        }

        return triTire;
    }
    public static void ExportTriScanTireFile(TriScanTireMap tstTire, TireMapProject? project, string path)
    {
        if (tstTire is null)
            throw new ArgumentNullException("tire");
        if (tstTire.Radius.IsEmpty || tstTire.Radius.Value < TriScanTireMinRadius)
            throw new Exception("Tire radius too small or tire is not rolled off (Minimum radius: " + TriScanTireMinRadius + ").");

        // The file header always announces 8192 circumference values. The count actually filled is
        // written as a separate key.
        const int CircumferenceSensorCount = 8192;

        using (FileStream fs = new FileStream(path, FileMode.Create))
        {
            using (BinaryWriter bw = new BinaryWriter(fs))
            {
                // The tag is written as chars through BinaryWriter, so it uses the writer's
                // default UTF-8 encoding rather than UTF-16.
                string fileTag = "HD600_0002";
                bw.Write(fileTag.ToCharArray());
                // Each property is written as a bracketed UTF-16 key, followed by its value and a
                // terminating null character.
                bw.Write(CreateTstPropKey("AnzahlUmfangWerte", CircumferenceSensorCount));
                bw.Write(CreateTstPropKey("AnzahlVorhandenerUmfangWerte", tstTire.CircumferenceSectionCount));
                bw.Write(CreateTstPropKey("AnzahlSpuren", tstTire.LaneCount));
                bw.Write(CreateTstPropKey("Spurbreite", tstTire.LaneDistance));
                bw.Write(CreateTstPropKey("TireSize", tstTire.TireSize));
                bw.Write(CreateTstPropKey("Pattern", ""));
                bw.Write(CreateTstPropKey("Brand", tstTire.Manufacturer));
                bw.Write(CreateTstPropKey("DesignCode", tstTire.Model));
                bw.Write(CreateTstPropKey("Pressure", tstTire.Pressure));
                bw.Write(CreateTstPropKey("RimSize", tstTire.RimDesignation));
                bw.Write(CreateTstPropKey("Radius", tstTire.Radius.Value));
                bw.Write(CreateTstPropKey("UserTireWidth", tstTire.UserTireWidth));
                // The position code is an axle letter followed by a side letter. When either is
                // unknown, the length is not 2 and an empty value is written.
                string tirePositon = "";
                if (tstTire.Position.Axle == VehiclePosition.EAxle.Front)
                    tirePositon = "V";
                else if (tstTire.Position.Axle == VehiclePosition.EAxle.Rear)
                    tirePositon = "H";
                if (tstTire.Position.AxlePos == LANNELIO.ESide.Left)
                    tirePositon += "L";
                else if (tstTire.Position.AxlePos == LANNELIO.ESide.Right)
                    tirePositon += "R";
                bw.Write(CreateTstPropKey("TirePos", tirePositon.Length == 2 ? tirePositon : ""));     // Only write the position if both properties got a valid position 

                // Appending to an empty string turns a null comment into an empty one before Trim.
                string comment = "";
                comment += tstTire.Comment;
                comment = comment.Trim();
                // Mileage, vehicle and date keys are written only when a project is given.
                if (project is not null)
                {
                    bw.Write(CreateTstPropKey("Mileage", (float)project.Mileage));
                    bw.Write(CreateTstPropKey("TestingVehicle", (project.VehicleManufacturer + " " + project.VehicleModel).Trim()));
                    if (project.Date.HasValue)
                    {
                        // Converts the UTC date with ToUnixTicks and writes TotalSeconds of the
                        // resulting span as invariant text.
                        TimeSpan ts = new TimeSpan(project.Date.Value.ToUniversalTime().ToUnixTicks());
                        bw.Write(CreateTstPropKey("CreateDate", ts.TotalSeconds.ToString(CultureInfo.InvariantCulture)));
                    }
                    // The tire comment and the project comment are joined with a separator, or the
                    // project comment alone is used when the tire has none.
                    if (!string.IsNullOrEmpty(comment))
                        comment = comment + " - Vehicle comment: " + project.Comment;
                    else
                        comment = project.Comment;
                }
                // Only CR-LF pairs become spaces, so the comment is written as a single line.
                comment = comment.Replace("\r\n", " ");
                comment = comment.Trim();
                bw.Write(CreateTstPropKey("Comment", comment));

                // The data is column-major: for each lane x, all circumference values y follow in
                // order. Invalid points are written as 0.
                for (int x = 0; x < tstTire.Width; x++)
                {
                    for (int y = 0; y < tstTire.Height; y++)
                    {
                        float pnt = tstTire[x, y];
                        if (pnt != Coordinate.InvalidValue)
                        {
                            bw.Write(pnt);
                        }
                        else
                        {
                            bw.Write(0.0f);
                        }
                    }
                }
            }
        }
    }

    public static void ExportImage(string filename, TireScanPhoto photo, ImageFormat format, int quality = 100)
    {
        // A null photo or image leaves the codec and parameters null, and SaveImage is skipped
        // when the photo is null. The directory is created either way.
        var codecAndParams = photo?.Image?.CreateQualityCodec(format, quality);
        // An empty directory part becomes an empty string, for which no directory is created.
        CreateDirectoryIfNotExists(Path.GetDirectoryName(filename) ?? string.Empty);
        photo?.SaveImage(filename, codecAndParams?.Item1, codecAndParams?.Item2);
    }
    public static void ExportImage(string filename, System.Drawing.Image image, ImageFormat format)
    {
        // Defaults to quality 100.
        ExportImage(filename, image, format, 100);
    }
    public static void ExportImage(string filename, System.Drawing.Image image, ImageFormat format, int quality)
    {
        // A null image or an empty filename returns silently without creating a directory.
        if (image is null || string.IsNullOrEmpty(filename))
            return;
        CreateDirectoryIfNotExists(Path.GetDirectoryName(filename) ?? string.Empty);

        image.Save(filename, format, quality);
    }
    public static void CreateDirectoryIfNotExists(string directory)
    {
        // A null-or-whitespace directory, which Path.GetDirectoryName gives for a bare file name,
        // is skipped.
        if (string.IsNullOrWhiteSpace(directory))
            return;

        if (!Directory.Exists(directory))
            Directory.CreateDirectory(directory);
    }
    /// <summary>
    /// Builds "[name]value", appends a null character and encodes the result as UTF-16
    /// little-endian, two bytes per character. A null value writes only the bracketed key. Example:
    /// ("Radius", "300") gives 12 characters, 24 bytes.
    /// </summary>
    private static byte[] CreateTstPropKey(string attributeName, string? value)
    {
        string pv = "[" + attributeName + "]";
        if (value is not null)
            pv = pv + value;
        char[] value2 = new char[pv.Length + 1];
        pv.CopyTo(0, value2, 0, pv.Length);
        value2[pv.Length] = '\0';

        return Encoding.Unicode.GetBytes(value2, 0, value2.Length);
    }
    private static byte[] CreateTstPropKey(string attributeName, float value)
    {
        // The float is formatted with the invariant culture, so its decimal separator is a period.
        return CreateTstPropKey(attributeName, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }
}
