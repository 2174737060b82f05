using LANNELIO;
using LANNELIO.Devices;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Tirescan.Core.Cpp;
using Tirescan.Data;
using static Tirescan.Core.Cpp.ControllerCppWrapper;

namespace Tirescan.Core;

internal class MapDataHandler
{
    /// <summary>
    /// Rasterizes the <paramref name="gridData"/> and converts the rasterized data in the  <paramref name="destMap"/>
    /// </summary>
    /// <param name="gridData">The raw map data which should be rasterized and converted to the <paramref name="destMap"/></param>
    /// <param name="destMap">The map holding the rasterized data</param>
    public static void ConvertGridDataToMap(GridData gridData, RasteredMap destMap)
    {
        ArgumentNullException.ThrowIfNull(gridData);
        ArgumentNullException.ThrowIfNull(destMap);

        //Rasterize Data
        RasterizeData(gridData, out var rasteredZGrid, out var width, out var height, out var rasterX, out var rasterY);

        destMap.Set(width, height, rasterX, rasterY, rasteredZGrid);
    }

    /// <summary>
    /// Produces a row-major Z grid (index y * width + x) plus the step size per axis. Width or
    /// height of 0, or a raster of 0 or less, yields an empty grid instead of an exception.
    /// </summary>
    public static void RasterizeData(GridData mapData, out float[] rasteredZGrid, out int width, out int height, out float rasterX, out float rasterY)
    {
        ArgumentNullException.ThrowIfNull(mapData);

        if (mapData.X == null || mapData.Y == null || mapData.Z == null)
        {
            throw new Exception("XYZ data are not valid.");
        }

        width = mapData.Width;
        height = mapData.Height;

        switch (mapData.X)
        {
            // Both axes are already on a regular grid, so Z is taken over unchanged together with
            // the stored raster values.
            case RasteredAxisData xRasteredAxis when mapData.Y is RasteredAxisData yRasteredAxis && mapData.Z is AxisData zAxis: // Neither X nor Y grid require rasterization
                rasterX = xRasteredAxis.Raster;
                rasterY = yRasteredAxis.Raster;
                rasteredZGrid = zAxis.GetValues();
                break;
            // X is regular but Y is not: only columns are resampled. Width stays the same and
            // height becomes the number of Y steps.
            case RasteredAxisData when mapData.Y != null && mapData.Z != null: // Rasterize in Y direction, only if necessary
                var yGrid = mapData.Y.GetValues();
                rasteredZGrid = mapData.Z.GetValues();

                // Find out raster
                rasterX = FindRasterValue(mapData.X);
                rasterY = FindRasterValue(mapData.Y);

                // Create corresponding grid
                var yMin = mapData.Y.GetMin();
                var yMax = mapData.Y.GetMax();

                // Example: Y from 0 to 10 with raster 0.3 gives ceil(33.33) = 34 rows. A raster of
                // 0 gives 0 rows and ends in the empty branch.
                var lenY = rasterY != 0 ? (int)Math.Ceiling((yMax - yMin) / rasterY) : 0;
                var newLen = width * lenY;
                var rasteredYGrid = new float[width * lenY];

                // Width 0 or a flat Y range makes newLen 0, and the result is then reset to an
                // empty map.
                if (newLen > 0)
                {
                    // Rasterize Y grid
                    RasterVertical(yGrid, rasteredZGrid, width, height, ref rasteredYGrid, lenY, yMin, rasterY);

                    // Update z grid with the rasterized y grid
                    rasteredZGrid = rasteredYGrid;

                    // Update the height
                    height = lenY;
                }
                else
                {
                    width = height = 0;
                    rasterX = rasterY = 0;
                    rasteredZGrid = null;
                }
                break;
            // Linewise X: every column is first resampled along Y, then every row along X, so both
            // width and height are replaced.
            case LinewiseAxisData when mapData.Y != null && mapData.Z != null: // Rasterize in X and Y direction, only if necessary
                rasteredZGrid = mapData.Z.GetValues();

                // Find out raster
                rasterX = FindRasterValue(mapData.X);
                rasterY = FindRasterValue(mapData.Y);

                // Returning here skips the raster sanity checks and the final empty-grid fallback,
                // so the out values stay as they are at this point.
                if (rasterX <= 0)
                {
                    return;
                }
                // The Y step is capped at 2, so a coarse or irregular Y spacing never leaves fewer
                // rows than a step of 2 would give.
                if (rasterY > 2)
                {
                    rasterY = 2;
                }

                // Create corresponding grid
                var xMin = mapData.X.GetMin();
                var xMax = mapData.X.GetMax();
                var yMin2 = mapData.Y.GetMin();
                var yMax2 = mapData.Y.GetMax();
                var lenX = rasterX != 0 ? (int)Math.Ceiling((xMax - xMin) / rasterX) : 0;
                var lenY2 = rasterY != 0 ? (int)Math.Ceiling((yMax2 - yMin2) / rasterY) : 0;
                var newLen2 = lenX * lenY2;

                if (newLen2 > 0)
                {
                    // Rasterize Y grid
                    var xGrid = mapData.X.GetValues();
                    var yGrid2 = mapData.Y.GetValues();
                    // The intermediate grid keeps the original width. Only its height is already
                    // rasterized, and it is the input to the horizontal pass.
                    var tempZGrid = new float[width * lenY2];
                    RasterVertical(yGrid2, rasteredZGrid, width, height, ref tempZGrid, lenY2, yMin2, rasterY);

                    var newZGrid = new float[newLen2];

                    // For linewise data, the loop must be one over X, not one over Y!
                    RasterHorizontalWithXLine(xGrid, tempZGrid, (uint)width, (uint)lenY2, ref newZGrid, lenX, xMin, rasterX);

                    // Update z grid with the rasterized z grid
                    rasteredZGrid = newZGrid;

                    // Update the height
                    width = lenX;
                    height = lenY2;
                }
                else
                {
                    width = height = 0;
                    rasterX = rasterY = 0;
                    rasteredZGrid = null;
                }
                break;
            default:
                if (mapData.X != null && mapData.Y != null && mapData.Z != null)
                {
                    throw new NotImplementedException("Rasterization in X and Y direction not yet implemented");
                }
                else
                {
                    throw new NotImplementedException("The received data format is not yet supported.");
                }
        }

        // Sanity check if the x and y grid are less than 0
        if (rasterX < 0)
        {
            throw new Exception("The X grid must not be less than 0.");
        }
        else if (rasterY < 0)
        {
            throw new Exception("The Y grid must not be less than 0.");
        }

        // Data is empty --> no width or height given !?! Noting to map
        if (width == 0 || height == 0 || rasterX <= 0 || rasterY <= 0)
        {
            rasteredZGrid = new float[0];
        }
    }

