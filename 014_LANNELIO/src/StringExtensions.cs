using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using LANNELIO.Properties;

namespace LANNELIO
{
    /// <summary>
    /// Provides methods that are relatively generic for operations on strings.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Regex character class, so the pipe is removed too: space, '|', '_' and '-' are all
        /// stripped before matching.
        /// </summary>
        public const string DefaultCharsToRemoveRegex = "[ |_|-]";

        /// <summary>
        /// Returns a new string object with its first character in upper case.
        /// </summary>
        /// <param name="source">string to trim</param>
        /// <returns>trimmed string</returns>
        public static string ToUpperFirstChar(this string source)
        {
            if (string.IsNullOrEmpty(source))
                return source;
            // Only the first char changes; the rest keeps its case, e.g. "aBC" becomes "ABC" and
            // "abc" becomes "Abc".
            char[] letters = source.ToCharArray();
            letters[0] = char.ToUpper(letters[0]);
            return new string(letters);
        }

        /// <summary>
        /// Gets a hash code for a string that is safe to store and use between sessions and also over 32/64bit designs.
        /// string's GetHashCode() function is made for fast access in buckets and does not provide such guarantees.
        /// </summary>
        /// <param name="str">source string for hashing</param>
        /// <returns>system agnostic hash code for a string</returns>
        public static int GetStableHashCode(this string str)
        {
            // Two interleaved djb2-style accumulators seeded with 5381 in both halves; even-index
            // chars feed hash1, odd-index chars feed hash2.
            int hash1 = (5381 << 16) + 5381;
            int hash2 = hash1;
            // Steps by two so each pass consumes one char per accumulator; arithmetic wraps
            // silently on overflow in the default unchecked context.
            for (int i = 0; i < str.Length; i += 2)
            {
                hash1 = ((hash1 << 5) + hash1) ^ str[i];
                // Odd-length strings end on an even index, so stop before reading str[i + 1] past
                // the end.
                if (i == str.Length - 1)
                    break;
                hash2 = ((hash2 << 5) + hash2) ^ str[i + 1];
            }
            // Empty string returns the seed combination; a null string throws on str.Length.
            return hash1 + (hash2 * 1566083941);
        }

        /// <summary>
        /// Determines whether a specified added string e.g. the one in {added strings}(, {added strings}) contains the given keyword, <br /> 
        /// e.g. condition1, condition2
        /// </summary>
        /// <param name="str">input string</param>
        /// <param name="keyword">searched keyword</param>
        /// <param name="stringComparison">Specifies the culture, case, and sort rules used in this comparison.</param>
        /// <returns>True if str contains keyword</returns>
        public static bool FindKeyword(this string str, string keyword, StringComparison stringComparison = StringComparison.Ordinal)
        {
            return FindKeyword(str, keyword, DefaultCharsToRemoveRegex, stringComparison);
        }

        /// <summary>
        /// Determines whether a specified added string e.g. the one in {added strings}(, {added strings}) contains the given keyword, <br /> 
        /// e.g. condition1, condition2
        /// </summary>
        /// <param name="str">input string</param>
        /// <param name="keyword">searched keyword</param>
        /// <param name="removeChars">Characters to remove. The default is: [ , _, -]</param>
        /// <param name="stringComparison">Specifies the culture, case, and sort rules used in this comparison.</param>
        /// <returns>True if str contains keyword</returns>
        public static bool FindKeyword(this string str, string keyword, char[] removeChars, StringComparison stringComparison = StringComparison.Ordinal)
        {
            if (str == null || keyword == null)
                return str == null && keyword == null;
            // Builds a class like "[a|b]", so '|' is always removed as well; chars meaningful
            // inside a class such as ']' or '\' are not escaped.
            string regexRemoveChars = (removeChars != null && removeChars.Length > 0) ? "[" + string.Join("|", removeChars) + "]" : null;
            return FindKeyword(str, keyword, regexRemoveChars, stringComparison);
        }

