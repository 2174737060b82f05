namespace Tirescan.Tests;

public class RatingTests
{
    [Fact]
    public void TireRatingTakesTheWorstLevel()
    {
        var tire = new TireMap();
        var rating = tire.Rating;
        Assert.True(rating.IsEmpty);
        Assert.False(tire.IsRated);

        rating.TreadDepthValue = 5.1f;
        rating.TreadDepthRatingLevel = ERatingLevel.Ok;
        rating.ShoulderDepthRatingLevel = ERatingLevel.Marginal;
        rating.DepthRating = new ValueRating(ERatingLevel.Ok, 5.1f, default, false);
        rating.WearRating = new WearRating(ERatingLevel.Marginal, EWearPattern.WornInnerShoulder, default, false);
        rating.VisualInspections.Add(new VisualInspection("Cut", ERatingLevel.Info, default, true));

        Assert.Equal(ERatingLevel.Marginal, rating.DepthRatingLevel);
        Assert.Equal(ERatingLevel.Marginal, rating.GeneralRatingLevel);
        Assert.Equal(1, rating.CountDefects());
        Assert.Equal(5.1f, rating.GetRoundedValue(1));
        Assert.True(tire.IsRated);

        rating.VisualInspections.Add(new VisualInspection("Bulge", ERatingLevel.Critical, default, true));
        Assert.Equal(ERatingLevel.Critical, rating.GeneralRatingLevel);
        Assert.Equal("Bulge", ((VisualInspection)rating.GetAllRatings().First()).InternID);
        Assert.True(ERatingLevel.Info.IsOk() && ERatingLevel.Passed.IsOk());
        Assert.False(ERatingLevel.Warning.IsOk());
    }

    [Fact]
    public void ClearingAutomaticRatingsKeepsManualOnes()
    {
        var rating = new TireMap().Rating;
        rating.DepthRating = new ValueRating(ERatingLevel.Critical, 1.2f, default, true);
        rating.WearRating = new WearRating(ERatingLevel.Marginal, EWearPattern.Center, default, false);
        rating.VisualInspections.Add(new VisualInspection("Cut", ERatingLevel.Marginal, default, true));

        rating.Clear(automaticOnly: true);
        Assert.Equal(1.2f, rating.DepthRating.Value);
        Assert.True(rating.WearRating.IsEmpty);
        Assert.Single(rating.VisualInspections);

        rating.Clear(automaticOnly: false);
        Assert.True(rating.IsEmpty);
    }

    [Fact]
    public void VisualInspectionsAreUniqueByIdIgnoringCase()
    {
        var inspections = new VisualInspectionCollection();
        inspections.Add(new VisualInspection("Cut", ERatingLevel.Marginal, default, true));
        inspections.Add(new VisualInspection("CUT", ERatingLevel.Critical, default, true));
        inspections.Add(new VisualInspection(null, ERatingLevel.Critical, default, true));

        Assert.Single(inspections);
        Assert.Equal(ERatingLevel.Critical, inspections.Get("cut")!.RatingLevel);
    }

    [Fact]
    public void VehicleRatingKeepsNotesUnique()
    {
        var rating = new VehicleRating();
        Assert.True(rating.IsEmpty);
        rating.AddNote(new FixText("Check the axle geometry."));
        rating.AddNote(new ResourceText(Tirescan.Data.Properties.Strings.ResourceManager, "VehicleRecommendationCheckAxleGeometry"));
        rating.AddNote(null!);
        Assert.Single(rating.Notes);
        Assert.False(rating.IsEmpty);
    }

    [Theory]
    [InlineData(ERoundType.Normal, 2.675f, 2u, 2.68f)]
    [InlineData(ERoundType.Half, 1.26f, 2u, 1.25f)]
    [InlineData(ERoundType.Ceiling, 1.231f, 2u, 1.24f)]
    public void ResultsRoundByTheChosenMode(ERoundType mode, float value, uint decimals, float expected)
    {
        Assert.Equal(expected, MeasureResultHelper.GetRoundedValue(value, decimals, mode), 4);
        Assert.True(float.IsNaN(MeasureResultHelper.GetRoundedValue(float.NaN, decimals, mode)));
    }

    [Fact]
    public void SectorStateFollowsItsResult()
    {
        var sector = new TreadSector(ETireSectors.Sector1, Rectangle.Empty, EInnerOuterPos.Inner);
        Assert.True(sector.IsShoulder);
        Assert.False(sector.Enabled);
        Assert.Equal(ECalcType.Automatically, sector.CalcMode);

        sector.Result = new SingleResult(new ResultInfo("Depth", 3f)) { CalcType = ECalcType.Manual };
        Assert.True(sector.Enabled);
        Assert.Equal(ECalcType.Manually, sector.CalcMode);
        Assert.False(new ResultInfo("Abs").IsValid);
    }
}