    /// <summary>
    /// Finds the raster value of the axis.
    /// </summary>
    protected static float FindRasterValue(IAxisData axis)
    {
        float rasterValue = 0;

        if (axis is RasteredAxisData rasterAxis)
        {
            rasterValue = rasterAxis.Raster;
        }
        else if (axis is LinewiseAxisData linewiseAxis)
        {
            // Find Raster via difference between the values
            int count = 0;
            float rasterSum = 0;

            for (var i = 0; i < linewiseAxis.Length - 1; i++)
            {
                var v0 = linewiseAxis[i];
                // A pair counts only when both samples are valid, so gaps never inflate the
                // average.
                if (v0 != linewiseAxis.InvalidValue)
                {
                    var v1 = linewiseAxis[i + 1];
                    if (v1 != linewiseAxis.InvalidValue)
                    {
                        count++;
                        rasterSum += Math.Abs(v1 - v0);
                    }
                }
            }

            rasterValue = count != 0 ? (float)Math.Round(rasterSum / count, 3) : 0;
        }
        else if (axis is AxisData axisData)
        {
            // Find Raster via difference between the values
            int count = 0;
            float rasterSum = 0;

            var width = axisData.Width; // linewise size
            var height = axisData.Height; // number of lines

            // Differences are taken along the second index of the indexer, for every value of the
            // first.
            for (var y = 0; y < width; y++)
            {
                for (var x = 0; x < height - 1; x++)
                {
                    var v0 = axisData[y, x];
                    if (v0 != axisData.InvalidValue)
                    {
                        var v1 = axisData[y, x + 1];
                        if (v1 != axisData.InvalidValue)
                        {
                            count++;
                            rasterSum += Math.Abs(v1 - v0);
                        }
                    }
                }
            }

            rasterValue = count != 0 ? (float)Math.Round(rasterSum / count, 3) : 0;
        }
        else if (axis != null)
        {
            throw new Exception("Find raster is not implemented for type " + axis.GetType());
        }
        return rasterValue;
    }

