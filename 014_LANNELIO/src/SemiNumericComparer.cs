using System;
using System.Collections.Generic;
using System.Globalization;

namespace LANNELIO
{
    /// <summary>
    /// Orders numbers before text: integers compare by value, other strings case-insensitively with
    /// invariant culture.
    /// </summary>
    public class SemiNumericComparer : IComparer<string>
    {
        /// <summary>
        /// Determines if a string is a number
        /// </summary>
        /// <param name="value">Input string to evaluate</param>
        /// <returns>True if the string is numeric, else false</returns>
        public static bool IsNumeric(string value)
        {
            int result;
            // Uses int.TryParse with the current culture and allows surrounding whitespace; values
            // beyond int range count as text.
            return int.TryParse(value, out result);
        }

        /// <summary>
        /// Method to compare two strings
        /// </summary>
        /// <param name="s1">the first string</param>
        /// <param name="s2">second string to compare</param>
        /// <returns>-1 if s1 is numeric and s2 is not numeric. 1 if s1 is not numeric and s2 is numeric. 0 if the strings are equal. 1 means s1 > s2. -1 means s1 &lt; s2.</returns>
        public int Compare(string s1, string s2)
        {
            // Null is not numeric and compares as smaller than other text.
            bool isNumeric = IsNumeric(s1);
            bool isNumeric2 = IsNumeric(s2);
            if (isNumeric && isNumeric2)
            {
                // convert the number to integer value
                int int1 = Convert.ToInt32(s1);
                int int2 = Convert.ToInt32(s2);
                // Return the integer comparison value
                if (int1 > int2)
                    return 1;
                if (int1 < int2)
                    return -1;
                return 0;
            }
            // Any number sorts before any non-number, e.g. "10" before "A".
            if (isNumeric)
                // S1 is numeric and S2 is not, for ordering return s1 lower than s2.
                return -1;
            if (isNumeric2)
                // S1 is not numeric and S2 is, return s1 greater than s2
                return 1;
            // Return a string comparison
            return String.Compare(s1, s2, true, CultureInfo.InvariantCulture);
        }
    }
}
