namespace Tirescan.Tests;

public class ScanSequenceTests
{
    static string[] Order(VehicleScanSequence sequence) => sequence.SequenceList.Select(t => t.GetLocation().ToPositionString()).ToArray();

    [Theory]
    [InlineData(ESequenceDirection.Clockwise, ESequenceStartLocation.FrontLeft, "1L,1R,2R,2L")]
    [InlineData(ESequenceDirection.Counterclockwise, ESequenceStartLocation.FrontLeft, "1L,2L,2R,1R")]
    [InlineData(ESequenceDirection.Clockwise, ESequenceStartLocation.RearRight, "2R,2L,1L,1R")]
    [InlineData(ESequenceDirection.Unsorted, ESequenceStartLocation.None, "1L,1R,2L,2R")]
    public void CarTiresAreScannedAroundTheVehicle(ESequenceDirection direction, ESequenceStartLocation start, string expected)
    {
        var car = new PkwProject4W();
        car.SetScanSequenceWay(new ScanSequenceWay(direction, start));

        Assert.Equal(expected.Split(','), Order(car.ScanSequence));
    }

    [Theory]
    [InlineData(ESequenceDirection.Clockwise, ESequenceStartLocation.FrontRight, "1R,1L")]
    [InlineData(ESequenceDirection.Counterclockwise, ESequenceStartLocation.FrontLeft, "1L,1R")]
    public void SingleAxleTiresAreScannedAroundTheVehicle(ESequenceDirection direction, ESequenceStartLocation start, string expected)
    {
        var walk = System.Threading.Tasks.Task.Run(() =>
        {
            var trailer = new LkwProject(new TireLayout(new[] { new Axle(1, EAxleTireType.Single, EAxleSides.Both) }));
            trailer.SetScanSequenceWay(new ScanSequenceWay(direction, start));
            return Order(trailer.ScanSequence);
        });

        Assert.True(walk.Wait(10000), "the walk around the axle did not end");
        Assert.Equal(expected.Split(','), walk.Result);
    }

    [Fact]
    public void MeasuredAndSkippedTiresAreNotWaitedFor()
    {
        var car = new PkwProject4W();
        car.SetScanSequenceWay(new ScanSequenceWay(ESequenceDirection.Clockwise, ESequenceStartLocation.FrontLeft));
        var sequence = car.ScanSequence;
        Assert.True(sequence.IsAtBegin);
        Assert.Equal("1L", sequence.GetCurrent()!.GetLocation().ToPositionString());

        sequence.SequenceList[0].MeasureStatus = EMeasurementStatus.Measured;
        sequence.SequenceList[1].MeasureStatus = EMeasurementStatus.Skipped;
        sequence.UpdateSequence();
        Assert.Equal("2R", sequence.GetCurrent()!.GetLocation().ToPositionString());
        Assert.Equal(2, sequence.GetRemaining().Length);
        Assert.False(car.Completed);

        foreach (var tire in car.Tires)
            tire.MeasureStatus = EMeasurementStatus.Completed;
        sequence.UpdateSequence();
        Assert.True(sequence.EndReached);
        Assert.Null(sequence.GetCurrent());
        Assert.True(car.Completed);
    }

    [Fact]
    public void TwinTiresFollowTheTwinPriority()
    {
        var truck = new LkwProject(new TireLayout(new[]
        {
            new Axle(1, EAxleTireType.Single, EAxleSides.Both),
            new Axle(2, EAxleTireType.Twin, EAxleSides.Both),
        }));

        truck.SetScanSequenceWay(new ScanSequenceWay(ESequenceDirection.Clockwise, ESequenceStartLocation.FrontLeft));
        Assert.Equal(new[] { "1L", "1R", "2RI", "2RO", "2LI", "2LO" }, Order(truck.ScanSequence));

        truck.SetScanSequenceWay(new ScanSequenceWay(ESequenceDirection.Clockwise, ESequenceStartLocation.FrontLeft) { TwinPriority = ETwinPriority.OuterFirst });
        Assert.Equal(new[] { "1L", "1R", "2RO", "2RI", "2LO", "2LI" }, Order(truck.ScanSequence));
    }

    [Fact]
    public void CustomOrderComesFirst()
    {
        var car = new PkwProject4W();
        var custom = new[] { new TirePosition(2, ESide.Left), new TirePosition(1, ESide.Right) };
        car.SetScanSequenceWay(new ScanSequenceWay(ESequenceDirection.Clockwise, ESequenceStartLocation.FrontLeft) { CustomSequence = custom });

        var sequence = car.ScanSequence;
        Assert.True(sequence.HasCustomSequence);
        Assert.Equal(new[] { "2L", "1R" }, Order(sequence).Take(2));
        Assert.Equal(4, sequence.Length);
        Assert.Equal(1, sequence.IndexOfCustomScanSequence(new TirePosition(1, ESide.Right)));
        Assert.False(sequence.IsCustomSequenceComplete);
    }

    [Fact]
    public void SequenceFollowsTiresAddedAndRemoved()
    {
        var project = new LkwProject();
        project.SetScanSequenceWay(new ScanSequenceWay(ESequenceDirection.Clockwise, ESequenceStartLocation.FrontLeft));
        Assert.True(project.ScanSequence.EndReached);

        var tire = project.CreateTire();
        project.AddTire(tire, new TirePosition(1, ESide.Left));
        Assert.Same(tire, project.ScanSequence.GetCurrent());

        project.Remove(tire);
        Assert.Empty(project.ScanSequence.SequenceList);
    }
}
