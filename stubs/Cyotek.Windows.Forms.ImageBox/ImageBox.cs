// Stand-in for the Cyotek.Windows.Forms ImageBox control (not served by a registry), written from
// the project's callers: shows an image at a zoom percentage, centres it when it is smaller than
// the control, scrolls and pans it when larger, zooms by levels, wheel or region, maps control
// and image coordinates, and draws grid, border and text.
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace Cyotek.Windows.Forms
{
    public class ImageBox : ScrollableControl
    {
        private Image image;
        private int zoom = 100;
        private ZoomLevelCollection zoomLevels = new ZoomLevelCollection(new[] { 10, 15, 20, 25, 33, 50, 66, 75, 100, 125, 150, 200, 300, 400, 500, 600, 800, 1000 });
        private bool isPanning;
        private Point panStartMouse;
        private Point panStartScroll;
        private ImageBoxSizeMode sizeMode;
        private bool alwaysShowHScroll;

        public ImageBox()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            AutoScroll = true;
        }

        public event EventHandler ImageChanged;
        public event EventHandler ZoomChanged;
        public event EventHandler<ImageBoxZoomEventArgs> Zoomed;
        public event EventHandler<ImageBoxCancelEventArgs> Selecting;
        public event EventHandler Selected;
        public event EventHandler SelectionRegionChanged;

        [DefaultValue(null)]
        public virtual Image Image
        {
            get => image;
            set
            {
                if (image == value) return;
                image = value;
                if (sizeMode == ImageBoxSizeMode.Fit) ZoomToFit();
                UpdateScrollSize();
                Invalidate();
                ImageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Zoom in percent (100 = one image pixel per control pixel).</summary>
        [DefaultValue(100)]
        public virtual int Zoom
        {
            get => zoom;
            set
            {
                value = Math.Max(1, Math.Min(value, 3500));
                if (value == zoom) return;
                int old = zoom;
                zoom = value;
                UpdateScrollSize();
                Invalidate();
                ZoomChanged?.Invoke(this, EventArgs.Empty);
                Zoomed?.Invoke(this, new ImageBoxZoomEventArgs(old, value));
            }
        }

        public virtual double ZoomFactor => zoom / 100.0;

        public virtual ZoomLevelCollection ZoomLevels
        {
            get => zoomLevels;
            set => zoomLevels = value ?? new ZoomLevelCollection();
        }

        [DefaultValue(ImageBoxSizeMode.Normal)]
        public ImageBoxSizeMode SizeMode
        {
            get => sizeMode;
            set
            {
                sizeMode = value;
                if (value == ImageBoxSizeMode.Fit) ZoomToFit();
            }
        }

        [DefaultValue(ImageBoxSelectionMode.None)]
        public ImageBoxSelectionMode SelectionMode { get; set; }

        /// <summary>Selected region in image coordinates.</summary>
        public RectangleF SelectionRegion { get; set; }

        [DefaultValue(typeof(Color), "Highlight")]
        public Color SelectionColor { get; set; } = SystemColors.Highlight;

        [DefaultValue(true)]
        public bool AllowZoom { get; set; } = true;

        /// <summary>A left click zooms in, a right click zooms out.</summary>
        [DefaultValue(false)]
        public bool AllowClickZoom { get; set; }

        /// <summary>Without it the DoubleClick and MouseDoubleClick events are not raised.</summary>
        [DefaultValue(false)]
        public bool AllowDoubleClick { get; set; }

        [DefaultValue(true)]
        public bool AutoPan { get; set; } = true;

        [DefaultValue(false)]
        public bool VirtualMode { get; set; }

        [DefaultValue(false)]
        public bool AlwaysShowHScroll
        {
            get => alwaysShowHScroll;
            set
            {
                alwaysShowHScroll = value;
                UpdateScrollSize();
            }
        }

        [DefaultValue(BorderStyle.FixedSingle)]
        public BorderStyle BorderStyle { get; set; } = BorderStyle.FixedSingle;

        [DefaultValue(ImageBoxBorderStyle.None)]
        public ImageBoxBorderStyle ImageBorderStyle { get; set; }

        [DefaultValue(typeof(Color), "ControlDark")]
        public Color ImageBorderColor { get; set; } = SystemColors.ControlDark;

        [DefaultValue(10)]
        public int DropShadowSize { get; set; } = 10;

        [DefaultValue(ImageBoxGridDisplayMode.Client)]
        public ImageBoxGridDisplayMode GridDisplayMode { get; set; } = ImageBoxGridDisplayMode.Client;

        [DefaultValue(ImageBoxGridScale.Small)]
        public ImageBoxGridScale GridScale { get; set; } = ImageBoxGridScale.Small;

        [DefaultValue(typeof(Color), "Gainsboro")]
        public Color GridColor { get; set; } = Color.Gainsboro;

        /// <summary>Where <see cref="Control.Text"/> is drawn over the box (None: not drawn).</summary>
        [DefaultValue(ImageBoxGridDisplayMode.None)]
        public ImageBoxGridDisplayMode TextDisplayMode { get; set; }

        /// <summary>Size of the image in image pixels.</summary>
        public Size ViewSize => image?.Size ?? Size.Empty;

        /// <summary>True while a drag moves the view; setting it starts or ends the drag.</summary>
        public bool IsPanning
        {
            get => isPanning;
            protected set
            {
                if (value == isPanning) return;
                isPanning = value;
                if (value)
                {
                    panStartMouse = PointToClient(MousePosition);
                    panStartScroll = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);
                    Cursor = Cursors.SizeAll;
                }
                else
                {
                    Cursor = Cursors.Default;
                }
            }
        }

        private Size ScaledImageSize => image == null ? Size.Empty : new Size((int)(image.Width * ZoomFactor), (int)(image.Height * ZoomFactor));

        public void ZoomIn() => Zoom = ZoomLevels.NextZoom(Zoom);

        public void ZoomOut() => Zoom = ZoomLevels.PreviousZoom(Zoom);

        public void ActualSize() => Zoom = 100;

        /// <summary>Zooms so that the whole image fits into the client area.</summary>
        public virtual void ZoomToFit()
        {
            if (image == null) return;
            ZoomToRegion(0, 0, image.Width, image.Height);
        }

        /// <summary>Zooms so that the image region fits into the client area and scrolls to its centre.</summary>
        public void ZoomToRegion(float x, float y, float width, float height)
        {
            if (width <= 0 || height <= 0 || ClientSize.Width <= 0 || ClientSize.Height <= 0) return;
            double factor = Math.Min(ClientSize.Width / width, ClientSize.Height / height);
            Zoom = (int)Math.Floor(factor * 100);
            CenterAt(new PointF(x + width / 2, y + height / 2));
        }

        /// <summary>Scrolls so that the image point is in the middle of the client area.</summary>
        public void CenterAt(PointF imagePoint)
        {
            ScrollTo((int)(imagePoint.X * ZoomFactor - ClientSize.Width / 2.0), (int)(imagePoint.Y * ZoomFactor - ClientSize.Height / 2.0));
        }

        /// <summary>Sets the scroll position (scroll bar values).</summary>
        public void ScrollTo(int x, int y)
        {
            AutoScrollPosition = new Point(Math.Max(0, x), Math.Max(0, y));
            Invalidate();
        }

        public virtual void SelectAll()
        {
            if (image != null) SelectionRegion = new RectangleF(0, 0, image.Width, image.Height);
        }

        /// <summary>The control area that shows the image, at scroll position zero.</summary>
        public virtual Rectangle GetImageViewPort()
        {
            var scaled = ScaledImageSize;
            var client = ClientRectangle;
            int x = scaled.Width < client.Width ? (client.Width - scaled.Width) / 2 : 0;
            int y = scaled.Height < client.Height ? (client.Height - scaled.Height) / 2 : 0;
            return new Rectangle(x, y, Math.Min(scaled.Width, client.Width), Math.Min(scaled.Height, client.Height));
        }

        /// <summary>Image to control coordinates.</summary>
        public PointF GetOffsetPoint(float x, float y)
        {
            var viewPort = GetImageViewPort();
            return new PointF((float)(x * ZoomFactor) + viewPort.X + AutoScrollPosition.X, (float)(y * ZoomFactor) + viewPort.Y + AutoScrollPosition.Y);
        }

        public PointF GetOffsetPoint(PointF point) => GetOffsetPoint(point.X, point.Y);

        public Point GetOffsetPoint(int x, int y) => Point.Round(GetOffsetPoint((float)x, (float)y));

        public Point GetOffsetPoint(Point point) => GetOffsetPoint(point.X, point.Y);

        public RectangleF GetOffsetRectangle(float x, float y, float width, float height)
        {
            return new RectangleF(GetOffsetPoint(x, y), new SizeF((float)(width * ZoomFactor), (float)(height * ZoomFactor)));
        }

        public RectangleF GetOffsetRectangle(RectangleF rectangle) => GetOffsetRectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);

        public Rectangle GetOffsetRectangle(int x, int y, int width, int height) => Rectangle.Round(GetOffsetRectangle((float)x, (float)y, width, height));

        public Rectangle GetOffsetRectangle(Rectangle rectangle) => GetOffsetRectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);

        /// <summary>Control to image coordinates, without bounds check.</summary>
        public Point PointToImage(float x, float y)
        {
            var viewPort = GetImageViewPort();
            return new Point((int)((x - AutoScrollPosition.X - viewPort.X) / ZoomFactor), (int)((y - AutoScrollPosition.Y - viewPort.Y) / ZoomFactor));
        }

        public Point PointToImage(Point point) => PointToImage(point.X, point.Y);

        /// <summary>Whether the control point lies on the image.</summary>
        public bool IsPointInImage(float x, float y)
        {
            if (image == null) return false;
            var viewPort = GetImageViewPort();
            double ix = (x - AutoScrollPosition.X - viewPort.X) / ZoomFactor, iy = (y - AutoScrollPosition.Y - viewPort.Y) / ZoomFactor;
            return ix >= 0 && iy >= 0 && ix < image.Width && iy < image.Height;
        }

        public bool IsPointInImage(PointF point) => IsPointInImage(point.X, point.Y);

        public bool IsPointInImage(Point point) => IsPointInImage(point.X, point.Y);

        protected virtual void OnSelecting(ImageBoxCancelEventArgs e) => Selecting?.Invoke(this, e);

        protected virtual void OnSelected(EventArgs e) => Selected?.Invoke(this, e);

        protected virtual void OnSelectionRegionChanged(EventArgs e) => SelectionRegionChanged?.Invoke(this, e);

        /// <summary>Moves the view with the mouse; the first call starts the drag.</summary>
        protected virtual void ProcessPanning(MouseEventArgs e)
        {
            if (!IsPanning)
            {
                IsPanning = true;
                return;
            }
            ScrollTo(panStartScroll.X - (e.X - panStartMouse.X), panStartScroll.Y - (e.Y - panStartMouse.Y));
        }

        private void UpdateScrollSize()
        {
            var scaled = ScaledImageSize;
            AutoScrollMinSize = new Size(alwaysShowHScroll ? Math.Max(scaled.Width, ClientSize.Width + 1) : scaled.Width, scaled.Height);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (sizeMode == ImageBoxSizeMode.Fit) ZoomToFit();
            UpdateScrollSize();
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (AllowClickZoom && SelectionMode == ImageBoxSelectionMode.None && (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right))
            {
                var imagePoint = PointToImage(e.Location);
                if (e.Button == MouseButtons.Left) ZoomIn(); else ZoomOut();
                CenterAt(imagePoint);
            }
            else if (e.Button == MouseButtons.Left && AutoPan && SelectionMode == ImageBoxSelectionMode.None
                     && (HorizontalScroll.Visible || VerticalScroll.Visible))
            {
                IsPanning = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (IsPanning && e.Button != MouseButtons.None)
            {
                ProcessPanning(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            IsPanning = false;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (!AllowZoom || image == null)
            {
                base.OnMouseWheel(e);
                return;
            }
            // The image point under the mouse stays under the mouse.
            var imagePoint = PointToImage(e.Location);
            if (e.Delta > 0) ZoomIn(); else ZoomOut();
            var viewPort = GetImageViewPort();
            ScrollTo((int)(imagePoint.X * ZoomFactor + viewPort.X - e.X), (int)(imagePoint.Y * ZoomFactor + viewPort.Y - e.Y));
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            if (AllowDoubleClick) base.OnDoubleClick(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (AllowDoubleClick) base.OnMouseDoubleClick(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            if (GridDisplayMode == ImageBoxGridDisplayMode.Client) DrawGrid(e.Graphics, ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (image != null)
            {
                var imageRect = GetOffsetRectangle(0f, 0f, image.Width, image.Height);
                DrawImageBorder(e.Graphics, Rectangle.Round(imageRect));
                if (GridDisplayMode == ImageBoxGridDisplayMode.Image) DrawGrid(e.Graphics, Rectangle.Round(imageRect));
                e.Graphics.InterpolationMode = zoom < 100 ? InterpolationMode.HighQualityBilinear : InterpolationMode.NearestNeighbor;
                e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
                e.Graphics.DrawImage(image, imageRect);
            }

            if (TextDisplayMode != ImageBoxGridDisplayMode.None && !string.IsNullOrEmpty(Text))
            {
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }

            if (BorderStyle != BorderStyle.None)
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, BorderStyle == BorderStyle.Fixed3D ? ButtonBorderStyle.Inset : ButtonBorderStyle.Solid);
            }

            base.OnPaint(e);
        }

        private void DrawGrid(Graphics g, Rectangle area)
        {
            int cell = GridScale switch { ImageBoxGridScale.Small => 8, ImageBoxGridScale.Medium => 16, ImageBoxGridScale.Large => 32, _ => 0 };
            if (cell == 0) return;
            using var brush = new SolidBrush(GridColor);
            var clip = g.Clip;
            g.SetClip(area);
            for (int y = area.Top; y < area.Bottom; y += cell)
                for (int x = area.Left + ((y - area.Top) / cell % 2) * cell; x < area.Right; x += 2 * cell)
                    g.FillRectangle(brush, x, y, cell, cell);
            g.Clip = clip;
        }

        private void DrawImageBorder(Graphics g, Rectangle imageRect)
        {
            if (ImageBorderStyle == ImageBoxBorderStyle.None) return;
            if (ImageBorderStyle != ImageBoxBorderStyle.FixedSingle)
            {
                // A shadow that fades out over DropShadowSize pixels: below and right, or all around for the glow.
                bool glow = ImageBorderStyle == ImageBoxBorderStyle.FixedSingleGlowShadow;
                for (int i = DropShadowSize; i > 0; i--)
                {
                    using var pen = new Pen(Color.FromArgb(Math.Min(255, 120 / DropShadowSize * (DropShadowSize - i + 1)), Color.Black));
                    var shadow = glow ? Rectangle.Inflate(imageRect, i, i) : new Rectangle(imageRect.X + i, imageRect.Y + i, imageRect.Width, imageRect.Height);
                    g.DrawRectangle(pen, shadow);
                }
            }
            if (!ImageBorderColor.IsEmpty)
            {
                using var pen = new Pen(ImageBorderColor);
                g.DrawRectangle(pen, imageRect.X - 1, imageRect.Y - 1, imageRect.Width + 1, imageRect.Height + 1);
            }
        }
    }
}
