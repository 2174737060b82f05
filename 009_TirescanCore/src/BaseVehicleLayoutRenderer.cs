/*
 * Lays out a top-down tire diagram of a vehicle and an optional trailer as an ordered list of
 * rendering elements, then paints that list. CreateLayout walks the axles of Layout from top to
 * bottom and asks the subclass for body and axle elements through the abstract Render methods. It
 * builds the tire elements itself from TireLayoutStatus and SelectedTire, then replaces
 * layoutElements and sets FitSize. Draw, DrawToBitmap and CreateBitmap only replay the stored
 * list, so CreateLayout must run again after Layout, the status map or the selection changes. The
 * pixel dimensions are protected fields that a subclass fills before CreateLayout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Tirescan.Core 
{
    public abstract class BaseVehicleLayoutRenderer 
    {
        /// <summary>
        /// Draw order: later elements paint over earlier ones, so each body image is added before
        /// its axles and tires. Each CreateLayout call replaces the whole list.
        /// </summary>
        protected List<RenderingElement> layoutElements = new List<RenderingElement>();
        /// <summary>
        /// Pixel dimensions, all zero here until a subclass constructor sets them. Vertical values
        /// are measured down from the top of the diagram.
        /// </summary>
        protected int VEHICLE_WIDTH;
        protected int DISTANCE_MULTIPLE_AXLES;
        protected int VEHICLE_LENGTH;
        protected int VEHICLE_AXLE_WIDTH;
        protected int OFFSET_VEHICLE_FRONT;
        protected int OFFSET_VEHICLE_REAR;
        protected int TRAILER_WIDTH;
        protected int TRAILER_AXLE_WIDTH;
        protected int VEHICLE_TRAILER_DISTANCE;
        protected int OFFSET_TRAILER_FRONT;
        protected int OFFSET_TRAILER_END;
        protected int DISTANCE_TRAILER_FRONT_REAR;
        protected int TIRE_LENGTH;
        protected int SINGLE_TIRE_WIDTH;
        protected int TWIN_TIRE_WIDTH;
        protected int TWIN_TIRE_DISTANCE;

        /// <summary>
        /// When null, CreateLayout produces an empty element list and a FitSize height of zero.
        /// </summary>
        public virtual Tirescan.Data.TireLayout? Layout {get; set;}
        /// <summary>
        /// Rating and skip state per tire. Positions with no entry are drawn as Normal and not
        /// skipped (see GetTireState).
        /// </summary>
        public Dictionary<LANNELIO.TirePosition, LayoutState> TireLayoutStatus { get; } = new Dictionary<LANNELIO.TirePosition, LayoutState>();
        /// <summary>
        /// The tire drawn with the active image and an outline. RenderTire compares it with ==
        /// against each tire position.
        /// </summary>
        public LANNELIO.TirePosition SelectedTire { get; set; } = LANNELIO.TirePosition.Empty;
        /// <summary>
        /// Set only by CreateLayout, with width VEHICLE_WIDTH and height equal to the bottom of the
        /// last laid-out part. It stays empty until then.
        /// </summary>
        public Size FitSize { get; protected set; }

        /// <summary>
        /// Subclass hooks; a null or empty result adds nothing. RenderVehicle gets the fixed
        /// VEHICLE_WIDTH by VEHICLE_LENGTH area at the top, and RenderTrailer gets an area whose
        /// height comes from its axles.
        /// </summary>
        protected abstract IEnumerable<RenderingElement> RenderVehicle(Rectangle area);

        protected abstract IEnumerable<RenderingElement> RenderTrailer(Rectangle area);

        protected abstract IEnumerable<RenderingElement> RenderAxle(LANNELIO.Axle axle, Rectangle rect);

        public IEnumerable<RenderingElement> GetRenderingElements()
        {
            // Returns a copied array, so a caller iterating it is unaffected when CreateLayout
            // swaps in a new list.
            return layoutElements.ToArray();
        }

        /// <summary>
        /// Tracks the vertical position in the running value posHeight. Axle gaps follow axle
        /// numbers: each step in number adds TIRE_LENGTH, so a missing number leaves an empty slot
        /// in the drawing.
        /// </summary>
        public virtual Size CreateLayout()
        {
            Point startPos = Point.Empty;
            List<RenderingElement> layouts = new List<RenderingElement>();
            Tirescan .Data.TireLayout? lkwLayout = Layout;
            int posHeight = startPos.Y;
            if (lkwLayout != null)
            {
                // The truck width also centres the trailer axles, so vehicle and trailer share one
                // centre line.
                int maxWidth = (int)VEHICLE_WIDTH;
                if (lkwLayout.HasVehicle)
                {
                    // The truck body has a fixed size; its axles are placed inside it and never
                    // change its height.
                    Rectangle truckArea = new Rectangle(startPos, new Size(VEHICLE_WIDTH, VEHICLE_LENGTH));
                    IEnumerable<RenderingElement>? truckLayouts = RenderVehicle(truckArea);
                    if (truckLayouts != null && truckLayouts.Any())
                    {
                        layouts.AddRange(truckLayouts);
                    }
                    // With the LkwLayoutRenderer values (front offset 32, TIRE_LENGTH 36, gap 2),
                    // axles 1 and 2 land at y 32 and 70, and the loop ends with posHeight at 106,
                    // the bottom edge of axle 2.
                    posHeight += OFFSET_VEHICLE_FRONT;
                    // Front group: front and plain vehicle axles, plus Default axles numbered
                    // above zero. They are taken in the order of Axles, not sorted.
                    IEnumerable<LANNELIO.Axle>? lkwRealAxlesFront = lkwLayout.Axles?.Where(a => a.VehicleLocation == LANNELIO.EVehicleSegment.RealVehicleFront || a.VehicleLocation == LANNELIO.EVehicleSegment.Vehicle || (a.VehicleLocation == LANNELIO.EVehicleSegment.Default && a.Number > 0));
                    if (lkwRealAxlesFront != null && lkwRealAxlesFront.Any())
                    {
                        // Starting at 1 makes the first axle's own number count: an axle numbered
                        // 3 that comes first is pushed down by two TIRE_LENGTH.
                        int prevNumber = 1;
                        foreach (LANNELIO.Axle axle in lkwRealAxlesFront)
                        {
                            // Added on top of the gap left after the previous axle, so consecutive
                            // numbers sit TIRE_LENGTH plus DISTANCE_MULTIPLE_AXLES apart.
                            posHeight += ((axle.Number - prevNumber) * TIRE_LENGTH);
                            prevNumber = axle.Number;
                            // The x value is the centred axle bar plus one pixel: with widths 102
                            // and 90 it is round(6) + 1 = 7.
                            AddAxleToLayout(layouts, axle, new Rectangle((int)Math.Round(startPos.X + (maxWidth - VEHICLE_AXLE_WIDTH) / 2.0f) + 1, posHeight, VEHICLE_AXLE_WIDTH, TIRE_LENGTH));
                            AddTiresToLayout(layouts, axle, posHeight);
                            posHeight += DISTANCE_MULTIPLE_AXLES;
                        }
                        
                        // Turns the top of the next unused slot back into the bottom edge of the
                        // last axle.
                        posHeight += TIRE_LENGTH;
                        posHeight -= DISTANCE_MULTIPLE_AXLES;
                    }
                    // The rear group is laid out upward, highest number first, so the last axle is
                    // anchored to the body's rear end independent of the front group.
                    IEnumerable<LANNELIO.Axle> lkwRealAxlesRear = lkwLayout.Axles
                                .Where(a => a.VehicleLocation == LANNELIO.EVehicleSegment.RealVehicleRear)
                                .OrderByDescending(a => a.Number);
                    if (lkwRealAxlesRear.Any())
                    {
                        // With the Lkw values, 276 - 29 - 36 = 211, the top of the bottom-most
                        // axle.
                        posHeight = startPos.Y + VEHICLE_LENGTH - OFFSET_VEHICLE_REAR - TIRE_LENGTH;
                        int prevNumber = lkwRealAxlesRear.FirstOrDefault().Number;
                        foreach (LANNELIO.Axle axle in lkwRealAxlesRear)
                        {
                            // Moving upward, consecutive numbers again end up TIRE_LENGTH plus the
                            // gap apart, e.g. 211 then 173.
                            posHeight -= ((prevNumber - axle.Number) * TIRE_LENGTH);
                            prevNumber = axle.Number;
                            AddAxleToLayout(layouts, axle, new Rectangle((int)Math.Round(startPos.X + (maxWidth - VEHICLE_AXLE_WIDTH) / 2.0f) + 1, posHeight, VEHICLE_AXLE_WIDTH, TIRE_LENGTH));
                            AddTiresToLayout(layouts, axle, posHeight);
                            posHeight -= DISTANCE_MULTIPLE_AXLES;
                        }
                        posHeight -= DISTANCE_MULTIPLE_AXLES;
                    }
                    // Everything below the vehicle starts from the fixed body bottom, whatever
                    // value the axle loops left in posHeight.
                    posHeight = startPos.Y + VEHICLE_LENGTH;
                }
                if (lkwLayout.HasVehicle && lkwLayout.HasTrailer)
                {
                    // The gap is added only when both parts are drawn; a trailer alone starts at
                    // the top.
                    posHeight += VEHICLE_TRAILER_DISTANCE;
                }
                if (lkwLayout.HasTrailer)
                {
                    // Top edge of the trailer, kept so the body height can be derived once its
                    // axles are placed.
                    int startPosTrailer = posHeight;
                    // Trailer axles and tires collect in a separate list and are appended after
                    // the trailer body. The body's size is known only after the axles are placed,
                    // and the axles must paint over it.
                    List<RenderingElement> axleLayouts = new List<RenderingElement>();
                    posHeight += OFFSET_TRAILER_FRONT;
                    IEnumerable<LANNELIO.Axle>? lkwTrailerAxlesFront = lkwLayout.Axles
                                .Where(a => a.VehicleLocation == LANNELIO.EVehicleSegment.TrailerFront);
                    if (lkwTrailerAxlesFront.Any())
                    {
                        // Unlike the vehicle front, the first trailer axle's own number sets the
                        // base, so it sits directly at the front offset.
                        int prevNumber = lkwTrailerAxlesFront.FirstOrDefault().Number;
                        foreach (LANNELIO.Axle axle in lkwTrailerAxlesFront)
                        {
                            posHeight += ((axle.Number - prevNumber) * TIRE_LENGTH);
                            prevNumber = axle.Number;
                            // The axle bar uses TRAILER_AXLE_WIDTH, while AddTiresToLayout places
                            // the tires from VEHICLE_WIDTH and VEHICLE_AXLE_WIDTH for trailer
                            // axles too.
                            AddAxleToLayout(axleLayouts, axle, new Rectangle((int)Math.Round(startPos.X + (maxWidth - TRAILER_AXLE_WIDTH) / 2.0f) + 1, posHeight, TRAILER_AXLE_WIDTH, TIRE_LENGTH));
                            AddTiresToLayout(axleLayouts, axle, posHeight);
                            posHeight += DISTANCE_MULTIPLE_AXLES;
                        }
                        
                        posHeight += TIRE_LENGTH;
                        posHeight -= DISTANCE_MULTIPLE_AXLES;
                    }
                    IEnumerable<LANNELIO.Axle>? lkwTrailerAxlesRear = lkwLayout.Axles
                                .Where(a => a.VehicleLocation == LANNELIO.EVehicleSegment.TrailerRear);
                    if (lkwTrailerAxlesRear.Any())
                    {
                        // Fixed gap between the trailer front and rear axle groups. It is added
                        // even when no front trailer axles exist.
                        posHeight += DISTANCE_TRAILER_FRONT_REAR;
                        int prevNumber = lkwTrailerAxlesRear.FirstOrDefault().Number;
                        foreach (LANNELIO.Axle axle in lkwTrailerAxlesRear)
                        {
                            posHeight += ((axle.Number - prevNumber) * TIRE_LENGTH);
                            prevNumber = axle.Number;
                            AddAxleToLayout(axleLayouts, axle, new Rectangle((int)Math.Round(startPos.X + (maxWidth - TRAILER_AXLE_WIDTH) / 2.0f) + 1, posHeight, TRAILER_AXLE_WIDTH, TIRE_LENGTH));
                            AddTiresToLayout(axleLayouts, axle, posHeight);
                            posHeight += DISTANCE_MULTIPLE_AXLES;
                        }
                        
                        posHeight += TIRE_LENGTH;
                        posHeight -= DISTANCE_MULTIPLE_AXLES;
                    }
                    posHeight += OFFSET_TRAILER_END;
                    // Trace with a vehicle and two consecutive front trailer axles: the trailer
                    // starts at 293 and its axles sit at 329 and 367. posHeight is 403 after the
                    // loop and 439 after the end offset, giving a height of 146 and a FitSize of
                    // 102 by 439.
                    int posTrailerHeight = posHeight - startPosTrailer;
                    Rectangle trailerArea = new Rectangle(startPos.X, startPosTrailer, TRAILER_WIDTH, posTrailerHeight);
                    IEnumerable<RenderingElement>? trailerLayouts = RenderTrailer(trailerArea);
                    if (trailerLayouts != null && trailerLayouts.Any())
                    {
                        layouts.AddRange(trailerLayouts);
                    }
                    layouts.AddRange(axleLayouts);
                }
            }
            this.layoutElements = layouts;
            // Without a Layout, posHeight is still 0, so the height is 0 and CreateBitmap returns
            // null.
            FitSize = new Size(VEHICLE_WIDTH, posHeight);
            return FitSize;
        }

        /// <summary>
        /// Returns early on a null list; otherwise appends the subclass's axle elements in the
        /// order returned.
        /// </summary>
        private void AddAxleToLayout(List<RenderingElement> layouts, LANNELIO.Axle axle, Rectangle rect)
        {
            if (layouts == null)
            {
                return;
            }
            IEnumerable<RenderingElement>? axleLayouts = RenderAxle(axle, rect);
            if (axleLayouts != null && axleLayouts.Any())
            {
                layouts.AddRange(axleLayouts);
            }
        }

        /// <summary>
        /// Places each tire of the axle horizontally. The vertical position is the axle's row, and
        /// each tire is TIRE_LENGTH tall.
        /// </summary>
        private void AddTiresToLayout(List<RenderingElement> layouts, LANNELIO.Axle axle, int pos)
        {
            if (layouts == null)
            {
                return;
            }
            // Margin from the diagram edge to the outer end of the axle: round((102 - 90) / 2) = 6
            // with the Lkw values. Right-side tires mirror it from VEHICLE_WIDTH.
            int posTireLeftX = (int)Math.Round((VEHICLE_WIDTH - VEHICLE_AXLE_WIDTH) / 2.0f);
            foreach (LANNELIO.TirePosition tireLoc in axle.CreateTirePositions())
            {
                IEnumerable<RenderingElement>? tireLayouts = null;
                // Single tires sit at the outer ends: x 6 on the left and 102 - 6 - 16 = 80 on the
                // right.
                if (tireLoc.TwinTirePos == LANNELIO.ETwinType.Single)
                {
                    if (tireLoc.AxlePos == LANNELIO.ESide.Left)
                    {   
                        tireLayouts = RenderTire(tireLoc, new Rectangle(posTireLeftX, pos, SINGLE_TIRE_WIDTH, TIRE_LENGTH));
                    }
                    else if (tireLoc.AxlePos == LANNELIO.ESide.Right)
                    {
                        tireLayouts = RenderTire(tireLoc, new Rectangle(VEHICLE_WIDTH - posTireLeftX - SINGLE_TIRE_WIDTH, pos, SINGLE_TIRE_WIDTH, TIRE_LENGTH));
                    }
                }
                else if (axle.TiresType == LANNELIO.EAxleTireType.Twin)
                {
                    if (tireLoc.AxlePos == LANNELIO.ESide.Left){
                        // Outer2 is the outermost tire on each side and Outer1 sits next to it,
                        // TWIN_TIRE_DISTANCE apart. That puts the left pair at x 6 and 20 and the
                        // right pair at x 69 and 83.
                        if (tireLoc.TwinTirePos == LANNELIO.ETwinType.Outer1)
                        {
                            tireLayouts = RenderTire(tireLoc, new Rectangle(posTireLeftX + TWIN_TIRE_WIDTH + TWIN_TIRE_DISTANCE, pos, TWIN_TIRE_WIDTH, TIRE_LENGTH));
                        }
                        else if (tireLoc.TwinTirePos == LANNELIO.ETwinType.Outer2)
                        {
                            tireLayouts = RenderTire(tireLoc, new Rectangle(posTireLeftX, pos, TWIN_TIRE_WIDTH, TIRE_LENGTH));
                        }
                    }
                    else if (tireLoc.AxlePos == LANNELIO.ESide.Right){
                        if (tireLoc.TwinTirePos == LANNELIO.ETwinType.Outer1)
                        {
                            tireLayouts = RenderTire(tireLoc, new Rectangle(VEHICLE_WIDTH - posTireLeftX - (TWIN_TIRE_WIDTH * 2) - TWIN_TIRE_DISTANCE, pos, TWIN_TIRE_WIDTH, TIRE_LENGTH));
                        }
                        else if (tireLoc.TwinTirePos == LANNELIO.ETwinType.Outer2)
                        {
                            tireLayouts = RenderTire(tireLoc, new Rectangle(VEHICLE_WIDTH - posTireLeftX - TWIN_TIRE_WIDTH, pos, TWIN_TIRE_WIDTH, TIRE_LENGTH));
                        }
                    }
                }
                if (tireLayouts != null && tireLayouts.Any())
                {
                    layouts.AddRange(tireLayouts);
                }
            }
        }

        /// <summary>
        /// Missing entries fall back to Normal and not skipped, which draws no rating overlay.
        /// </summary>
        private LayoutState GetTireState(LANNELIO.TirePosition pos)
        {
            LayoutState state;
            if (TireLayoutStatus.TryGetValue(pos, out state))
            {
                return state;
            }
            return new LayoutState(ETireLayoutState.Normal, false);
        }
        /// <summary>
        /// Builds one clickable tire element. The base image depends on selection; then a rating
        /// overlay and, when Skipped, a skipped overlay are painted onto it at its top-left.
        /// </summary>
        protected virtual IEnumerable<RenderingElement> RenderTire(LANNELIO.TirePosition tireLoc, Rectangle area)
        {
            TireRenderingElement layoutElement = new TireRenderingElement(this, "Tire");
            layoutElement.IsSelected = tireLoc == SelectedTire;
            Image tireImage;
            LayoutState layoutState = GetTireState(tireLoc);
            if (tireLoc.TwinTirePos == LANNELIO.ETwinType.Single)
            {
                if (layoutElement.IsSelected)
                {
                    tireImage = Properties.Resources.Tire_Single_active_16x36;
                }
                else
                {
                    tireImage = Properties.Resources.Tire_Single_16x36;
                }
                // Overlays are drawn into the image object returned by the resource property, and
                // that same object becomes the element's Image.
                using (Graphics gr = Graphics.FromImage(tireImage))
                {
                    switch (layoutState.RatingState)
                    {
                        case ETireLayoutState.Ok:
                            gr.DrawImage(Properties.Resources.Tire_Single_Ok_16x36, Point.Empty);
                            break;
                        case ETireLayoutState.Marginal:
                            gr.DrawImage(Properties.Resources.Tire_Single_Marginal_16x36, Point.Empty);
                            break;
                        case ETireLayoutState.Critical:
                            gr.DrawImage(Properties.Resources.Tire_Single_Critical_16x36, Point.Empty);
                            break;
                        case ETireLayoutState.Normal:
                            // no icon should be drawn
                            break;
                        // For single tires, an unknown rating draws the unknown overlay only when
                        // the tire is not skipped. The twin branch below draws it either way.
                        default:
                            if (!layoutState.Skipped)
                            {
                                gr.DrawImage(Properties.Resources.Tire_Single_unknown_16x36, Point.Empty);
                            }
                            break;
                    }
                    // Drawn last so the skipped mark sits above any rating overlay.
                    if (layoutState.Skipped)
                    {
                        gr.DrawImage(Properties.Resources.Tire_Single_skipped_16x36, Point.Empty);
                    }
                }
            }
            else
            {
                if (layoutElement.IsSelected)
                {
                    tireImage = Properties.Resources.Tire_Twin_active_13x36;
                }
                else
                {
                    tireImage = Properties.Resources.Tire_Twin_13x36;
                }
                using (Graphics gr = Graphics.FromImage(tireImage))
                {
                    switch (layoutState.RatingState)
                    {
                        case ETireLayoutState.Ok:
                            gr.DrawImage(Properties.Resources.Tire_Twin_Ok_13x36, Point.Empty);
                            break;
                        case ETireLayoutState.Marginal:
                            gr.DrawImage(Properties.Resources.Tire_Twin_Marginal_13x36, Point.Empty);
                            break;
                        case ETireLayoutState.Critical:
                            gr.DrawImage(Properties.Resources.Tire_Twin_Critical_13x36, Point.Empty);
                            break;
                        case ETireLayoutState.Normal:
                            // no icon should be drawn
                            break;
                        default:
                            gr.DrawImage(Properties.Resources.Tire_Twin_unknown_13x36, Point.Empty);
                            break;
                    }
                    if (layoutState.Skipped)
                    {
                        gr.DrawImage(Properties.Resources.Tire_Twin_skipped_13x36, Point.Empty);
                    }
                }
            }
            layoutElement.Image = tireImage;
            layoutElement.Area = area;
            // Lets hit-testing map a click on this element back to its tire position.
            layoutElement.ClickObject = tireLoc;
            return new RenderingElement[] { layoutElement };
        }

        /// <summary>
        /// A null Graphics does nothing. The quality settings are applied to the given Graphics and
        /// stay set on it, and elements paint in list order.
        /// </summary>
        public virtual void Draw(Graphics? g)
        {
            if (g == null)
            {
                return;
            }
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
            foreach(RenderingElement el in GetRenderingElements())
            {
                el.Draw(g);
            }
        }

        /// <summary>
        /// Paints at layout coordinates from the top-left corner, without clearing or resizing the
        /// image.
        /// </summary>
        public virtual void DrawToBitmap(Image? image)
        {
            if (image == null)
            {
                return;
            }
            using (Graphics gr = Graphics.FromImage(image))
            {
                Draw(gr);
            }
        }

        /// <summary>
        /// Returns null until CreateLayout has produced a non-zero size, which includes the case
        /// where Layout is null.
        /// </summary>
        public virtual Bitmap? CreateBitmap()
        {
            if (FitSize.Width == 0 || FitSize.Height == 0)
            {
                return null;
            }
            Bitmap bm = new Bitmap(FitSize.Width, FitSize.Height);
            DrawToBitmap(bm);
            return bm;
        }
        
    }
}
