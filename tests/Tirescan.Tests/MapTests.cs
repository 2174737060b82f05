namespace Tirescan.Tests;

public class MapTests
{
    [Fact]
    public void RasteredMapConvertsBetweenIndexAndAbsolute()
    {
        var map = new RasteredMap();
        map.Set(3, 2, 0.5f, 2f, new[] { 1f, 2f, 3f, 4f, Coordinate.InvalidValue, 6f });

        Assert.Equal(1f, map.WidthAbs);
        Assert.Equal(2f, map.HeightAbs);
        Assert.Equal(4f, map.GetZAt(0, 1));
        Assert.Equal(Coordinate.InvalidValue, map.GetZAt(3, 0));
        Assert.Equal(6f, map.GetZbyAbs(1f, 2f));
        Assert.Equal(6f, map.GetCooAt(2, 1).Z);
        Assert.Equal(new PointF(1f, 2f), map.GetAbsolute(new PointF(2, 1)));
        Assert.Equal(new PointF(2, 1), map.GetIndex(new PointF(1f, 2f)));
        Assert.Equal(1f, map.Min(EAxis.Z));
        Assert.Equal(6f, map.Max(EAxis.Z));
        Assert.Equal(1f, map.Max(EAxis.Base1));
        Assert.Throws<ArgumentOutOfRangeException>(() => map.Set(new float[5], 3, 2));
    }

    [Fact]
    public void DataPointsRoundTripThroughXml()
    {
        var point = new DataPoint(1.5f, 2.5f, 3f, 4f, EPinType.Envelope);
        Assert.Equal(point, DataPoint.FromXml(point.GetXml()));
        var read = System.Threading.Tasks.Task.Run(() => DataPoint.FromXml("<Location /><PinType>Envelope</PinType>"));
        Assert.True(read.Wait(10000), "reading a Location without coordinates did not end");
        Assert.Equal(EPinType.Envelope, read.Result.PinType);
        Assert.True(DataPoint.Empty.IsEmpty);
        Assert.False(new DataPoint(0, 0, 1f).IsEmpty);
        Assert.True(new DataPoint(0, 0).IsEmpty);
    }

    [Fact]
    public void MeasurePointCollectionRaisesEvents()
    {
        var map = new TireMap();
        map.AcceptChanges();
        var events = new List<string>();
        map.MeasurePoints.MeasurePointAdded += (s, e) => events.Add("add " + e.MeasurePoint.Name);
        map.MeasurePoints.MeasurePointRemoved += (s, e) => events.Add("remove " + e.MeasurePoint.Name);

        map.MeasurePoints.Add(new MeasurePoint(1, 1) { Name = "a" });
        map.MeasurePoints.Add(null);
        map.MeasurePoints.Clear();

        Assert.Equal(new[] { "add a", "remove a" }, events);
        Assert.True(map.HasChanges);
    }
}
