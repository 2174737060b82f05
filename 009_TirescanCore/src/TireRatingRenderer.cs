/*
 * Renders a tire tread-depth rating picture with GDI+. It draws either over a grayscale map of the
 * scanned tire or, when the tire is null or empty, over a fixed "simple view" background image.
 * Render sizes a bitmap and calls Draw, which first computes an ImageAreas pair: a display area
 * for the background and an overlay area for results. Draw then paints the background and the
 * overlay, in that order. The overlay walks the tread sectors taken from the tire's first
 * SectorsMeasurePoint and draws sector borders, groove fills, depth texts, plausibility symbols,
 * side labels and annotation symbols, each switchable by a public flag. Sector geometry is kept in
 * tire-map pixels and scaled on every call by the ratio of target area width and height to tire
 * width and height.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using LANNELIO;
using LANNELIO.Shapes;
using Tirescan.Data;
using Tirescan.Ocr;

namespace Tirescan.Core;

/// <summary>
/// Holds one tire for its whole lifetime; the Enable* and Show* flags are read on every draw, so
/// changing them between Render calls changes the next picture.
/// </summary>
public class TireRatingRenderer
{
    public                      BaseTireMap      Tire                 { get; }
    /// <summary>
    /// Also true for a null tire, so every simple-view branch below runs when there is no tire data
    /// at all.
    /// </summary>
    public                      bool             SimpleViewUsed       => Tire is null or { IsEmpty: true };
    /// <summary>
    /// Fixed size that GetFullSize returns in simple view, independent of the tire.
    /// </summary>
    public                      Size             SimpleViewRecommendedSize { get { return new Size(650, 235); } }
    protected                   Image            SimpleViewBackgroundImage => Properties.Resources.SimpleViewBackground;
    public                      bool             EnableHighlightPoints{ get; set; }
    public                      bool             ShowShoulderValues   { get; set; }

    /// <summary>
    /// Values are printed for every style except OnlyNotify.
    /// </summary>
    private                     bool             ShowUnplausbleValues { get { return UnplausibleValuesDisplayStyle != UnplausibleDisplaySyle.OnlyNotify; } }
    /// <summary>
    /// Together with the line above: ShowValue prints only the number, OnlyNotify only the symbol,
    /// and the default ShowValueAndNotify both, with a "?" appended to the number.
    /// </summary>
    private                     bool             ShowUnplausbleNotify { get { return UnplausibleValuesDisplayStyle != UnplausibleDisplaySyle.ShowValue;  } }

    public                      bool             ShowInnerOuterSides  { get; set; }
    public                      bool             ShowOffsets          { get; set; }
    public                      bool             EnableDrawSectors    { get; set; } = true;
    public                      bool             EnableDrawDepths     { get; set; } = true;
    public                      bool             EnableDrawAnnotations{ get; set; } = true;
    public                      bool             EnableDrawGrooves    { get; set; } = true;
    public                      UnplausibleDisplaySyle   UnplausibleValuesDisplayStyle { get; set; } = UnplausibleDisplaySyle.ShowValueAndNotify;
    public                      bool             ShowRatingColors     { get; set; } = true;
    /// <summary>
    /// Passed to MeasureResultHelper.GetRoundedValueString when depth values are formatted.
    /// </summary>
    public                      uint             ShownDecimals        { get; set; } = 1;
    public                      string           FontFamilyName       { get; set; } = SymbolFont.SegoeUiSymbolFont.FontFamily;

    public TireRatingRenderer(BaseTireMap tire)
    {
        Tire = tire;
    }

    /// <summary>
    /// Keeps the tire's aspect ratio by deriving one side from the other. Height 200 with Ratio 2.5
    /// gives 500 x 200; Width 300 with Ratio 0.5 gives 300 x 600. Simple view gives 650 x 235, and
    /// a null tire gives Size.Empty.
    /// </summary>
    public Size GetFullSize()
    {
        Size calcSize = Size.Empty;
        if (Tire is BaseTireMap tire)
        {
            if (SimpleViewUsed)
            {
                calcSize = SimpleViewRecommendedSize;
            }
            else
            {
                if (tire.Ratio > 1f)
                    calcSize = new Size((int)Math.Round(tire.Height * tire.Ratio), tire.Height);
                else
                    calcSize = new Size(tire.Width, (int)Math.Round(tire.Width / tire.Ratio));
            }
        }

        return calcSize;
    }

    public TreadDepthRatingMapImage Render()
    {
        return Render(GetFullSize());
    }

    /// <summary>
    /// Uses the size from GetFullSize.
    /// </summary>
    public TreadDepthRatingMapImage Render(Color backColor)
    {
        return Render(GetFullSize(), backColor);
    }

    public TreadDepthRatingMapImage Render(Size size)
    {
        return Render(size, Color.Transparent);
    }

    /// <summary>
    /// With a non-positive width or height no bitmap is created, but an image object is still
    /// returned, holding a null bitmap.
    /// </summary>
    public TreadDepthRatingMapImage Render(Size size, Color backColor)
    {
        Bitmap? bmp = null;
        if (size.Width > 0 && size.Height > 0)
        {
            bmp = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // These quality settings apply to the whole picture because Draw works on this
                // single Graphics.
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                g.PixelOffsetMode   = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.SmoothingMode     = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.CompositingQuality= System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                Draw(g, new(Point.Empty, size), backColor);
            }
        }

        return new TreadDepthRatingMapImage(Tire, bmp, SimpleViewUsed, backColor);
    }

    private TireTreadSectors? GetTreadSectors()
    {
        return GetTreadSectors(Tire);
    }
    /// <summary>
    /// Only the first SectorsMeasurePoint counts. A tire without one yields null, and every method
    /// that needs sectors then draws nothing.
    /// </summary>
    private static TireTreadSectors? GetTreadSectors(BaseTireMap? tire)
    {
        if(tire is null)
        {
            return null;
        }

        var sectorsMeasurePoint = tire.MeasurePoints.OfType<SectorsMeasurePoint>().FirstOrDefault();
        return sectorsMeasurePoint?.Sectors;
    }

    /// <summary>
    /// Maps a sector's AreaIdx from tire-map pixels into the area's size without adding area.X or
    /// area.Y, so callers must add the offset themselves. Example: tire width 100 and area width
    /// 400 give ratioX 4, so AreaIdx Left 10 and Right 30 become 40 and 120.
    /// </summary>
    public RectangleF GetSectorArea(TreadSector? sector, RectangleF area)
    {
        BaseTireMap? tire = Tire;
        if (sector is null || tire is null || tire.IsEmpty || area.IsEmpty)
        {
            return RectangleF.Empty;
        }

        float ratioX = area.Width / tire.Width;
        float ratioY = area.Height / tire.Height;

        float left = sector.AreaIdx.Left * ratioX;
        float right = sector.AreaIdx.Right * ratioX;
        float top = sector.AreaIdx.Top * ratioY;
        float bottom = sector.AreaIdx.Bottom * ratioY;

        return RectangleF.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// A null tire gives the default struct with empty areas, which makes DrawOverlay stop early.
    /// In map view the overlay and display areas are the same rectangle.
    /// </summary>
    public ImageAreas CalculateImageAreas(RectangleF fullImageArea)
    {
        if (Tire is null) return new();
        if (!SimpleViewUsed) return new(fullImageArea, fullImageArea);

        if(SimpleViewBackgroundImage is not null)
        {
            using Bitmap b = SimpleViewBackgroundImage.SizeToFit(Size.Truncate(fullImageArea.Size));

            // The background is scaled to fit and aligned to the bottom of the area, and the
            // overlay takes the top 30% of the scaled image's height. Example: a 650 x 235 area
            // with a fitted 650 x 200 image places the image at Y 35, and the overlay at Y 35 with
            // height 60.
            Rectangle imgPosition = Rectangle.Truncate(new(fullImageArea.X, fullImageArea.Height - b.Height, b.Width, b.Height));
            ImageAreas imageAreas = new(fullImageArea, new(imgPosition.X, imgPosition.Y, imgPosition.Width, imgPosition.Height * 0.3f));
            return imageAreas;
        }
        else
        {
            // Without a background image the overlay is empty, so no results are drawn in simple
            // view.
            return new(fullImageArea, RectangleF.Empty);
        }
    }

    public void Draw(Graphics g, RectangleF area)
    {
        Draw(g, area, Color.Transparent);
    }

    public void Draw(Graphics g, RectangleF area, Color backColor)
    {
        // The background must be drawn first because the overlay is painted on top of it.
        ImageAreas imageAreas = CalculateImageAreas(area);
        imageAreas.BackgroundColor = backColor;

        DrawBackground(g, imageAreas);
        DrawOverlay(g, imageAreas);
    }

    public void DrawBackground(Graphics g, ImageAreas imageAreas)
    {
        ArgumentNullException.ThrowIfNull(g, nameof(g));

        Color backColor = imageAreas.BackgroundColor;
        // Transparent leaves whatever the Graphics already holds, so the picture can be drawn onto
        // an existing surface.
        if (backColor != Color.Transparent)
        {
            g.Clear(backColor);
        }

        RectangleF displayArea = imageAreas.DisplayArea;
        // In map view the tire's grayscale map is stretched into the display area and disposed
        // after drawing.
        if (!SimpleViewUsed)
        {
            using Bitmap? bmp = MapImageRenderer.RenderGrayScaleMapImage(Tire, Color.Transparent)?.Image;
            if (bmp is not null)
            {
                g.DrawImage(bmp, displayArea);
            }
        }
        else if (SimpleViewBackgroundImage is not null)
        {
            using Bitmap b = SimpleViewBackgroundImage.SizeToFit(Size.Truncate(displayArea.Size));

            // Uses the same placement rule as CalculateImageAreas, so the drawn background lines
            // up with the overlay area computed there.
            Rectangle imgPosition = Rectangle.Truncate(new(displayArea.X, displayArea.Height - b.Height, b.Width, b.Height));
            g.DrawImage(b, imgPosition, displayArea.X, displayArea.Y, b.Width, b.Height, GraphicsUnit.Pixel);
        }
    }

    /// <summary>
    /// Draws dashed vertical borders at the left and right edge of every sector that does not hold
    /// a groove result. Sectors that map to zero width or height are skipped.
    /// </summary>
    public void DrawSectors(Graphics g, RectangleF area)
    {
        if (Tire is null || Tire.IsEmpty) return;

        //als erstes lese ich alle Linien aus und speichere sie in einem HashSet, damit wir auch alle Doppeleinträge rausfiltern könnne
        HashSet<Line> linesToDrawn = new HashSet<Line>();
        TireTreadSectors? sectors = GetTreadSectors();
        if (sectors is not null)
        {
            foreach (TreadSector sector in sectors)
            {
                if (sector.Result is not SectorGrooveResult)
                {
                    RectangleF sectorArea = GetSectorArea(sector, area);
                    if (sectorArea.Width <= 0 || sectorArea.Height <= 0) continue;

                    // These are the left and right borders. area.X and area.Y are added here
                    // because GetSectorArea returns coordinates relative to the area.
                    linesToDrawn.Add(Line.FromLineF(new(sectorArea.Left + area.X, sectorArea.Y + area.Y, sectorArea.Left + area.X, sectorArea.Bottom + area.Y)));
                    linesToDrawn.Add(Line.FromLineF(new(sectorArea.Right + area.X, sectorArea.Y + area.Y, sectorArea.Right + area.X, sectorArea.Bottom + area.Y)));
                }
            }
        }

        //jetzt lese ich die Linien wieder aus dem HashSet aus und zeichne sie
        if (linesToDrawn.Count > 0)
        {
            foreach (Line line in linesToDrawn)
            {
                using LinearGradientBrush brush = new(line.Point1, line.Point2, Color.White, Color.Transparent);
                // Each line fades from transparent at its ends to 180-alpha white in the middle,
                // so the borders fade out toward the top and bottom.
                ColorBlend ct1 = new()
                {
                    Colors = new Color[] { Color.Transparent, Color.FromArgb(180, Color.White), Color.Transparent },
                    Positions = new float[] { 0.0f, 0.5f, 1.0f },
                };

                brush.InterpolationColors = ct1;

                using Pen pen = new(brush, 1);
                // With a pen width of 1 this pattern gives 8-pixel dashes and 5-pixel gaps.
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                pen.DashPattern = new float[] { 8, 5 };
                g.DrawLine(pen, line.Point1, line.Point2);
            }
        }
    }

    /// <summary>
    /// Each groove point is one tire-map pixel and becomes a ratioX by ratioY rectangle at its
    /// scaled position. All rectangles go into one path, which is filled with a single FillPath
    /// call.
    /// </summary>
    public void DrawGroove(Graphics g, Groove groove, Color color, RectangleF area)
    {
        if (groove == null || Tire == null) return;

        float ratioX = area.Width / Tire.Width;
        float ratioY = area.Height / Tire.Height;

        //Wir ändern hier mal kurz den InterpolationMode und den SmoothingMode, weil ich alles an einem Stück haben will.
        System.Drawing.Drawing2D.InterpolationMode interpolationMode = g.InterpolationMode;
        System.Drawing.Drawing2D.SmoothingMode smoothingMode = g.SmoothingMode;

        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        if (groove.Points != null)
        {
            GraphicsPath path = new();
            foreach (Point point in groove.Points)
            {
                path.AddRectangle(new RectangleF(point.X * ratioX + area.X, point.Y * ratioY + area.Y, ratioX, ratioY));
            }
            using SolidBrush brush = new SolidBrush(color);
            g.FillPath(brush, path);
        }

        // Restores the caller's modes so later drawing is unaffected.
        g.InterpolationMode = interpolationMode;
        g.SmoothingMode = smoothingMode;
    }

    public void DrawSectorResult(Graphics g, TreadSector? sector, RectangleF drawArea)
    {
        DrawSectorResult(g, sector, drawArea, Color.Empty);
    }

    public void DrawSectorResult(Graphics g, TreadSector? sector, RectangleF drawArea, Color color)
    {
        if (sector is not null && sector.IsValid)
        {
            // A sector whose result is null is passed on with value -1.
            DrawSectorResult(g, sector, sector?.Result?.Value ?? -1, drawArea, color);
        }
    }

    /// <summary>
    /// Disabled or invalid sectors are not drawn, and neither are shoulder sectors unless
    /// ShowShoulderValues is set.
    /// </summary>
    public void DrawSectorResult(Graphics g, TreadSector? sector, float value, RectangleF drawArea, Color color)
    {
        if (sector == null || !sector.Enabled || !sector.IsValid || Tire is null)
            return;

        if (!ShowShoulderValues && sector.IsShoulder)
        {
            return;
        }

        Rectangle resultArea;
        // In map view the text box is the sector's own area scaled into drawArea. In simple view
        // the caller already passes one column, which is used whole.
        if (!SimpleViewUsed)
        {
            float ratioX = drawArea.Width / Tire.Width;
            float ratioY = drawArea.Height / Tire.Height;
            resultArea = Rectangle.Round(new(drawArea.X + sector.AreaIdx.X * ratioX, drawArea.Y + sector.AreaIdx.Y * ratioY, sector.AreaIdx.Width * ratioX, sector.AreaIdx.Height * ratioY));
        }
        else
        {
            resultArea = Rectangle.Round(drawArea);
        }

        // Color.Empty means the rating color is used at full alpha.
        if (color.IsEmpty)
        {
            color = GetSectorRatingColor(sector);
        }

        DrawResult(g, sector.Result, value, resultArea, drawArea, color);
    }

    public void DrawSectorResults(Graphics g, ImageAreas imageAreas)
    {
        ArgumentNullException.ThrowIfNull(g, nameof(g));
        BaseTireMap? tire = Tire;
        TireTreadSectors? sectors = GetTreadSectors(tire);
        if (tire is null || sectors is null)
        {
            return;
        }

        if (!SimpleViewUsed)
        {
            foreach (var sector in sectors)
            {
                DrawSectorResult(g, sector, imageAreas.DisplayArea);
            }
        }
        else
        {
            RectangleF overlayArea = imageAreas.OverlayArea;
            // In simple view the overlay is cut into five equal columns; for example, a width of
            // 650 gives columns of 130.
            float areaWidth = overlayArea.Width / 5;

            TreadSector[]? array;
            // The column order depends on which side of the tire was scanned.
            if (tire.InnerOuterPosition == EInnerOuterPos.Inner)
                array = sectors.GetSectorsFromInnerToOuter();
            else
                array = sectors.GetSectorsFromOuterToInner();

            // Any sector count other than five draws no values in simple view.
            if (array is not null && array.Length == 5)
            {
                DrawSectorResult(g, array[0], new(overlayArea.X + 0 * areaWidth, overlayArea.Y, areaWidth, overlayArea.Height));
                DrawSectorResult(g, array[1], new(overlayArea.X + 1 * areaWidth, overlayArea.Y, areaWidth, overlayArea.Height));
                DrawSectorResult(g, array[2], new(overlayArea.X + 2 * areaWidth, overlayArea.Y, areaWidth, overlayArea.Height));
                DrawSectorResult(g, array[3], new(overlayArea.X + 3 * areaWidth, overlayArea.Y, areaWidth, overlayArea.Height));
                DrawSectorResult(g, array[4], new(overlayArea.X + 4 * areaWidth, overlayArea.Y, areaWidth, overlayArea.Height));
            }
        }
    }

    /// <summary>
    /// Convenience overload that uses the sector's own result, value and rating color.
    /// </summary>
    public RectangleF DrawResult(Graphics g, TreadSector? sector, Rectangle resultArea, RectangleF drawArea)
    {
        if (sector?.Result is null) return RectangleF.Empty;

        return DrawResult(g, sector.Result, sector.Result.Value, resultArea, drawArea, GetSectorRatingColor(sector));
    }

    /// <summary>
    /// Draws the result's value text centred in resultArea, plus an optional groove pointer, offset
    /// text and implausibility symbol. Returns the union of all drawn text rectangles, or
    /// RectangleF.Empty when nothing was drawn.
    /// </summary>
    public RectangleF DrawResult(Graphics g, IMeasureResult? result, float value, Rectangle resultArea, RectangleF drawArea, Color ratingColor)
    {
        RectangleF textRectangle = RectangleF.Empty;

        if (result is not null)
        {
            // Caps the font size. In map view the cap is 6% of the full draw width (800 gives 48);
            // in simple view it is 25% of the column width (130 gives 33 after rounding up).
            int maxHeight;
            if (!SimpleViewUsed)
            {
                maxHeight = (int)Math.Ceiling(drawArea.Width * 0.06f);
            }
            else
            {
                maxHeight = (int)Math.Ceiling(resultArea.Width * 0.25f );
            }

            Point mid = Point.Round(resultArea.GetMid());
            StringFormat strFormat = new()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
            };

            // Implausible results skip the value text only in the OnlyNotify style.
            if (!result.IsNotPlausible || this.ShowUnplausbleValues)
            {
                // NaN and any value of -1 or below print "-".
                string text = !float.IsNaN(value) && value > -1 ? MeasureResultHelper.GetRoundedValueString(value, this.ShownDecimals) : "-";
                if (result.IsNotPlausible && this.ShowUnplausbleNotify)
                {
                    text += "?";
                }

                float sectorFontSize = GetSectorFontSize(g, text, resultArea, maxHeight, FontStyle.Bold);

                using Font font = new(this.FontFamilyName, sectorFontSize, FontStyle.Bold);
                textRectangle = g.DrawStringWithContour(text, mid, font, ratingColor, CONTOUR_COLOR, strFormat);

                // For a groove result, a connector line runs from just below the text down to the
                // groove's horizontal position in the map.
                if (result is SectorGrooveResult groove)
                {
                    if (groove.Groove != null && Tire is BaseTireMap tire)
                    {
                        SizeF textSize = g.MeasureString(text, font);
                        float ratio = drawArea.Width / tire.Width;
                        // A zero, NaN or infinite ratio, e.g. from a tire width of 0, falls back
                        // to 0, so the line ends at drawArea.X.
                        if (!float.IsNormal(ratio)) ratio = default;

                        Point grooveTextMid = Point.Round(new PointF(textRectangle.GetMid().X, textRectangle.Bottom + textRectangle.Height * 0.2f));
                        PointF grooveImgMid = Point.Round(new PointF(groove.Groove.Position * ratio + drawArea.X, grooveTextMid.Y + (textSize.Height * 1.5f)));

                        // Keeps the line's end inside the result box.
                        if (grooveImgMid.Y > resultArea.Bottom)
                            grooveImgMid.Y = resultArea.Bottom - 1;

                        // The line width is 3% of the font height, with a minimum of 1; a 40-pixel
                        // font gives 2, the ceiling of 1.2.
                        int width = (int)Math.Ceiling(font.Height * 0.03f);
                        if (width < 1)
                            width = 1;

                        // A wider translucent black line is drawn first and the colored line over
                        // it, which gives a dark outline. The black line's alpha is 30% of the
                        // rating color's alpha.
                        using var blackPen = new Pen(Color.FromArgb((int)Math.Round(ratingColor.A * 0.3), Color.Black), width + 2);
                        g.DrawLine(blackPen, grooveTextMid, grooveImgMid);

                        using var colorPen = new Pen(ratingColor, width);
                        g.DrawLine(colorPen, grooveTextMid, grooveImgMid);
                    }
                }

                // The offset text sits just above the value at half the font size, clamped to 8.5
                // to 12. The format always shows a sign: 1.5 becomes "+1.5", -2 becomes "-2" and 0
                // becomes "0".
                if (ShowOffsets && result.IsOffsetSet)
                {
                    var offset = result.Offset;
                    var offsetFontSize = font.Size * 0.5f;
                    if (offsetFontSize < 8.5f) offsetFontSize = 8.5f;
                    if (offsetFontSize > 12f) offsetFontSize = 12f;
                    RectangleF offsetTextRectangle;
                    using (var offsetFont = new Font(font.FontFamily, offsetFontSize))
                    {
                        offsetTextRectangle = g.DrawStringWithContour(offset.ToString("+0.#;-0.#;0"),
                            new PointF(mid.X, textRectangle.Y - offsetFont.Height), offsetFont, Color.White,
                            CONTOUR_COLOR, strFormat);
                    }

                    // The offset text is included in the returned rectangle, so callers get the
                    // full extent.
                    textRectangle = RectangleF.Union(textRectangle, offsetTextRectangle);
                }
            }

            // The symbol is drawn even when the value text was suppressed in the OnlyNotify style.
            if (result.IsNotPlausible && this.ShowUnplausbleNotify)
            {
                Point pos;
                StringFormat format;
                // With no value text the symbol takes the centre. Otherwise it hangs below the
                // text, 3% of the draw height lower and top-aligned.
                if (textRectangle.IsEmpty)
                {
                    pos = mid;
                    format = new StringFormat()
                    {
                        Alignment=StringAlignment.Center,
                        LineAlignment=StringAlignment.Center
                    };
                }
                else
                {
                    pos = new Point(mid.X, (int)Math.Ceiling(textRectangle.Bottom + drawArea.Height * 0.03));
                    format = new StringFormat()
                    {
                        Alignment = StringAlignment.Center,
                        LineAlignment = StringAlignment.Near
                    };
                }

                // The symbol needs the Segoe MDL2 Assets font; without it no symbol is drawn.
                if (SymbolFont.SegoeMdl2AssetsFont.IsFontFamilyAvailable)
                {
                    string notPlauibleSymbol = "\uE815";
                    // The symbol is fitted into a box that starts 10% in from the column's left
                    // edge and is half the column's width.
                    Rectangle sectorArea = new(resultArea.X + (int)(resultArea.Width * 0.1), resultArea.Y, (int)Math.Ceiling(resultArea.Width * 0.5), resultArea.Height);
                    float sectorFontSize = GetSectorFontSize(g, notPlauibleSymbol, sectorArea);
                    using Font font = SymbolFont.SegoeMdl2AssetsFont.CreateFont(sectorFontSize, FontStyle.Regular);
                    var textSize = g.DrawStringWithContour(notPlauibleSymbol, pos, font, UNPLAUSIBLE_COLOR, CONTOUR_COLOR, format);
                    if (textRectangle.IsEmpty)
                    {
                        textRectangle = textSize;
                    }
                    else
                    {
                        textRectangle = RectangleF.Union(textSize, textRectangle);
                    }
                }
            }
        }

        return textRectangle;
    }

    /// <summary>
    /// Fits the text into the rectangle, caps the size at maxFontSize when that is positive, and
    /// never goes below 8. Example: a fitted 40 with a cap of 33 gives 33, and a fitted 5 gives 8.
    /// </summary>
    private float GetSectorFontSize(Graphics g, string text, Rectangle sectorArea, int maxFontSize = int.MaxValue, FontStyle fontStyle = FontStyle.Regular)
    {
        using Font actualFont = text.GetFontSizeToFitRect(g, sectorArea, this.FontFamilyName, fontStyle);
        float fontSize = actualFont.Size;

        if (maxFontSize > 0)
            fontSize = Math.Min(fontSize, maxFontSize);

        fontSize = Math.Max(fontSize, 8f);

        return fontSize;
    }

    /// <summary>
    /// Marks each sector across the full height of the area. Disabled sectors get a centred
    /// deactivated symbol and manually calculated sectors a hand symbol at the bottom; all others
    /// get nothing.
    /// </summary>
    public void DrawAnnotations(Graphics g, RectangleF area)
    {
        ArgumentNullException.ThrowIfNull(g, nameof(g));
        TireTreadSectors? sectors = GetTreadSectors();
        BaseTireMap? tire = Tire;
        if (sectors is null || tire is null || tire.IsEmpty)
        {
            return;
        }

        // A single ratio from the widths is enough because each column spans the area's whole
        // height.
        float ratio = area.Width / tire.Width;
        // The symbol size is 4% of the area width with a floor of 5; 400 gives 16.
        float fontSize = Math.Max(area.Width * 0.04f, 5);
        using Font font = SymbolFont.SegoeUiSymbolFont.CreateFont(fontSize);
        foreach (var sector in sectors)
        {
            Rectangle sectorArea = Rectangle.Round(new(area.X + sector.AreaIdx.Left * ratio, area.Y, sector.AreaIdx.Width * ratio, area.Height));

            if (!sector.Enabled)
            {
                g.DrawString(SegoeUiSymbolFont.SymbolDeactivated, font, Brushes.White, sectorArea, new StringFormat()
                {
                    Alignment=StringAlignment.Center,
                    LineAlignment=StringAlignment.Center,
                });
            }
            else if (sector.CalcMode == ECalcType.Manual)
            {
                g.DrawString(SegoeUiSymbolFont.SymbolHand, font, Brushes.White, sectorArea, new StringFormat()
                {
                    Alignment=StringAlignment.Center,
                    LineAlignment=StringAlignment.Far,
                });
            }
        }
    }

    /// <summary>
    /// Writes the side names vertically at the left and right edges: textInner on the left,
    /// textOuter on the right. With the Inner position the left reads inside and the right outside;
    /// with Outer they swap; any other position on a tire draws nothing.
    /// </summary>
    public void DrawInnerOuterSides(Graphics g, ImageAreas imageAreas)
    {
        ArgumentNullException.ThrowIfNull(g, nameof(g));

        string textInner = string.Empty;
        string textOuter = string.Empty;
        if (Tire is BaseTireMap tire)
        {
            if (tire.InnerOuterPosition == EInnerOuterPos.Inner)
            {
                // Labels come from the string resources in the controller's output language and
                // are upper-cased. A missing resource gives an empty label.
                textOuter = LANNELIO.Properties.Strings.ResourceManager.GetString("Outside", Controller.OutputLanguage)?.ToUpper() ?? string.Empty;
                textInner = LANNELIO.Properties.Strings.ResourceManager.GetString("Inside", Controller.OutputLanguage)?.ToUpper() ?? string.Empty;
            }
            else if (tire.InnerOuterPosition == EInnerOuterPos.Outer)
            {
                textOuter = LANNELIO.Properties.Strings.ResourceManager.GetString("Inside", Controller.OutputLanguage)?.ToUpper() ?? string.Empty;
                textInner = LANNELIO.Properties.Strings.ResourceManager.GetString("Outside", Controller.OutputLanguage)?.ToUpper() ?? string.Empty;
            }
            else
            {
                return;
            }
        }

        RectangleF drawArea = imageAreas.DisplayArea;
        // This is the size of the text before rotation: its length may be up to 90% of the display
        // height and its height up to 6% of the display width. An 800 x 400 area gives 360 x 48,
        // and a height of 6 or less draws nothing.
        Size maxSize = Size.Round(new(drawArea.Height * 0.9f, drawArea.Width * 0.06f));
        if (maxSize.Height > 6)
        {
            using Font baseFont = new Font(this.FontFamilyName, maxSize.Height);
            Font font = baseFont.GetAdjustedFont(g, textInner, maxSize, maxSize.Height, 8, true);

            // The second fit starts from the size found for the first text, so both labels end up
            // the same size.
            font = font.GetAdjustedFont(g, textOuter, maxSize, (int)Math.Ceiling(font.Size), 8, true);

            // Picks dark grey or white, whichever contrasts with the background color.
            Color textColor = Colors.GetContrastColor(imageAreas.BackgroundColor, Color.FromArgb(30, 30, 30), Color.White);
            using Bitmap leftImage = CreateInnerOuterSidesBitmap(g, textInner, font, textColor, RotateFlipType.Rotate270FlipNone);
            // The left label is inset by a fifth of its own width and starts 5% below the top.
            Point pointLeft = Point.Round(new(drawArea.Left + leftImage.Width / 5f, drawArea.Y + drawArea.Height * 0.05f));
            g.DrawImage(leftImage, pointLeft);

            using Bitmap rigthImage = CreateInnerOuterSidesBitmap(g, textOuter, font, textColor, RotateFlipType.Rotate90FlipNone);
            // The right label ends a fifth of its width before the right edge.
            Point pointRight = Point.Round(new(drawArea.Right - rigthImage.Width * 1.2f, drawArea.Y + drawArea.Height * 0.05f));
            g.DrawImage(rigthImage, pointRight);
        }
    }

    /// <summary>
    /// Zeichnen ist etwas aufwändig, da er nicht in alle Himmelsrichtungen zeichnen kann ohne notwendige verschiebungen...
    /// </summary>
    private Bitmap CreateInnerOuterSidesBitmap(Graphics g, string text, Font font, Color textColor, RotateFlipType rotation)
    {
        // Draws the text onto its own bitmap at the origin and then rotates the whole bitmap. The
        // caller owns the returned bitmap and must dispose it.
        ArgumentNullException.ThrowIfNull(g, nameof(g));
        ArgumentNullException.ThrowIfNull(font, nameof(font));

        using SolidBrush textBrush = new(textColor);
        using SolidBrush blueBrush = new(Color.FromArgb(110, Colors.GetContrastColor(textColor)));

        // The increments below grow the measured size by 6 pixels in each direction, leaving a
        // margin around the text.
        Size textSize = Size.Ceiling(g.MeasureString(text, font));

        ++textSize.Width;
        ++textSize.Height;
        ++textSize.Width;
        ++textSize.Height;

        ++textSize.Width;
        ++textSize.Height;
        ++textSize.Width;
        ++textSize.Height;

        ++textSize.Width;
        ++textSize.Height;
        ++textSize.Width;
        ++textSize.Height;

        Bitmap bitmap = new Bitmap(textSize.Width, textSize.Height);
        using (Graphics textGraphics = Graphics.FromImage(bitmap))
        {
            textGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            textGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            textGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            textGraphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

            // The background band is the text color's contrast color at alpha 110, so it shows
            // through slightly behind the letters.
            textGraphics.DrawStringWithBackground(text, font, textBrush, blueBrush, 0, 0);
        }
        // A 90- or 270-degree turn swaps the bitmap's width and height, and the callers'
        // positioning uses the rotated size.
        bitmap.RotateFlip(rotation);
        return bitmap;
    }

    /// <summary>
    /// Draws the overlay in a fixed order: per sector, the sector borders, groove fills and
    /// area-of-interest marks; then the side labels, depth values and annotation symbols on top.
    /// Stops when the tire, either area or the sector list is missing.
    /// </summary>
    public void DrawOverlay(Graphics g, ImageAreas imageAreas)
    {

        RectangleF overlayArea = imageAreas.OverlayArea;
        RectangleF drawArea = imageAreas.DisplayArea;

        BaseTireMap? tire = Tire;
        TireTreadSectors? sectors = GetTreadSectors();
        if (tire is null || overlayArea.IsEmpty || drawArea.IsEmpty || sectors is null)
        {
            return;
        }

        // An empty tire yields ratios of 0, so any scaled marks collapse to zero size.
        float ratioX = tire.IsEmpty ? 0 : overlayArea.Width / tire.Width;
        float ratioY = tire.IsEmpty ? 0 : overlayArea.Height / tire.Height;

        // These modes are set on the caller's Graphics and stay set after the method returns.
        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        foreach (var sector in sectors)
        {
            if (sector.Result is not null)
            {
                // Runs once for every sector that has a result, and each call draws the borders of
                // all sectors.
                if (this.EnableDrawSectors)
                {
                    DrawSectors(g, overlayArea);
                }//Ende if EnableDrawSectors

                if (sector.Enabled)
                {
                    // Alpha 100 makes the groove fills and point marks translucent over the map.
                    Color ratingColor = GetSectorRatingColor(sector, 100);

                    if (sector.Result is SectorGrooveResult grooveResult)
                    {
                        Groove groove = grooveResult.Groove;
                        if (this.EnableDrawGrooves)
                        {
                            DrawGroove(g, groove, ratingColor, overlayArea);
                        }//Ende if EnableDrawGrooves
                    }
                    else if (sector.Result is SectorStriveResult spikeResult)
                    {
                        //erstmal den Aoi von dem Sektor zeichnen, falls er kleiner/anders ist
                        if (spikeResult.AreaOfInterest.Width != sector.AreaIdx.Width)
                        {
                            // The area of interest is outlined only when its width differs from
                            // the sector's. The dashes are 2 on and 2 off, and the pen width is
                            // 0.1% of the display width, at least 1.
                            g.DrawRectangle(new(Color.FromArgb(124, Color.White), Math.Max(imageAreas.DisplayArea.Width * 0.0010f, 1)) { DashPattern = new float[]{2f,2f}}, spikeResult.AreaOfInterest.X * ratioX, spikeResult.AreaOfInterest.Y * ratioY, spikeResult.AreaOfInterest.Width * ratioX, (spikeResult.AreaOfInterest.Height - 1) * ratioY);
                        }

                        //dann schauen wir, ob wir uns die Punkte anschauen müssen
                        if (this.EnableHighlightPoints)
                        {
                            // Points are marked only for sectors rated Bad.
                            ERatingLevel rating = GetRating(sector);

                            if (spikeResult.AoiPoints != null && rating == ERatingLevel.Bad)
                            {
                                float spikeRatioX = overlayArea.Width / tire.Width;
                                float spikeRatioY = overlayArea.Height / tire.Height;

                                using (Pen pen = new(Color.FromArgb(30, ratingColor)))
                                {
                                    foreach (var point in spikeResult.AoiPoints)
                                    {
                                        // Each area-of-interest point is outlined as a rectangle
                                        // one tire pixel in size, at a low alpha of 30.
                                        g.DrawRectangle(pen, point.X * spikeRatioX, point.Y * spikeRatioY, spikeRatioX, spikeRatioY);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }//Ende foreach Sectors

        //draw the left/right side
        if (this.ShowInnerOuterSides)
        {
            DrawInnerOuterSides(g, imageAreas);
        }

        if (this.EnableDrawDepths)
        {
            DrawSectorResults(g, imageAreas);
        }

        if (this.EnableDrawAnnotations)
        {
            DrawAnnotations(g, overlayArea);
        }
    }

    /// <summary>
    /// Returns white unless rating colors are on and the rating parameters for this sector's kind
    /// (tread or shoulder) are valid. Level0 and Good map to green, Marginal to yellow and Bad to
    /// red; every other level stays white, as do disabled or invalid sectors.
    /// </summary>
    private Color GetSectorRatingColor(TreadSector? sector, int alpha = 255)
    {
        Color color = Color.White;
        if (sector is not null && sector.Enabled && sector.IsValid)
        {
            TireRatingParams ratingParams = Tire.Rating.GetTireRatingParams();
            if (this.ShowRatingColors
                && ((sector.IsTread && ratingParams.TreadParamsValid)
                    || (sector.IsShoulder && ratingParams.ShoulderTreadParamsValid)))
            {
                ERatingLevel ratingResult = GetRating(sector);
                switch (ratingResult)
                {
                    case ERatingLevel.Level0:
                    case ERatingLevel.Good:
                        color = Colors.GoodGreen;
                        break;
                    case ERatingLevel.Marginal:
                        color = Colors.MarginalYellow;
                        break;
                    case ERatingLevel.Bad:
                        color = Colors.BadRed;
                        break;
                }
            }
        }
        // Any alpha other than 255 replaces the color's own alpha.
        if (alpha != 255)
        {
            return Color.FromArgb(alpha, color);
        }
        else
        {
            return color;
        }
    }

    /// <summary>
    /// Looks up the sector's type in the tire's rating dictionary. With a null sector, tire or
    /// rating the result stays None; for a missing key, TryGetValue writes the enum's default
    /// value.
    /// </summary>
    private ERatingLevel GetRating(TreadSector? sector)
    {
        ERatingLevel result = ERatingLevel.None;
        if (sector is not null)
        {
            Tire?.Rating?.SectorRatings.TryGetValue(sector.SectorType, out result);
        }

        return result;
    }

    /// <summary>
    /// Dark outline color drawn around all value and symbol text.
    /// </summary>
    private static readonly  Color CONTOUR_COLOR            = Color.FromArgb(40, 40, 40);
    /// <summary>
    /// The implausibility symbol uses the same yellow as a Marginal rating.
    /// </summary>
    private static readonly  Color UNPLAUSIBLE_COLOR        = Colors.MarginalYellow;

    /// <summary>
    /// Pair of drawing rectangles plus a background color, passed between the Draw steps. In map
    /// view both rectangles are equal; in simple view the overlay is the band over the background
    /// image.
    /// </summary>
    public struct ImageAreas
    {
        /// <summary>
        /// Leaves both rectangles empty, which makes DrawOverlay draw nothing.
        /// </summary>
        public ImageAreas()
        {
        }
        /// <summary>
        /// Creates a new object
        /// </summary>
        /// <param name="displayArea">Area to display everything, in a simple view without overlay, within we draw the backgrounds and the overlay</param>
        /// <param name="overlayArea">Area to display the results etc, in a simple view with overlay, within is were we draw the overlay</param>
        public ImageAreas(RectangleF displayArea, RectangleF overlayArea)
        {
            this.DisplayArea = displayArea;
            this.OverlayArea = overlayArea;
        }
        public ImageAreas(RectangleF displayArea, RectangleF overlayArea, Color backgroundColor)
            : this(displayArea, overlayArea)
        {
            this.BackgroundColor = backgroundColor;
        }

        public RectangleF DisplayArea { readonly get; set; }
        public RectangleF OverlayArea { readonly get; set; }
        public Color BackgroundColor { readonly get; set; }
    }

}
