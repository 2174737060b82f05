/*
 * Extends the Cyotek ImageBox with a rectangle selection the user resizes by dragging handles
 * drawn on its edges and corners, and adds helpers that convert between control and image
 * coordinates. When SelectionMode is Rectangle, the base class receives None, so the selection is
 * handled here alone. OnMouseDown hit-tests the handles from GetDragPoints and calls
 * StartSelecting, OnMouseMove reshapes previewSelection in image pixels, and OnMouseUp commits it
 * through AcceptSelection into SelectionRegion. movingSection and previewSelection hold the drag
 * state, and a right click or Escape discards it through ClearSelectionMoving. OnPaint draws the
 * preview or the committed region with its handles.
 */
using Cyotek.Windows.Forms;
using LANNELIO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Tirescan.Forms
{
    public class CustomImageBox : ImageBox
    {
        #region Fields

        /// <summary>
        /// Flag values of the Win32 RegisterTouchWindow ulFlags argument.
        /// </summary>
        internal const int TWF_FINETOUCH = 0x00000001;
        internal const int TWF_WANTPALM = 0x00000002;

        /// <summary>
        /// Offset in control pixels from the pointer to the centre of the grabbed handle, so the
        /// edge follows the handle centre rather than the exact click point.
        /// </summary>
        private PointF mouseDownOffset = Point.Empty;
        /// <summary>
        /// Handle being dragged; RectangleLocation.None means no drag is in progress, which is what
        /// IsSectionMoving tests.
        /// </summary>
        private RectangleLocation movingSection;
        /// <summary>
        /// Selection being edited during a drag, in image pixels. It is copied from SelectionRegion
        /// when a drag starts, reshaped on each move, and written back only by AcceptSelection.
        /// </summary>
        private Rectangle previewSelection;

        private Rectangle _selectionRegion;
        private ImageBoxSelectionMode _selectionMode;
        private WinApiTouchMode _winApiTouchMode = WinApiTouchMode.DefaultTouch;

        /// <summary>
        /// Zoom level that ZoomToFit inserted into ZoomLevels, or -1 when none was added; the Image
        /// setter removes it again.
        /// </summary>
        private int addedZoomToFitLevel = -1;

        #endregion

        #region Imports

        /// <summary>
        /// Called by the WinApiTouchMode setter, which passes the enum value as the flags.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool RegisterTouchWindow(IntPtr hWnd, uint ulFlags);

        #endregion

        #region Properties

        /// <summary>
        /// Side length in control pixels of the square that bounds each handle circle; it is also
        /// the hit area for grabbing.
        /// </summary>
        [DefaultValue(20)]
        public int SelectionDotSize { get; set; } = 20;

        /// <summary>
        /// Committed selection in image pixel coordinates. Width and height are raised to
        /// SelectionMinSize, but the change test compares the unclamped value, so setting
        /// Rectangle.Empty with the default 1x1 minimum stores (0,0,1,1), which is not empty, and
        /// still raises the change event.
        /// </summary>
        public Rectangle SelectionRegion
        {
            get => _selectionRegion;
            set
            {
                if (value != _selectionRegion)
                {
                    if (value.Width < SelectionMinSize.Width)
                    {
                        value.Width = SelectionMinSize.Width;
                    }

                    if (value.Height < SelectionMinSize.Height)
                    {
                        value.Height = SelectionMinSize.Height;
                    }
                    _selectionRegion = value;
                    OnSelectionRegionChanged(EventArgs.Empty);
                }
            }
        }

        [DefaultValue(typeof(Size), "1, 1")]
        public Size SelectionMinSize { get; set; } = new Size(1, 1);

        [DefaultValue(typeof(RectangleLocation), "All")]
        public RectangleLocation AllowedSelectionDrags { get; set; } = RectangleLocation.All;

        /// <summary>
        /// True from a successful StartSelecting until AcceptSelection or ClearSelectionMoving
        /// resets movingSection.
        /// </summary>
        public bool IsSectionMoving => movingSection != RectangleLocation.None;

        /// <summary>
        /// Hides the base property instead of overriding it. Rectangle is kept here while the base
        /// gets None, so the base class draws and handles no selection of its own. Code that holds
        /// the control as ImageBox reads the base value, not this one.
        /// </summary>
        public ImageBoxSelectionMode SelectionMode
        {
            get => _selectionMode;
            set
            {
                if (value == ImageBoxSelectionMode.Rectangle)
                {
                    base.SelectionMode = ImageBoxSelectionMode.None;
                }
                else
                {
                    base.SelectionMode = value;
                }
                this._selectionMode = value;
                Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool DisableScroll { get; set; }

        [DefaultValue(false)]
        public bool DisableMouseDrag { get; set; }

        public override Image Image
        {
            get => base.Image;
            set
            {
                // After the new image is stored, the fit level added for the previous image is
                // taken out of ZoomLevels, so fit levels do not pile up across images.
                base.Image = value;

                if (this.addedZoomToFitLevel > -1)
                {
                    ZoomLevels.Remove(this.addedZoomToFitLevel);
                    this.addedZoomToFitLevel = -1;
                }
            }
        }

        /// <summary>
        /// Registers the window for touch input each time the value changes. Reading Handle creates
        /// the window handle if it does not exist yet.
        /// </summary>
        [DefaultValue(WinApiTouchMode.DefaultTouch)]
        public WinApiTouchMode WinApiTouchMode
        {
            get => _winApiTouchMode;
            set
            {
                if (value != this.WinApiTouchMode)
                {
                    _winApiTouchMode = value;
                    RegisterTouchWindow(this.Handle, (uint)value);
                }
            }
        }

        #endregion

        #region Public Functions
        public void ZoomFullSize()
        {
            ActualSize();
        }

        /// <summary>
        /// After the base class computes the fitted zoom, that value is added to ZoomLevels if
        /// missing and remembered, so it can be removed when the image changes. Only the most
        /// recent added level is remembered.
        /// </summary>
        public override void ZoomToFit()
        {
            base.ZoomToFit();

            int zoom = Zoom;

            if (!ZoomLevels.Contains(zoom))
            {
                addedZoomToFitLevel = zoom;
                ZoomLevels.Add(zoom);
            }
        }

        /// <summary>
        /// Clears IsPanning to end a pan that is in progress.
        /// </summary>
        public void PreventMouseDrag()
        {
            IsPanning = false;
        }

        /// <summary>
        /// Returns the whole image as a rectangle in control coordinates, or Rectangle.Empty when
        /// there is no image.
        /// </summary>
        public Rectangle GetImageRegion()
        {
            if (Image == null)
            {
                return Rectangle.Empty;
            }

            return GetOffsetRectangle(0, 0, Image.Width, Image.Height);
        }

        #region Coordinate Functions
        /// <summary>
        /// Control to image conversion; see PointToImage for the offsets, scaling and out-of-image
        /// handling.
        /// </summary>
        public virtual PointF GetImageFromControlPoint(PointF ctlPt, bool fitToBounds = false)
        {
            return this.PointToImage(new PointF(ctlPt.X, ctlPt.Y), fitToBounds);
        }
        public virtual PointF GetImageFromControlPoint(float ctlX, float ctlY, bool fitToBounds = false)
        {
            return this.GetImageFromControlPoint(new PointF(ctlX, ctlY), fitToBounds);
        }
        public virtual SizeF GetImageFromControlSize(SizeF ctlSize) => this.GetImageFromControlSize(ctlSize.Width, ctlSize.Height);
        /// <summary>
        /// Sizes are only scaled, not offset. For example, at ZoomFactor 2, a 50x30 control size
        /// becomes 25x15 image pixels.
        /// </summary>
        public virtual SizeF GetImageFromControlSize(float ctlWidth, float ctlHeight)
        {
            var size = new PointF((float)(ctlWidth / this.ZoomFactor), (float)(ctlHeight / this.ZoomFactor));

            return new SizeF(size.X, size.Y);
        }
        public virtual RectangleF GetImageFromControlRectangle(RectangleF ctlRect, bool fitToBounds = false) => this.GetImageFromControlRectangle(ctlRect.X, ctlRect.Y, ctlRect.Width, ctlRect.Height, fitToBounds);
        /// <summary>
        /// The location goes through the point conversion and the size through ZoomFactor alone.
        /// With fitToBounds false, a corner outside the image gives location (-1,-1) but an
        /// unchanged size.
        /// </summary>
        public virtual RectangleF GetImageFromControlRectangle(float x, float y, float wdith, float height, bool fitToBounds = false) => new RectangleF(this.GetImageFromControlPoint(x, y, fitToBounds), this.GetImageFromControlSize(wdith, height));

        public virtual PointF GetControlFromImagePoint(PointF imgPt) => this.GetControlFromImagePoint(imgPt.X, imgPt.Y);
        /// <summary>
        /// Image to control conversion uses the base GetOffsetPoint and GetOffsetRectangle, which
        /// apply the zoom and the view offset.
        /// </summary>
        public virtual PointF GetControlFromImagePoint(float imgX, float imgY) => this.GetOffsetPoint(imgX, imgY);
        public virtual SizeF GetControlFromImageSize(SizeF sizeImg) => this.GetControlFromImageSize(sizeImg.Width, sizeImg.Height);
        /// <summary>
        /// The size is read from an offset rectangle placed at the origin, so only the scale
        /// affects the result.
        /// </summary>
        public virtual SizeF GetControlFromImageSize(float widthImg, float heightImg) => this.GetOffsetRectangle(0, 0, widthImg, heightImg).Size;
        /// <summary>
        /// Covers the whole image and reads Image.Width directly, so Image must be set.
        /// </summary>
        public virtual RectangleF GetControlFromImageRectangle() => this.GetControlFromImageRectangle(0, 0, this.Image.Width, this.Image.Height);
        public virtual RectangleF GetControlFromImageRectangle(RectangleF rectImg) => this.GetControlFromImageRectangle(rectImg.X, rectImg.Y, rectImg.Width, rectImg.Height);
        public virtual RectangleF GetControlFromImageRectangle(float x, float y, float width, float height) => this.GetOffsetRectangle(x, y, width, height);

        #endregion

        #endregion

        /// <summary>
        /// Raises a cancelable Selecting event. If a handler cancels, no drag state is set.
        /// Otherwise it records the grabbed handle, copies the committed region into the preview,
        /// and sets a resize cursor along the handle's axis (diagonal cursors for corners).
        /// </summary>
        protected void StartSelecting(RectangleLocation selection, Point mouseLocation)
        {
            var args = new ImageBoxCancelEventArgs(mouseLocation);

            OnSelecting(args);

            if (args.Cancel)
            {
                return;
            }

            movingSection = selection;
            previewSelection = SelectionRegion;

            switch (movingSection)
            {
                case RectangleLocation.Top:
                case RectangleLocation.Bottom:
                    Cursor = Cursors.SizeNS;
                    break;
                case RectangleLocation.Left:
                case RectangleLocation.Right:
                    Cursor = Cursors.SizeWE;
                    break;
                case RectangleLocation.TopLeft:
                case RectangleLocation.BottomRight:
                    Cursor = Cursors.SizeNWSE;
                    break;
                case RectangleLocation.TopRight:
                case RectangleLocation.BottomLeft:
                    Cursor = Cursors.SizeNESW;
                    break;
            }
        }

        /// <summary>
        /// Commits through the SelectionRegion setter, so the minimum-size clamp and the change
        /// event apply, then raises Selected. previewSelection must be read before
        /// ClearSelectionMoving empties it, or an empty rectangle would be committed.
        /// </summary>
        protected void AcceptSelection()
        {
            movingSection = RectangleLocation.None;

            SelectionRegion = previewSelection;
            ClearSelectionMoving();

            OnSelected(EventArgs.Empty);
        }

        /// <summary>
        /// Ends a drag without committing and restores the default cursor; SelectionRegion keeps
        /// its previous value.
        /// </summary>
        protected void ClearSelectionMoving()
        {
            movingSection = RectangleLocation.None;
            previewSelection = Rectangle.Empty;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Selects the whole image in image pixels. With no image it passes Rectangle.Empty, which
        /// the setter raises to SelectionMinSize.
        /// </summary>
        public override void SelectAll()
        {
            Rectangle region = Rectangle.Empty;
            if (Image != null)
            {
                region = new Rectangle(0, 0, Image.Width, Image.Height);
            }
            SelectionRegion = region;
        }

        /// <summary>
        /// Converts a control point to image pixels. It subtracts AutoScrollPosition, which
        /// WinForms reports as non-positive so subtracting adds the scrolled distance, subtracts
        /// the viewport origin, and divides by ZoomFactor. Example: ZoomFactor 2, viewport at
        /// (10,10), no scroll, point (30,50) gives (10,20).
        /// </summary>
        public virtual PointF PointToImage(PointF point, bool fitToBounds)
        {
            if (Image == null) return PointF.Empty;

            // Adjust for scroll position
            if (!this.AutoScrollPosition.IsEmpty)
            {
                {
                    point = new PointF(point.X - this.AutoScrollPosition.X, point.Y - this.AutoScrollPosition.Y);
                }
            }

            // Adjust for center view
            Rectangle target = this.GetImageViewPort();

            var x = (float)((point.X - target.X) / this.ZoomFactor);
            var y = (float)((point.Y - target.Y) / this.ZoomFactor);
            var point2 = new Rectangle(0, 0, Image.Width, Image.Height);

            // The inside test truncates to int, so a value such as x = -0.5 becomes 0, counts as
            // inside, and is returned unchanged.
            if (!point2.Contains((int)x, (int)y))
            {
                // Outside the image, fitToBounds clamps each axis to the range 0 to ViewSize.
                // Otherwise both coordinates become -1 as an outside marker.
                if (fitToBounds)
                {
                    if (x < 0) x = 0;
                    else if (x > this.ViewSize.Width) x = this.ViewSize.Width;
                    if (y < 0) y = 0;
                    else if (y > this.ViewSize.Height) y = this.ViewSize.Height;
                }
                else
                {
                    x = -1;
                    y = -1;
                }
            }

            return new PointF(x, y);
        }

        /// <summary>
        /// Builds one square handle of SelectionDotSize, centred on each edge midpoint and corner
        /// of the given control rectangle, for every location enabled in AllowedSelectionDrags. The
        /// edges come first in the array, and OnMouseDown takes the first hit, so edge handles win
        /// where handles overlap on small selections.
        /// </summary>
        protected DragPoint[] GetDragPoints(RectangleF sectionArea)
        {
            int selectionDotSize = SelectionDotSize;
            float selectionDotSizeHalf = selectionDotSize / 2f;

            var left = sectionArea.Left;
            var top = sectionArea.Top;
            var right = sectionArea.Right;
            var bottom = sectionArea.Bottom;
            // Midpoints are rounded to whole pixels. Example: dot size 20, left 100, top 50, width
            // 60 gives centerX 130 and a Top handle at (120,40,20,20).
            var centerX = (int)Math.Round(left + sectionArea.Width / 2);
            var centerY = (int)Math.Round(top + sectionArea.Height / 2);
            var points = new List<DragPoint>();

            if (AllowedSelectionDrags.HasFlag(RectangleLocation.Top)) points.Add(new DragPoint(RectangleLocation.Top, new RectangleF(centerX - selectionDotSizeHalf, top - selectionDotSizeHalf, selectionDotSize, selectionDotSize)));
            if (AllowedSelectionDrags.HasFlag(RectangleLocation.Right)) points.Add(new DragPoint(RectangleLocation.Right, new RectangleF(right - selectionDotSizeHalf, centerY - selectionDotSizeHalf, selectionDotSize, selectionDotSize)));
            if (AllowedSelectionDrags.HasFlag(RectangleLocation.Bottom)) points.Add(new DragPoint(RectangleLocation.Bottom, new RectangleF(centerX - selectionDotSizeHalf, bottom - selectionDotSizeHalf, selectionDotSize, selectionDotSize)));
            if (AllowedSelectionDrags.HasFlag(RectangleLocation.Left)) points.Add(new DragPoint(RectangleLocation.Left, new RectangleF(left - selectionDotSizeHalf, centerY - selectionDotSizeHalf, selectionDotSize, selectionDotSize)));
            if (AllowedSelectionDrags.HasFlag(RectangleLocation.TopLeft)) points.Add(new DragPoint(RectangleLocation.TopLeft, new RectangleF(left - selectionDotSizeHalf, top - selectionDotSizeHalf, selectionDotSize, selectionDotSize)));
            if (AllowedSelectionDrags.HasFlag(RectangleLocation.TopRight)) points.Add(new DragPoint(RectangleLocation.TopRight, new RectangleF(right - selectionDotSizeHalf, top - selectionDotSizeHalf, selectionDotSize, selectionDotSize)));
            if (AllowedSelectionDrags.HasFlag(RectangleLocation.BottomRight)) points.Add(new DragPoint(RectangleLocation.BottomRight, new RectangleF(right - selectionDotSizeHalf, bottom - selectionDotSizeHalf, selectionDotSize, selectionDotSize)));
            if (AllowedSelectionDrags.HasFlag(RectangleLocation.BottomLeft)) points.Add(new DragPoint(RectangleLocation.BottomLeft, new RectangleF(left - selectionDotSizeHalf, bottom - selectionDotSizeHalf, selectionDotSize, selectionDotSize)));

            return points.ToArray();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the committed SelectionRegion is hit-tested, converted to control coordinates.
            if (e.Button == MouseButtons.Left)
            {
                RectangleLocation selectionLocation = RectangleLocation.None;
                var controlRectangle = GetControlFromImageRectangle(SelectionRegion);
                foreach (var point in GetDragPoints(controlRectangle))
                {
                    if (point.Area.Contains(e.Location))
                    {
                        selectionLocation = point.Place;
                        // Offset is the handle centre minus the pointer. Example: a centre at
                        // (100,50) and a click at (97,52) give (3,-2).
                        mouseDownOffset = new PointF(point.Area.X + point.Area.Width / 2 - e.X, point.Area.Y + point.Area.Height / 2 - e.Y);

                        break;
                    }
                }

                if (selectionLocation != RectangleLocation.None)
                {

                    // Returns without calling the base handler, so a click on a handle does not
                    // also start the base class's panning or click handling.
                    StartSelecting(selectionLocation, e.Location);
                    return;
                }
            }
            else if (e.Button is MouseButtons.Right && IsSectionMoving)
            {
                // A right click during a drag discards the preview, then still reaches the base
                // handler.
                ClearSelectionMoving();
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // With DisableScroll, panning is cancelled on every move.
            if (DisableScroll)
            {
                IsPanning = false;
            }

            // Despite its name, this flag is set when the base handler must be skipped, which
            // happens during a handle drag.
            bool baseWasCalled = false;
            if (IsSectionMoving && e.Button == MouseButtons.Left)
            {
                baseWasCalled = true;
                IsPanning = false;
                // Adding the stored offset makes the point track the handle centre. The point is
                // then clamped into the image and rounded to whole pixels.
                var location = new PointF(e.Location.X + mouseDownOffset.X, e.Location.Y + mouseDownOffset.Y);
                var newMousePoint = Point.Round(GetImageFromControlPoint(location, true));

                var selection = previewSelection;

                // Each case moves only the grabbed edges and keeps the opposite edges fixed. When
                // a size drops below SelectionMinSize, the moved edge is pushed back so the fixed
                // edge stays put. The cases read only the fixed edges of the previous preview, so
                // updating it move by move matches the drag start.
                switch (movingSection)
                {
                    case RectangleLocation.Top:
                        // Example: Y 10 and height 40 (bottom 50) with the pointer at y 60 give
                        // height -10. This is below the minimum 1, so the rectangle becomes Y 49,
                        // height 1, and the bottom stays at 50.
                        var topAreaRegion = new Rectangle(selection.X, newMousePoint.Y, selection.Width, selection.Bottom - newMousePoint.Y);
                        if (topAreaRegion.Height < SelectionMinSize.Height)
                        {
                            topAreaRegion = new Rectangle(topAreaRegion.Left, topAreaRegion.Bottom - SelectionMinSize.Height, topAreaRegion.Width, SelectionMinSize.Height);
                        }
                        previewSelection = topAreaRegion;
                        break;
                    case RectangleLocation.Right:
                        // Dragging the right edge left of X gives a negative width, which is
                        // replaced by the minimum with X unchanged.
                        var rightAreaRegion = new Rectangle(selection.X, selection.Y, newMousePoint.X - selection.X, selection.Height);
                        if (rightAreaRegion.Width < SelectionMinSize.Width)
                        {
                            rightAreaRegion = new Rectangle(rightAreaRegion.X, rightAreaRegion.Y, SelectionMinSize.Width, rightAreaRegion.Height);
                        }
                        previewSelection = rightAreaRegion;
                        break;
                    case RectangleLocation.Bottom:
                        var bottomAreaRegion = new Rectangle(selection.X, selection.Y, selection.Width, newMousePoint.Y - selection.Y);
                        if (bottomAreaRegion.Height < SelectionMinSize.Height)
                        {
                            bottomAreaRegion = new Rectangle(bottomAreaRegion.X, bottomAreaRegion.Y, bottomAreaRegion.Width, SelectionMinSize.Height);
                        }
                        previewSelection = bottomAreaRegion;
                        break;
                    case RectangleLocation.Left:
                        // For the left edge, the right side stays fixed at selection.Right. Too
                        // narrow a width moves X to Right minus the minimum.
                        var leftAreaRegion = new Rectangle(newMousePoint.X, selection.Y, selection.Right - newMousePoint.X, selection.Height);
                        if (leftAreaRegion.Width < SelectionMinSize.Width)
                        {
                            leftAreaRegion = new Rectangle(leftAreaRegion.Right - SelectionMinSize.Width, leftAreaRegion.Y, SelectionMinSize.Width, leftAreaRegion.Height);
                        }
                        previewSelection = leftAreaRegion;
                        break;
                    case RectangleLocation.TopLeft:
                        // The corner cases apply the width clamp and then the height clamp, each
                        // keeping the edge opposite the grabbed corner fixed.
                        var topLeftAreaRegion = new Rectangle(newMousePoint.X, newMousePoint.Y, selection.Right - newMousePoint.X, selection.Bottom - newMousePoint.Y);
                        if (topLeftAreaRegion.Width < SelectionMinSize.Width)
                        {
                            topLeftAreaRegion = new Rectangle(topLeftAreaRegion.Right - SelectionMinSize.Width, topLeftAreaRegion.Y, SelectionMinSize.Width, topLeftAreaRegion.Height);
                        }
                        if (topLeftAreaRegion.Height < SelectionMinSize.Height)
                        {
                            topLeftAreaRegion = new Rectangle(topLeftAreaRegion.Left, topLeftAreaRegion.Bottom - SelectionMinSize.Height, topLeftAreaRegion.Width, SelectionMinSize.Height);
                        }
                        previewSelection = topLeftAreaRegion;
                        break;
                    case RectangleLocation.TopRight:
                        var topRightAreaRegion = new Rectangle(selection.X, newMousePoint.Y, newMousePoint.X - selection.X, selection.Bottom - newMousePoint.Y);
                        if (topRightAreaRegion.Width < SelectionMinSize.Width)
                        {
                            topRightAreaRegion = new Rectangle(topRightAreaRegion.X, topRightAreaRegion.Y, SelectionMinSize.Width, topRightAreaRegion.Height);
                        }
                        if (topRightAreaRegion.Height < SelectionMinSize.Height)
                        {
                            topRightAreaRegion = new Rectangle(topRightAreaRegion.X, topRightAreaRegion.Bottom - SelectionMinSize.Height, topRightAreaRegion.Width, SelectionMinSize.Height);
                        }
                        previewSelection = topRightAreaRegion;
                        break;
                    case RectangleLocation.BottomRight:
                        var bottomRightAreaRegion = new Rectangle(selection.X, selection.Y, newMousePoint.X - selection.X, newMousePoint.Y - selection.Y);
                        if (bottomRightAreaRegion.Width < SelectionMinSize.Width)
                        {
                            bottomRightAreaRegion = new Rectangle(bottomRightAreaRegion.X, bottomRightAreaRegion.Y, SelectionMinSize.Width, bottomRightAreaRegion.Height);
                        }
                        if (bottomRightAreaRegion.Height < SelectionMinSize.Height)
                        {
                            bottomRightAreaRegion = new Rectangle(bottomRightAreaRegion.X, bottomRightAreaRegion.Y, bottomRightAreaRegion.Width, SelectionMinSize.Height);
                        }

                        previewSelection = bottomRightAreaRegion;
                        break;
                    case RectangleLocation.BottomLeft:
                        var bottomLeftAreaRegion = new Rectangle(newMousePoint.X, selection.Y, selection.Right - newMousePoint.X, newMousePoint.Y - selection.Y);
                        if (bottomLeftAreaRegion.Width < SelectionMinSize.Width)
                        {
                            bottomLeftAreaRegion = new Rectangle(bottomLeftAreaRegion.Right - SelectionMinSize.Width, bottomLeftAreaRegion.Y, SelectionMinSize.Width, bottomLeftAreaRegion.Height);
                        }
                        if (bottomLeftAreaRegion.Height < SelectionMinSize.Height)
                        {
                            bottomLeftAreaRegion = new Rectangle(bottomLeftAreaRegion.X, bottomLeftAreaRegion.Y, bottomLeftAreaRegion.Width, SelectionMinSize.Height);
                        }

                        previewSelection = bottomLeftAreaRegion;
                        break;
                }

                // Repaints so OnPaint draws the updated preview.
                Invalidate();
            }

            // The middle button pans through ProcessPanning even when DisableMouseDrag is set.
            // Otherwise DisableMouseDrag stops panning and resets the cursor on every move.
            if (e.Button.HasFlag(MouseButtons.Middle))
            {
                ProcessPanning(e);
            }
            else if (DisableMouseDrag)
            {
                IsPanning = false;
                Cursor = Cursors.Default;
            }

            if (!baseWasCalled)
            {
                base.OnMouseMove(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The base handler runs first, then a left release during a drag commits the preview.
            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Left && IsSectionMoving)
            {
                AcceptSelection();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // Repaints when the pointer leaves the control.
            Invalidate();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Character 27 is Escape, which discards the preview during a drag.
            if (e.KeyChar == 27 && IsSectionMoving)
            {
                ClearSelectionMoving();
            }

            base.OnKeyPress(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base class draws first, so the selection is painted over the image.
            base.OnPaint(e);

            // Tests this class's SelectionMode, which stays Rectangle while the base holds None.
            if (SelectionMode == ImageBoxSelectionMode.Rectangle && (Image != null || VirtualMode))
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                e.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

                RectangleF controlRectangle = RectangleF.Empty;
                // While dragging, the uncommitted preview is drawn; otherwise the committed region
                // is drawn when it is not empty.
                if (IsSectionMoving)
                {
                    controlRectangle = GetControlFromImageRectangle(previewSelection);
                }
                else if (!SelectionRegion.IsEmpty)
                {
                    controlRectangle = GetControlFromImageRectangle(SelectionRegion);
                }

                if (!controlRectangle.IsEmpty)
                {

                    using (var p = new Pen(SelectionColor))
                    {
                        using (var b = new Pen(Color.FromArgb(90, Colors.GetContrastColor(SelectionColor))))
                        {
                            var rectangle = Rectangle.Round(controlRectangle);
                            // A shadow is drawn one pixel down and right in the contrast colour at
                            // alpha 90, then the outline in SelectionColor on top of it.
                            e.Graphics.DrawRectangle(b, rectangle.X + 1, rectangle.Y + 1, rectangle.Width, rectangle.Height);
                            e.Graphics.DrawRectangle(p, rectangle);
                        }
                    }

                    using (var b = new SolidBrush(SelectionColor))
                    {
                        using (var p = new Pen(Colors.GetContrastColor(SelectionColor)))
                        {
                            // Handles come from the same GetDragPoints used for hit-testing in
                            // OnMouseDown, so what is drawn matches what can be grabbed.
                            foreach (var point in GetDragPoints(controlRectangle))
                            {
                                e.Graphics.FillEllipse(b, point.Area);
                                e.Graphics.DrawEllipse(p, point.Area);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pairs a handle's location with its square area in control coordinates, used both to draw
        /// it and to hit-test it.
        /// </summary>
        protected class DragPoint
        {
            public RectangleLocation Place { get; set; }
            public RectangleF Area { get; set; }
            public DragPoint(RectangleLocation place, RectangleF area)
            {
                Place = place;
                Area = area;
            }
        }
    }
}
