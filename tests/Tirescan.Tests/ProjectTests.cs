using System.ComponentModel;

namespace Tirescan.Tests;

public class ProjectTests
{
    static string[] Positions(TireMapProject project) => project.Tires.Select(t => t.GetLocation().ToPositionString()).ToArray();

    [Fact]
    public void CarProjectHasFourTiresOnTwoAxles()
    {
        var car = new PkwProject4W();

        Assert.Equal(new[] { "1L", "1R", "2L", "2R" }, Positions(car));
        Assert.Equal(2, car.AxleCount);
        Assert.All(car.Tires, t => Assert.Same(car, t.VehicleProject));
        Assert.Equal("Front left", Tirescan.Data.Translator.TranslateTirePos(car.Tires[0]));
        // The fixed layout keeps one tire per position: adding at a taken position replaces it.
        var newTire = car.CreateTire();
        car.AddTire(newTire, new TirePosition(1, ESide.Left));
        Assert.Equal(4, car.Count);
        Assert.Same(newTire, car.GetByLocation(1, ESide.Left).Single());
    }

    [Fact]
    public void TruckProjectBuildsItsTiresFromTheLayout()
    {
        var layout = new TireLayout(new[]
        {
            new Axle(1, EAxleTireType.Single, EAxleSides.Both, EVehicleSegment.Vehicle),
            new Axle(2, EAxleTireType.Twin, EAxleSides.Both, EVehicleSegment.Trailer),
        });
        var truck = new LkwProject(layout);

        Assert.Equal(6, truck.Count);
        Assert.All(truck.Tires, t => Assert.IsType<LkwTireMap>(t));
        Assert.Equal(new[] { "1L", "1R", "2LI", "2LO", "2RI", "2RO" }, Positions(truck));
        Assert.True(layout.HasVehicle && layout.HasTrailer);
        // The counts go per axle: a single axle adds 1, a twin axle 2.
        Assert.Equal(1, layout.TruckTiresCount);
        Assert.Equal(2, layout.TrailerTiresCount);
        Assert.Equal(layout, truck.GetTireLayout());
    }

    [Fact]
    public void SingleTireProjectHoldsOneTire()
    {
        var project = new SingleTireProject();
        var first = project.Tire;
        Assert.NotNull(first);
        Assert.Equal(new TirePosition(0, ESide.Left), first!.GetLocation());

        project.AddMap(new TirePosition(1, ESide.Right), new TireMap());
        Assert.Equal(1, project.Count);
        Assert.NotSame(first, project.Tire);
        Assert.Null(first.Project);
    }

    [Fact]
    public void CustomProjectAddsTiresWithoutPosition()
    {
        var project = new CustomTireProject();
        Assert.Single(project.Tires);

        project.Tires[0].Season = ETireSeasons.Winter;
        var added = project.AddTire();

        Assert.Equal(2, project.Count);
        // A new tire takes the season of the last one.
        Assert.Equal(ETireSeasons.Winter, ((TireMap)added).Season);
        Assert.True(added.GetLocation().IsEmpty);
        Assert.Equal("2", added.GetLocationString());
        Assert.Throws<ArgumentNullException>(() => project.AddTire(null!));
    }

    [Fact]
    public void MovingATireChecksThePosition()
    {
        var car = new PkwProject4W();
        var tire = car.Tires[0];

        var ex = Assert.Throws<WarningException>(() => car.SetPositionOfTire(tire, new TirePosition(2, ESide.Right)));
        Assert.Equal("A tire already exists at this position.", ex.Message);
        Assert.Throws<WarningException>(() => car.SetPositionOfTire(new TireMap(), new TirePosition(3, ESide.Left)));

        int layoutChanged = 0;
        car.TireLayoutChanged += (s, e) => layoutChanged++;
        car.SetPositionOfTire(tire, new TirePosition(3, ESide.Left));
        Assert.Equal(new TirePosition(3, ESide.Left), tire.GetLocation());
        Assert.Equal(1, layoutChanged);
        Assert.Equal(3, car.AxleCount);
    }

    [Fact]
    public void ChangesOfMapsMarkTheProject()
    {
        var car = new PkwProject4W();
        car.AcceptChanges();
        Assert.False(car.HasChanges);

        car.Tires[1].Manufacturer = "Brand";
        Assert.True(car.Tires[1].HasChanges);
        Assert.True(car.HasChanges);

        car.AcceptChanges();
        car.Id = "  A-1 ";
        Assert.Equal("A-1", car.Id);
        Assert.True(car.HasChanges);
    }

    [Fact]
    public void MixedTireSetupComparesSeasonsSizesAndModels()
    {
        var car = new PkwProject4W();
        foreach (var t in car.Tires)
        {
            t.Season = ETireSeasons.Summer;
            t.TireSize = "205/55 R16";
            t.Model = "Sport";
        }
        Assert.False(car.HasMixedTireSetup().IsMixedTireSetup);

        car.Tires[3].Model = "SPORT";
        Assert.False(car.HasMixedTireSetup().IsMixedTireSetup);

        car.Tires[3].Season = ETireSeasons.Winter;
        var result = car.HasMixedTireSetup(EMixedTireSetupDetermination.BySeason | EMixedTireSetupDetermination.ByTireModels);
        Assert.True(result.HasDifferentSeasons);
        Assert.False(result.HasDifferentTireModels);
        Assert.Null(result.HasDifferentTireSizes);
        Assert.True(result.IsMixedTireSetup);
    }

    [Fact]
    public void TiresByDirectionGoFromFrontToBackRightFirst()
    {
        var car = new PkwProject4W();
        Assert.Equal(new[] { "1R", "1L", "2R", "2L" },
            car.GetByDirection(EOrderDirection.FrontToBack).Select(t => t.GetLocation().ToPositionString()));
    }
}
