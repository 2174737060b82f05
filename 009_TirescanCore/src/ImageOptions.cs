using System.Drawing;

namespace Tirescan.Core
{
    /// <summary>
    /// The tire is meant to fill TireAreaPerc of the cropped image, as a fraction from 0 to 1, e.g.
    /// 0.95.
    /// </summary>
    public class TireCropOptions
    {
        /// <summary>
        /// Default settings for tire image cropping with a tire area of 95%.
        /// </summary>
        public static TireCropOptions Default => new TireCropOptions();

        /// <summary>
        /// Area, which taken by the tire in percent.
        /// </summary>
        public float TireAreaPerc { get; set; } = 0.95f;

        /// <summary>
        /// Indicates if the cropped image will be square
        /// </summary>
        public bool CropQuadratic { get; set; } = true;
    }

    /// <summary>
    /// Blur settings in pixels. The default tint Color.Transparent has zero alpha.
    /// </summary>
    public class TireBackgroundBlurOptions
    {
        /// <summary>
        /// Default settings for tire image background blurring with a radius of 60px, transition width of 10px and no tint.
        /// </summary>
        public static TireBackgroundBlurOptions Default => new TireBackgroundBlurOptions();

        /// <summary>
        /// The radius of the gaussian blur in pixels.
        /// </summary>
        public int BlurRadius { get; set; } = 60;

        /// <summary>
        /// The width of the transition area between the blurred and non-blurred part of the image in pixels.
        /// </summary>
        public int TransitionWidth { get; set; } = 10;

        /// <summary>
        /// The color of the tint that will be applied to the background.
        /// </summary>
        public Color TintColor { get; set; } = Color.Transparent;
    }
}