    /// <summary>
    /// Resamples each column of the row-major grids separately. The output must hold at least width
    /// * newHeight values.
    /// </summary>
    private static void RasterVertical(float[] xGrid, float[] yGrid, int width, int height, ref float[] rasteredYGridOUT, int newHeight, float rasterBegin, float raster)
    {
        var newLen = (uint)newHeight; //heigt of the rasterized grid
        var inLineOfYGrid = new float[height];
        var inLineOfXGrid = new float[height];
        var rasteredLine = new float[newHeight];

        for (var x = 0; x < width; x++)
        { //rasterizes vertical
            for (var y = 0; y < height; y++)
            { //for each y: inLineOfYGrid contains all the x-values in a vertical line over x
                // Copies column x out of the row-major arrays so that it can be rasterized as a
                // single line.
                inLineOfYGrid[y] = xGrid[y * width + x];
                inLineOfXGrid[y] = yGrid[y * width + x];
            }

            // Rasterize Line
            Rasterize2D(inLineOfYGrid, inLineOfXGrid, 0, (uint)height, rasteredLine, 0, newLen, rasterBegin, raster, Coordinate.InvalidValue);

            for (var y = 0; y < newLen; y++)
            {
                rasteredYGridOUT[y * width + x] = rasteredLine[y];
            }
        }
    }

    /// <summary>
    /// Method for seeing if the y index list is not sorted
    /// </summary>
    /// <param name="values">Array of y-values</param>
    /// <param name="newIndices">list of indexes sorted in asceding order (it is a preview not really sorted)</param>
    /// <returns>true wehen sorting needed</returns>
    public static bool SortPreview1D<T>(T[] values, [NotNullWhen(true)] out int[]? newIndices, Comparison<T>? comparer = null)
    {
        return SortPreview1D(values.AsReadOnly(), out newIndices, comparer);
    }

    public static bool SortPreview1D<T>(ReadOnlyCollection<T> values, [NotNullWhen(true)] out int[]? newIndices, Comparison<T>? comparer = null)
    {
        var changesOccured = false;
        newIndices = new int[0];
        if (values != null)
        {
            if (comparer == null)
            {
                // Only types that implement IComparable<T> directly get a default comparer. Any
                // other type needs an explicit one, or an ArgumentException is thrown.
                if (typeof(T).GetInterfaces().Contains(typeof(IComparable<T>)))
                {
                    comparer = (val1, val2) => ((IComparable)val1!).CompareTo(val2);
                }
                else
                {
                    throw new ArgumentException("Invalid comparison type");
                }
            }

            // Step 1: Init new list
            newIndices = new int[values.Count];
            for (int i = 0; i < newIndices.Length; i++)
                newIndices[i] = i;

            // Step 2: bubble sort
            int temp;
            for (int i = 0; i < newIndices.Length - 1; i++)
                for (int j = 0; j < newIndices.Length - i - 1; j++)
                {
                    var first = values[newIndices[j]];
                    var second = values[newIndices[j + 1]];
                    var compareResult = comparer(first, second);

                    if (compareResult > 0)
                    {
                        if (!changesOccured)
                        {
                            changesOccured = true;
                        }
                        temp = newIndices[j];
                        newIndices[j] = newIndices[j + 1];
                        newIndices[j + 1] = temp;
                    }
                }
        }

        return changesOccured;
    }

    public static T[] CreateNewArrayByIndices<T>(T[] values, int[] newIndices)
    {
        return CreateNewArrayByIndices(values.AsReadOnly(), newIndices);
    }

    /// <summary>
    /// Builds an array where element y is values[newIndices[y]]. The output length follows the
    /// index array, not the value collection.
    /// </summary>
    public static T[] CreateNewArrayByIndices<T>(ReadOnlyCollection<T> values, int[] newIndices)
    {
        ArgumentNullException.ThrowIfNull(values);
        ArgumentNullException.ThrowIfNull(newIndices);

        var created = new T[newIndices.Length];

        for (var y = 0; y < newIndices.Length; y++)
        {
            var mapped = newIndices[y];
            created[y] = values[mapped];
        }

        return created;
    }

