using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Ocr;

namespace TirescanCore.Tests;

/// <summary>Tire label OCR through the OCR server stand-in (stubs/OcrServerStandIn, reads with tesseract-ocr).</summary>
[Collection("Controller")]
public class OcrTests : IDisposable
{
    private readonly Controller controller = TestData.Controller;
    private readonly OcrServerStandIn.OcrServerStandIn server = new(new Dictionary<string, int> { ["token-1"] = 10 });

    public OcrTests()
    {
        Tirescan.Ocr.Properties.Settings.Default["OcrServerAddress"] = server.ApiAddress.ToString();
        OcrRApi.TempDir = Path.Combine(TestData.CreateTempDirectory(), "OCR");
        controller.SetOcrTokenKey("token-1");
    }

    public void Dispose() => server.Dispose();

    private TireScanPhoto LabelPhoto()
    {
        var photo = new Bitmap(1000, 400);
        using (var graphics = Graphics.FromImage(photo))
        using (var font = new Font(FontFamily.GenericSansSerif, 40, FontStyle.Bold))
        {
            graphics.Clear(Color.White);
            string[] lines = { "MAXRUN", "Sport", "205/55 R16 91V", "DOT 4B7X 1223" };
            for (int i = 0; i < lines.Length; i++)
                graphics.DrawString(lines[i], font, Brushes.Black, 40, 20 + 80 * i);
        }
        return controller.CreateTireScanPhoto(photo, "label");
    }

    [Fact]
    public async Task Tire_photo_is_read_and_kept_with_the_tire()
    {
        var car = new PkwProject4W();
        var tire = car.Tires[0];

        var result = await controller.StartOcrOnTireAsync(tire, LabelPhoto(), CancellationToken.None);
        controller.AddOcrResult(result, tire);

        Assert.Equal("205/55R16", result.Result!.TireSize.Text);
        Assert.Equal("MAXRUN", result.Result.Manufacturer.Text);
        Assert.Same(tire, result.SourceTire);
        Assert.Same(result, controller.GetTireOcrResult(tire));
    }

    [Fact]
    public async Task Unknown_token_is_refused()
    {
        controller.SetOcrTokenKey("token-unknown");

        await Assert.ThrowsAnyAsync<Exception>(() => controller.StartOcrOnTireAsync(new TireMap(), LabelPhoto(), CancellationToken.None));
    }
}
