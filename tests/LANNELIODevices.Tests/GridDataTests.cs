using System;
using System.IO;
using LANNELIO.Devices;
using Xunit;

namespace LANNELIODevices.Tests
{
    public class GridDataTests
    {
        private const float Invalid = float.MinValue;

        /// <summary>
        /// A sensor scan of 3 lines with 2 points each: X is the raster along the scan, Y the
        /// line positions (one line for all rows) and Z the measured heights.
        /// </summary>
        private static GridData Scan() => new GridData(2, 3)
        {
            X = new RasteredAxisData(0.5f, 2, 3),
            Y = new LinewiseAxisData(new float[] { 10, 20 }, 2, 3),
            Z = new AbsoluteAxisData(new float[] { 1, 2, 3, Invalid, 5, 6 }, 2, 3),
        };

        [Fact]
        public void RasteredAndLinewiseAxesExpandToTheAbsoluteGrid()
        {
            Assert.Equal(new float[] { 0, 0.5f, 0, 0.5f, 0, 0.5f }, new RasteredAxisData(0.5f, 2, 3).Get3DGrid());
            var raster = new RasteredAxisData(0.5f, 2, 3);
            raster.SetValues(new float[] { 2 });
            Assert.Equal(new float[] { 0, 2, 0, 2, 0, 2 }, raster.Get3DGrid());
            Assert.Equal(new float[] { 10, 20, 10, 20, 10, 20 }, new LinewiseAxisData(new float[] { 10, 20 }, 2, 3).Get3DGrid());
            // Column first: the line runs along y and each column repeats it.
            Assert.Equal(new float[] { 7, 8, 9, 7, 8, 9 },
                new LinewiseAxisData(new float[] { 7, 8, 9 }, 2, 3, EIndexOrientation.ColumnFirst).Get3DGrid());

            Point3D[] points = Scan().Create3DGrid(filterInvalids: true);
            Assert.Equal(5, points.Length);
            Assert.Equal(new Point3D(0, 10, 5), points[3]);
            Assert.Equal(new Point3D(0.5f, 20, 6), points[4]);
        }

        [Fact]
        public void CsvExportSkipsInvalidPoints()
        {
            string path = Path.Combine(Path.GetTempPath(), "grid-" + Guid.NewGuid().ToString("N"));
            GridData grid = Scan();
            grid.InvalidValue = Invalid;
            try
            {
                grid.ExportValuesToCsv(path);
                Assert.Equal(new[] { "0;10;1", "0.5;20;2", "0;10;3", "0;10;5", "0.5;20;6" }, File.ReadAllLines(path + ".csv"));
            }
            finally
            {
                File.Delete(path + ".csv");
            }
        }

        [Fact]
        public void FlipAndPullToZeroKeepInvalidValues()
        {
            var z = new AbsoluteAxisData(new float[] { -2, 1, Invalid, 4 }, 2, 2);
            z.FlipDataStructure(MeasureDataFlipRotation.ReverseX | MeasureDataFlipRotation.ReverseY);
            Assert.Equal(new float[] { 4, Invalid, 1, -2 }, z.GetValues());

            GridData.PullValuesToZero(z);
            Assert.Equal(new float[] { 6, Invalid, 3, 0 }, z.GetValues());
        }

        [Fact]
        public void MismatchedAxisSizesAndMissingAxesAreRejected()
        {
            Assert.ThrowsAny<Exception>(() => new LinewiseAxisData(new float[] { 1, 2, 3 }, 2, 3));
            Assert.Throws<ArgumentOutOfRangeException>(() => new RasteredAxisData(1, 2, 2).SetValues(new float[] { 1, 2 }));
            Assert.Throws<InvalidOperationException>(() => { var r = new RasteredAxisData(1, 2, 2); r[4] = 3; });
            Assert.Throws<Exception>(() => new GridData(2, 2) { X = new RasteredAxisData(1, 2, 2) }.Create3DGrid());
            Assert.Throws<ArgumentNullException>(() => GridData.ExportValuesToCsv(null, null, null, 0, "x"));
        }
    }
}
