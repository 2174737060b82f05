using System;
using System.Drawing;

namespace Tirescan.Core
{
    /// <summary>
    /// Maps values in [Min, Max] to a five-stop colour ramp with fully opaque alpha; anything
    /// outside, or a zero range, gets InvalidArgb.
    /// </summary>
    public class FalseColor
    {
        private float range;

        /// <summary>
        /// Gets the lower bound of the measurement interval.
        /// </summary>
        public float Min { get; private set; }
        /// <summary>
        /// Gets the upper bound of the measurement interval.
        /// </summary>
        public float Max { get; private set; }
        /// <summary>
        /// Gets the color returned for measured values outside the valid range.
        /// </summary>
        public int InvalidArgb { get; private set; }

        /// <summary>
        /// Initializes a new false-color interpolation model using the specified value range and fallback color.
        /// If <paramref name="min"/> equals <paramref name="max"/>, the interpolation range is set to zero, resulting in constant invalid-color output.
        /// </summary>
        public FalseColor(float min, float max, int invalidArgb)
        {
            // This only tests for inequality, so a min greater than max gives a negative range,
            // and GetColorArgb then treats every value as out of range.
            if (min != max || min < max)
                range = max - min;
            else
                range = 0;

            Min = min;
            Max = max;
            InvalidArgb = invalidArgb;
        }

        /// <summary>
        /// Initializes a new false-color interpolation model using the specified value range and fallback <see cref="Color"/>.
        /// </summary>
        public FalseColor(float min, float max, Color invalid)
            : this(min, max, invalid.ToArgb())
        {
        }

        /// <summary>
        /// Interpolates a 32-bit ARGB color from <paramref name="value"/> (Blue→ Cyan→ Green→ Yellow→ Red).
        /// </summary>
        public int GetColorArgb(float value)
        {
            // Both ends are inclusive; NaN fails both comparisons and, with a non-zero range, goes
            // on into the colour bands.
            if (value < Min || value > Max || range == 0)
                return InvalidArgb;

            // normalize value to [0, 1]
            value = (value - Min) / range;

            // Each band covers a quarter of the range; a boundary value such as 0.25 falls into
            // the lower band.
            if (!(value > 0.75))
            {
                if (!(value > 0.5))
                {
                    if (!(value > 0.25))
                    {
                        // blue (255) --> cyan (0 → 255)
                        return unchecked((int)0xFF000000u) + (int)Math.Round((255 * ((value - 0.00) / 0.25))) * 256 + 255;
                    }
                    else
                    {
                        // cyan (255 → 0) --> green (255)
                        return unchecked((int)0xFF00FF00u) + (int)Math.Round(255 * (1 - ((value - 0.25) / 0.25)));
                    }
                }
                else
                {
                    // green (0 → 255) --> yellow (255)
                    return unchecked((int)0xFF000000u) + ((int)Math.Round(255 * ((value - 0.5) / 0.25)) << 16) + 0x0000FF00;
                }
            }
            else
            {
                // yellow (255 → 0) --> red (255)
                return unchecked((int)0xFFFF0000u) + ((int)Math.Round(255 * (1 - ((value - 0.75) / 0.25))) << 8);
            }
        }

        /// <summary>
        /// Interpolates a <see cref="Color"/> from <paramref name="value"/> (Blue→ Cyan→ Green→ Yellow→ Red).
        /// </summary>
        public Color GetColor(float value)
        {
            return Color.FromArgb(GetColorArgb(value));
        }
    }
}
