/*
 * Turns a rastered map's Z values into 32-bit ARGB bitmaps, either false color or grayscale, and
 * wraps them in map image objects. Public overloads fill in defaults: a transparent invalid color,
 * and a Z range taken from the map's own minimum and maximum. They then funnel into RenderColor or
 * RenderGrayscale. Both pick a bitmap size with GetScaledBitmapSize, sample the map once per pixel
 * through a color converter, and copy the pixel buffer into a Bitmap with ConvertIntToBitmap. The
 * async variants run the same synchronous overload on a thread-pool task.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using Drawing = System.Drawing;
using Imaging = System.Drawing.Imaging;
using Tirescan.Data;

namespace Tirescan.Core;

/// <summary>Provides methods to render maps with false color.</summary>
internal static class MapImageRenderer
{
    public static FalseColorMapImage RenderFalseColorMapImage(Tirescan.Data.RasteredMap map)
        => RenderFalseColorMapImage(map, Drawing.Color.Transparent);
    public static Task<FalseColorMapImage> RenderFalseColorMapImageAsync(Tirescan.Data.RasteredMap map)
        => Task.Run(() => RenderFalseColorMapImage(map));
    public static FalseColorMapImage RenderFalseColorMapImage(Tirescan.Data.RasteredMap map, Drawing.Color invalidColor)
    {
        // A null map gives an image wrapper with no bitmap instead of throwing.
        if (map is null)
            return new FalseColorMapImage(map, null, invalidColor);

        float min = map.Min(EAxis.Z);
        float max = map.Max(EAxis.Z);
        return RenderFalseColorMapImage(map, min, max, invalidColor);
    }

    public static FalseColorMapImage RenderFalseColorMapImage(Tirescan.Data.RasteredMap map, float min, float max)
        => RenderFalseColorMapImage(map, min, max, Drawing.Color.Transparent);
    public static Task<FalseColorMapImage> RenderFalseColorMapImageAsync(Tirescan.Data.RasteredMap map, float min, float max)
        => Task.Run(() => RenderFalseColorMapImage(map, min, max));
    public static FalseColorMapImage RenderFalseColorMapImage(Tirescan.Data.RasteredMap map, float min, float max, Drawing.Color invalidColor)
    {
        // Ranges that cannot be scaled are rejected: NaN, the coordinate invalid marker, or an
        // empty or inverted range such as min 5 and max 5. The result then carries a null bitmap.
        if (  float.IsNaN(min) || float.IsNaN(max)
           || min == Coordinate.InvalidValue || max == Coordinate.InvalidValue || min >= max)
            return new FalseColorMapImage(map, null, invalidColor);

        Drawing.Bitmap renderedImage = RenderColor(map, min, max, invalidColor);
        return new FalseColorMapImage(map, renderedImage, invalidColor);
    }
    public static Task<FalseColorMapImage> RenderFalseColorMapImageAsync(Tirescan.Data.RasteredMap map, float min, float max, Drawing.Color invalidColor)
        => Task.Run(() => RenderFalseColorMapImage(map, min, max, invalidColor));

    public static GrayScaleMapImage RenderGrayScaleMapImage(Tirescan.Data.RasteredMap map, Drawing.Color invalidColor)
    {
        // Unlike the false-color overload, this also turns an empty map into a wrapper without a
        // bitmap, before Min and Max are asked.
        if (map is null || map.IsEmpty)
            return new GrayScaleMapImage(map, null, invalidColor);

        float min = map.Min(EAxis.Z);
        float max = map.Max(EAxis.Z);
        return RenderGrayScaleMapImage(map, min, max, invalidColor);
    }
    public static GrayScaleMapImage RenderGrayScaleMapImage(Tirescan.Data.RasteredMap map, float min, float max)
        => RenderGrayScaleMapImage(map, min, max, Drawing.Color.Transparent);
    public static GrayScaleMapImage RenderGrayScaleMapImage(Tirescan.Data.RasteredMap map, float min, float max, Drawing.Color invalidColor)
    {
        // No range check happens here: when min >= max, RenderGrayscale returns a bitmap whose
        // pixels are all zero, which is transparent black.
        Drawing.Bitmap renderedImage = RenderGrayscale(map, min, max, invalidColor);
        return new GrayScaleMapImage(map, renderedImage, invalidColor);
    }

    public static Drawing.Bitmap RenderColor(RasteredMap map, float min, float max, Drawing.Color invalidColor)
    {
        if (map is null)
            return null;

        // The scale factors map bitmap pixels back to map coordinates in the sampling loop below.
        GetScaledBitmapSize(map, out int scaledWidth, out int scaledHeight, out float scaleX, out float scaleY);
        if (scaledWidth < 1 || scaledHeight < 1)
            return null;

        // One 32-bit ARGB value per pixel, stored row by row. The array starts zeroed, so if min
        // >= max the loop is skipped and every pixel stays transparent black.
        int[] imageData = new int[scaledWidth * scaledHeight];
        if (min < max)
        {
            var mapConverter = new FalseColor(min, max, invalidColor);
            for (int y = 0; y < scaledHeight; y++)
            {
                for (int x = 0; x < scaledWidth; x++)
                {
                    // Pixel (x, y) reads the map at (x / scaleX, y / scaleY). For example, with
                    // scaleX 2, pixel 7 reads map column 3.5.
                    imageData[y*scaledWidth+x] = mapConverter.GetColorArgb(map[x/scaleX, y/scaleY]);
                }
            }
        }
        return ConvertIntToBitmap(imageData, scaledWidth, scaledHeight);
    }
    public static Drawing.Bitmap RenderGrayscale(Data.RasteredMap map, float min, float max, Drawing.Color invalidColor)
    {
        if (map is null)
            return null;

        GetScaledBitmapSize(map, out int scaledWidth, out int scaledHeight, out float scaleX, out float scaleY);
        if (scaledWidth < 1 || scaledHeight < 1)
            return null;

        int[] imageData = new int[scaledWidth * scaledHeight];
        if (min < max)
        {
            var mapConverter = new GrayscaleColor(min, max, invalidColor);
            for (int y = 0; y < scaledHeight; y++)
            {
                for (int x = 0; x < scaledWidth; x++)
                {
                    // Same sampling as RenderColor, only the converter differs.
                    imageData[y*scaledWidth+x] = mapConverter.GetColorArgb(map[x/scaleX, y/scaleY]);
                }
            }
        }
        return ConvertIntToBitmap(imageData, scaledWidth, scaledHeight);
    }

    /// <summary>Calculate scaled bitmap size to accomplish squared pixels.</summary>
    private static void GetScaledBitmapSize(Data.RasteredMap map, out int scaledWidth, out int scaledHeight, out float scaleX, out float scaleY)
    {
        // Get larger resolution factor and set scale to "1 : larger_resolution"
        scaleX = map.FactorX < map.FactorY ? 1 : map.FactorX / map.FactorY;
        // Example: FactorX 1 and FactorY 2 give scaleX 1 and scaleY 2, so a map 101 cells high
        // becomes floor(100 * 2) = 200 pixels high.
        scaleY = map.FactorX < map.FactorY ? map.FactorY / map.FactorX : 1;

        scaledWidth = 0;
        // Width - 1 is the span from the first to the last cell, so a map one cell wide gives
        // width 0, and both render methods then return null.
        if (map.Width > 0)
            scaledWidth = (int)Math.Floor((map.Width - 1) * scaleX);
        scaledHeight = 0;
        if (map.Height > 0)
            scaledHeight =  (int)Math.Floor((map.Height - 1) * scaleY);

        // Resize bitmaps to a reasonable maximum length to avoid out-of-memory exceptions if the map is to large
        int maxBitmapLength = 10000;
        // Example: 20000 x 5000 gives factor 2, so the size becomes 10000 x 2500 and the aspect
        // ratio is kept. scaleX and scaleY are then recomputed from the new size, so sampling
        // still spans the whole map.
        if (scaledWidth > maxBitmapLength || scaledHeight > maxBitmapLength)
        {
            float factor;
            if (scaledWidth > scaledHeight)
                factor = scaledWidth / (float)maxBitmapLength;
            else
                factor = scaledHeight / (float)maxBitmapLength;
            scaledWidth  = (int)Math.Floor(scaledWidth / factor);
            scaledHeight = (int)Math.Floor(scaledHeight / factor);

            scaleX = scaledWidth / (float)(map.Width - 1);
            scaleY = scaledHeight / (float)(map.Height - 1);
        }
    }

    private static Drawing.Bitmap ConvertIntToBitmap(int[] imageData, int width, int height)
    {
        if (width <= 0 || height <= 0 || imageData == null)
            return null;
        var bitmap = new Drawing.Bitmap(width, height);
        // A Bitmap created with only a size uses 32bpp ARGB, so one int per pixel matches its
        // layout. This lets Marshal.Copy write the whole buffer at Scan0 in one block between
        // LockBits and UnlockBits.
        var bitmapData = bitmap.LockBits(new Drawing.Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
        var ptr = bitmapData.Scan0;
        System.Runtime.InteropServices.Marshal.Copy(imageData, 0, ptr, imageData.Length);
        bitmap.UnlockBits(bitmapData);
        return bitmap;
    }
}