    /// <summary>
    /// Rasterizes every row along one shared X line. Rasterize2D needs X to be ascending, so an
    /// unsorted X line is sorted first and each row is permuted the same way.
    /// </summary>
    private static void RasterHorizontalWithXLine(float[] xLine, float[] yGrid, uint width, uint height, ref float[] rasteredYGridOUT, int newWidth, float rasterBegin, float raster)
    {
        var newWidthLength = (uint)newWidth;

        if (xLine == null)
        {
            return;
        }

        // We use rasterization by sample/hold/step method or interpolation,
        // what requires an ascending x line for all y lines

        if (SortPreview1D(xLine, out var newIndices))
        {
            var newXLine = CreateNewArrayByIndices(xLine, newIndices);

            // Now we need to remap the z grid based on the corrected x line
            for (uint y = 0; y < height; y++)
            {
                // the data for one line within z grid
                var yOriginal = new float[(int)width];
                for (var x = 0; x < width; x++)
                {
                    // The same permutation is applied to every row, so the Z values stay paired
                    // with their X positions.
                    yOriginal[x] = yGrid[(y * width) + newIndices[x]];
                }

                // Rasterization using the new corrected line
                Rasterize2D(newXLine, 0,
                    yOriginal, 0, width,
                    rasteredYGridOUT, y * newWidthLength,
                    newWidthLength, rasterBegin, raster, Coordinate.InvalidValue);
            }
        }
        else
        {
            for (uint y = 0; y < height; y++)
            {
                Rasterize2D(xLine, 0,   // first xline as typical
                    yGrid, y * width,   // 10 different yGrids across all ys
                    width,              // length of line
                    rasteredYGridOUT, y * newWidthLength,   // # of rasterized y grids
                    newWidthLength, rasterBegin, raster, Coordinate.InvalidValue); // rasterstuff as always
            }
        }
    }
    /// <summary>
    /// Same as the linewise variant, but each row takes its own slice of the X grid as the X
    /// positions.
    /// </summary>
    private void RasterHorizontal(float[] xGrid, float[] yGrid, int width, int height, ref float[] rasteredYGridOUT, int newWidth, float rasterBegin, float raster)
    {
        var newLen = (uint)newWidth;

        for (uint y = 0; y < height; y++)
        {
            Rasterize2D(xGrid, yGrid, y * (uint)width, (uint)width, rasteredYGridOUT, y * newLen, newLen, rasterBegin, raster, Coordinate.InvalidValue);
        }
    }

    /// <summary>
    /// Converts the raw x,y,z data into a radial representation. Processed data will be written to the <paramref name="map"/>
    /// </summary>
    /// <param name="map">The tire map holding the x(Base1),y(Base2),z(Height) grid as far the base3 is set</param>
    /// <param name="midPoint">The mid point 'P' where the distance will be calculated</param>
    public static void ConvertToRadial(BaseTireMap? map, Radius midPoint)
    {
        // Do nothing if the map is invalid
        if (map is null)
        {
            return;
        }

        // Map is already radial! Do nothing
        if (!map.Radius.IsEmpty)
        {
            return;
        }

        // Check if the midpoint is valid
        if (midPoint.CenterPoint.X < map.Min(EAxis.Base1) || midPoint.CenterPoint.X > map.Max(EAxis.Base1))
        {
            throw new Exception("Conversion not possible. The midpoint don't point to center of tire");
        }

        // Convert
        for (var i = 0; i < map.Width; i++)
        {
            for (var j = 0; j < map.Height; j++)
            {
                var coo = map.GetCooAt(i, j, OriginLocation.TopLeft);
                // Invalid cells are left untouched and keep their invalid marker.
                if (coo.IsValid)
                {
                    // This is the distance in the Y/Z plane from the centre. Example: coo.Y = 13
                    // and coo.Z = 4 with centre (10, 0) give rad = 5.
                    var rad = (float)Math.Sqrt(Math.Pow(coo.Y - midPoint.CenterPoint.X, 2) + Math.Pow(coo.Z - midPoint.CenterPoint.Y, 2));
                    map.Set(rad, i, j);
                }
            }
        }

        // Set up the new base3
        var base3 = new Radius(new PointF(midPoint.CenterPoint.X, 0), midPoint.Value);
        map.Radius = base3;
    }

