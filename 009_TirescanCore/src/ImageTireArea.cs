/*
 * Holds the tire rectangle in image pixels and derives its center, size, validity, and a copy
 * clipped to an image.
 */
using System.Drawing;

namespace Tirescan.Core
{
    public class ImageTireArea
    {
        /// <summary>
        /// Uses integer halves: (10, 20, 101, 50) gives (60, 45).
        /// </summary>
        public Point TireCenter => TireArea.Location + new Size(TireArea.Width / 2, TireArea.Height / 2);
        public Rectangle TireArea { get; set; }
        public int Width => TireArea.Width;
        public int Height => TireArea.Height;
        public bool IsValid => !TireArea.IsEmpty && TireArea.Width > 0 && TireArea.Height > 0;

        public ImageTireArea() { }

        public ImageTireArea(Rectangle tireArea)
            : this()
        {
            this.TireArea = tireArea;
        }
        public Rectangle GetFittedRectange(Image image)
        {
            return GetFittedRectange(image, TireArea);
        }
        public Rectangle GetFittedRectange(Image image, Rectangle area)
        {
            if (image == null)
                return Rectangle.Empty;

            // Returns Rectangle.Empty when the area and the image do not overlap.
            return Rectangle.Intersect(area, new Rectangle(0, 0, image.Width, image.Height));
        }

        public override string ToString()
        {
            return TireArea.ToString();
        }
    }
}
