using Tirescan.Core;
using Tirescan.Data;

namespace TirescanCore.Tests;

[Collection("Controller")]
public class ProjectFileTests
{
    private readonly Controller controller = TestData.Controller;
    private readonly string dir = TestData.CreateTempDirectory();

    [Theory]
    [InlineData(Controller.GUF_EXTENSION)]
    [InlineData(Controller.GUF_COMPRESSED_EXTENSION)]
    public void Saved_project_opens_with_the_same_data(string extension)
    {
        var car = TestData.CreateMeasuredCar(6, 5, 4, 3);
        car.Tires[1].Manufacturer = "Maxrun";
        car.Tires[1].TireSize = "205/55 R16";
        car.Tires[1].Season = ETireSeasons.Winter;
        car.Tires[1].Pictures.Add(controller.CreateTireScanPhoto(new Bitmap(64, 48), "photo 1"));
        controller.RateCompleteVehicle(car, false, true);
        string path = Path.Combine(dir, "car" + extension);

        controller.SaveProjectAsGuf(car, path);
        var opened = Assert.IsType<PkwProject4W>(controller.OpenProjectFromGuf(path));

        Assert.Equal(("Order 4711", "AB 123", "WVWZZZ1JZXW000001", 120000), (opened.Id, opened.LicensePlate, opened.VIN, opened.Mileage));
        var tire = opened.Tires[1];
        Assert.Equal(car.Tires[1].GetLocation(), tire.GetLocation());
        Assert.Equal(("Maxrun", "205/55 R16", ETireSeasons.Winter), (tire.Manufacturer, tire.TireSize, tire.Season));
        Assert.Equal(car.Tires[1].Values, tire.Values);
        Assert.Equal("photo 1", Assert.Single(tire.Pictures).ImageID);
        Assert.Equal(car.Tires[1].Rating.TreadDepthValue, tire.Rating.TreadDepthValue, 2);
    }

    [Fact]
    public void Corrupt_file_is_refused()
    {
        string path = Path.Combine(dir, "broken" + Controller.GUF_EXTENSION);
        File.WriteAllText(path, "no project");

        Assert.ThrowsAny<Exception>(() => controller.OpenProjectFromGuf(path));
    }

    [Fact]
    public void Newer_format_version_asks_the_user_first()
    {
        string path = Path.Combine(dir, "newer" + Controller.GUF_EXTENSION);
        var guf = new LANNELIO.Algorithms.Wrapper.GufWrapper();
        guf.AddToFile("FormatVersion", "99.0.0.0");
        guf.AddToFile("ClassType", "Vehicle4W");
        guf.SaveFile(path);
        var questions = new List<UserDecisionEventArgs>();
        void Cancel(object sender, UserDecisionEventArgs e)
        {
            questions.Add(e);
            e.Decision = EDecisions.Cancel;
        }
        controller.UserDecisionNeeded += Cancel;
        try
        {
            Assert.Null(controller.OpenProjectFromGuf(path));
        }
        finally
        {
            controller.UserDecisionNeeded -= Cancel;
        }
        Assert.Equal(EQLevel.Warning, Assert.Single(questions).Level);
    }
}
