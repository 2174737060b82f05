using System;
using System.Drawing;

namespace Tirescan.Core
{
    public class GrayscaleColor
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
        /// Initializes a new grayscale interpolation model using the specified value range and fallback color.
        /// If <paramref name="min"/> equals <paramref name="max"/>, the interpolation range is set to zero, resulting in constant invalid-color output.
        /// </summary>
        public GrayscaleColor(float min, float max, int invalidArgb)
        {
            if (min != max || min < max)
                range = max - min;
            else
                range = 0;

            Min = min;
            Max = max;
            InvalidArgb = invalidArgb;
        }

        /// <summary>
        /// Initializes a new grayscale interpolation model using the specified value range and fallback <see cref="Color"/>.
        /// </summary>
        public GrayscaleColor(float min, float max, Color invalid)
            : this(min, max, invalid.ToArgb())
        {
        }

        /// <summary>
        /// Interpolates a 32-bit ARGB color using grayscale mapping (60 → 255).
        /// </summary>
        public int GetColorArgb(float value)
        {
            // Same bounds as the false-colour mapping: inclusive ends, zero range gives the
            // invalid colour.
            if (value < Min || value > Max || range == 0)
                return InvalidArgb;

            // normalize to [0,1] and invert for grayscale (lowest = light, highest = dark)
            value = 1f - ((value - Min) / range);

            // map to brightness range [60 → 255] to avoid pure black
            int to = (int)Math.Round(195f * value + 60f);
            // Equal R, G and B give a grey, e.g. the midpoint gives 158 on every channel.
            return unchecked((int)0xFF000000u) + (to << 16) + (to << 8) + to;
        }

        /// <summary>
        /// Interpolates a Color value using grayscale mapping (60 → 255).
        /// </summary>
        public Color GetColor(float value)
        {
            return Color.FromArgb(GetColorArgb(value));
        }
    }
}
