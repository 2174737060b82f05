/*
 * Converts a millimetre value to inches, sixteenths or thirty-seconds of an inch, or feet.
 */
using System;

namespace LANNELIO
{
    public static class Units
    {
        public enum UnitType
        {
            MM,
            Inch,
            Inch16,
            Inch32,
            Feet,
        }
        public static T ConvertMMTo<T>(T mmValue, UnitType targetUnit)
        {
            switch (targetUnit)
            {
                case UnitType.Inch:
                    // The decimal result is unboxed back to T, so non-MM targets need T to be
                    // decimal, or the cast throws InvalidCastException.
                    return (T)(object)(Convert.ToDecimal(mmValue) / 25.4m);
                case UnitType.Inch16:
                    // For example, 25.4 mm is 1 inch, which gives 16 sixteenths.
                    return (T)(object)(Convert.ToDecimal(mmValue) / 25.4m * 16);
                case UnitType.Inch32:
                    return (T)(object)(Convert.ToDecimal(mmValue) / 25.4m * 32);
                case UnitType.Feet:
                    return (T)(object)(Convert.ToDecimal(mmValue) / 304.8m);
                case UnitType.MM:
                default:
                    return mmValue;
            }
        }
    }
}
