using PdfSharp.Pdf.IO;
using Tirescan.Core;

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
    public void Printing_without_a_printer_fails()
    {
        Assert.False(controller.PrintPrintout(CancellationToken.None));
    }
}
