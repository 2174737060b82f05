using Tirescan.Forms;

namespace Tirescan017.Tests;

public class ImageBoxTests
{
    /// <summary>Lets the test press, move and release the mouse as the user does.</summary>
    private sealed class UserImageBox : CustomImageBox
    {
        public void Drag(Point from, Point to)
        {
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
        }

        public void PressEscapeWhileDragging(Point from, Point to)
        {
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
            OnKeyPress(new KeyPressEventArgs((char)27));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
        }
    }

    private static UserImageBox NewBox() => new UserImageBox { Size = new Size(400, 300), BorderStyle = BorderStyle.None, Image = new Bitmap(200, 100) };

    [Fact]
    public void ZoomChangesTheMappingBetweenControlAndImage()
    {
        using var box = NewBox();
        var zooms = new List<int>();
        box.Zoomed += (s, e) => zooms.Add(e.NewZoom);

        // At 100 % the 200x100 image is centred in the 400x300 control.
        Assert.Equal(new PointF(50, 20), box.GetImageFromControlPoint(150, 120));
        Assert.Equal(new PointF(-1, -1), box.GetImageFromControlPoint(10, 10));
        Assert.Equal(new PointF(0, 0), box.GetImageFromControlPoint(10, 10, fitToBounds: true));

        box.ZoomIn();
        box.ZoomOut();
        box.ZoomToFit();
        Assert.Equal(new[] { 125, 100, 200 }, zooms);
        // Fitted, the image fills the width: its corners are the control's corners.
        Assert.Equal(new RectangleF(0, 50, 400, 200), box.GetControlFromImageRectangle());
        Assert.Equal(new PointF(100, 50), box.GetImageFromControlPoint(200, 150));
    }

    [Fact]
    public void DraggingTheRightEdgeDotWidensTheSelection()
    {
        using var box = NewBox();
        box.SelectionMode = Cyotek.Windows.Forms.ImageBoxSelectionMode.Rectangle;
        box.SelectionRegion = new Rectangle(20, 20, 100, 50);
        int changes = 0;
        box.SelectionRegionChanged += (s, e) => changes++;

        // The right edge's dot sits at image (120, 45), i.e. control (220, 145).
        box.Drag(new Point(220, 145), new Point(250, 145));

        Assert.Equal(new Rectangle(20, 20, 130, 50), box.SelectionRegion);
        Assert.Equal(1, changes);
        Assert.False(box.IsSectionMoving);
    }

    [Fact]
    public void SelectionKeepsItsMinimumSizeAndEscapeCancelsADrag()
    {
        using var box = NewBox();
        box.SelectionMode = Cyotek.Windows.Forms.ImageBoxSelectionMode.Rectangle;
        box.SelectionMinSize = new Size(10, 10);
        box.SelectionRegion = new Rectangle(20, 20, 100, 50);

        // The left edge dragged past the right edge stops at the minimum width.
        box.Drag(new Point(120, 145), new Point(300, 145));
        Assert.Equal(new Rectangle(110, 20, 10, 50), box.SelectionRegion);

        box.PressEscapeWhileDragging(new Point(215, 120), new Point(215, 110));
        Assert.Equal(new Rectangle(110, 20, 10, 50), box.SelectionRegion);
        Assert.False(box.IsSectionMoving);

        // Drags that are not allowed start no selection change.
        box.AllowedSelectionDrags = RectangleLocation.None;
        box.Drag(new Point(215, 120), new Point(215, 110));
        Assert.Equal(new Rectangle(110, 20, 10, 50), box.SelectionRegion);
    }
}
