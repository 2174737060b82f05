/*
 * Crops photos around a tire rectangle, draws a semi-transparent tire marker, clips an image to an
 * ellipse, and builds a background that is blurred and tinted outside an ellipse while the inside
 * stays sharp. Both CutOutTireInPhoto overloads wrap their input in ImageObject and share one crop
 * routine. The TireScanPhoto overload crops through the photo object itself, while the Image
 * overload gets a new Bitmap back through its ref parameter. A successful crop also moves the
 * caller's tire rectangle so it stays relative to the cropped picture. CreateBlurredTireBackground
 * uses BoxBlur, a separable sliding-window blur, both for the background and for the soft edge of
 * its mask.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using LANNELIO;

namespace Tirescan.Core
{
    internal static class ImageEditor
    {
        /// <summary>
        /// Gives the crop routine one shape for both input kinds. Width and Height are captured at
        /// construction, so they describe the input even after Image is replaced. ImageChanged
        /// turns true only when the Image setter runs, and that is how the ref overload learns that
        /// a new bitmap was produced.
        /// </summary>
        private class ImageObject
        {
            private Image image = null;
            public Image Image { get => image; set { image = value; ImageChanged = true; } }
            public Data.TireScanPhoto TireScanPhoto { get; }
            public int Width { get; }
            public int Height { get; }
            public bool ImageChanged { get; private set; }

            public ImageObject(Image image) 
            {
                ArgumentNullException.ThrowIfNull(image, nameof(image));
                this.image = image;
                Width = image.Width;
                Height = image.Height;
            }
            public ImageObject(Data.TireScanPhoto tireScanPhoto) 
            {
                ArgumentNullException.ThrowIfNull(tireScanPhoto, nameof(tireScanPhoto));
                this.TireScanPhoto = tireScanPhoto;
                this.image = tireScanPhoto.Image;
                Width = tireScanPhoto.Width;
                Height = tireScanPhoto.Height;
            }

            /// <summary>
            /// Used to fit the crop rectangle to the image bounds; for a TireScanPhoto wrapper it
            /// reads the photo's Image again when none was stored.
            /// </summary>
            public Image GetImage()
            {
                return Image ?? TireScanPhoto.Image;
            }
        }

        /// <summary>
        /// photo is replaced only when the crop produced a new bitmap. On a false return, photo and
        /// tireArea both stay as they were.
        /// </summary>
        public static bool CutOutTireInPhoto(ref Image photo, ref ImageTireArea tireArea, TireCropOptions options)
        {
            ArgumentNullException.ThrowIfNull(photo);
            ImageObject imageObj = new ImageObject(photo);
            bool success = CutOutTireInPhotoIntern(imageObj, ref tireArea, options);
            if (imageObj.ImageChanged)
            {
                if (imageObj.Image != null)
                {
                    photo = imageObj.Image;
                }
            }
            return success;
        }
        /// <summary>
        /// The crop happens inside the photo object through TireScanPhoto.Crop; the caller gets
        /// only the success flag and the shifted tireArea.
        /// </summary>
        public static bool CutOutTireInPhoto(Data.TireScanPhoto photo, ref ImageTireArea tireArea, TireCropOptions options)
        {
            ArgumentNullException.ThrowIfNull(photo);
            ImageObject imageObj = new ImageObject(photo);
            return CutOutTireInPhotoIntern(imageObj, ref tireArea, options);
        }

        /// <summary>
        /// Returns true only when a crop was done. The tire rectangle must have a positive size and
        /// differ in size from the image; a rectangle as large as the image yields false and leaves
        /// tireArea untouched. A null options falls back to TireCropOptions.Default.
        /// </summary>
        private static bool CutOutTireInPhotoIntern(ImageObject imageObj, ref ImageTireArea tireArea, TireCropOptions options)
        {
            ArgumentNullException.ThrowIfNull(imageObj);
            ArgumentNullException.ThrowIfNull(tireArea);

            if (options == null)
                options = TireCropOptions.Default;
            // The value is raised on the options object itself, which caps the margin at 45% of
            // the image width per side.
            if (options.TireAreaPerc < 0.1f)
            {
                options.TireAreaPerc = 0.1f;
            }

            int imgWidth = imageObj.Width;
            int imgHeight = imageObj.Height;
            if (imageObj != null && tireArea.TireArea.Width > 0 && tireArea.TireArea.Height > 0)
            {
                // The margin for every side comes from the image width alone. Example: width 1000
                // and TireAreaPerc 0.6 give ceil(1000 * 0.4 / 2) = 200 pixels.
                int inflateValue = (int)Math.Ceiling(imgWidth * (1 - options.TireAreaPerc) / 2);
                if (tireArea.TireArea.Width != imgWidth || tireArea.TireArea.Height != imgHeight)
                {
                    Rectangle freeCutOutRect = tireArea.TireArea;
                    // Grows the shorter side to the longer one and shifts the origin by half the
                    // difference, so the square stays centered on the tire. Example: 300×200 at Y
                    // 50 becomes 300×300 at Y 0. The shift can push the square past the image
                    // edge; the fitting step below clips it.
                    if (options.CropQuadratic)
                    {
                        if (freeCutOutRect.Width > freeCutOutRect.Height)
                        {
                            freeCutOutRect.Y -= (freeCutOutRect.Width - freeCutOutRect.Height) / 2;
                            freeCutOutRect.Height = freeCutOutRect.Width;
                        }
                        else if (freeCutOutRect.Height > freeCutOutRect.Width)
                        {
                            freeCutOutRect.X -= (freeCutOutRect.Height - freeCutOutRect.Width) / 2;
                            freeCutOutRect.Width = freeCutOutRect.Height;
                        }
                    }

                    // Inflate adds inflateValue on each side. Intersecting with the image bounds
                    // then cuts off anything beyond the edges, so a crop near a border can end up
                    // non-square.
                    freeCutOutRect.Inflate(inflateValue, inflateValue);
                    freeCutOutRect = tireArea.GetFittedRectange(imageObj.GetImage(), freeCutOutRect);

                    // A TireScanPhoto wrapper takes precedence. Its Crop is called and Image is
                    // not set, so ImageChanged stays false.
                    if (imageObj.TireScanPhoto != null)
                    {
                        imageObj.TireScanPhoto.Crop(freeCutOutRect);
                    }
                    else if (imageObj.Image != null)
                    {
                        // Copies the fitted region 1:1 into a bitmap of the same size. Assigning
                        // it through the Image property sets ImageChanged, so the ref overload
                        // hands it back.
                        Bitmap bmp = new Bitmap(freeCutOutRect.Width, freeCutOutRect.Height);
                        using (Graphics g = Graphics.FromImage(bmp))
                        {
                            g.DrawImage(imageObj.Image, new Rectangle(0, 0, bmp.Width, bmp.Height), freeCutOutRect, GraphicsUnit.Pixel);
                        }
                        imageObj.Image = bmp;
                    }
                    else
                    {
                        return false;
                    }
                    // Moves the tire rectangle into the cropped image's coordinates and keeps its
                    // size. Example: a tire at (400, 300) with the crop starting at (200, 100)
                    // ends up at (200, 200).
                    tireArea = new ImageTireArea(new Rectangle(tireArea.TireArea.X - freeCutOutRect.X,
                                                               tireArea.TireArea.Y - freeCutOutRect.Y,
                                                               tireArea.TireArea.Width,
                                                               tireArea.TireArea.Height));

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fills an ellipse with the image as a texture; a zero or negative size draws nothing. The
        /// brush is anchored at the Graphics origin, not at ellipseRect, so the ellipse shows the
        /// image pixels at the same coordinates, tiled where it reaches past the image. The
        /// caller's Graphics keeps SmoothingMode AntiAlias afterwards.
        /// </summary>
        public static void DrawImageAsEllipse(Graphics graphics, Image image, RectangleF ellipseRect)
        {
            ArgumentNullException.ThrowIfNull(graphics);
            ArgumentNullException.ThrowIfNull(image);
            if (ellipseRect.Width <= 0 || ellipseRect.Height <= 0)
                return;

            using var path = new System.Drawing.Drawing2D.GraphicsPath();
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            path.AddEllipse(ellipseRect);

            using (var texture = new TextureBrush(image))
                graphics.FillPath(texture, path);
        }

        /// <summary>
        /// Returns a new transparent bitmap of the image's size that holds only the marker; the
        /// photo itself is not drawn into it. With no tire position, the input image object is
        /// returned as is.
        /// </summary>
        public static Image CreateTireMark(Image image, ImageTireArea tireImagePos)
        {
            ArgumentNullException.ThrowIfNull(image);
            if (tireImagePos == null)
                return image;

            Bitmap bmp = new Bitmap(image.Width, image.Height);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                //Reifenmarkierung
                Point tireCenter = tireImagePos.TireCenter;
                // DrawCross gets crossLength * 2 for both width and height, which is 10% of the
                // tire width. A 400-pixel tire gives 20 and a 40×40 cross.
                int crossLength = (int)Math.Ceiling(tireImagePos.TireArea.Width * 0.05);

                // The pen is 0.3% of the shorter image side, rounded up and at least 2. A
                // 1920×1080 image gives ceil(3.24) = 4.
                int penSize = Math.Max((int)Math.Ceiling(Math.Min(image.Width, image.Height) * 0.003), 2); //0.3%
                using (Pen markPen = new Pen(Color.FromArgb(150, Color.Red), penSize))
                {
                    markPen.Alignment = System.Drawing.Drawing2D.PenAlignment.Outset;
                    g.DrawEllipse(markPen, tireImagePos.TireArea);
                    g.DrawCross(markPen, tireCenter, crossLength * 2, crossLength * 2);
                }
                //Reifenmarkierung
                return bmp;
            }
        }

        /// <summary>
        /// Builds a 32bpp ARGB image with the sharp source inside ellipseRect and a blurred, tinted
        /// copy outside it, blended across a soft band at the ellipse edge. The caller owns the
        /// returned bitmap; all intermediates are disposed.
        /// </summary>
        public static Bitmap CreateBlurredTireBackground(Image sourceImage, RectangleF ellipseRect, TireBackgroundBlurOptions options)
        {
            ArgumentNullException.ThrowIfNull(sourceImage);

            if (options == null)
            {
                options = TireBackgroundBlurOptions.Default;
            }

            // Redrawing into a new Bitmap yields a 32bpp ARGB copy whatever the source format, so
            // BoxBlur takes its 4-byte path.
            using (Bitmap src = new Bitmap(sourceImage.Width, sourceImage.Height))
            {
                using (Graphics g = Graphics.FromImage(src))
                {
                    g.DrawImage(sourceImage, 0, 0, sourceImage.Width, sourceImage.Height);
                }

                Color tintColor = options.TintColor;
                int transitionWidth = options.TransitionWidth;
                int blurRadius = options.BlurRadius;

                // An opaque tint fully replaces the color of every pixel outside the ellipse, so
                // the blur is skipped and BoxBlur with radius 0 returns a plain copy. In the
                // transition band, the unblurred copy shows through the partial tint.
                if (tintColor.A == 255)
                {
                    blurRadius = 0;
                }

                using (Bitmap blurred = BoxBlur(src, blurRadius))
                using (Bitmap mask = new Bitmap(sourceImage.Width, sourceImage.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    using (Graphics g = Graphics.FromImage(mask))
                    {
                        g.Clear(Color.Transparent);
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        using (Brush whiteBrush = new SolidBrush(Color.FromArgb(255, 255, 255, 255)))
                        {
                            g.FillEllipse(whiteBrush, ellipseRect);
                        }
                    }

                    // Blurring the white ellipse mask with transitionWidth as radius turns its
                    // hard edge into an alpha ramp.
                    using (Bitmap smoothMask = transitionWidth > 0 ? BoxBlur(mask, transitionWidth) : (Bitmap)mask.Clone())
                    {
                        // Kopiere den Alpha-Kanal der Maske in ein Byte-Array
                        System.Drawing.Imaging.BitmapData maskData = smoothMask.LockBits(new Rectangle(0, 0, smoothMask.Width, smoothMask.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        // The mask and the result are both 32bpp ARGB at the source size, so they
                        // share one stride and maskBuffer can be read at the result's pixel
                        // offsets. Offset 3 of each pixel is alpha.
                        int maskBytes = Math.Abs(maskData.Stride) * maskData.Height;
                        byte[] maskBuffer = new byte[maskBytes];
                        System.Runtime.InteropServices.Marshal.Copy(maskData.Scan0, maskBuffer, 0, maskBytes);
                        smoothMask.UnlockBits(maskData);

                        Bitmap result = new Bitmap(sourceImage.Width, sourceImage.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                        // Zeichne verschwommene Version
                        using (Graphics g = Graphics.FromImage(result))
                        {
                            g.DrawImage(blurred, 0, 0);
                        }

                        // Tonung verarbeiten
                        if (tintColor.A > 0)
                        {
                            System.Drawing.Imaging.BitmapData resultData = result.LockBits(new Rectangle(0, 0, result.Width, result.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                            int resultBytes = Math.Abs(resultData.Stride) * resultData.Height;
                            byte[] resultBuffer = new byte[resultBytes];
                            System.Runtime.InteropServices.Marshal.Copy(resultData.Scan0, resultBuffer, 0, resultBytes);

                            int stride = resultData.Stride;
                            int height = resultData.Height;
                            int width = result.Width;

                            // Each parallel row writes only its own bytes of resultBuffer and only
                            // reads the mask, so no locking is needed.
                            Parallel.For(0, height, y =>
                            {
                                int rowIndex = y * stride;
                                for (int x = 0; x < width; x++)
                                {
                                    int pixelIndex = rowIndex + x * 4;

                                    byte maskAlpha = maskBuffer[pixelIndex + 3];
                                    int bgAlpha = 255 - maskAlpha;

                                    if (bgAlpha == 0)
                                        continue;

                                    int tintAlpha = (tintColor.A * bgAlpha) / 255;
                                    if (tintAlpha == 0)
                                        continue;

                                    int srcAlpha = tintAlpha;
                                    int dstAlpha = 255 - srcAlpha;

                                    int bg_b = resultBuffer[pixelIndex + 0];
                                    int bg_g = resultBuffer[pixelIndex + 1];
                                    int bg_r = resultBuffer[pixelIndex + 2];

                                    int out_b = (tintColor.B * srcAlpha + bg_b * dstAlpha) / 255;
                                    int out_g = (tintColor.G * srcAlpha + bg_g * dstAlpha) / 255;
                                    int out_r = (tintColor.R * srcAlpha + bg_r * dstAlpha) / 255;

                                    resultBuffer[pixelIndex + 0] = (byte)out_b;
                                    resultBuffer[pixelIndex + 1] = (byte)out_g;
                                    resultBuffer[pixelIndex + 2] = (byte)out_r;
                                    // Tinted pixels become opaque, whatever alpha the blurred copy
                                    // had there.
                                    resultBuffer[pixelIndex + 3] = 255;
                                }
                            });

                            System.Runtime.InteropServices.Marshal.Copy(resultBuffer, 0, resultData.Scan0, resultBytes);
                            result.UnlockBits(resultData);
                        }

                        // Kopiere das nicht verschwommene Originalbild
                        using Bitmap original = new Bitmap(sourceImage.Width, sourceImage.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        // A second unblurred copy takes the mask alpha in place of its own and
                        // becomes the sharp layer over the ellipse.
                        using (Graphics g = Graphics.FromImage(original))
                        {
                            g.DrawImage(sourceImage, 0, 0, sourceImage.Width, sourceImage.Height);
                        }

                        // Alpha-Kanal aus der Maske übertragen
                        System.Drawing.Imaging.BitmapData origData = original.LockBits(new Rectangle(0, 0, original.Width, original.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        int origBytes = Math.Abs(origData.Stride) * origData.Height;
                        byte[] origBuffer = new byte[origBytes];
                        System.Runtime.InteropServices.Marshal.Copy(origData.Scan0, origBuffer, 0, origBytes);

                        int copyBytes = Math.Min(maskBuffer.Length, origBuffer.Length);
                        // 32bpp rows hold exactly width * 4 bytes, so stepping by 4 reaches the
                        // alpha byte of every pixel.
                        for (int i = 0; i < copyBytes; i += 4)
                        {
                            byte alpha = maskBuffer[i + 3];
                            origBuffer[i + 3] = alpha;
                        }

                        System.Runtime.InteropServices.Marshal.Copy(origBuffer, 0, origData.Scan0, origBytes);
                        original.UnlockBits(origData);

                        // Originalbild mit verändertem Alpha über das Ergebnis zeichnen
                        using (Graphics g = Graphics.FromImage(result))
                        {
                            // The identity color matrix leaves colors unchanged, and the color key
                            // hides pixels equal to Color.Transparent. Default source-over drawing
                            // blends the sharp layer over the blurred result by the mask alpha,
                            // which gives the soft transition.
                            using (var attr = new System.Drawing.Imaging.ImageAttributes())
                            {
                                var colorMatrix = new System.Drawing.Imaging.ColorMatrix();
                                colorMatrix.Matrix33 = 1.0f;
                                attr.SetColorMatrix(colorMatrix, System.Drawing.Imaging.ColorMatrixFlag.Default, System.Drawing.Imaging.ColorAdjustType.Bitmap);
                                attr.SetColorKey(Color.Transparent, Color.Transparent, System.Drawing.Imaging.ColorAdjustType.Default);

                                g.DrawImage(original, new Rectangle(0, 0, result.Width, result.Height), 0, 0, result.Width, result.Height, GraphicsUnit.Pixel, attr);
                            }
                        }

                        return result;
                    }
                }
            }
        }

        /// <summary>
        /// Runs a horizontal pass from srcBuffer into tempBuffer, then a vertical pass into
        /// dstBuffer, each a window of 2 * radius + 1 pixels. At the borders the window is cut and
        /// count shrinks, so edge pixels average only existing pixels. Radius below 1 returns a
        /// copy; otherwise the result keeps the source pixel format.
        /// </summary>
        private static Bitmap BoxBlur(Bitmap src, int radius)
        {
            if (radius < 1)
                return (Bitmap)src.Clone();

            int width = src.Width;
            int height = src.Height;
            // 4 bytes per pixel takes the ARGB path; any other size is treated as 3-byte pixels.
            int bytesPerPixel = System.Drawing.Image.GetPixelFormatSize(src.PixelFormat) / 8;

            Bitmap dstBmp = new Bitmap(width, height, src.PixelFormat);

            System.Drawing.Imaging.BitmapData srcData = src.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.ReadOnly, src.PixelFormat);
            System.Drawing.Imaging.BitmapData dstData = dstBmp.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, src.PixelFormat);

            int stride = srcData.Stride;
            byte[] srcBuffer = new byte[stride * height];
            byte[] tempBuffer = new byte[stride * height];
            byte[] dstBuffer = new byte[stride * height];

            System.Runtime.InteropServices.Marshal.Copy(srcData.Scan0, srcBuffer, 0, srcBuffer.Length);

            // Horizontal blur
            if (bytesPerPixel == 4)
            {
                Parallel.For(0, height, y =>
                {
                    int rowIndex = y * stride;
                    int sumA = 0, sumR = 0, sumG = 0, sumB = 0, count = 0;

                    // Seeds the window for x = 0 with pixels 0..radius, clipped to the row.
                    for (int x = 0; x <= Math.Min(width - 1, radius); x++)
                    {
                        int idx = rowIndex + x * 4;
                        sumA += srcBuffer[idx + 3];
                        sumR += srcBuffer[idx + 2];
                        sumG += srcBuffer[idx + 1];
                        sumB += srcBuffer[idx + 0];
                        count++;
                    }

                    // Writes the average for x, then slides: it drops pixel x - radius and adds x
                    // + radius + 1 when that pixel lies inside the row. With radius 2, x = 0
                    // averages pixels 0..2, x = 1 pixels 0..3, x = 2 pixels 0..4 and x = 3 pixels
                    // 1..5.
                    for (int x = 0; x < width; x++)
                    {
                        int idxOut = rowIndex + x * 4;
                        tempBuffer[idxOut + 3] = (byte)(sumA / count);
                        tempBuffer[idxOut + 2] = (byte)(sumR / count);
                        tempBuffer[idxOut + 1] = (byte)(sumG / count);
                        tempBuffer[idxOut + 0] = (byte)(sumB / count);

                        int left = x - radius;
                        if (left >= 0)
                        {
                            int idxLeft = rowIndex + left * 4;
                            sumA -= srcBuffer[idxLeft + 3];
                            sumR -= srcBuffer[idxLeft + 2];
                            sumG -= srcBuffer[idxLeft + 1];
                            sumB -= srcBuffer[idxLeft + 0];
                            count--;
                        }

                        int right = x + radius + 1;
                        if (right < width)
                        {
                            int idxRight = rowIndex + right * 4;
                            sumA += srcBuffer[idxRight + 3];
                            sumR += srcBuffer[idxRight + 2];
                            sumG += srcBuffer[idxRight + 1];
                            sumB += srcBuffer[idxRight + 0];
                            count++;
                        }
                    }
                });
            }
            else
            {
                Parallel.For(0, height, y =>
                {
                    int rowIndex = y * stride;
                    int sumR = 0, sumG = 0, sumB = 0, count = 0;

                    // The channel labels differ from the 4-byte path, but each byte is averaged on
                    // its own, so they do not change the output.
                    for (int x = 0; x <= Math.Min(width - 1, radius); x++)
                    {
                        int idx = rowIndex + x * 3;
                        sumR += srcBuffer[idx + 0];
                        sumG += srcBuffer[idx + 1];
                        sumB += srcBuffer[idx + 2];
                        count++;
                    }

                    for (int x = 0; x < width; x++)
                    {
                        int idxOut = rowIndex + x * 3;
                        tempBuffer[idxOut + 0] = (byte)(sumR / count);
                        tempBuffer[idxOut + 1] = (byte)(sumG / count);
                        tempBuffer[idxOut + 2] = (byte)(sumB / count);

                        int left = x - radius;
                        if (left >= 0)
                        {
                            int idxLeft = rowIndex + left * 3;
                            sumR -= srcBuffer[idxLeft + 0];
                            sumG -= srcBuffer[idxLeft + 1];
                            sumB -= srcBuffer[idxLeft + 2];
                            count--;
                        }

                        int right = x + radius + 1;
                        if (right < width)
                        {
                            int idxRight = rowIndex + right * 3;
                            sumR += srcBuffer[idxRight + 0];
                            sumG += srcBuffer[idxRight + 1];
                            sumB += srcBuffer[idxRight + 2];
                            count++;
                        }
                    }
                });
            }

            // Vertical blur
            if (bytesPerPixel == 4)
            {
                // Columns run in parallel over the finished tempBuffer; each writes only its own
                // column in dstBuffer.
                Parallel.For(0, width, x =>
                {
                    int colOffset = x * 4;
                    int sumA = 0, sumR = 0, sumG = 0, sumB = 0, count = 0;

                    for (int y = 0; y <= Math.Min(height - 1, radius); y++)
                    {
                        int idx = y * stride + colOffset;
                        sumA += tempBuffer[idx + 3];
                        sumR += tempBuffer[idx + 2];
                        sumG += tempBuffer[idx + 1];
                        sumB += tempBuffer[idx + 0];
                        count++;
                    }

                    for (int y = 0; y < height; y++)
                    {
                        int idxOut = y * stride + colOffset;
                        dstBuffer[idxOut + 3] = (byte)(sumA / count);
                        dstBuffer[idxOut + 2] = (byte)(sumR / count);
                        dstBuffer[idxOut + 1] = (byte)(sumG / count);
                        dstBuffer[idxOut + 0] = (byte)(sumB / count);

                        int top = y - radius;
                        if (top >= 0)
                        {
                            int idxTop = top * stride + colOffset;
                            sumA -= tempBuffer[idxTop + 3];
                            sumR -= tempBuffer[idxTop + 2];
                            sumG -= tempBuffer[idxTop + 1];
                            sumB -= tempBuffer[idxTop + 0];
                            count--;
                        }

                        int bottom = y + radius + 1;
                        if (bottom < height)
                        {
                            int idxBottom = bottom * stride + colOffset;
                            sumA += tempBuffer[idxBottom + 3];
                            sumR += tempBuffer[idxBottom + 2];
                            sumG += tempBuffer[idxBottom + 1];
                            sumB += tempBuffer[idxBottom + 0];
                            count++;
                        }
                    }
                });
            }
            else
            {
                Parallel.For(0, width, x =>
                {
                    int colOffset = x * 3;
                    int sumR = 0, sumG = 0, sumB = 0, count = 0;

                    for (int y = 0; y <= Math.Min(height - 1, radius); y++)
                    {
                        int idx = y * stride + colOffset;
                        sumR += tempBuffer[idx + 0];
                        sumG += tempBuffer[idx + 1];
                        sumB += tempBuffer[idx + 2];
                        count++;
                    }

                    for (int y = 0; y < height; y++)
                    {
                        int idxOut = y * stride + colOffset;
                        dstBuffer[idxOut + 0] = (byte)(sumR / count);
                        dstBuffer[idxOut + 1] = (byte)(sumG / count);
                        dstBuffer[idxOut + 2] = (byte)(sumB / count);

                        int top = y - radius;
                        if (top >= 0)
                        {
                            int idxTop = top * stride + colOffset;
                            sumR -= tempBuffer[idxTop + 0];
                            sumG -= tempBuffer[idxTop + 1];
                            sumB -= tempBuffer[idxTop + 2];
                            count--;
                        }

                        int bottom = y + radius + 1;
                        if (bottom < height)
                        {
                            int idxBottom = bottom * stride + colOffset;
                            sumR += tempBuffer[idxBottom + 0];
                            sumG += tempBuffer[idxBottom + 1];
                            sumB += tempBuffer[idxBottom + 2];
                            count++;
                        }
                    }
                });
            }

            // Only the destination is copied back. The source was locked read-only, and both locks
            // are released before returning.
            System.Runtime.InteropServices.Marshal.Copy(dstBuffer, 0, dstData.Scan0, dstBuffer.Length);

            src.UnlockBits(srcData);
            dstBmp.UnlockBits(dstData);

            return dstBmp;
        }
    }
}
