using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using LANNELIO;
using Tirescan.Core.Properties;
using Tirescan.Data;
using Colors = LANNELIO.Colors;
using Rectangle = System.Drawing.Rectangle;
using RectangleF = System.Drawing.RectangleF;

namespace Tirescan.Core
{
    /// <summary>
    /// Maps depth-line points and tread sectors into the pixel rectangle DrawArea; UpdateRanges
    /// must run after the data or area changes so XFactor and YFactor match the current ranges.
    /// </summary>
    public class DepthLineRenderer
    {
        private SectorsMeasurePoint _sectorMpoint;
        private Rectangle _drawArea;

        /// <summary>
        /// Gets or sets the parent Windows Forms control this renderer is associated with.
        /// </summary>
        public Control ParentControl { get; set; }

        /// <summary>
        /// Gets the tire map associated with the current measurement point.
        /// </summary>
        public BaseTireMap Tire { get; }

        /// <summary>
        /// Gets or sets the sector measure point to be rendered.
        /// Setting this property also updates the axis ranges if <see cref="AutoSize"/> is enabled.
        /// </summary>
        public SectorsMeasurePoint SectorMpoint
        {
            get => _sectorMpoint;
            set
            {
                // Only the X range is reset here; Y range, scale factors and frequency bounds stay
                // stale until UpdateRanges runs.
                _sectorMpoint = value;
                if (AutoSize)
                {
                    if (value != null && value.DepthLine != null && value.DepthLine.Line?.Length > 0)
                    {
                        MinX = 0;
                        // Example: 400 points at a FactorMmPerPtX of 0.5 give MaxX = 200.
                        MaxX = value.DepthLine.Line.Length * value.DepthLine.FactorMmPerPtX;
                    }
                    else
                    {
                        // With no points the X range collapses to zero, which makes UpdateRanges
                        // set XFactor to 0 and Render return early.
                        MinX = 0;
                        MaxX = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the depth line associated with the current sector measure point.
        /// </summary>
        public DepthLine DepthLine => SectorMpoint?.DepthLine;

        /// <summary>
        /// Gets or sets the drawing area used for rendering the depth line.
        /// Changing this property automatically updates axis and scale ranges.
        /// </summary>
        public Rectangle DrawArea
        {
            get => _drawArea;
            set
            {
                // Only a real change triggers a recalculation, so assigning the same rectangle
                // again does not refresh ranges after the data changed.
                if (value != _drawArea)
                {
                    _drawArea = value;
                    UpdateRanges();
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum X value of the render area.
        /// </summary>
        [DefaultValue(0)]
        public float MinX { get; set; }

        /// <summary>
        /// Gets or sets the maximum X value of the render area.
        /// </summary>
        [DefaultValue(100.0f)]
        public float MaxX { get; set; }

        /// <summary>
        /// Gets or sets the minimum Y value of the render area.
        /// </summary>
        [DefaultValue(0)]
        public float MinY { get; set; }

        /// <summary>
        /// Gets or sets the maximum Y value of the render area.
        /// </summary>
        [DefaultValue(10.0f)]
        public float MaxY { get; set; }

        /// <summary>
        /// Gets the total horizontal range (difference between <see cref="MaxX"/> and <see cref="MinX"/>).
        /// </summary>
        public float XRange => MaxX - MinX;

        /// <summary>
        /// Gets the total vertical range (difference between <see cref="MaxY"/> and <see cref="MinY"/>).
        /// </summary>
        public float YRange => MaxY - MinY;

        /// <summary>
        /// Gets the X-axis scaling factor used to convert depth line coordinates into pixel positions.
        /// </summary>
        public float XFactor { get; private set; }

        /// <summary>
        /// Gets the Y-axis scaling factor used to convert depth measurement values into pixel positions.
        /// </summary>
        public float YFactor { get; private set; }

        /// <summary>
        /// Gets the minimum point frequency value within the visible tread range.
        /// </summary>
        public int MinValueFrequencyInTread { get; private set; }

        /// <summary>
        /// Gets the maximum point frequency value within the visible tread range.
        /// </summary>
        public int MaxValueFrequencyInTread { get; private set; }

        /// <summary>
        /// Gets or sets a flag indicating whether depth point frequency should be displayed next to points.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowDepthFrequency { get; set; }

        /// <summary>
        /// Gets or sets the currently selected depth point index.
        /// A value of -1 indicates no selection.
        /// </summary>
        [DefaultValue(-1)]
        public int SelectedPointIndex
        {
            get => _selectedPointIndex;
            set
            {
                if (value != _selectedPointIndex)
                {
                    _selectedPointIndex = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the font used for rendering text elements.
        /// Default is Segoe UI, 10pt.
        /// </summary>
        public Font Font { get; set; } = new Font("Segoe UI", 10);

        /// <summary>
        /// Gets or sets the foreground color used for text and lines.
        /// Default is black.
        /// </summary>
        public Color ForeColor { get; set; } = Color.Black;

        /// <summary>
        /// Gets or sets a value indicating whether axis ranges are automatically adjusted based on data.
        /// Default is true.
        /// </summary>
        [DefaultValue(false)]
        public bool AutoSize { get; set; } = true;

        /// <summary>
        /// Gets or sets the number of decimal places to display in numeric values.
        /// Default is 1.
        /// </summary>
        [DefaultValue(1)]
        public uint DecimalPlaces { get; set; } = 1;

        /// <summary>
        /// Kept in sync with the DefaultValue of -1 on SelectedPointIndex, which Render treats as
        /// no selection.
        /// </summary>
        private int _selectedPointIndex = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="DepthLineRenderer"/> class.
        /// </summary>
        /// <param name="parentControl">The parent Windows Forms control that contains this renderer.</param>
        /// <param name="tire">The tire map associated with the current measurement point.</param>
        /// <param name="sectorMpoint">The sector measure point defining the depth line data and protector sectors.</param>
        public DepthLineRenderer(Control parentControl, BaseTireMap tire, SectorsMeasurePoint sectorMpoint)
        {
            Tire = tire;
            ParentControl = parentControl;
            if (parentControl != null)
            {
                Font = parentControl.Font;
                ForeColor = parentControl.ForeColor;
            }

            MinX = 0;
            MaxX = 100;
            MinY = 0;
            MaxY = 10;

            // Assigned last so the AutoSize range update in the setter overwrites the defaults set
            // above.
            SectorMpoint = sectorMpoint;
        }

        public void UpdateRanges()
        {
            Rectangle drawArea = DrawArea;
            var depthLine = DepthLine;
            var tire = Tire;

            int minValueFrequencyInTread = 0;
            int maxValueFrequencyInTread = 0;

            float minY = MinY;
            float maxY = MaxY;
            float minX = MinX;
            float maxX = MaxX;

            // Work is done on locals and written back at the end, so the properties are never seen
            // half-updated.
            var line = DepthLine?.Line;
            if (line != null && tire != null && depthLine != null)
            {
                if (AutoSize)
                {
                    foreach (DepthLineValue entry in line)
                    {
                        // MaxY only ever grows here; the 5% headroom keeps the deepest point off
                        // the top edge, e.g. a depth of 10 gives 10.5.
                        if (entry.DepthValue > maxY)
                            maxY = entry.DepthValue * 1.05f;
                    }

                    if (SectorMpoint?.Sectors != null && SectorMpoint.Sectors.Any())
                    {
                        // Sectors without a result count as 0; Max is only reached when Sectors
                        // holds at least one entry.
                        float maxSector = SectorMpoint.Sectors.Max(sector => sector.Result?.Value ?? 0);
                        if (maxSector > maxY)
                            maxY = maxSector + maxSector * 0.05f;
                    }

                    minX = 0;
                    maxX = line.Length * depthLine.FactorMmPerPtX;
                }

                // max/min point frequency within the total sector area
                Rectangle rowWidthInner = SectorMpoint?.Sectors?.GetTotalSectorArea() ?? Rectangle.Empty;

                int lineAreaStartX, lineAreaStopX;
                if (!rowWidthInner.IsEmpty)
                {
                    // Sector bounds are in tire-bitmap indices and must be converted to depth-line
                    // indices before indexing line.
                    lineAreaStartX = (int)Math.Round(GetDepthLineIndexFromTireIndex(rowWidthInner.Left));
                    lineAreaStopX = (int)Math.Round(GetDepthLineIndexFromTireIndex(rowWidthInner.Right));
                }
                else
                {
                    lineAreaStartX = 0;
                    lineAreaStopX = line.Length;
                }

                // Indices are clamped to the last point so a sector wider than the line cannot
                // index past the array.
                if (lineAreaStartX >= line.Length)
                    lineAreaStartX = line.Length - 1;
                if (lineAreaStopX >= line.Length)
                    lineAreaStopX = line.Length - 1;

                // A start and stop that are equal or negative leave both frequency bounds at 0.
                if (lineAreaStartX > -1 && lineAreaStopX > -1 && lineAreaStartX != lineAreaStopX)
                {
                    minValueFrequencyInTread = maxValueFrequencyInTread = line[lineAreaStartX].Frequency;
                    // The stop index is exclusive, so the point at lineAreaStopX is not included
                    // in min or max.
                    for (int i = lineAreaStartX; i < lineAreaStopX; ++i)
                    {
                        int frequency = line[i].Frequency;
                        if (frequency < minValueFrequencyInTread)
                            minValueFrequencyInTread = frequency;
                        if (frequency > maxValueFrequencyInTread)
                            maxValueFrequencyInTread = frequency;
                    }
                }
            }

            MinX = minX;
            MaxX = maxX;
            MinY = minY;
            MaxY = maxY;

            // Calculate the scaling factors based on the drawing area and the range to be displayed.
            XFactor = XRange != 0 ? drawArea.Width / XRange : 0;
            // A zero range gives a factor of 0, so every point maps to the left or bottom edge
            // instead of dividing by zero.
            YFactor = YRange != 0 ? drawArea.Height / YRange : 0;

            MinValueFrequencyInTread = minValueFrequencyInTread;
            MaxValueFrequencyInTread = maxValueFrequencyInTread;
        }

        public void Render(Graphics graphics)
        {
            ArgumentNullException.ThrowIfNull(graphics, nameof(graphics));

            var tire = Tire;
            var depthLine = DepthLine;
            var sectorMpoint = SectorMpoint;
            // Nothing is drawn, and the graphics state is untouched, when any input is missing.
            if (sectorMpoint == null || sectorMpoint.DepthLine == null || tire == null || 
                depthLine?.Line == null || depthLine.Length <= 0)
                return;

            Rectangle drawArea = DrawArea;
            var line = depthLine.Line;

            // The caller's graphics settings are saved here and restored at the end of Render.
            InterpolationMode interpolationMode = graphics.InterpolationMode;
            SmoothingMode smoothingMode = graphics.SmoothingMode;
            TextRenderingHint textRenderingHint = graphics.TextRenderingHint;

            graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

            // the whole value range properties for displaying the depth-line values
            float xRange = XRange;
            float yRange = YRange;
            // This early return happens after TextRenderingHint was changed, so that setting is
            // not restored on this path.
            if (xRange <= 0 || yRange <= 0)
                return;

            float xFactor = XFactor;
            float yFactor = YFactor;
            // Zero unless MinY is positive; the formula divides the height by MinY.
            float yFactor2 = MinY > 0 ? drawArea.Height / MinY : 0;
            
            if (sectorMpoint.Sectors != null)
            {
                // render tire surface
                foreach (var sector in sectorMpoint.Sectors.Where(s => s.Result != null))
                {
                    if(!sector.Enabled)
                        continue;

                    int indexXLineStart = (int)Math.Round(GetDepthLineIndexFromTireIndex(sector.AreaIdx.Left));
                    int indexXLineStop = (int)Math.Round(GetDepthLineIndexFromTireIndex(sector.AreaIdx.Right));
                    if (indexXLineStart >= line.Length)
                        indexXLineStart = line.Length - 1;
                    if (indexXLineStop >= line.Length)
                        indexXLineStop = line.Length - 1;

                    float controlXStart = GetControlXFromDepthLineIndex(indexXLineStart);
                    float controlXStop = GetControlXFromDepthLineIndex(indexXLineStop);

                    var area = new RectangleF(controlXStart, drawArea.Top, controlXStop - controlXStart, drawArea.Height);
                    Color ratingColor = Color.White;
                    if (tire.Rating != null && tire.Rating.SectorRatings.TryGetValue(sector.SectorType, out ERatingLevel ratingLevel))
                    {
                        ratingColor = GetRatingColor(ratingLevel);
                    }

                    // The alpha is overridden to 150 whatever rating colour was chosen, so the
                    // filled sector stays translucent over the grid.
                    ratingColor = Color.FromArgb(150, ratingColor);

                    if (sector.Result != null && sector.Enabled)
                    {
                        float sectorDepth = sector.Result.GetRoundedValue(DecimalPlaces);
                        // Values above the top edge are clamped so the fill rectangle never gets a
                        // negative height.
                        float deepestSectorPoint = area.Bottom - sectorDepth * yFactor + yFactor2;
                        if (deepestSectorPoint < area.Top)
                            deepestSectorPoint = area.Top;

                        // Groove results get neither the depth band nor the dashed margins; only
                        // their depth polygon is drawn.
                        if (!(sector.Result is SectorGrooveResult))
                        {
                            graphics.FillRectangle(new SolidBrush(Color.FromArgb(200, ratingColor)), new RectangleF(area.X, deepestSectorPoint, area.Width, area.Bottom - deepestSectorPoint));
                            graphics.DrawLine(Pens.LightGray, area.Left, deepestSectorPoint, area.Right, deepestSectorPoint);
                        }

                        var points = new List<PointF>();
                        for (int i = indexXLineStart; i <= indexXLineStop; ++i)
                        {
                            // Unlike the point line below, NaN depths are not skipped here and
                            // pass straight into the polygon.
                            points.Add(new PointF(GetControlXFromDepthLineIndex(i), area.Bottom - line[i].DepthValue * yFactor - yFactor2));
                        }

                        // These two corners close the polygon along the bottom edge, so the area
                        // under the depth curve is filled.
                        points.Add(new PointF(controlXStop, area.Bottom));
                        points.Add(new PointF(controlXStart, area.Bottom));

                        // render tire depth
                        graphics.FillPolygon(new SolidBrush(ratingColor), points.ToArray());

                        if (!(sector.Result is SectorGrooveResult))
                        {
                            // Vertical lines for sector left and right margin
                            graphics.DrawLine(new Pen(Color.LightGray) { DashStyle = DashStyle.Dash, DashPattern = new float[] { 8, 5 } }, controlXStart, 0, controlXStart, area.Bottom);
                            graphics.DrawLine(new Pen(Color.LightGray) { DashStyle = DashStyle.Dash, DashPattern = new float[] { 8, 5 } }, controlXStop, 0, controlXStop, area.Bottom);
                        }

                        // Only strive results with a non-empty area of interest get the two dashed
                        // white boundary lines.
                        if (sector.Result is SectorStriveResult striveResult && !striveResult.AreaOfInterest.IsEmpty)
                        {
                            float leftX = GetDepthLineIndexFromTireIndex(striveResult.AreaOfInterest.Left);
                            float rightX = GetDepthLineIndexFromTireIndex(striveResult.AreaOfInterest.Right);

                            int leftControlX = (int)Math.Round(GetControlXFromDepthLineIndex(leftX));
                            int rightControlX = (int)Math.Round(GetControlXFromDepthLineIndex(rightX));

                            using (var pen = new Pen(Color.FromArgb(124, Color.White)) { DashPattern = new float[] { 2, 2 } })
                            {
                                graphics.DrawLine(pen, leftControlX, area.Top, leftControlX, area.Bottom);
                                graphics.DrawLine(pen, rightControlX, area.Top, rightControlX, area.Bottom);
                            }
                        }
                    }
                }
            }

            // render depth-line as point line (x = tire index, y = depth value)
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // Each point keeps its frequency so the dot colour can be chosen after the connecting
            // line is drawn.
            var depthLinePoints = new List<Tuple<PointF, int>>(line.Length);
            for (int i = 0; i < line.Length; ++i)
            {
                // NaN depths are left out, so the line joins the neighbours across any gap.
                if (!float.IsNaN(line[i].DepthValue))
                    depthLinePoints.Add(new Tuple<PointF, int>(GetControlPosFromDepthLineIndex(i), line[i].Frequency));
            }

            using (var pen = new Pen(Color.LightBlue, 1.0f))
            {
                // The line is drawn first so the dots sit on top; DrawLines needs at least two
                // points.
                if (depthLinePoints.Count > 1)
                    graphics.DrawLines(pen, depthLinePoints.Select(pt => pt.Item1).ToArray());
            }

            foreach (var pt in depthLinePoints)
            {
                using (var brush = new SolidBrush(GetColorFromFrequency(pt.Item2)))
                {
                    graphics.FillEllipse(brush, pt.Item1.X - 2.5f, pt.Item1.Y - 2.5f, 5f, 5f);
                }
            }

            // measurement status symbols and "+- Offset" info
            if (sectorMpoint.Sectors != null)
            {
                bool manualMeasurementInfo = false;
                bool offsetInfo = false;
                var format = new StringFormat(StringFormatFlags.NoWrap) { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far };
                foreach (var sector in sectorMpoint.Sectors.Where(s => s.Result != null))
                {
                    if (sector.Result == null)
                        continue;

                    string resultString = string.Empty;
                    // A new font is created for each sector and disposed at the end of the loop
                    // body.
                    Font symbolFont = SymbolFont.SegoeUiSymbolFont.CreateFont(20);
                    Color color = Color.Black;

                    // This area scales by tire.FactorX and xFactor directly rather than through
                    // the depth-line mapping used for the fills above.
                    RectangleF sectorArea = new RectangleF(sector.AreaIdx.Left * tire.FactorX * xFactor, drawArea.Top, sector.AreaIdx.Width * tire.FactorX * xFactor, drawArea.Height);

                    if (sector.Enabled)
                    {
                        SectorBaseResult baseSectorResult = sector.Result as SectorBaseResult;
                        if (baseSectorResult != null)
                        {
                            if (baseSectorResult.IsOffsetSet)
                                offsetInfo = true;
                        }

                        if (tire.Rating != null &&
                            tire.Rating.SectorRatings.TryGetValue(sector.SectorType, out ERatingLevel ratingLevel))
                        {
                            color = GetRatingColor(ratingLevel);
                        }

                        float roundedValue = sector.Result.GetRoundedValue(DecimalPlaces);
                        // Negative rounded values are shown as "-".
                        if (roundedValue >= 0)
                            resultString = roundedValue.ToString("n" + DecimalPlaces);
                        else
                            resultString = "-";

                        if (sector.Result.CalcType == ECalcType.Manually)
                        {
                            resultString = LANNELIO.SegoeUiSymbolFont.SymbolHand + " " + resultString;
                            manualMeasurementInfo = true;
                        }
                    }
                    else
                    {
                        resultString = LANNELIO.SegoeUiSymbolFont.SymbolDeactivated;
                    }

                    // get max font size to fit the area
                    var font = resultString.GetFontSizeToFitRect(graphics, sectorArea, symbolFont);
                    // The symbol font only ever shrinks, so the text fits the sector but never
                    // grows past 20.
                    if (font.Height < symbolFont.Height)
                        (symbolFont, font) = (font, symbolFont);
                    font.Dispose();

                    // draw icon and result value
                    using (var textBrush = new SolidBrush(Colors.GetContrastColor(color)))
                    using (var pen = new Pen(Color.FromArgb(60, Colors.GetContrastColor(textBrush.Color))) { Width = 3 })
                    {
                        graphics.DrawStringWithContour(resultString, symbolFont, textBrush, pen, sectorArea.GetBottomCenter(), format);
                    }

                    // draw value indicator line
                    if (sector.Enabled)
                    {
                        if (sector.Result is SectorGrooveResult grooveResult && grooveResult.Groove != null)
                        {
                            // depth line point at the groove position
                            int pointIndex = (int)Math.Round(GetDepthLineIndexFromTireIndex(grooveResult.Groove.Position));
                            // The groove position is bounds-checked before its depth point is
                            // looked up.
                            if (pointIndex > -1 && pointIndex < depthLine.Length)
                            {
                                int indicatorStartX = (int)Math.Round(sectorArea.Width / 2 + sectorArea.X);
                                int indicatorStartY = (int)Math.Round(sectorArea.Bottom - symbolFont.Height);
                                int indicatorStopX = (int)Math.Round(GetControlPosFromDepthLineIndex(pointIndex).X);
                                // The end Y comes from the rounded sector result, not the raw
                                // depth at the groove point.
                                int indicatorStopY = (int)Math.Round(GetControlPosFromMmPos(0, grooveResult.GetRoundedValue(DecimalPlaces)).Y);
                                using (var pen = new Pen(Colors.GetContrastColor(color)))
                                using (var pen2 = new Pen(Color.FromArgb(30, Colors.GetContrastColor(pen.Color))) { Width = 3 })
                                {
                                    // The wide faint pen is drawn first as a halo, then the thin
                                    // contrast pen on top of it.
                                    graphics.DrawLine(pen2, indicatorStartX, indicatorStartY, indicatorStopX, indicatorStopY);
                                    graphics.DrawLine(pen, indicatorStartX, indicatorStartY, indicatorStopX, indicatorStopY);
                                }
                            }
                        }
                    }

                    // release the new created font
                    symbolFont.Dispose();
                }

                var infoTextList = new List<string>();
                if (manualMeasurementInfo)
                    infoTextList.Add(LANNELIO.SegoeUiSymbolFont.SymbolHand + " " + Strings.ManualMeasurementInfo);
                if (offsetInfo)
                    infoTextList.Add("+- Offset");
                if (infoTextList.Count > 0)
                {
                    // Both notes share one line in the top-left corner, separated by three spaces.
                    string infoText = string.Join("   ", infoTextList.ToArray());
                    using (var symbolFont = SymbolFont.SegoeUiSymbolFont.CreateFont(11))
                    using (var brush = new SolidBrush(Color.FromArgb(125, Color.Black)))
                    {
                        graphics.DrawStringWithBackground(infoText, symbolFont, Brushes.White, brush, 10, 10, 5, true, default);
                    }
                }
            }

            if (SelectedPointIndex > -1 && SelectedPointIndex < depthLine.Length)
            {
                Point selectedPointPos = Point.Round(GetControlPosFromDepthLineIndex(SelectedPointIndex));
                // A point that rounds to exactly (0,0) is treated as missing and gets no marker.
                if (!selectedPointPos.IsEmpty)
                {
                    DepthLineValue position = depthLine.Line[SelectedPointIndex];

                    using (var brush = new SolidBrush(GetColorFromFrequency(position.Frequency)))
                    {
                        graphics.FillEllipse(brush, selectedPointPos.X - 3.5f, selectedPointPos.Y - 3.5f, 7, 7);
                    }

                    graphics.FillEllipse(Brushes.Blue, selectedPointPos.X - 2.5f, selectedPointPos.Y - 2.5f, 5f, 5f);

                    // The depth is shown with one more decimal than the sector values.
                    string posString = Math.Round(position.DepthValue, (int)DecimalPlaces + 1) + "mm";
                    if (ShowDepthFrequency)
                    {
                        // Integer division truncates, e.g. 3 of 400 gives 0, which is shown as
                        // "<1".
                        int percentage = MaxValueFrequencyInTread != 0 ? 100 * position.Frequency / MaxValueFrequencyInTread : 0;
                        posString += $"\n{position.Frequency}x ({(percentage > 0 ? percentage.ToString() : "<1")}%)";
                    }
                    using (var brush = new SolidBrush(ForeColor))
                    using (var background = new SolidBrush(Color.FromArgb(150, Color.White)))
                    {
                        graphics.DrawStringWithBackground(posString, Font, brush, background, selectedPointPos.X, selectedPointPos.Y - 12, 3, true, drawArea, new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far });
                    }
                }
            }

            graphics.InterpolationMode = interpolationMode;
            graphics.SmoothingMode = smoothingMode;
            graphics.TextRenderingHint = textRenderingHint;
        }

        /// <summary>
        /// Converts a depth-line index to the corresponding X position in millimeters.
        /// </summary>
        /// <param name="depthLineIndex">The index within the depth line array.</param>
        /// <returns>The corresponding X coordinate in millimeters, or 0 if the depth line is unavailable.</returns>
        public float GetMMFromDepthLineIndex(int depthLineIndex)
        {
            var dLine = DepthLine;
            if (dLine == null)
                return 0;

            // This multiplies by FactorMmPerPtX like the other conversions.
            return depthLineIndex * dLine.FactorMmPerPtX;
        }

        /// <summary>
        /// Converts an X coordinate in millimeters to a depth-line array index.
        /// </summary>
        /// <param name="mmX">The X coordinate in millimeters.</param>
        /// <returns>The corresponding depth-line index, or -1 if the depth line is unavailable.</returns>
        public int GetDepthLineIndexFromXMm(int mmX)
        {
            var dLine = DepthLine;
            if (dLine == null)
                return -1;

            return (int)Math.Round(mmX * dLine.FactorMmPerPtX);
        }

        /// <summary>
        /// Converts a control X pixel coordinate into the nearest depth-line index.
        /// </summary>
        /// <param name="controlXPos">The X coordinate on the control (in pixels).</param>
        /// <returns>The corresponding depth-line index, or -1 if the depth line is unavailable.</returns>
        public int GetDepthLineIndexFromControlX(int controlXPos)
        {
            var dLine = DepthLine;
            if (dLine == null)
                return -1;

            float xRange = XRange;
            // With no X range this divides by zero.
            float widthFactor = DrawArea.Width / xRange * (dLine.WidthAbs / xRange);
            return (int)Math.Round(controlXPos / (dLine.FactorMmPerPtX * widthFactor));
        }

        /// <summary>
        /// Calculates the X coordinate on the control corresponding to a depth-line index.
        /// </summary>
        /// <param name="indexX">The integer depth-line index.</param>
        /// <returns>The X position in control coordinates.</returns>
        public float GetControlXFromDepthLineIndex(int indexX)
        {
            return GetControlXFromDepthLineIndex((float)indexX);
        }

        /// <summary>
        /// Calculates the X coordinate on the control corresponding to a (sub-pixel) depth-line index.
        /// </summary>
        /// <param name="indexX">The floating-point depth-line index.</param>
        /// <returns>The X position in control coordinates.</returns>
        public float GetControlXFromDepthLineIndex(float indexX)
        {
            float factorValue = DepthLine?.FactorMmPerPtX ?? 0;
            return indexX * factorValue * XFactor;
        }

        /// <summary>
        /// Calculates the Y coordinate on the control corresponding to a depth-line index.
        /// </summary>
        /// <param name="indexX">The depth-line index whose depth value should be converted.</param>
        /// <returns>The Y position in control coordinates.</returns>
        public float GetControlYFromDepthLineIndex(int indexX)
        {
            // The index is not bounds-checked; an invalid index throws.
            float value = DepthLine?.Line?[indexX].DepthValue ?? 0;
            return GetControlYFromMm(value);
        }

        /// <summary>
        /// Calculates the full 2D control coordinate from a depth-line index.
        /// </summary>
        /// <param name="index">The depth-line index.</param>
        /// <returns>A <see cref="PointF"/> representing the coordinate on the control.</returns>
        public PointF GetControlPosFromDepthLineIndex(int index)
        {
            return new PointF(GetControlXFromDepthLineIndex(index), GetControlYFromDepthLineIndex(index));
        }

        /// <summary>
        /// Converts a physical measurement position (in millimeters) to a 2D control coordinate.
        /// </summary>
        /// <param name="pointMm">The position in millimeters.</param>
        /// <returns>A <see cref="PointF"/> representing the coordinate on the control.</returns>
        public PointF GetControlPosFromMmPos(PointF pointMm)
        {
            return GetControlPosFromMmPos(pointMm.X, pointMm.Y);
        }

        /// <summary>
        /// Converts physical measurement coordinates (in millimeters) to control coordinates.
        /// </summary>
        /// <param name="xMm">The X position in millimeters.</param>
        /// <param name="yMm">The Y position in millimeters.</param>
        /// <returns>A <see cref="PointF"/> representing the coordinate on the control.</returns>
        public PointF GetControlPosFromMmPos(float xMm, float yMm)
        {
            return new PointF(GetControlXFromMm(xMm), GetControlYFromMm(yMm));
        }

        /// <summary>
        /// Converts a horizontal millimeter position to a control X coordinate using the X scaling factor.
        /// </summary>
        /// <param name="xMm">The X position in millimeters.</param>
        /// <returns>The corresponding X coordinate on the control.</returns>
        public float GetControlXFromMm(float xMm)
        {
            float factorValue = DepthLine?.FactorMmPerPtX ?? 0;
            return xMm * factorValue * XFactor;
        }

        /// <summary>
        /// Converts a vertical millimeter position to a control Y coordinate using the Y scaling factor.
        /// </summary>
        /// <param name="yMm">The Y position in millimeters.</param>
        /// <returns>The corresponding Y coordinate on the control.</returns>
        public float GetControlYFromMm(float yMm)
        {
            return DrawArea.Bottom - yMm * YFactor;
        }

        /// <summary>
        /// Converts a millimeter-based size to a control size based on X/Y resolution factors.
        /// </summary>
        /// <param name="sizeMm">The measured size in millimeters.</param>
        /// <returns>A <see cref="SizeF"/> object representing the scaled dimensions in control coordinates.</returns>
        public SizeF GetControlSizeFromMmSize(SizeF sizeMm)
        {
            return GetControlSizeFromMmSize(sizeMm.Width, sizeMm.Height);
        }

        /// <summary>
        /// Converts a millimeter-based size to a control size based on X/Y resolution factors.
        /// </summary>
        /// <param name="widthMm">The width in millimeters.</param>
        /// <param name="heightMm">The height in millimeters.</param>
        /// <returns>A <see cref="SizeF"/> object representing the scaled dimensions in control coordinates.</returns>
        public SizeF GetControlSizeFromMmSize(float widthMm, float heightMm)
        {
            // The size runs through the position mapping, so the height includes DrawArea.Bottom
            // and is not a pure scale.
            return new SizeF(GetControlPosFromMmPos(widthMm, heightMm));
        }

        /// <summary>
        /// Converts a millimeter-based rectangle to its corresponding control rectangle.
        /// </summary>
        /// <param name="areaMm">The rectangle defined in millimeters.</param>
        /// <returns>A <see cref="RectangleF"/> representing the scaled placement and size in control coordinates.</returns>
        public RectangleF GetControlAreaFromMmArea(RectangleF areaMm)
        {
            return new RectangleF(GetControlPosFromMmPos(areaMm.Location), GetControlSizeFromMmSize(areaMm.Size));
        }

        /// <summary>
        /// Locates the tread sector overlapping the specified control position.
        /// </summary>
        /// <param name="controlPos">The mouse position or interaction point in control coordinates.</param>
        /// <returns>The matching <see cref="TreadSector"/> instance, or null if no intersection exists.</returns>
        public TreadSector FindSectorByControlPos(Point controlPos)
        {
            var tire = Tire;
            var sectorMp = SectorMpoint;
            if (sectorMp == null || tire == null)
                return null;

            // Convert horizontal control position → depth-line index → mm → tire bitmap X index.
            float xDepthLine = GetMMFromDepthLineIndex(GetDepthLineIndexFromControlX(controlPos.X));
            // The mm value is mapped to a tire index at Y = 0; only the X component is used.
            int tireXIndex = (int)Math.Round(tire.GetIndex(xDepthLine, 0).X);

            // Select the first sector whose tire-index area contains this X position. Y is irrelevant because sectors span the full vertical range.
            return sectorMp.Sectors.FirstOrDefault(sector => sector.AreaIdx.Contains(new Point(tireXIndex, sector.AreaIdx.Top)));
        }

        /// <summary>
        /// Returns the control-space area of the selected tread sector.
        /// </summary>
        public RectangleF GetControlAreaFromSector(TreadSector sector)
        {
            BaseTireMap tire = Tire;
            if (SectorMpoint == null || tire == null)
                return RectangleF.Empty;
            
            // The return value of this call is not used.
            tire.GetAbsolute(Rectangle.Round(sector.AreaIdx));

            // convert the tire-index rectangle back into the depth-line index domain
            int lineAreaStartX = (int)Math.Round(GetDepthLineIndexFromTireIndex(sector.AreaIdx.Left));
            int lineAreaStopX = (int)Math.Round(GetDepthLineIndexFromTireIndex(sector.AreaIdx.Right));

            float startX = GetControlPosFromDepthLineIndex(lineAreaStartX).X;
            float stopX = GetControlPosFromDepthLineIndex(lineAreaStopX).X;
            var area = new RectangleF(startX, DrawArea.Y, stopX - startX, DrawArea.Height);
            return area;
        }

        /// <summary>
        /// Maps a horizontal tire-bitmap X coordinate into the corresponding depth-line index.
        /// Applies interpolation based on physical millimeter conversion factors.
        /// </summary>
        public float GetDepthLineIndexFromTireIndex(float xTireIndex)
        {
            var depthLine = DepthLine;
            var tire = Tire;
            if (depthLine == null || tire == null)
                return -1;

            // get x as absolute
            float x = tire.GetAbsolute(xTireIndex, 0).X;

            // get index x and convert
            float xIndex = depthLine.GetIndexByMm(x);

            // avoid going past the last valid point of the depth line
            if (xIndex > depthLine.Length - 1)
                xIndex = depthLine.Length - 1;

            return xIndex;
        }

        /// <summary>
        /// Converts a depth-point frequency count into a percentage relative to the maximum frequency within the tread.
        /// </summary>
        /// <param name="frequency">Number of depth points measured at a given position.</param>
        /// <returns>The ratio of <paramref name="frequency"/> to the maximum frequency, where <c>1</c> represents the maximum.</returns>
        public float GetFrequencyPercentage(int frequency)
        {
            // if no frequency range exists, return full percentage to avoid division by zero
            if (MaxValueFrequencyInTread == 0)
                return 1.0f;

            // Gives 1 at the tread maximum; frequencies outside the tread can exceed 1.
            return frequency / (float)MaxValueFrequencyInTread;
        }

        /// <summary>
        /// Converts a frequency count into an RGBA color based on its relative density within the tire.
        /// </summary>
        /// <param name="frequency">The number of recorded depth points at a position.</param>
        /// <returns>A <see cref="Color"/> whose alpha channel increases with higher frequency values.</returns>
        public Color GetColorFromFrequency(int frequency)
        {
            // Maps 0..1 to alpha 55..255, e.g. 0.5 gives 155; values above 1 are capped at 255 and
            // negative ones are not clamped.
            int alpha = (int)Math.Round(GetFrequencyPercentage(frequency) * 200 + 55);
            if (alpha > 255) 
                alpha = 255;
            return Color.FromArgb(alpha, 255, 255, 255);
        }

        /// <summary>
        /// Gets the visual rating color associated with a tire's depth reading.
        /// </summary>
        public Color GetRatingColor(ERatingLevel ratingLevel)
        {
            // IsOk is checked first, so any level it accepts is green before the Marginal and Bad
            // cases are compared.
            if (ratingLevel.IsOk()) return Colors.GoodGreen;
            if (ratingLevel == ERatingLevel.Marginal) return Colors.MarginalYellow;
            if (ratingLevel == ERatingLevel.Bad) return Colors.BadRed;
            return Color.White;
        }
    }
}