        /// <summary>
        /// Determines whether a specified added string e.g. the one in {added strings}(, {added strings}) contains all the given keywords, <br /> 
        /// e.g. condition1, condition2
        /// </summary>
        /// <param name="str">input string</param>
        /// <param name="keywords">searched keywords</param>
        /// <param name="stringComparison">Specifies the culture, case, and sort rules used in this comparison.</param>
        /// <returns>True if str contains keyword</returns>
        public static bool FindKeyword(this string str, IEnumerable<string> keywords, StringComparison stringComparison = StringComparison.Ordinal)
        {
            return FindKeyword(str, keywords, DefaultCharsToRemoveRegex, stringComparison);
        }

        /// <summary>
        /// Determines whether a specified added string e.g. the one in {added strings}(, {added strings}) contains all the given keywords, <br /> 
        /// e.g. condition1, condition2
        /// </summary>
        /// <param name="str">input string</param>
        /// <param name="keywords">searched keywords</param>
        /// <param name="regexRemoveChars">Specifies which characters to remove. The default is: [ |_|-] It must be a regex pattern like [a|b|c]. To prevent escaping, use string.Empty or null.</param>
        /// <param name="stringComparison">Specifies the culture, case, and sort rules used in this comparison.</param>
        /// <returns>True if str contains all keywords</returns>
        public static bool FindKeyword(this string str, IEnumerable<string> keywords, string regexRemoveChars = DefaultCharsToRemoveRegex, StringComparison stringComparison = StringComparison.Ordinal)
        {
            // Null or empty keywords return true only when both str and keywords are null; an
            // empty list with a non-null string returns false.
            if (keywords == null || !keywords.Any())
                return str == null && keywords == null;
            // All keywords must match; the first miss returns false.
            foreach (string keyword in keywords)
            {
                if (!str.FindKeyword(keyword, regexRemoveChars, stringComparison))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether a specified added string e.g. the one in {added strings}(, {added strings}) contains the given keyword, <br /> 
        /// e.g. condition1, condition2. Invalid characters, as well as spaces and underscores are removed
        /// </summary>
        /// <param name="str">input string</param>
        /// <param name="keyword">keyword</param>
        /// <param name="regexRemoveChars">Specifies which characters to remove. The default is: [ |_|-] It must be a regex pattern like [a|b|c]. To prevent escaping, use string.Empty or null.</param>
        /// <param name="stringComparison">Specifies the culture, case, and sort rules used in this comparison.</param>
        /// <returns>True if str contains keyword</returns>
        public static bool FindKeyword(this string str, string keyword, string regexRemoveChars = DefaultCharsToRemoveRegex, StringComparison stringComparison = StringComparison.Ordinal)
        {
            // Two nulls count as a match, one null as no match.
            if (str == null || keyword == null)
                return str == null && keyword == null;
            string str2;
            string keyword2;
            // Both sides are stripped with the same pattern so "brake_pad" matches "brake pad" and
            // "brakepad".
            if (!string.IsNullOrEmpty(regexRemoveChars))
            {
                // Build the Regex object to remove unwanted chars.
                str2 = Regex.Replace(str, regexRemoveChars, string.Empty);
                keyword2 = Regex.Replace(keyword, regexRemoveChars, string.Empty);
            }
            else
            {
                // Else, keep the unwanted chars.
                keyword2 = keyword;
                str2 = str;
            }

            // An empty keyword after stripping matches any string, because IndexOf of "" returns
            // 0.
            int index = str2.IndexOf(keyword2, stringComparison);
            return index > -1;
        }

        /// <summary>
        /// Gets font size to fit rectangle by increasing point size until it grows too much.
        /// This means that it always returns a font size either equal or one step smaller than possible matching size.
        /// </summary>
        /// <param name="text">String to calculate.</param>
        /// <param name="g">Graphics description.</param>
        /// <param name="rect">Maximum structure for the string.</param>
        /// <param name="font">Simple font of the string, everything will be overwritten except family.</param>
        /// <returns>Returns scaled font to fit the rectangle.</returns>
        public static Font GetFontSizeToFitRect(this string text, Graphics g, RectangleF rect, Font font)
        {
            return GetFontSizeToFitRect(text, g, rect, font.FontFamily, font.Style);
        }

        /// <summary>
        /// Gets font size to fit rectangle by increasing point size until it grows too much.
        /// This means that it always returns a font size either equal or one step smaller than possible matching size.
        /// </summary>
        /// <param name="text">String to calculate.</param>
        /// <param name="g">Graphics description.</param>
        /// <param name="rect">Maximum structure for the string.</param>
        /// <param name="fontFamily">Font family of the string.</param>
        /// <param name="fontStyle">Style of the font.</param>
        /// <returns>Returns scaled font to fit the rectangle.</returns>
        public static Font GetFontSizeToFitRect(this string text, Graphics g, RectangleF rect, FontFamily fontFamily, FontStyle fontStyle = FontStyle.Regular)
        {
            return GetFontSizeToFitRect(text, g, rect, fontFamily.Name, fontStyle);
        }

        /// <summary>
        /// Gets font size to fit rectangle by increasing point size until it grows too much.
        /// This means that it always returns a font size either equal or one step smaller than possible matching size.
        /// </summary>
        /// <param name="text">String to calculate.</param>
        /// <param name="g">Graphics description.</param>
        /// <param name="rect">Maximum structure for the string.</param>
        /// <param name="fontFamily">Font family of the string.</param>
        /// <param name="fontStyle">Style of the font.</param>
        /// <returns>Returns scaled font to fit the rectangle.</returns>
        public static Font GetFontSizeToFitRect(this string text, Graphics g, RectangleF rect, string fontFamily, FontStyle fontStyle = FontStyle.Regular)
        {
            // Starts at 1pt and grows in 0.5pt steps, so the result is the largest size tried that
            // still fits strictly inside rect.
            Font currentFont = new Font(fontFamily, 1, fontStyle);
            float currentFontSize = 1;
            do
            {
                // The first size measured is 1.5pt; if even that does not fit, the 1pt font is
                // returned unmeasured.
                currentFontSize += 0.5f;
                Font currentTryFont = new Font(fontFamily, currentFontSize, fontStyle);

                SizeF size = g.MeasureString(text, currentTryFont);
                // Both width and height must be strictly smaller; equal dimensions count as too
                // large.
                if (!(size.Width < rect.Width && size.Height < rect.Height))
                {
                    currentTryFont.Dispose();
                    break;
                }

                // The previous fitting font is disposed once a larger one fits; the caller owns
                // the returned Font and must dispose it.
                currentFont.Dispose();
                currentFont = currentTryFont;
            } while (true);
            return currentFont;
        }

        /// <summary>
        /// Joins with ", " and a localized final separator, e.g. {"a","b","c"} gives "a, b" +
        /// AndForEnumeration + "c".
        /// </summary>
        public static string WriteEnumeration(params string[] enumerationTexts)
        {
            return WriteEnumeration(CultureInfo.CurrentUICulture, enumerationTexts);
        }

        public static string WriteEnumeration(CultureInfo culture, string[] enumerationTexts)
        {
            if (enumerationTexts == null || enumerationTexts.Length == 0)
                return string.Empty;
            // A single null entry gives an empty string; null entries in longer arrays are joined
            // as empty text.
            if (enumerationTexts.Length == 1)
                return enumerationTexts[0] ?? string.Empty;

            var enumerationList = new List<string>(enumerationTexts);
            string lastText = enumerationList.Last();
            enumerationList.RemoveAt(enumerationList.Count - 1);
            return string.Join(", ", enumerationList) + Strings.AndForEnumeration + lastText;
        }
    }
}
