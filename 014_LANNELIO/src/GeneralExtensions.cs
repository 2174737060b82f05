/*
 * Clamps a float into a range; if min exceeds max, the result is max.
 */
namespace LANNELIO
{
    public static class GeneralExtensions
    {
        public static float Clamp(this float value, float min, float max)
        {
            if (value < min)
                value = min;
            if (value > max)
                value = max;
            return value;
        }
    }
}
