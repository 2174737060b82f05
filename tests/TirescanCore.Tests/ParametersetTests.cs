using Tirescan.Core;
using Tirescan.Data;

namespace TirescanCore.Tests;

[Collection("Controller")]
public class ParametersetTests : IDisposable
{
    private readonly Controller controller = TestData.Controller;
    private readonly string selected;

    public ParametersetTests() => selected = controller.GetSelectedParameterset().Name;

    public void Dispose()
    {
        controller.SetSelectedParameterset(selected, false);
        if (controller.GetParameterset("Strict").IsValid)
            controller.RemoveParameterset(controller.GetParameterset("Strict"));
        controller.Project = null;
    }

    [Fact]
    public void Added_parameter_set_is_chosen_and_rates_the_project()
    {
        var car = TestData.CreateMeasuredCar(6);
        controller.Project = car;
        controller.SetParameterset(new Parameterset("Strict") { MarginalDepth = 8, CriticalDepth = 7, MarginalShoulderDepth = 3, CriticalShoulderDepth = 2, DefaultProjectSeason = ETireSeasons.Winter });

        controller.SetSelectedParameterset("Strict", true);

        Assert.Equal(7, car.RatingParams.CriticalDepth);
        Assert.All(car.Tires, t => Assert.Equal(ETireSeasons.Winter, t.Season));
        Assert.All(car.Tires, t => Assert.Equal(ERatingLevel.Critical, t.Rating.DepthRatingLevel));
        // The sets are kept in the settings and read back from there.
        controller.ReadInParametersets();
        Assert.Equal(8, controller.GetParameterset("Strict").MarginalDepth);
    }

    [Fact]
    public void Unknown_or_last_parameter_set_is_refused()
    {
        Assert.ThrowsAny<Exception>(() => controller.SetSelectedParameterset("No such set", false));
        foreach (var set in controller.GetAllParametersets().Skip(1))
            controller.RemoveParameterset(set);
        Assert.ThrowsAny<Exception>(() => controller.RemoveParameterset(controller.GetAllParametersets().Single()));
        controller.ResetParametersetsToDefault();
        Assert.Equal(2, controller.GetAllParametersets().Length);
    }
}
