using PdfSharp.Pdf.IO;
using Tirescan.Core;
using Tirescan.Data;

namespace TirescanCore.Tests;

[Collection("Controller")]
public class PrintoutTests : IDisposable
{
    private readonly Controller controller = TestData.Controller;
    private readonly string dir = TestData.CreateTempDirectory();

    public PrintoutTests()
    {
        var car = TestData.CreateMeasuredCar(6, 6, 2.5f, 6);
        car.Tires[2].Manufacturer = "Maxrun";
        controller.RateCompleteVehicle(car, false, true);
        controller.Project = car;
        controller.ProtocolShowTireManufacturer = true;
    }

    public void Dispose() => controller.Project = null;

    [Fact]
    public void Printout_is_saved_as_pdf()
    {
        controller.UpdateProtocol();
        string path = Path.Combine(dir, "printout.pdf");
        controller.SavePrintout(path);

        using var pdf = PdfReader.Open(path, PdfDocumentOpenMode.Import);
        // The vehicle page and one page with the four tires.
        Assert.Equal(2, pdf.PageCount);
    }

    [Fact]
    public void Printout_is_saved_as_html_pages()
    {
        string path = Path.Combine(dir, "printout.html");
        controller.SaveHtmlPrintout(path);

        // The program names the pages "<name>.html", "<name>_page<n>.html" in the chosen folder.
        string first = File.ReadAllText(path), tires = File.ReadAllText(Path.Combine(dir, "printout_page2.html"));
        Assert.Contains("<td>License plate</td><td>AB 123</td>", first);
        // Four tire boxes; the worn tire is rated critical and shows its manufacturer.
        Assert.Equal(4, tires.Split(new[] { "font-weight:bold" }, StringSplitOptions.None).Length - 1);
        Assert.Contains("Maxrun", tires);
        Assert.Contains(">Critical</span>", tires);
    }

    [Fact]
    public void Vehicle_drawing_holds_the_car_with_its_four_tires_and_the_truck_with_its_trailer()
    {
        var car = Controller.CreateVehicleLayoutRenderer(new PkwProject4W());
        car.CreateLayout();
        Assert.NotNull(car.CreateBitmap());
        Assert.Contains(car.GetRenderingElements(), e => e.Name == "VehicleImage");
        Assert.Equal(4, car.GetRenderingElements().Count(e => e.Name == "Tire"));

        var truck = Controller.CreateVehicleLayoutRenderer(new LkwProject(new TireLayout(new[]
        {
            new LANNELIO.Axle(1, LANNELIO.EAxleTireType.Single, LANNELIO.EAxleSides.Both, LANNELIO.EVehicleSegment.Vehicle),
            new LANNELIO.Axle(2, LANNELIO.EAxleTireType.Twin, LANNELIO.EAxleSides.Both, LANNELIO.EVehicleSegment.Trailer),
        })));
        truck.CreateLayout();
        Assert.Equal(new[] { "TruckImage", "Trailer" }, truck.GetRenderingElements().Select(e => e.Name).Where(n => n is "TruckImage" or "Trailer"));
        Assert.Equal(6, truck.GetRenderingElements().Count(e => e.Name == "Tire"));
    }

    [Fact]
    public void Printing_without_a_printer_fails()
    {
        Assert.False(controller.PrintPrintout(CancellationToken.None));
    }
}
