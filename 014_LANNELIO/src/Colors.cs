/*
 * Holds a small fixed palette plus extension methods that pick a readable contrast color and
 * lighten or darken a color. Darkness is judged by weighted luminance against the settable static
 * BrightnessLimit, so changing that limit affects every later contrast choice.
 */
using System.Drawing;

namespace LANNELIO;

public static class Colors
{
    public static Color GoodGreen { get; } = Color.FromArgb(120, 182, 120);
    public static Color MarginalYellow { get; } = Color.FromArgb(244, 244, 120);
    public static Color BadRed { get; } = Color.FromArgb(228, 84, 84);

    public static Color InfoBlue { get; } = Color.FromArgb(0, 120, 215);
    public static Color Gray { get; } = Color.Gray;

    /// <summary>
    /// Defines how bright color can be to be bright.
    /// Default value is 35%
    /// </summary>
    public static double BrightnessLimit { get; set; } = 0.35;

    /// <summary>
    /// "dark" here means the color to use on a dark background. IsColorDark decides which of the
    /// two arguments is returned.
    /// </summary>
    public static Color GetContrastColor(this Color color, Color brightContrastColor, Color darkContrastColor)
    {
        if (IsColorDark(color))
        {
            return darkContrastColor;
        }
        else
        {
            return brightContrastColor;
        }
    }

    public static Color GetContrastColor(this Color color)
    {
        // Black and white take over the input's alpha when it is not opaque, so the contrast color
        // is as transparent as the background.
        Color toDarkTransparent = color.A == 255 ? Color.Black : Color.FromArgb(color.A, Color.Black);
        Color toBrightTransparent = color.A == 255 ? Color.White : Color.FromArgb(color.A, Color.White);
        return GetContrastColor(color, toDarkTransparent, toBrightTransparent);
    }

    public static bool IsColorDark(Color color)
    {
        // This value is really darkness: 1 minus luminance. Mid-gray 128 gives about 0.50, above
        // 0.35, so it counts as dark. Any luminance below about 166 counts as dark.
        double brightness = 1 - (0.299 * color.R + 0.587 * color.G + 0.114 * color.B) / 255;
        bool isDark = brightness > BrightnessLimit;
        return isDark;
    }

    public static Color ChangeColorBrightness(this Color color, float correctionFactor)
    {
        float red = color.R;
        float green = color.G;
        float blue = color.B;

        // Preserve alfa channel
        int alpha = color.A;

        // A negative factor scales toward black: -0.5 turns 200 into 100.
        if (correctionFactor < 0)
        {
            correctionFactor = 1 + correctionFactor;
            red *= correctionFactor;
            green *= correctionFactor;
            blue *= correctionFactor;
        }
        else
        {
            // A positive factor moves each channel toward 255: 0.5 turns 100 into 177.5, truncated
            // to 177.
            red = (255 - red) * correctionFactor + red;
            green = (255 - green) * correctionFactor + green;
            blue = (255 - blue) * correctionFactor + blue;
        }

        // Factors outside -1..1 push channels beyond 0..255, which Color.FromArgb rejects with an
        // exception.
        return Color.FromArgb(alpha, (int)red, (int)green, (int)blue);
    }
}