    /// <summary>
    /// Mirrors the Z grid and the user measurement points. Both flags together give a point
    /// reflection, which RotateMap uses for 180°.
    /// </summary>
    public static void ReflectMap(RasteredMap map, bool vertical, bool horizontal)
    {
        if (map is null || (!vertical && !horizontal))
            return;

        var newZGrid = new float[map.Length];
        if (vertical && horizontal)
        {
            for (var x = 0; x < map.Width; x++)
            {
                for (var y = 0; y < map.Height; y++)
                {
                    var newIndex = y * map.Width + x;
                    // Each output cell reads from the source map, so the new grid is built in full
                    // before it replaces the data.
                    newZGrid[newIndex] = map[map.Width - 1 - x, map.Height - 1 - y];
                }
            }
        }
        else
        {
            if (horizontal)
            {
                //horizontal rotation

                for (var x = 0; x < map.Width; x++)
                {
                    for (var y = 0; y < map.Height; y++)
                    {
                        var newIndex = y * map.Width + x;
                        newZGrid[newIndex] = map[map.Width - 1 - x, y];
                    }
                }
            }
            if (vertical)
            {
                //vertical rotation

                for (var x = 0; x < map.Width; x++)
                {
                    for (var y = 0; y < map.Height; y++)
                    {
                        var newIndex = y * map.Width + x;
                        newZGrid[newIndex] = map[x, map.Height - 1 - y];
                    }
                }
            }
        }

        // Update data and coordinate system
        map.Set(map.Width, map.Height, map.FactorX, map.FactorY, newZGrid);

        // Also reflect the measurement points
        foreach (var measurement in map.MeasurePoints.OfType<IUserMeasure>())
        {
            var measurePoints = measurement.GetPoints();
            for (var i = 0; i < measurePoints.Length; i++)
            {
                if (vertical && horizontal)
                {
                    // horizontal and vertical reflection
                    measurePoints[i].Location = new PointF(map.WidthAbs - measurePoints[i].X, map.HeightAbs - measurePoints[i].Y);
                }
                else if (horizontal)
                {
                    // only horizontal reflection
                    measurePoints[i].Location = new PointF(map.WidthAbs - measurePoints[i].X, measurePoints[i].Y);
                }
                else if (vertical)
                {
                    // only vertical reflection
                    measurePoints[i].Location = new PointF(measurePoints[i].X, map.HeightAbs - measurePoints[i].Y);
                }
            }

            measurement.SetPoints(measurePoints);
        }
    }

    public static void RotateMap(RasteredMap map, ERotation rotation)
    {
        if (map is null || rotation == ERotation.NoRotation)
            return;

        var oldWidth = map.Width;
        var oldHeight = map.Height;

        // Rotation of 180° is similar to horizontal and vertical reflection
        if (rotation == ERotation.Rotate180)
        {
            ReflectMap(map, true, true);
            return;
        }

        // Rotation of 90° or 270
        if (rotation == ERotation.Rotate90 || rotation == ERotation.Rotate270)
        {
            // For 90° and 270°, width and height swap and so do the X and Y factors. The grid
            // length does not change.
            var newZGrid = new float[map.Length];

            for (var y = 0; y < oldHeight; y++)
            {
                for (var x = 0; x < oldWidth; x++)
                {
                    var newIndex = GetRotatedIndex(x, y, oldWidth, oldHeight, rotation);
                    newZGrid[newIndex] = map[x, y];
                }
            }

            // Clear measurement range results because of a strange behaviour when applying new map.
            map.MeasurePoints.Clear();

            // Set the updates data and coordinates
            map.Set(oldHeight, oldWidth, map.FactorY, map.FactorX, newZGrid);
            return;
        }

        // All other rotations are not supported
        throw new NotImplementedException(rotation.ToString() + " is not implemented yet.");
    }

    /// <summary>
    /// Returns the index in the rotated row-major grid, whose row length is the old height. Example
    /// for Rotate90: width 3, height 2, x = 0, y = 0 gives 0 * 2 + 1 = 1.
    /// </summary>
    protected static int GetRotatedIndex(int x, int y, int width, int height, ERotation rotation)
    {
        if (rotation == ERotation.Rotate90)
        {
            return x * height + (height - y - 1);
        }
        else if (rotation == ERotation.Rotate180)
        {
            return (width - x - 1) * height + (height - y - 1);
        }
        else if (rotation == ERotation.Rotate270)
        {
            return (width - x - 1) * height + (y);
        }
        else
        {
            throw new NotImplementedException(rotation.ToString() + " is not implemented yet.");
        }
    }
}
