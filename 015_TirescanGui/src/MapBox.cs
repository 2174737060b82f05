using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;

namespace Tirescan.Gui
{
    /// <summary>
    /// Image box that shows the image of a map (<see cref="Core.MapImage"/>) and converts between
    /// map cells, image pixels and control points.
    /// </summary>
    public class MapBox : CustomImageBox
    {
        private MapImage mapImage;

        /// <summary>Whether the image is fitted into the box whenever it or the box size changes.</summary>
        public bool AutoZoomToFit { get; set; } = true;

        public MapImage MapImage
        {
            get => mapImage;
            set
            {
                mapImage = value;
                Image = value?.Image;
                if (AutoZoomToFit && Image != null)
                    ZoomToFit();
                Invalidate();
            }
        }

        public RasteredMap Map => mapImage?.Map;

        private float ScaleX => mapImage?.ScaleFactorX ?? 1f;

        private float ScaleY => mapImage?.ScaleFactorY ?? 1f;

        public RectangleF GetImageFromMapRectangle(RectangleF mapRect) => GetImageFromMapRectangle(mapRect.X, mapRect.Y, mapRect.Width, mapRect.Height);

        public RectangleF GetImageFromMapRectangle(float x, float y, float width, float height)
            => new RectangleF(x * ScaleX, y * ScaleY, width * ScaleX, height * ScaleY);

        public RectangleF GetMapFromImageRectangle(RectangleF imageRect)
            => new RectangleF(imageRect.X / ScaleX, imageRect.Y / ScaleY, imageRect.Width / ScaleX, imageRect.Height / ScaleY);

        public RectangleF GetControlFromMapRectangle(RectangleF mapRect)
            => GetControlFromImageRectangle(GetImageFromMapRectangle(mapRect));

        public PointF GetControlFromMapPoint(PointF mapPoint) => GetControlFromMapPoint(mapPoint.X, mapPoint.Y);

        public PointF GetControlFromMapPoint(float x, float y) => GetControlFromImagePoint(x * ScaleX, y * ScaleY);

        public SizeF GetControlFromMapSize(float width, float height) => GetControlFromImageSize(width * ScaleX, height * ScaleY);

        public PointF GetMapFromControlPoint(PointF controlPoint, bool fitToBounds = false) => GetMapFromControlPoint(controlPoint.X, controlPoint.Y, fitToBounds);

        public PointF GetMapFromControlPoint(float x, float y, bool fitToBounds = false)
        {
            var imagePoint = GetImageFromControlPoint(x, y, fitToBounds);
            return new PointF(imagePoint.X / ScaleX, imagePoint.Y / ScaleY);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (AutoZoomToFit && Image != null)
                ZoomToFit();
        }
    }
}
