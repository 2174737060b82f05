/*
 * Image helpers for saving with a JPEG-style quality setting, cropping to fill a size, fitting,
 * shrinking and resizing, greyscale and transparency effects, and a stacked preview of several
 * images. Each transform draws the source onto a new Bitmap through a Graphics and returns that
 * bitmap, which the caller then owns. Save relies on CreateQualityCodec, and
 * CreateImageCollectionView relies on CreateFilledImage for each tile.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;

#endregion

namespace LANNELIO
{
    public static class ImageExtensions
    {
        #region Methods

        public static Tuple<ImageCodecInfo, EncoderParameters> CreateQualityCodec(ImageFormat format, int quality)
        {
            return CreateQualityCodec(null, format, quality);
        }

        /// <summary>
        /// Finds the installed codec whose FormatID matches the format's Guid and pairs it with a
        /// single Quality encoder parameter. Both tuple items are null when format is null or no
        /// codec matches.
        /// </summary>
        public static Tuple<ImageCodecInfo, EncoderParameters> CreateQualityCodec(this Image image, ImageFormat format, int quality)
        {
            ImageCodecInfo imageCodecInfo = null;
            EncoderParameters encoderParameters = null;

            // Quality is clamped to 0–100. For example, 150 becomes 100 and -5 becomes 0.
            if (float.IsNaN(quality) || quality < 0)
            {
                quality = 0;
            }
            else if (quality > 100)
            {
                quality = 100;
            }

            if (format != null)
            {
                ImageCodecInfo[] encoders = ImageCodecInfo.GetImageDecoders();
                foreach (ImageCodecInfo ice in encoders)
                {
                    if (ice.FormatID == format.Guid)
                    {
                        EncoderParameter encoderParameter = new EncoderParameter(Encoder.Quality, quality);
                        encoderParameters = new EncoderParameters(1);
                        encoderParameters.Param[0] = encoderParameter;
                        imageCodecInfo = ice;
                        break;
                    }
                }
            }

            return Tuple.Create(imageCodecInfo, encoderParameters);
        }
        /// <summary>
        /// Saves with the quality codec when one is found, and otherwise falls back to the plain
        /// format-only save.
        /// </summary>
        public static void Save(this Image image, string filename, ImageFormat format, int quality)
        {
            var codecInfo = CreateQualityCodec(image, format, quality);
            ImageCodecInfo imageCodecInfo = codecInfo.Item1;
            EncoderParameters encoderParameters = codecInfo.Item2;

            if (imageCodecInfo != null && encoderParameters != null)
            {
                image.Save(filename, imageCodecInfo, encoderParameters);
            }
            else
            {
                image.Save(filename, format);
            }
        }

        /// <summary>
        /// Returns width divided by height as a double, or 0 for a null image. A 1920x1080 image
        /// gives about 1.78.
        /// </summary>
        public static double GetAspactRatio(this Image image)
        {
            if (image == null)
            {
                return 0;
            }

            return (double)image.Width / image.Height;
        }

        /// <summary>
        /// Scales and centre-crops the image so it covers fillSize exactly without distortion. The
        /// method returns null for a null image or a zero target dimension.
        /// </summary>
        public static Bitmap CreateFilledImage(this Image image, Size fillSize)
        {
            if (image == null || fillSize.Width == 0 || fillSize.Height == 0)
            {
                return null;
            }

            Bitmap bmp;
            double aspectRatio = image.GetAspactRatio();
            double fillAspectRatio = (double)fillSize.Width / fillSize.Height;
            if (aspectRatio == fillAspectRatio)
            {
                bmp = new Bitmap(image, fillSize);
            }
            else
            {
                bmp = new Bitmap(fillSize.Width, fillSize.Height);
                using (Graphics grp = Graphics.FromImage(bmp))
                {
                    // A wider source keeps its full height and crops equal strips from left and
                    // right. For example, a 400x200 source filling 100x100 uses the 200x200 area
                    // starting at x=100.
                    if (aspectRatio > fillAspectRatio)
                    {
                        int width = (int)(image.Height * fillAspectRatio);
                        grp.DrawImage(image, new Rectangle(0, 0, fillSize.Width, fillSize.Height),
                            new Rectangle((image.Width - width) / 2, 0, width, image.Height), GraphicsUnit.Pixel);
                    }
                    else
                    {
                        // A taller source keeps its full width and crops equal strips from top and
                        // bottom.
                        int height = (int)(image.Width / fillAspectRatio);
                        grp.DrawImage(image, new Rectangle(0, 0, fillSize.Width, fillSize.Height),
                            new Rectangle(0, (image.Height - height) / 2, image.Width, height), GraphicsUnit.Pixel);
                    }
                }
            }

            return bmp;
        }

        /// <summary>
        /// Returns a copy scaled to the largest size with the same aspect ratio that fits inside
        /// sizeToFit. The size is computed by SizeExtensions.SizeToFit.
        /// </summary>
        public static Bitmap SizeToFit(this Image image, Size sizeToFit)
        {
            if (image == null)
            {
                return null;
            }

            return new Bitmap(image, image.Size.SizeToFit(sizeToFit));
        }

        /// <summary>
        /// Scales both sides by the factor and rounds, so 0.5 turns 801x600 into 401x300 (400.5
        /// rounds to the even number 400 under the default rounding, giving 400x300).
        /// </summary>
        public static Bitmap ShrinkImage(this Image image, float scale)
        {
            return image.ResizeImage((int)Math.Round(image.Width * scale), (int)Math.Round(image.Height * scale));
        }

        public static Bitmap ShrinkImage(this Image image, Size maxSize)
        {
            return image.ShrinkImage(maxSize.Width, maxSize.Height);
        }

        /// <summary>
        /// Shrinks only when a side is above its limit, and a limit of 0 or less means that side
        /// has no limit. Otherwise it returns an unscaled copy.
        /// </summary>
        public static Bitmap ShrinkImage(this Image image, int maxWidth, int maxHeight)
        {
            if (image == null)
            {
                return null;
            }

            if ((image.Width > maxWidth && maxWidth > 0) || (image.Height > maxHeight && maxHeight > 0))
            {
                // The side that overflows by the larger ratio decides the scale. For 800x400 with
                // limits 200x200, the ratios are 4 and 2, so the width is fixed at 200 and the
                // height becomes 100.
                if (maxHeight <= 0 || (maxWidth > 0 && (double)image.Width / maxWidth > (double)image.Height / maxHeight))
                {
                    return image.ResizeImage(maxWidth, 0);
                }
                return image.ResizeImage(0, maxHeight);
            }

            return new Bitmap(image);
        }

        /// <summary>
        /// Resizes to newWidth x newHeight. A zero dimension is computed from the other one to keep
        /// the aspect ratio, and null is returned when both are zero or the image is null.
        /// </summary>
        public static Bitmap ResizeImage(this Image image, int newWidth, int newHeight)
        {
            if (image != null)
            {
                if (newWidth != 0 || newHeight != 0)
                {
                    if (newWidth == 0)
                    {
                        // A height of 150 on a 400x300 image gives a width of round(150/300·400) =
                        // 200.
                        newWidth = (int)Math.Round(((double)newHeight / image.Height) * image.Width);
                    }
                    else if (newHeight == 0)
                    {
                        newHeight = (int)Math.Round(((double)newWidth / image.Width) * image.Height);
                    }

                    Rectangle r = new Rectangle(0, 0, newWidth, newHeight);
                    Bitmap target = new Bitmap(newWidth, newHeight);
                    // The source DPI is copied so the result reports the same physical resolution
                    // metadata.
                    target.SetResolution(image.HorizontalResolution, image.VerticalResolution);

                    using (Graphics g = Graphics.FromImage(target))
                    {
                        // SourceCopy overwrites destination pixels, alpha included, instead of
                        // blending them with the blank bitmap.
                        g.CompositingMode = CompositingMode.SourceCopy;
                        g.CompositingQuality = CompositingQuality.HighQuality;
                        g.InterpolationMode = InterpolationMode.Bilinear;
                        g.DrawImage(image, r, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                    }

                    return target;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a greyscale copy of the same size, with alpha kept unchanged.
        /// </summary>
        public static Bitmap MakeGrayscale(this Image original)
        {
            Bitmap newBitmap = new Bitmap(original.Width, original.Height);
            // In GDI+ each row holds the weights of one input channel. Every output colour channel
            // therefore becomes 0.3·R + 0.59·G + 0.11·B, the usual luminance weights, while the
            // fourth row passes alpha through.
            ColorMatrix colorMatrix = new ColorMatrix(new float[][] {
                new float[] {0.3f, 0.3f, 0.3f, 0, 0},
                new float[] {0.59f, 0.59f, 0.59f, 0, 0},
                new float[] {0.11f, 0.11f, 0.11f, 0, 0},
                new float[] {0, 0, 0, 1, 0},
                new float[] {0, 0, 0, 0, 1}
            });
            ImageAttributes imageAttributes = new ImageAttributes();
            imageAttributes.SetColorMatrix(colorMatrix);
            using (Graphics g = Graphics.FromImage(newBitmap))
            {
                g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel, imageAttributes);
            }
            return newBitmap;
        }

        /// <summary>
        /// Returns a copy whose alpha is multiplied by transparency. A value of 1 leaves it
        /// unchanged, 0.5 halves it, and 0 makes it fully invisible.
        /// </summary>
        public static Bitmap MakeTransparent(this Image original, float transparency)
        {
            Bitmap newBitmap = new Bitmap(original.Width, original.Height);
            using (Graphics g = Graphics.FromImage(newBitmap))
            {
                // The ColorMatrix starts as identity, so changing only Matrix33 scales alpha and
                // leaves the colours alone.
                ColorMatrix colorMatrix = new ColorMatrix { Matrix33 = transparency};
                ImageAttributes imageAttributes = new ImageAttributes();
                imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                g.DrawImage(original, new Rectangle(0, 0, original.Width, original.Height), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel, imageAttributes);
            }
            return newBitmap;
        }

        /// <summary>
        /// Draws up to six images as overlapping tiles stepping diagonally across one bitmap of the
        /// given size. The method returns null for a null or empty sequence or an empty size.
        /// </summary>
        public static Bitmap CreateImageCollectionView(this IEnumerable<Image> images, Size size, int maxShownImages)
        {
            if (images == null || !images.Any() || size.IsEmpty)
            {
                return null;
            }

            Bitmap bmpOut = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(bmpOut))
            {
                if (maxShownImages > images.Count())
                {
                    maxShownImages = images.Count();
                }
                if (maxShownImages > 6)
                {
                    maxShownImages = 6;
                }

                // Each extra tile shrinks every tile by 10% and steps them by 10% of the size.
                // With 3 images at 100x100, the tiles are 80x80 at (0,0), (10,10) and (20,20).
                float factor = (maxShownImages - 1) * 0.1f;
                var newSize = new Size((int)(size.Width - size.Width * factor), (int)(size.Height - size.Height * factor));
                if (newSize.Width > 0 && newSize.Height > 0)
                {
                    int i = 0;
                    // The first images are taken in reverse order, so the first image is drawn
                    // last. It ends up on top at the bottom-right offset.
                    foreach (var image in images.Take(maxShownImages).Reverse())
                    {
                        Rectangle rect = new Rectangle((int)(i * 0.1f * size.Width), (int)(i * 0.1f * size.Height), newSize.Width, newSize.Height);
                        // Each tile is first cropped to fill the full output size and then scaled
                        // into its smaller rectangle. This keeps the output's aspect ratio in
                        // every tile.
                        using (Bitmap filled = image.CreateFilledImage(size))
                        {
                            g.DrawImage(filled, rect);
                        }
                        // A faint white border separates overlapping tiles. A single image gets no
                        // border.
                        if (maxShownImages > 1)
                        {
                            using (Pen pen = new Pen(Color.FromArgb(60, Color.White)))
                            {
                                g.DrawRectangle(pen, rect);
                            }
                        }
                        i++;
                    }
                }
            }
            return bmpOut;
        }

        #endregion
    }
}
