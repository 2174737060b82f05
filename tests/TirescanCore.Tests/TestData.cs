using Tirescan.Core;
using Tirescan.Data;

namespace TirescanCore.Tests;

/// <summary>All tests use the one Controller of the process, so they run one after another.</summary>
[CollectionDefinition("Controller", DisableParallelization = true)]
public class ControllerCollection
{
}

internal static class TestData
{
    private static readonly Lazy<Controller> controller = new(() =>
    {
        // Under the test host there is no entry assembly; the program's paths then point at this one.
        typeof(LANNELIO.ApplicationPaths).GetField("exePath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!
            .SetValue(null, typeof(TestData).Assembly.Location);
        // The measurement settings the program gives the controller (GuiController.UpdateSettings).
        var c = Controller.Instance;
        c.StepWidthEnvelopeAxialMM = 1;
        c.StepWidthEnvelopeRadialMM = 1;
        c.ZoneShoulderPercentage = 0.15f;
        c.MinFlankAngle = 30;
        c.TreadAreaHeightPercentage = 0.8f;
        c.TreadAreaHeightMaxMm = 200;
        c.MinValidPointPercentage = 50;
        c.DefaultTreadDepthsAnalyseParams = new TreadDepthsAnalyseParams
        {
            EnableShoulderAnalysis = true,
            EnableGrooveAnalysis = true,
            EnablePlausibilityCheckAtTread = true,
            EnablePlausibilityCheckAtShoulder = true,
            MaxTreadDelta = 2,
            MaxShoulderToTreadDelta = 3,
        };
        c.ReadInParametersets();
        return c;
    });

    public static Controller Controller => controller.Value;

    public static string CreateTempDirectory()
    {
        var dir = Path.Combine(Path.GetTempPath(), "TirescanCoreTests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>
    /// Fills the tire with a scan of a 220 mm wide tire (0.5 mm raster, 100 mm of its
    /// circumference): a slightly crowned tread between steep flanks, with four 8 mm wide grooves
    /// of the given depth.
    /// </summary>
    public static void FillTire(BaseTireMap tire, float grooveDepth)
    {
        const float raster = 0.5f;
        int width = 440, height = 200;
        var data = new float[width * height];
        for (int x = 0; x < width; x++)
        {
            float mm = x * raster;
            float z = 100 - 0.0005f * (mm - 110) * (mm - 110);
            if (mm < 20)
                z -= (20 - mm) * 3;
            else if (mm > 200)
                z -= (mm - 200) * 3;
            else if (new[] { 50f, 85f, 135f, 170f }.Any(groove => Math.Abs(mm - groove) < 4))
                z -= grooveDepth;
            for (int y = 0; y < height; y++)
                data[y * width + x] = z;
        }
        tire.Set(width, height, raster, raster, data);
        tire.MeasureStatus = EMeasurementStatus.Full;
    }

    /// <summary>A car whose four tires are measured with the given groove depths.</summary>
    public static PkwProject4W CreateMeasuredCar(params float[] grooveDepths)
    {
        var car = new PkwProject4W { Id = "Order 4711", LicensePlate = "AB 123", VIN = "WVWZZZ1JZXW000001", Mileage = 120000 };
        for (int i = 0; i < car.Tires.Length; i++)
        {
            FillTire(car.Tires[i], grooveDepths[i % grooveDepths.Length]);
            car.Tires[i].InnerOuterPosition = EInnerOuterPos.Inner;
        }
        return car;
    }
}
