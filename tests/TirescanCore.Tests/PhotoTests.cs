using Tirescan.Core;
using Tirescan.Data;

namespace TirescanCore.Tests;

/// <summary>Tire photos: the tire is found by the tire-center-tool stand-in (stubs/TireCenterTool).</summary>
[Collection("Controller")]
public class PhotoTests
{
    private readonly Controller controller = TestData.Controller;

    public PhotoTests()
    {
        // The program starts the tool by its name; it lies beside the tests.
        string path = Environment.GetEnvironmentVariable("PATH") ?? "";
        if (!path.Contains(AppDomain.CurrentDomain.BaseDirectory))
            Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + Path.PathSeparator + path);
    }

    /// <summary>A dark tire of 460 px on a light floor, a little right of the middle.</summary>
    private TireScanPhoto TirePhoto()
    {
        var image = new Bitmap(800, 600);
        using (var graphics = Graphics.FromImage(image))
        {
            graphics.Clear(Color.FromArgb(200, 200, 190));
            graphics.FillEllipse(Brushes.Black, 190, 60, 460, 460);
            graphics.FillEllipse(Brushes.Silver, 330, 200, 180, 180);
        }
        return controller.CreateTireScanPhoto(image, "tire");
    }

    /// <summary>The program searches off the UI thread (WaitingForm), as here.</summary>
    private ImageTireFinderResult FindTire(TireScanPhoto photo) => Task.Run(() => controller.FindTireInImage(photo, CancellationToken.None)).Result;

    [Fact]
    public void Tire_is_found_and_cropped()
    {
        var photo = TirePhoto();

        var result = FindTire(photo);
        Assert.True(result.IsValid);
        var area = result.TireImageArea;
        Assert.InRange(area.TireCenter.X, 410, 430);
        Assert.InRange(area.TireCenter.Y, 280, 300);
        Assert.InRange(area.Width, 440, 480);

        Assert.True(controller.CropTireInPhoto(photo, ref area, TireCropOptions.Default));
        Assert.True(photo.Width < 800 && photo.Height <= 600);
        Assert.True(photo.CanUndo);
    }

    [Fact]
    public void Background_is_blurred_and_tire_marked()
    {
        var photo = TirePhoto();
        var tire = new ImageTireArea(new Rectangle(190, 60, 460, 460));
        var image = (Bitmap)photo.Image;
        Color corner = image.GetPixel(5, 5), middle = image.GetPixel(420, 100);

        Assert.True(controller.BlurTireBackgroundInPhoto(photo, tire.TireArea, Color.White));
        Assert.NotEqual(corner, image.GetPixel(5, 5));
        Assert.Equal(middle, image.GetPixel(420, 100));

        Assert.True(controller.MarkTireInPhoto(photo, tire));
        Assert.NotEqual(Color.Black.ToArgb(), image.GetPixel(420, 290).ToArgb());
    }

    [Fact]
    public void Photo_without_a_tire_gives_no_area()
    {
        var photo = controller.CreateTireScanPhoto(new Bitmap(400, 300), "empty");
        using (var graphics = Graphics.FromImage(photo.Image))
            graphics.Clear(Color.White);

        var result = FindTire(photo);

        Assert.False(result.TireFound);
        Assert.Throws<NoTireFoundInImageException>(() => result.ThrowErrorIfNoTireFound());
    }
}
