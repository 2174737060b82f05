/*
 * Aspect-ratio helpers and a fit calculation that scales a size to the largest size with the same
 * proportions inside a target.
 */
#region Imports

using System.Drawing;

#endregion

namespace LANNELIO
{
    public static class SizeExtensions
    {
        #region Methods

        /// <summary>
        /// Fits in floating point, then truncates. A 300x200 fitted into 100x100 becomes 100x66.
        /// </summary>
        public static Size SizeToFit(this Size size, Size targetSize)
        {
            return Size.Truncate(((SizeF)size).SizeToFit(targetSize));
        }

        public static SizeF SizeToFit(this SizeF size, SizeF targetSize)
        {
            // A source with a side of 0 or less has no ratio to keep, so the target is returned
            // unchanged. A target with a side of 0 or less yields an empty size.
            if (size.Width <= 0 || size.Height <= 0)
            {
                return targetSize;
            }

            if (targetSize.Width <= 0 || targetSize.Height <= 0)
            {
                return Size.Empty;
            }

            float aspectRatio = (float)size.GetAspactRatio();
            float targetAspectRatio = (float)targetSize.GetAspactRatio();

            // A narrower source is limited by the target height. For example, 200x400 into 100x100
            // gives 50x100, and 400x200 gives 100x50 below.
            if (aspectRatio < targetAspectRatio)
            {
                return new SizeF(targetSize.Height * aspectRatio, targetSize.Height);
            }

            return new SizeF(targetSize.Width, targetSize.Width / aspectRatio);
        }

        public static double GetAspactRatio(this SizeF size)
        {
            if (size.IsEmpty)
            {
                return 0;
            }

            return size.Width / size.Height;
        }

        public static double GetAspactRatio(this Size size)
        {
            if (size.IsEmpty)
            {
                return 0;
            }

            return (double)size.Width / size.Height;
        }

        #endregion
    }
}
