namespace Tirescan.Tests;

public class TireDataTests
{
    [Fact]
    public void TireDataCountsAsSpecifiedUntilRemoved()
    {
        var tire = new TireMap();
        Assert.False(tire.IsTireDataSpecified);

        tire.Season = ETireSeasons.Winter;
        Assert.False(tire.IsTireDataSpecified);

        tire.Manufacturer = "Brand";
        tire.Pressure = 2.4f;
        Assert.True(tire.IsTireDataSpecified);
        Assert.Equal(new[] { "Manufacturer", "Pressure" }, tire.GetAllSpecifiedTireInfos().OrderBy(s => s));

        tire.RemoveTireData();
        Assert.False(tire.IsTireDataSpecified);
        Assert.Null(tire.Manufacturer);
        Assert.Equal(ETireSeasons.None, tire.Season);
        Assert.Equal(ERimType.NotSpecified, tire.RimType);
    }

    [Fact]
    public void CustomPropertiesRoundTripThroughXml()
    {
        var tire = new TireMap();
        tire.CustomProperties.Add(new CustomTextProperty("Note", "left rear checked"));
        tire.CustomProperties.Add(new CustomNumberProperty("Wheel bolts", 5));
        tire.CustomProperties.Add(new CustomCheckProperty("Balanced", true));
        tire.CustomProperties.Add(new CustomDropDownProperty("Valve") { DropDownList = new[] { "Rubber", "Metal" }, SelectedIndex = 1 });
        Assert.True(tire.IsTireDataSpecified);

        var xml = tire.CustomProperties.Serialize();
        Assert.True(CustomPropertyCollection.TryDeserialize(xml, out var read));

        Assert.Equal(4, read!.Count);
        Assert.Equal("left rear checked", read.GetByName("Note")!.StringValue);
        Assert.Equal(5m, ((CustomNumberProperty)read.GetByName("Wheel bolts")!).Value);
        Assert.True(((CustomCheckProperty)read.GetByName("Balanced")!).Checked);
        var valve = (CustomDropDownProperty)read.GetByName("Valve")!;
        Assert.Equal("Metal", valve.StringValue);
        Assert.Equal(1, valve.SelectedIndex);
        Assert.Equal("Check box", Tirescan.Data.Translator.TranslateCustomPropertyType(read.GetByName("Balanced")!));

        Assert.False(CustomPropertyCollection.TryDeserialize("<not xml", out _));
        Assert.False(CustomPropertyCollection.TryDeserialize("", out _));
    }

    [Fact]
    public void CustomPropertyCollectionReplacesByNameAndReportsChanges()
    {
        var map = new TireMap();
        map.AcceptChanges();
        var added = new List<string>();
        map.CustomPropertyAdded += (s, e) => added.Add(e.CustomProperty.Name);

        map.CustomProperties.Add(new CustomTextProperty("A", "1"));
        map.CustomProperties.Add(new CustomTextProperty("A", "2"));
        Assert.Single(map.CustomProperties);
        Assert.Equal("2", map.CustomProperties.GetByName("A")!.StringValue);
        Assert.Equal(new[] { "A" }, added);
        Assert.True(map.HasChanges);

        map.CustomProperties.GetByName("A")!.ClearValue();
        Assert.False(map.IsTireDataSpecified);
        Assert.True(map.CustomProperties.RemoveByName("A"));
        Assert.False(map.CustomProperties.RemoveByName("A"));
    }

    [Fact]
    public void TireLayoutRoundTripsThroughItsXml()
    {
        var layout = new TireLayout(new[]
        {
            new Axle(2, EAxleTireType.Twin, EAxleSides.Both, EVehicleSegment.Trailer),
            new Axle(1, EAxleTireType.Single, EAxleSides.Both, EVehicleSegment.Vehicle),
        });

        Assert.True(TireLayout.TryParse(layout.ToParseString(), out var read));
        Assert.Equal(layout, read);
        Assert.Equal(1, read.Axles[0].Number);
        Assert.Equal(3, read.TiresCount);

        Assert.False(TireLayout.TryParse("<TireLayout><Axles><Axle><Number>x</Number></Axle></Axles></TireLayout>", out var bad));
        Assert.Empty(bad.Axles);
        Assert.False(TireLayout.TryParse(null!, out _));
    }

    [Fact]
    public void MeasurePointsRoundTripThroughXml()
    {
        var point = new MeasurePoint(12.5f, 3.25f) { Name = "Groove" };
        point.Result.CalcType = ECalcType.Manually;
        point.Result.Result!.Value = 4.5f;

        var read = new MeasurePoint();
        read.LoadFromXml(point.GetXml());
        Assert.Equal("Groove", read.Name);
        Assert.Equal(point.Point, read.Point);
        Assert.Equal(4.5f, read.Result.Value);
        Assert.Equal(ECalcType.Manually, read.Result.CalcType);

        // Automatic results are not saved.
        point.Result.CalcType = ECalcType.Auto;
        read = new MeasurePoint();
        read.LoadFromXml(point.GetXml());
        Assert.False(read.Result.IsValid);

        var pt2pt = new MeasurePointPt2Pt(1, 2, 3, 4);
        var pt2ptRead = new MeasurePointPt2Pt();
        pt2ptRead.LoadFromXml(pt2pt.GetXml());
        Assert.Equal(pt2pt.GetPoints(), pt2ptRead.GetPoints());
        Assert.Throws<ArgumentOutOfRangeException>(() => pt2pt.SetPoints(new[] { DataPoint.Empty }));
    }

    [Fact]
    public void AdditionalLabelsAreWholeWords()
    {
        var tire = new TireMap();
        Assert.Equal(0, tire.AddAdditionalLabel("XL"));
        Assert.Equal(3, tire.AddAdditionalLabel("M+S"));
        Assert.Equal(-1, tire.AddAdditionalLabel("xl"));
        Assert.True(tire.RemoveAdditionalLabel("XL"));
        Assert.Equal("M+S", tire.AdditionalLabels);
        Assert.False(tire.RemoveAdditionalLabel("RF"));
    }
}
