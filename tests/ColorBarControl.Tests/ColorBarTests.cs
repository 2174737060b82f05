using System.Reflection;
using ColorBarControl;

namespace ColorBarControl.Tests;

public class ColorBarTests
{
    private static Bitmap Render(Control control)
    {
        var bitmap = new Bitmap(control.Width, control.Height);
        control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
        return bitmap;
    }

    /// <summary>
    /// The painted colour is mostly the expected pure colour (libgdiplus blends a little wider than GDI+).
    /// </summary>
    private static void AssertColor(Color expected, Color actual)
    {
        int[] e = { expected.R, expected.G, expected.B }, a = { actual.R, actual.G, actual.B };
        for (int i = 0; i < 3; i++)
            Assert.True(e[i] == 255 ? a[i] > 180 : a[i] < 128, $"expected {expected}, painted {actual}");
    }

    [Fact]
    public void ColorBarPaintsTheGradientFromStartToEnd()
    {
        using var bar = new ColorBar { Orientation = Orientation.Vertical, Size = new Size(10, 201) };
        bar.SetColors(EGradients.RGB);
        using (var image = Render(bar))
        {
            AssertColor(Color.Red, image.GetPixel(5, 1));
            AssertColor(Color.FromArgb(0, 255, 0), image.GetPixel(5, 100));
            AssertColor(Color.Blue, image.GetPixel(5, 199));
        }

        // The height map colours: blue at the minimum, red at the maximum.
        bar.SetColors(EGradients.BlueRedWithBlack);
        using (var image = Render(bar))
        {
            AssertColor(Color.Blue, image.GetPixel(5, 1));
            AssertColor(Color.Red, image.GetPixel(5, 199));
        }

        // Padding leaves the bar's background outside the painted span.
        bar.BackColor = Color.Gainsboro;
        bar.Padding = new Padding(0, 50, 0, 50);
        using (var image = Render(bar))
        {
            Assert.Equal(Color.Gainsboro.ToArgb(), image.GetPixel(5, 20).ToArgb());
            AssertColor(Color.Blue, image.GetPixel(5, 50));
        }
    }

    [Fact]
    public void TickMarkMovedToAHorizontalSideLaysItsTicksAlongTheWidth()
    {
        using var tickMark = new TickMark { Size = new Size(40, 150) };
        tickMark.Alignment = EAlignment.Bottom;

        Assert.Equal(new Size(150, 40), tickMark.Size);
        var mainTicks = (Dictionary<int, double>)typeof(TickMark).GetField("mainTickmarks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tickMark);
        Assert.NotEmpty(mainTicks);
        foreach (var tick in mainTicks)
            Assert.Equal((int)Math.Round(tickMark.TranslateToCoordinate(tick.Value)), tick.Key);
    }

    [Fact]
    public void TrackColorBarMovesSlidersToTheirValuesAndFitsTheGradientBetweenThem()
    {
        using var track = new TrackColorBar { Size = new Size(114, 420) };
        var tickMark = (TrackTickMark)typeof(TrackColorBar).GetField("trackTickMark", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(track);
        var bar = (ColorBar)typeof(TrackColorBar).GetField("colorBar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(track);
        int rangeChanges = 0;
        double? newMax = null;
        track.ValueRangeChanged += (s, e) => rangeChanges++;
        track.ValueMaxChanged += (s, e) => newMax = e.Value;

        track.TrackMinimum = 0;
        track.TrackMaximum = 10;
        rangeChanges = 0;
        track.TrackValueMin = 2.5;
        track.TrackValueMax = 7.5;

        Assert.Equal(2, rangeChanges);
        Assert.Equal(7.5, newMax);
        Assert.Equal(tickMark.TranslateToCoordinate(2.5), tickMark.SliderMin.ArrowLocation.Y, 0);
        Assert.Equal(tickMark.TranslateToCoordinate(7.5), tickMark.SliderMax.ArrowLocation.Y, 0);
        Assert.Equal("2.5", tickMark.SliderMin.Text);
        Assert.Equal((int)Math.Round(tickMark.SliderMin.ArrowLocation.Y), bar.Padding.Top);
        Assert.Equal(track.Height - (int)Math.Round(tickMark.SliderMax.ArrowLocation.Y), bar.Padding.Bottom);

        // Values outside the scale stop at its ends.
        track.TrackValueMax = 50;
        Assert.Equal(10, track.TrackValueMax);
        track.TrackMaximum = 5;
        Assert.Equal(5, track.TrackValueMax);
    }

    [Fact]
    public void DraggingASliderSetsTheValueUnderTheMouse()
    {
        using var tickMark = new TrackTickMark { Alignment = EAlignment.Right, Size = new Size(99, 420), Padding = new Padding(0, 20, 0, 20) };
        tickMark.Minimum = 0;
        tickMark.Maximum = 100;
        double? changed = null;
        tickMark.ValueMinChanged += (s, e) => changed = e.Value;

        var slider = tickMark.SliderMin;
        int targetY = (int)Math.Round(tickMark.TranslateToCoordinate(40));
        var onMouseMove = typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance);

        onMouseMove.Invoke(slider, new object[] { new MouseEventArgs(MouseButtons.None, 0, 5, targetY - slider.Top, 0) });
        Assert.Null(changed);

        onMouseMove.Invoke(slider, new object[] { new MouseEventArgs(MouseButtons.Left, 0, 5, targetY - slider.Top, 0) });
        Assert.Equal(40, tickMark.ValueMin, 0);
        Assert.Equal(tickMark.ValueMin, changed);
        Assert.Equal(targetY, slider.ArrowLocation.Y, 0);
        Assert.Equal(tickMark.Width - slider.Width, slider.Left);
    }
}
