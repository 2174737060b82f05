using LANNELIO;

namespace LANNELIO.Tests;

public class TirePositionTests
{
    [Fact]
    public void PositionStringRoundTripsAndTranslatesToNames()
    {
        var pos = TirePosition.CreateFromPositionString("2ri");

        Assert.Equal(new TirePosition(2, ESide.Right, ETwinType.InnerPos), pos);
        Assert.Equal("2RI", pos.ToPositionString());
        Assert.Equal("2RI", Translator.TranslateTirePosStandardized(pos));
        Assert.Equal("Axle 2 right inner", Translator.TranslateTirePos(pos));
        Assert.Equal("right", Translator.TranslateTirePos(pos, new TireTranslateProperties { HideAxle = true, HideTwinType = true }));
        Assert.Equal("Front left", Translator.TranslateTirePosPkw(new TirePosition(1, ESide.Left)));
        Assert.Equal("RR", Translator.TranslateTirePosPkwShort(new TirePosition(2, ESide.Right)));
        Assert.Equal("Spare tire", Translator.TranslateTirePosStandardized(TirePosition.CreateFromPositionString("SPARE_TIRE2")));
    }

    [Fact]
    public void InvalidStringsGiveTheEmptyPosition()
    {
        Assert.True(TirePosition.CreateFromPositionString("X4").IsEmpty);
        Assert.True(TirePosition.CreateFromPositionString(null).IsEmpty);
        Assert.False(TirePosition.IsValidPositionString("L2"));
        Assert.Equal(string.Empty, Translator.TranslateTirePos(TirePosition.Empty));
    }

    [Fact]
    public void MatchingIgnoresOnlyWhatItNames()
    {
        var inner = new TirePosition(3, ESide.Left, ETwinType.InnerPos, EVehicleSegment.Trailer);
        var outerOnTractor = new TirePosition(3, ESide.Left, ETwinType.OuterPos, EVehicleSegment.Vehicle);

        Assert.False(inner.Equals(outerOnTractor, ETirePositionMatching.Default));
        Assert.False(inner.Equals(outerOnTractor, ETirePositionMatching.WithoutTireType));
        Assert.True(inner.Equals(outerOnTractor, ETirePositionMatching.IgnoreLocation));
        Assert.True(inner.Equals(new TirePosition(3, ESide.Left, ETwinType.InnerPos), ETirePositionMatching.Default));
        Assert.False(inner.Equals(new TirePosition(3, ESide.Left, ETwinType.InnerPos), ETirePositionMatching.ExactMatch));
        Assert.False(inner.Equals(new TirePosition(3, ESide.Right, ETwinType.InnerPos), ETirePositionMatching.IgnoreLocation));
    }

    [Fact]
    public void AxleCreatesPositionsForItsSidesAndTwins()
    {
        var twin = new Axle(2, EAxleTireType.Dual, EAxleSides.Left | EAxleSides.Right, EVehicleSegment.Rear);
        Assert.Equal(new[] { "2LI", "2LO", "2RI", "2RO" }, twin.CreateTirePositions().Select(p => p.ToPositionString()));
        Assert.All(twin.CreateTirePositions(), p => Assert.Equal(EVehicleSegment.Rear, p.VehicleLocation));

        var car = new Axle(1, EAxleTireType.profiled, EAxleSides.both);
        Assert.Equal(new[] { "1L", "1R" }, car.CreateTirePositions().Select(p => p.ToPositionString()));
        Assert.Empty(new Axle(1, EAxleTireType.None, EAxleSides.Both).CreateTirePositions());
        Assert.False(new Axle(1, EAxleTireType.Single, EAxleSides.None).IsValid);
    }

    [Fact]
    public void TireSizeParsesAndComputesDiameter()
    {
        var size = TireSize.Parse("215 / 65 ZR 16");
        Assert.Equal(new TireSize(215, 65, 16), size);
        Assert.Equal(685.9f, size.GetTireDiameter(), 2);
        Assert.False(TireSize.TryParse("215-65-16", out var none));
        Assert.Null(none);
        Assert.Equal("?/?R?", TireSize.Parse("").ToString());
    }
}
