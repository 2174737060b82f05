using System.Drawing.Imaging;
using System.Xml.Linq;
using Tirescan.Core;
using Tirescan.Data;

namespace TirescanCore.Tests;

[Collection("Controller")]
public class ExportTests
{
    private readonly Controller controller = TestData.Controller;
    private readonly string dir = TestData.CreateTempDirectory();

    [Theory]
    [InlineData(1, "VehicleEvaluation")]
    [InlineData(2, "VehicleEvaluation")]
    [InlineData(3, "TireRating")]
    public void Xml_export_follows_the_chosen_version(int majorVersion, string ratingElement)
    {
        var car = TestData.CreateMeasuredCar(6, 6, 2.5f, 6);
        controller.RateCompleteVehicle(car, false, true);
        var settings = controller.CreateDefaultExportXmlSettings();
        settings.ExportMajorVersion = majorVersion;
        string path = Path.Combine(dir, "export.xml");

        controller.ExportXmlFile(car, path, new ExportInfo(), settings);

        var vehicle = XDocument.Load(path).Root!;
        Assert.Equal(majorVersion, new Version((string)vehicle.Attribute("export_version")!).Major);
        Assert.Equal("AB 123", (string)vehicle.Element("LicensePlate")!);
        Assert.Equal(4, vehicle.Descendants(ratingElement).Count());
    }

    [Fact]
    public void Xml_export_writes_numbers_without_group_separators()
    {
        var car = TestData.CreateMeasuredCar(6);
        car.Tires[0].MeasurePoints.Add(new MeasureStampDepth(1250.5f, 40, 5) { Name = "stamp" });
        string path = Path.Combine(dir, "stamp.xml");

        controller.ExportXmlFile(car, path, new ExportInfo(), controller.CreateDefaultExportXmlSettings());

        Assert.Equal("1250.5", (string)XDocument.Load(path).Descendants("DepthStamp").Single().Element("PosX")!);
    }

    [Fact]
    public void Unknown_xml_version_is_refused()
    {
        var settings = controller.CreateDefaultExportXmlSettings();
        settings.ExportMajorVersion = 9;

        Assert.Throws<NotSupportedException>(() => controller.ExportXmlFile(TestData.CreateMeasuredCar(6), Path.Combine(dir, "export.xml"), new ExportInfo(), settings));
    }

    [Fact]
    public void Stl_export_writes_the_surface_as_triangles()
    {
        var tire = new TireMap();
        TestData.FillTire(tire, 6);
        string path = Path.Combine(dir, "tire.stl");

        controller.ExportToSTL(path, tire, 1);

        var bytes = File.ReadAllBytes(path);
        uint triangles = BitConverter.ToUInt32(bytes, 80);
        Assert.True(triangles > 0);
        Assert.Equal(84 + 50 * triangles, (uint)bytes.Length);
    }

    [Fact]
    public void Raw_data_and_tread_contour_list_the_points()
    {
        var tire = new TireMap();
        TestData.FillTire(tire, 6);
        string raw = Path.Combine(dir, "raw.csv"), contour = Path.Combine(dir, "contour.csv");

        controller.ExportRawdata(tire, raw, false);
        int valid = File.ReadLines(raw).Count();
        controller.ExportRawdata(tire, raw, true);
        controller.ExportTreadContour(tire, 10, contour);

        Assert.Equal(Enumerable.Range(0, tire.Length).Count(i => tire.GetCooAt(i).IsValid), valid);
        Assert.Equal(tire.Length, File.ReadLines(raw).Count());
        var profile = File.ReadLines(contour).Select(l => l.Split(';').Select(float.Parse).ToArray()).ToArray();
        Assert.Equal(Enumerable.Range(0, tire.Width).Count(x => tire.GetCooAt(x, 10).IsValid), profile.Length);
        // The groove at 50 mm lies about 6 mm below the tread beside it.
        Assert.InRange(profile.First(p => p[0] >= 40)[1] - profile.First(p => p[0] >= 50)[1], 5f, 7f);
    }

    [Fact]
    public void Tread_and_map_images_are_written()
    {
        var car = TestData.CreateMeasuredCar(6);
        var tire = car.Tires[0];
        controller.RateTire(tire, false);
        string rating = Path.Combine(dir, "rating.png"), color = Path.Combine(dir, "color.jpg"), gray = Path.Combine(dir, "gray.png");

        Assert.True(controller.ExportTreadRatingImage(rating, tire, ImageFormat.Png, true));
        Assert.True(controller.ExportMapColorImage(color, tire, ImageFormat.Jpeg));
        Assert.True(controller.ExportMapGrayscaleImage(gray, tire, ImageFormat.Png));

        foreach (var file in new[] { rating, color, gray })
            using (var image = Image.FromFile(file))
                Assert.True(image.Width > 0 && image.Height > 0);

        // Without a map the images are empty.
        using (var none = controller.CreateFalseColorImage(null))
            Assert.Null(none.Image);
        using (var none = controller.CreateGrayscaleImage(null, 0, 1))
            Assert.Null(none.Image);
    }
}
