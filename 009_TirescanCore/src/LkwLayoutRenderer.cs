/*
 * Supplies the truck diagram's pixel dimensions and its vehicle, trailer and axle artwork for the
 * layout logic in BaseVehicleLayoutRenderer. The constructor sets every dimension before
 * CreateLayout can use it, and CreateLayout calls the Render overrides with the rectangles it
 * computes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Tirescan.Core
{
    public class LkwLayoutRenderer : BaseVehicleLayoutRenderer
    {
        public LkwLayoutRenderer()
            : base()
        {
            VEHICLE_WIDTH = 102;
            DISTANCE_MULTIPLE_AXLES = 2;

            VEHICLE_LENGTH = 276;
            VEHICLE_AXLE_WIDTH = 90;
            OFFSET_VEHICLE_FRONT = 32;
            OFFSET_VEHICLE_REAR = 29;

            // The trailer shares the truck's width and axle width, so both parts line up on one
            // centre line.
            TRAILER_WIDTH = VEHICLE_WIDTH;
            TRAILER_AXLE_WIDTH = VEHICLE_AXLE_WIDTH;
            VEHICLE_TRAILER_DISTANCE = 17;
            OFFSET_TRAILER_FRONT = 36;
            // Gives equal padding above the first and below the last trailer axle.
            OFFSET_TRAILER_END = OFFSET_TRAILER_FRONT;
            // Added between the trailer's front and rear axle groups, only when rear trailer axles
            // exist.
            DISTANCE_TRAILER_FRONT_REAR = 110;

            TIRE_LENGTH = 36;
            SINGLE_TIRE_WIDTH = 16;
            TWIN_TIRE_WIDTH = 13;
            TWIN_TIRE_DISTANCE = 1;
        }
        public LkwLayoutRenderer(Tirescan.Data.TireLayout lkwLayout)
            : this()
        {
            Layout = lkwLayout;
        }

        protected override IEnumerable<RenderingElement> RenderVehicle(Rectangle area)
        {
            Image truck = Properties.Resources.Truck;
            RenderingElement layouts = new TextImageRenderingElement(this, "TruckImage", area)
            {
                Image = truck,
            };
            return new RenderingElement[]{layouts};
        }

        protected override IEnumerable<RenderingElement> RenderTrailer(Rectangle area)
        {
            Image trailerFront = Properties.Resources.Trailer_FRONT;
            Image trailerMid = Properties.Resources.Trailer_MID;
            Image trailerRear = Properties.Resources.Trailer_REAR;

            // The trailer body is composed per call at the requested height. The front and rear
            // pieces keep their natural size at the ends, and the middle piece is stretched to
            // fill the rest.
            Image image = new Bitmap(area.Width, area.Height);
            using (Graphics gr = Graphics.FromImage(image))
            {
                // Nearest-neighbour sampling avoids blurring the stretched middle piece.
                gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                gr.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.None;
                gr.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                gr.DrawImage(trailerFront, 0, 0);
                gr.DrawImage(trailerMid, 0, trailerFront.Height, image.Width, area.Height - trailerFront.Height - trailerRear.Height);
                gr.DrawImage(trailerRear, 0, area.Height - trailerRear.Height);
            }
            RenderingElement outerLayout = new TextImageRenderingElement(this, "Trailer", area)
            {
                Image = image
            };
            return new RenderingElement[] { outerLayout };
        }

        
        protected override IEnumerable<RenderingElement> RenderAxle(LANNELIO.Axle axle, Rectangle rect)
        {
            // Each axle gets two elements: the clickable axle bar, then a gray number label over
            // it in the same rectangle, e.g. named Axle2 and Axle2Label.
            return new List<RenderingElement>{
                new AxleRenderingElement(this, "Axle"+axle.Number, axle, rect)
                {
                    Image = Properties.Resources.Lkw_Axle,
                },
                new TextImageRenderingElement(this, "Axle"+axle.Number+"Label", rect)
                {
                    Text = axle.Number.ToString(),
                    TextFormat = TextFormatFlags.HorizontalCenter,
                    TextArea = new Rectangle(rect.X, rect.Y-1, rect.Width, rect.Height),
                    TextColor = Color.Gray,
                },

            };
        }
    }
}
