using Tirescan.Forms;

namespace Tirescan017.Tests;

public class LineViewTests
{
    [Fact]
    public void PixelPositionsTranslateBackToTheGraphPointsTheyCameFrom()
    {
        using var view = new LineView { Size = new Size(200, 100) };
        view.AddLine(new[] { new PointF(-10, -5), new PointF(40, 15) }, float.NaN, Pens.Black);

        foreach (var point in new[] { new PointF(-10, -5), new PointF(0, 0), new PointF(15, 10), new PointF(40, 15) })
        {
            var back = view.TranslateToGraphPos(view.TranslateToCtlPos(point));
            Assert.Equal(point.X, back.X, 3);
            Assert.Equal(point.Y, back.Y, 3);
        }
    }
}
