/*
 * Lays out a passenger-car tire layout by giving the base vehicle layout renderer fixed dimensions
 * and overriding its element hooks. The vehicle body is a single resource image covering its area.
 * Trailers and axles produce no elements. Each tire gets the base class's tire elements plus a
 * semi-transparent gray outline with rounded corners, drawn into its own bitmap.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using LANNELIO;
using Tirescan.Data;
using Drawing = System.Drawing;

namespace Tirescan.Core
{
    /// <summary>Renderes the PKW layout</summary>
    public class PkwLayoutRenderer : BaseVehicleLayoutRenderer
    {
        #region Constructors

        /// <summary>Creates an PKW layout renderer</summary>
        public PkwLayoutRenderer() : base()
        {
            // These run after the base constructor, so they overwrite whatever dimension values
            // the base class set.
            VEHICLE_WIDTH = 89;
            DISTANCE_MULTIPLE_AXLES = 90;
            VEHICLE_LENGTH = 202;
            VEHICLE_AXLE_WIDTH = 76;
            OFFSET_VEHICLE_FRONT = 20;
            OFFSET_VEHICLE_REAR = 20;
            TIRE_LENGTH = 36;
            SINGLE_TIRE_WIDTH = 16;
            TWIN_TIRE_WIDTH = 13;
            TWIN_TIRE_DISTANCE = 1;
        }

        /// <summary>Creates an PKW layout renderer</summary>
        public PkwLayoutRenderer(TireLayout pkwLayout) : this() => Layout = pkwLayout;

        #endregion // Constructors

        #region Methods

        protected override System.Collections.Generic.IEnumerable<RenderingElement> RenderTrailer(Rectangle area)
        {
            // This layout contributes no trailer elements. RenderAxle likewise returns null for
            // axles.
            return null;
        }

        protected override System.Collections.Generic.IEnumerable<RenderingElement> RenderVehicle(Rectangle area)
        {
            var vehicle = Properties.Resources.Vehicle;
            // The whole vehicle is one image element placed on the given area.
            RenderingElement vehicleRectangle = new TextImageRenderingElement(this, "VehicleImage", area) { Image = vehicle };

            return new[] { vehicleRectangle };
        }

        protected override System.Collections.Generic.IEnumerable<RenderingElement> RenderAxle(Axle axle, Rectangle rect)
        {
            return null;
        }

        protected override System.Collections.Generic.IEnumerable<RenderingElement> RenderTire(TirePosition tireLoc, Rectangle area)
        {
            var elements = new System.Collections.Generic.List<RenderingElement>();
            // The base result may be null, so it is added only when present, ahead of the border.
            var tire = base.RenderTire(tireLoc, area);
            if (tire is not null)
                elements.AddRange(tire);

            // Render the tire border
            Bitmap tireBorder = null;
            var borderRectangle = Drawing.Rectangle.Empty;
            if (!area.Size.IsEmpty)
            {
                // Make the tire border a little bit larger than the tire itself (overlap a little bit each direction).
                // This is necessary because of the slightly rounded corners
                borderRectangle = new Drawing.Rectangle(area.X - 1, area.Y - 1, area.Width + 2, area.Height + 2);
                tireBorder = new Bitmap(borderRectangle.Width, borderRectangle.Height);

                using (Graphics gfx = Graphics.FromImage(tireBorder))
                {
                    // The path stops at Width - 1 and Height - 1 so that a one-pixel pen on the
                    // right and bottom edges still lands inside the bitmap.
                    GraphicsPath gpRoundedCorners = GraphicsRoundedRectangle.Create(new Rectangle(0, 0, borderRectangle.Width - 1, borderRectangle.Height - 1), 3);
                    // Alpha 100 out of 255 keeps the gray outline partly see-through over the
                    // tire.
                    using (Drawing.Pen pen = new Drawing.Pen(Drawing.Color.FromArgb(100, Drawing.Color.Gray)))
                    {
                        gfx.DrawPath(pen, gpRoundedCorners);
                    }
                }
            }
            // An empty area produces no border bitmap, so only the base tire elements are
            // returned.
            if (tireBorder is not null)
                elements.Add(new TextImageRenderingElement(this, "TireBorder", borderRectangle) { Image = tireBorder });

            return elements;
        }

        #endregion // Methods
    }
}
