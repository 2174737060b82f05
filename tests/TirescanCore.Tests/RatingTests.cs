using Tirescan.Core;
using Tirescan.Data;

namespace TirescanCore.Tests;

[Collection("Controller")]
public class RatingTests
{
    [Fact]
    public void Tread_depth_and_rating_come_from_the_scanned_profile()
    {
        var controller = TestData.Controller;
        var car = TestData.CreateMeasuredCar(6, 6, 2.5f, 6);

        controller.RateCompleteVehicle(car, false, true);

        var good = car.Tires[0];
        var worn = car.Tires[2];
        Assert.InRange(good.Rating.TreadDepthValue, 5.5f, 6.5f);
        Assert.InRange(worn.Rating.TreadDepthValue, 2f, 3f);
        Assert.True(good.Rating.GeneralRatingLevel.IsOk());
        Assert.Equal(ERatingLevel.Critical, worn.Rating.DepthRatingLevel);
        Assert.NotNull(car.Rating);
        Assert.NotEmpty(car.Rating.Notes);
    }
}
