using LANNELIO;

namespace LANNELIO.Tests;

public class DotTests
{
    [Fact]
    public void ParsesCompleteDotAndWeekCode()
    {
        var dot = Dot.ParseDot("DOT 4B EC XY 2319", false);
        Assert.Equal(23, dot.Week);
        Assert.Equal(19, dot.Year);
        Assert.Equal(2019, dot.FullYear);
        Assert.Equal(EDotFormat.Complete, dot.Format);
        Assert.True(dot.IsPlausible);

        var weekCode = Dot.ParseDot("05 21", true);
        Assert.Equal(EDotFormat.OnlyWeekCode, weekCode.Format);
        Assert.Equal("0521", weekCode.ToString());
    }

    [Fact]
    public void RejectsWrongFormatUnknownWeekAndFutureDates()
    {
        Assert.Throws<InvalidDotException>(() => Dot.ParseDot("DOT 2319", true));
        Assert.Throws<InvalidDotException>(() => Dot.ParseDot("no dot", false));
        Assert.False(Dot.TryParseDot(null, out _, false));

        var week60 = Dot.ParseDot("6019", false);
        Assert.False(week60.IsPlausible);
        Assert.Contains("60", Assert.Throws<InvalidDotException>(() => week60.ValidateDot(true)).Message);

        int nextYear = (DateTime.Now.Year + 1) % 100;
        var future = new Dot(1, nextYear, EDotFormat.OnlyWeekCode);
        Assert.True(future.IsValid);
        Assert.Throws<InvalidDotException>(() => future.ValidateDot(true));
    }
}
