using LANNELIO;

namespace LANNELIO.Tests;

public class SegoeMdl2AssetsFontTests
{
    [Fact]
    public void GlyphVariantsHaveValuesOfTheirOwn()
    {
        var byValue = typeof(SegoeMdl2AssetsFont).GetFields()
            .Where(f => f.IsLiteral)
            .ToLookup(f => (string)f.GetRawConstantValue(), f => f.Name);

        Assert.Equal(new[] { "WifiCallBars" }, byValue[SegoeMdl2AssetsFont.WifiCallBars]);
        Assert.Equal(new[] { "StatusInfoLeft" }, byValue[SegoeMdl2AssetsFont.StatusInfoLeft]);
        Assert.Equal(new[] { "PenTipsMirrored" }, byValue[SegoeMdl2AssetsFont.PenTipsMirrored]);
    }
}
