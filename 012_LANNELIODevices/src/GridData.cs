using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Holds a reference on axis data structures.
    /// </summary>
    public class GridData
    {
        /// <summary>
        /// Gets or sets the width of the grid.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public int Width { get; set; }
        /// <summary>
        /// Gets or sets the height of the grid.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public int Height { get; set; }
        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public int Length => Width * Height;
        /// <summary>
        /// Gets the x data axis.
        /// </summary>
        /// <value>
        /// The x.
        /// </value>
        public AxisData X { get; set; }
        /// <summary>
        /// Gets the y data axis.
        /// </summary>
        /// <value>
        /// The y.
        /// </value>
        public AxisData Y { get; set; }
        /// <summary>
        /// Gets the z data axis.
        /// </summary>
        /// <value>
        /// The z.
        /// </value>
        public AxisData Z { get; set; }

        /// <summary>
        /// Gets a value indicating whether this object is empty.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is empty; otherwise, <c>false</c>.
        /// </value>
        public bool IsEmpty => Width * Height == 0;
        /// <summary>
        /// Gets a value indicating whether this <see cref="GridData"/> is has an valid grid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid => X != null && Y != null && Z != null;

        /// <summary>
        /// Gets or sets the value, wich will be assumed to be used when the current data by index is invalid.
        /// </summary>
        /// <value>
        /// The invalid value.
        /// </value>
        public float InvalidValue { get; set; } = float.MinValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="GridData"/> class.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public GridData(int width, int height)
        {
            // Width and Height are only stored here; the axes are set separately and must use the
            // same dimensions, because Length and the loops below are computed from these values.
            Width = width;
            Height = height;
        }
        /// <summary>
        /// Gets the 3D point.
        /// </summary>
        /// <param name="i">The i.</param>
        /// <returns></returns>
        public Point3D Get3DPoint(int i)
        {
            // An incomplete grid gives an empty point instead of an exception, so callers cannot
            // tell it apart from a real point at the origin.
            if (X == null || Y == null || Z == null)
                return Point3D.Empty;

            // The flat index is passed to each axis unchanged, so all three axes must share one
            // layout for the values to belong to the same point.
            return new Point3D(X[i], Y[i], Z[i]);
        }

        /// <summary>
        /// Gets the 3D point.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public Point3D Get3DPoint(int x, int y)
        {
            if (X == null || Y == null || Z == null)
                return Point3D.Empty;

            // Each axis turns (x, y) into its own flat index, so axes with different orientations
            // still return matching values here.
            return new Point3D(X[x, y], Y[x, y], Z[x, y]);
        }

        /// <summary>
        /// Create a 3d cartesian grid
        /// </summary>
        /// <param name="filterInvalids">if set to <c>true</c> [filter invalids].</param>
        /// <returns></returns>
        public Point3D[] Create3DGrid(bool filterInvalids = false)
        {
            // The check happens before the loop, so a missing axis fails at once and never leaves
            // a partly built grid.
            AxisData xData = X ?? throw new Exception("Type of X is not valid.");
            AxisData yData = Y ?? throw new Exception("Type of Y is not valid.");
            AxisData zData = Z ?? throw new Exception("Type of Z is not valid.");

            // The capacity is the full grid size; with filtering the list can end up shorter, and
            // ToArray returns only the points that were kept.
            List<Point3D> grid = new(Length);

            int row = 0;
            float x_val;
            float y_val;
            float z_val;
            for (; row < Height; row++)
            {
                for (int col = 0; col < Width; col++)
                {
                    x_val = xData[col, row];
                    y_val = yData[col, row];
                    z_val = zData[col, row];
                    // A point is dropped when any one of its three coordinates equals
                    // InvalidValue; without filtering, invalid markers are copied into the result.
                    if (!filterInvalids || (x_val != InvalidValue && y_val != InvalidValue && z_val != InvalidValue))
                        grid.Add(new Point3D(x_val, y_val, z_val));
                }
            }
            return grid.ToArray();
        }

        /// <summary>
        /// Shifts the valid values of the axis, so that its minimum becomes zero.
        /// </summary>
        /// <param name="gridAxis">The grid axis.</param>
        public static void PullValuesToZero(IAxisData gridAxis)
        {
            // if data == null or data is a raster; data still 0
            if (gridAxis == null || gridAxis is RasteredAxisData)
                return;
            // For a line-wise axis, Length is only one line long, so only the stored line values
            // are shifted.
            var length = gridAxis.Length;
            var minData = gridAxis.GetMin();
            // GetMin returns InvalidValue when no value is valid, so an axis with only invalid
            // values, or one whose minimum is already zero, stays unchanged.
            if (minData != gridAxis.InvalidValue && minData != 0)
            {
                // For example, a minimum of -2.5 adds 2.5 to every valid value, so -2.5 becomes 0
                // and 1.0 becomes 3.5.
                var nullSubstract = -minData;
                for (var i = 0; i < length; i++)
                {
                    // Invalid markers are skipped so they keep matching InvalidValue after the
                    // shift.
                    if (gridAxis[i] != gridAxis.InvalidValue)
                        gridAxis[i] += nullSubstract;
                }
            }
        }

        /// <summary>
        /// Delegates the to find the matching index based on x and y
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The row.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns></returns>
        public delegate int GetIndexingDel(int x, int y, int width, int height);
        /// <summary>
        /// fills the grid horizontally, from left to right rown by rown
        /// </summary>
        public static readonly GetIndexingDel WIDTH_INDEXING = (x, y, width, height) => y * width + x;
        /// <summary>
        /// fills the grid vertically, from top to bottom column by column
        /// </summary>
        public static readonly GetIndexingDel HEIGHT_INDEXING = (x, y, width, height) => x * height + y;

        /// <summary>
        /// Exports x, y and z data to a csv file.
        /// </summary>
        /// <param name="xValues">The x values.</param>
        /// <param name="yValues">The y values.</param>
        /// <param name="zValues">The z values.</param>
        /// <param name="width">The width of the scan.</param>
        /// <param name="height">The height of the scan.</param>
        /// <param name="csvFilepath">The CSV filepath.</param>
        /// <param name="indexing"></param>
        /// <param name="invalid">The invalid.</param>
        /// <param name="separator">The separator.</param>
        public static void ExportValuesToCsv(float[] xValues, float[] yValues, float[] zValues, int width, int height, string csvFilepath, EIndexOrientation indexing, float invalid = 0, string separator = ";", System.Globalization.CultureInfo cultureInfo = null)
        {
            // The arrays are wrapped as they are, without copying, and each is expected to hold
            // width * height values.
            AbsoluteAxisData xData = new(xValues, width, height, indexing);
            AbsoluteAxisData yData = new(yValues, width, height, indexing);
            AbsoluteAxisData zData = new(zValues, width, height, indexing);

            ExportValuesToCsv(xData, yData, zData, width * height, csvFilepath, invalid, separator, cultureInfo);
        }
        /// <summary>
        /// Exports x, y and z data to a csv file.
        /// </summary>
        /// <param name="csvFilepath">The CSV filepath.</param>
        public void ExportValuesToCsv(string csvFilepath, string seperator = ";", System.Globalization.CultureInfo cultureInfo = null)
        {
            // The grid's own InvalidValue is passed as the filter, so points holding that marker
            // are not written.
            ExportValuesToCsv(X, Y, Z, Length, csvFilepath, InvalidValue, seperator, cultureInfo);
        }
        /// <summary>
        /// Exports x, y and z data to a csv file.
        /// </summary>
        /// <param name="xData">The x values.</param>
        /// <param name="yData">The y values.</param>
        /// <param name="zData">The z values.</param>
        /// <param name="length">The length of the scanning e.g Width * Height.</param>
        /// <param name="csvFilepath">The CSV filepath.</param>
        /// <param name="invalid">The invalid.</param>
        /// <param name="separator">The separator.</param>
        public static void ExportValuesToCsv(IAxisData xData, IAxisData yData, IAxisData zData, int length, string csvFilepath, float invalid = 0, string separator = ";", System.Globalization.CultureInfo cultureInfo = null)
        {
            if (xData == null)
                throw new ArgumentNullException(nameof(xData));
            if (yData == null)
                throw new ArgumentNullException(nameof(yData));
            if (zData == null)
                throw new ArgumentNullException(nameof(zData));
            if (string.IsNullOrWhiteSpace(csvFilepath))
                throw new ArgumentNullException(nameof(csvFilepath));
            // Without a culture, the invariant culture is used so that a decimal comma cannot
            // clash with the separator.
            if (cultureInfo == null)
                cultureInfo = System.Globalization.CultureInfo.InvariantCulture;

            StringBuilder sb = new();

            // Indexing is flat, so length must not exceed the values each axis can supply.
            for (int i = 0; i < length; i++)
            {
                // Only points where all three coordinates differ from the invalid value are
                // written, so the file can have fewer rows than length.
                if (xData[i] != invalid && yData[i] != invalid && zData[i] != invalid)
                    sb.AppendLine($"{xData[i].ToString(cultureInfo)}{separator}{yData[i].ToString(cultureInfo)}{separator}{zData[i].ToString(cultureInfo)}");
            }
            // ".csv" is added only when the path has no extension; a path with any other extension
            // is kept as given.
            if (string.IsNullOrEmpty(System.IO.Path.GetExtension(csvFilepath)))
                csvFilepath += ".csv";
            // Any existing file at this path is overwritten.
            System.IO.File.WriteAllText(csvFilepath, sb.ToString());
        }
    }
}
