/*
 * Rounds floats to a given number of decimals using one of several modes; a shared static mode is
 * used when no mode is passed.
 */
namespace Tirescan.Data
{
	public class MeasureResultHelper
	{
		public static ERoundType Rounding { get; set; }

		public static float GetRoundedValue(float value, uint decimals)
		{
			return GetRoundedValue(value, decimals, Rounding);
		}
		public static float GetRoundedValue(float value, uint decimals, ERoundType rounding)
		{
			if (float.IsNaN(value))
				return value;

			switch (rounding)
			{
				case ERoundType.Normal:
					// The value goes through decimal, so 2.345 rounded to 2 decimals gives 2.35.
					return (float)Math.Round((decimal)value, (int)decimals, MidpointRounding.AwayFromZero);
				case ERoundType.Half:
					// Rounds to halves one step coarser. For 2.37 with 2 decimals, the value
					// doubles to 4.74, rounds at 1 decimal to 4.7 and halves to 2.35. With 0 or 1
					// decimals the result is a multiple of 0.5.
					if (decimals > 0)
						decimals-=1;
					return (float)(Math.Round(value * 2, (int)decimals, MidpointRounding.AwayFromZero) / 2);
				case ERoundType.Ceiling:
					decimal f = (decimal)Math.Pow(10, decimals);
					return (float)(Math.Ceiling((decimal)value * f) / f);
				// Every unlisted mode floors: 2.349 with 2 decimals gives 2.34, and -2.341 gives
				// -2.35.
				default:
					decimal d = (decimal)Math.Pow(10, decimals);
					return (float)(Math.Floor((decimal)value * d) / d);
			}
		}
		public static string GetRoundedValueString(float value, uint decimals)
		{
			// The n format adds group separators taken from the current culture.
			return GetRoundedValue(value, decimals).ToString($"n{decimals}");
		}
	}
}
