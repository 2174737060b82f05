/*
 * Shortens strings to fit either a pixel width measured with TextRenderer or a character count,
 * ending shortened text with a suffix; null or empty text is returned unchanged.
 */
using System.Drawing;

namespace Tirescan.Forms
{
    public static class StringExtensions
    {
        public static string GetTrimmedText(this string text, int maxWidth, Font font, string suffix = "...")
        {
            ArgumentNullException.ThrowIfNull(font);

            if (!string.IsNullOrEmpty(text))
            {
                if (maxWidth <= 0)
                    return string.Empty;

                int i = text.Length - 1;
                // Drops one character before the suffix per pass until the text fits; "Hello"
                // becomes "Hell...", then "Hel...", and can end as the suffix alone when i reaches
                // 0.
                while (TextRenderer.MeasureText(text, font).Width > maxWidth && i >= 0)
                {
                    text = text.Substring(0, i) + suffix;
                    i--;
                }
            }

            return text;
        }

        public static string GetTrimmedText(this string text, int maxLength, string suffix = "...")
        {
            if (text != null && text.Length > maxLength)
            {
                if (maxLength <= 0)
                    return string.Empty;

                // Leaves room for the suffix so the result has maxLength characters; "abcdefghij"
                // with maxLength 6 becomes "abc...".
                int length = Math.Max(0, maxLength - (suffix?.Length ?? 0));
                text = text.Substring(0, length) + suffix;
            }

            return text;
        }
    }
}
