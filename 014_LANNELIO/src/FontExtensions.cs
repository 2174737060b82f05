/*
 * Steps a font down one point at a time from a maximum size until the measured text fits strictly
 * inside a box.
 */
using System;
using System.Drawing;

namespace LANNELIO
{
    public static class FontExtensions
    {
        public static Font GetAdjustedFont(this Font font, Graphics g, string text, Size maxSize, int maxFontSize, int minFontSize, bool smallestOnFail = true)
        {
            if (font == null)
                throw new ArgumentNullException(nameof(font));

            Font testFont = font;
            for (int deltaSize = maxFontSize; deltaSize >= minFontSize; deltaSize--)
            {
                // Passes measure the original font, then each size built by the previous pass;
                // with max 12 and min 10, the original, 12 and 11 are measured.
                SizeF testSize = g.MeasureString(text, testFont);

                if (maxSize.Width > Math.Ceiling(testSize.Width) && maxSize.Height > Math.Ceiling(testSize.Height))
                    return testFont;
                else
                {
                    // Test a smaller font.
                    testFont = new Font(font.Name, deltaSize, font.Style);
                }
            }

            // If nothing fits, either the last font built (minFontSize) or the original font is
            // returned.
            if (smallestOnFail)
                return testFont; // Too small or unreadable, but better then nothing?
            else
                return font;
        }
    }
}
