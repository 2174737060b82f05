using LANNELIO.Algorithms.Wrapper;
using Tirescan.Core.Cpp;
using Tirescan.Data;

namespace TirescanCore.Tests;

/// <summary>The calculations the measurement and rating jobs rest on.</summary>
public class AlgorithmTests
{
    [Fact]
    public void Line_is_resampled_onto_the_raster_and_gaps_stay_invalid()
    {
        float invalid = Coordinate.InvalidValue;
        float[] positions = { 0, 1.1f, 2, 3, 7, 8 }, values = { 0, 11, 20, 30, 70, 80 };
        var output = new float[9];

        ControllerCppWrapper.Rasterize2D(positions, values, 0, 6, output, 0, 9, 0, 1, invalid);

        Assert.Equal(new[] { 0f, 10f, 20f, 30f }, output.Take(4).Select(v => (float)Math.Round(v, 3)));
        // Between 3 and 7 mm there is no sample.
        Assert.All(output.Skip(4).Take(3), v => Assert.Equal(invalid, v));
        Assert.Equal(new[] { 70f, 80f }, output.Skip(7));
    }

    [Fact]
    public void Median_of_even_and_odd_counts()
    {
        float[] values = { 9, 1, 5, 3, 7 };

        Assert.Equal(5, Filters.Median1D(values, 0, 5));
        Assert.Equal(4, Filters.Median1D(values, 1, 4));
        Assert.True(float.IsNaN(Filters.Median1D(values, 3, 0)));
    }
}
