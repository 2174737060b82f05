/*
 * Rounds a float down or up to a given number of decimal places as a decimal, and returns zero for
 * NaN or infinity.
 */
using System;

namespace LANNELIO
{
    public static class MathExtensions
    {
        public static decimal Floor(this float value, int decimals)
        {
            if (float.IsNaN(value) || float.IsInfinity(value))
                return 0m;

            decimal retVal;
            decimal mult = Convert.ToDecimal(Math.Pow(10, decimals));
            // The value is scaled by 10^decimals: 2.345 with 2 decimals gives floor(234.5) / 100 =
            // 2.34.
            retVal = Math.Floor(Convert.ToDecimal(value) * mult) / mult;

            return retVal;
        }

        public static decimal Ceil(this float value, int decimals)
        {
            if (float.IsNaN(value) || float.IsInfinity(value))
                return 0m;

            decimal retVal;
            decimal mult = Convert.ToDecimal(Math.Pow(10, decimals));
            retVal = Math.Ceiling(Convert.ToDecimal(value) * mult) / mult;

            return retVal;
        }
    }
}
