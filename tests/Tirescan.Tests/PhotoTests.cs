namespace Tirescan.Tests;

public class PhotoTests
{
    static Bitmap CreateImage(int width, int height)
    {
        var bmp = new Bitmap(width, height);
        using var g = Graphics.FromImage(bmp);
        g.Clear(Color.White);
        return bmp;
    }

    [Fact]
    public void CropCanBeUndoneAndRedone()
    {
        using var photo = new TireScanPhoto("Tire 1", CreateImage(40, 30));
        photo.AddtionalOptions["marked"] = "no";

        photo.SaveToUndoStack("Crop");
        photo.AddtionalOptions["marked"] = "yes";
        photo.Crop(10, 5, 20, 10);
        Assert.Equal(new Size(20, 10), photo.Image.Size);
        Assert.True(photo.CanUndo);
        Assert.Equal("Crop", photo.GetUndos().Single().ProgressDescription);

        photo.Undo();
        Assert.Equal(new Size(40, 30), photo.Image.Size);
        Assert.Equal("no", photo.AddtionalOptions["marked"]);
        Assert.False(photo.CanUndo);
        Assert.True(photo.CanRedo);

        photo.Redo();
        Assert.Equal(new Size(20, 10), photo.Image.Size);
        Assert.Equal("yes", photo.AddtionalOptions["marked"]);

        // A new step drops the redo history.
        photo.Undo();
        photo.SaveToUndoStack("Blur");
        Assert.False(photo.CanRedo);
    }

    [Fact]
    public void DisposingACloneKeepsTheOriginalsHistory()
    {
        using var photo = new TireScanPhoto("Tire 1", CreateImage(40, 30));
        photo.SaveToUndoStack("Crop");
        photo.Crop(0, 0, 20, 10);

        photo.Clone<TireScanPhoto>().Dispose();

        Assert.True(photo.CanUndo);
        photo.Undo();
        Assert.Equal(new Size(40, 30), photo.Image.Size);
    }

    [Fact]
    public void CropOutsideTheImageThrows()
    {
        using var photo = new TireScanPhoto(CreateImage(10, 10));
        Assert.Throws<ArgumentOutOfRangeException>(() => photo.Crop(5, 5, 10, 10));
        Assert.Throws<ArgumentOutOfRangeException>(() => photo.Crop(0, 0));
        Assert.Throws<ArgumentNullException>(() => new TireScanPhoto(null!));
        Assert.StartsWith("TS_", photo.ImageID);
    }

    [Fact]
    public void PhotoChangesReachTheirMap()
    {
        var tire = new TireMap();
        using var photo = new TireScanPhoto(CreateImage(10, 10));
        tire.Pictures.Add(photo);
        tire.AcceptChanges();

        TireScanPhoto? changed = null;
        tire.PictureDataChanged += (s, e) => changed = e.Photo;
        photo.Crop(0, 0, 5, 5);

        Assert.Same(photo, changed);
        Assert.True(tire.HasChanges);

        tire.Pictures.Remove(photo);
        changed = null;
        photo.Crop(0, 0, 2, 2);
        Assert.Null(changed);
    }
}
