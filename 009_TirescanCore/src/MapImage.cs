/*
 * Wraps a rendered bitmap of a rastered map together with its invalid color and the ratio between
 * image pixels and map cells. The subclasses add no behavior apart from the simple-view flag of
 * TreadDepthRatingMapImage, so callers can tell image kinds apart by type alone. Dispose releases
 * only the bitmap and leaves the map untouched.
 */
using System;
using System.Drawing;
using Tirescan.Data;
namespace Tirescan.Core
{
   public class FalseColorMapImage : MapImage
   {
      public FalseColorMapImage(RasteredMap map, Bitmap image, Color invalidColor) : base(map, image, invalidColor)
      {
      }
   }

   public class GrayScaleMapImage : MapImage
   {
      public GrayScaleMapImage(RasteredMap map, Bitmap image, Color invalidColor) : base(map, image, invalidColor)
      {
      }
   }

   public class MapImage : IDisposable
   {
      public RasteredMap Map { get; set; }

      public Bitmap Image { get; set; }

      public Color InvalidColor { get; set; } = Color.Transparent;

      public float ScaleFactorX { get; set; } = 1.0f;

      public float ScaleFactorY { get; set; } = 1.0f;

      public MapImage(RasteredMap map, Bitmap image, Color invalidColor)
      {
         // A map is needed only with an image; the renderers wrap a null map without one.
         if (image != null)
            ArgumentNullException.ThrowIfNull(map, nameof(map));

         Map = map;
         Image = image;
         InvalidColor = invalidColor;

         if (image != null)
         {
            if (map.Width > 0)
            {
               // The scale spreads the image across the gaps between map cells: a 200-pixel image
               // over a 101-cell map gives 200 / 100 = 2.0. A map of width 0 keeps the default of
               // 1.0, and the same holds for the height below.
               ScaleFactorX = image.Width / (float)(map.Width - 1);
            }
            if (map.Height > 0)
            {
               ScaleFactorY = image.Height / (float)(map.Height - 1);
            }
         }
      }

      public void Dispose()
      {
         // Only the bitmap is released; the map and the other properties are left as they are.
         Image?.Dispose();
      }
   }

   public class TreadDepthRatingMapImage : MapImage
   {
      public bool IsSimpleViewUsed { get; }

      public TreadDepthRatingMapImage(RasteredMap map, Bitmap image, Color invalidColor) : base(map, image, invalidColor)
      {
      }

      public TreadDepthRatingMapImage(RasteredMap map, Bitmap image, bool isSimpleViewUsed, Color invalidColor) : this(map, image, invalidColor)
      {
         IsSimpleViewUsed = isSimpleViewUsed;
      }
   }
}
