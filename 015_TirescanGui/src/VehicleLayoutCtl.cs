/*
 * Draws a vehicle tire layout and places numbered order signs beside the tires to show a scan
 * sequence. The drawing is delegated to a BaseVehicleLayoutRenderer, whose image is centred in the
 * control. Mouse input is mapped back to tires, axles, signs or the vehicle area.
 * UpdateControlLayout is the central step, run from the property setters and on resize. It feeds
 * the layout to the renderer, takes the image size as FitSize, recentres the vehicle and then
 * rebuilds the signs. The signs must be rebuilt after the layout, because their positions derive
 * from the vehicle location and the renderer's tire areas.
 */
using LANNELIO;

using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;

using System.ComponentModel;

namespace Tirescan.Gui;

public class VehicleLayoutCtl : Control
{
    #region fields

    /// <summary>
    /// Captured once in the constructor; OnPaint draws nothing while this is true.
    /// </summary>
    private bool isInDesignMode;

    protected const int ORDER_SIGN_OFFSET = 0;
    protected const int ORDER_SIGN_HEIGHT_SINGLE = 27;
    protected const int ORDER_SIGN_WIDTH_SINGLE = 27;
    protected const int ORDER_SIGN_HEIGHT_TWIN = 27;
    protected const int ORDER_SIGN_WIDTH_TWIN = 32;
    protected const int ORDER_SIGN_BORDER_WIDTH = 3;
    /// <summary>
    /// 70 px extra width, about 35 px per side once the image is centred: with a 71 px margin the
    /// left edge sits at 35, so a 32 px twin sign placed at left − 32 starts at x = 3.
    /// </summary>
    protected const int VEHICLE_X_OFFSET = 35 * 2;

    private TireLayout? _tireLayout;

    /// <summary>
    /// Order signs keyed by tire position, positioned in control coordinates rather than renderer
    /// coordinates.
    /// </summary>
    private Dictionary<TirePosition, OrderSignRenderingElement> orderSignList = new();

    public BaseVehicleLayoutRenderer? _vehicleRenderer;
    private VehicleScanSequence? _scanSequence;

    private Size _fitSize = Size.Empty;

    private bool _highlightNextOrder;

    #endregion

    #region properties

    public Color CustomSequenceSignColor { get; set; } = Color.FromArgb(200, 200, 200);

    protected Point vehicleLayoutLocation { get; set; }

    /// <summary>
    ///     Layout to be drawn.
    /// </summary>
    [DefaultValue(null)]
    public TireLayout? TireLayout {
        // An explicitly set layout takes precedence; otherwise the renderer's own layout is
        // reported.
        get => this._tireLayout ?? this.VehicleLayoutRenderer?.Layout;
        set {
            this._tireLayout = value;
            this.UpdateControlLayout();
        }
    }

    [DefaultValue(null)]
    public BaseVehicleLayoutRenderer? VehicleLayoutRenderer {
        get => this._vehicleRenderer;
        set {
            this._vehicleRenderer = value;
            this.UpdateControlLayout();
            this.Invalidate();
        }
    }

    public TirePosition SelectedTire {
        // Reports TirePosition.Empty without a renderer; the setter is ignored without one and
        // only relayouts when the value changes.
        get => this.VehicleLayoutRenderer?.SelectedTire ?? TirePosition.Empty;
        set {
            if (this.VehicleLayoutRenderer is not null && value != this.VehicleLayoutRenderer.SelectedTire)
            {
                this.VehicleLayoutRenderer.SelectedTire = value;
                this.UpdateControlLayout();
            }
        }
    }

    [System.ComponentModel.DefaultValue(null)]
    public VehicleScanSequence? ScanSequence
    {
        get => this._scanSequence;
        set
        {
            this._scanSequence = value;
            this.UpdateOrderSigns();
            this.Invalidate();
        }
    }

    public bool IgnoreMeasurementStatus { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public KeyValuePair<TirePosition, LayoutState>[]? TireLayoutStatus {
        // Returns a copy, so editing the array does not change the renderer; use the setter to
        // replace the status.
        get => this.VehicleLayoutRenderer?.TireLayoutStatus.ToArray();
        set
        {
            // Setting requires a renderer; a null value just clears all statuses.
            if (this.VehicleLayoutRenderer == null) throw new("Can not set TireLayoutStatus because no vehicle renderer is set");
            this.VehicleLayoutRenderer.TireLayoutStatus.Clear();
            if (value is not null) foreach (var kvp in value) this.VehicleLayoutRenderer.TireLayoutStatus.Add(kvp.Key, kvp.Value);
            this.UpdateControlLayout();
        }
    }

    [DefaultValue("0; 0")]
    public Size FitSize
    {
        get => this._fitSize;
        // Applies the size only when AutoSize is on and the value is non-empty. The resulting
        // resize calls UpdateControlLayout again. That recursion stops because FitSize is then
        // unchanged and the equality check skips the second assignment.
        private set
        {
            if (value != this.FitSize)
            {
                this._fitSize = value;
                if (this.AutoSize && !value.IsEmpty) this.Size = value;
            }
        }
    }

    [DefaultValue(true)]
    public override bool AutoSize
    {
        get => base.AutoSize;
        set => base.AutoSize = value;
    }

    [DefaultValue(false)]
    public bool HighlightNextOrder
    {
        get => this._highlightNextOrder;
        set
        {
            if (value != this._highlightNextOrder)
            {
                this._highlightNextOrder = value;
                this.UpdateOrderSigns();
            }
        }
    }

    #endregion

    #region Events

    public event TireClickedEventHandler? TireClicked;
    public event AxleClickedEventHandler? AxleClicked;
    public event TireClickedEventHandler? OrderSignClicked;
    public event MouseEventHandler? VehicleClicked;

    #endregion

    public VehicleLayoutCtl()
    {
        this.DoubleBuffered = true;
        this.AutoSize = true;

        // Evaluated once here; changing design mode later has no effect on painting.
        this.isInDesignMode = this.IsDesignMode(true);
    }

    /// <summary>
    /// Unlike UpdateControlLayout, which blocks the calling thread via Invoke, this only posts the
    /// work to the UI thread and returns.
    /// </summary>
    public void BeginUpdateControlLayout()
    {
        if (this.InvokeRequired)
            this.BeginInvoke(this.UpdateControlLayout);
        else
            this.UpdateControlLayout();
    }

    public void UpdateControlLayout()
    {
        if (this.InvokeRequired)
        {
            this.Invoke(this.UpdateControlLayout);
            return;
        }

        if (this.VehicleLayoutRenderer is not null)
        {
            this.VehicleLayoutRenderer.Layout = this.TireLayout;


            // CreateLayout returns the rendered image size, which drives both FitSize and the
            // centring below.
            var imageSize = this.VehicleLayoutRenderer.CreateLayout();

            this.FitSize = imageSize + new Size(VEHICLE_X_OFFSET + 1, 0);

            // Centres the image: a 300×200 control with a 200×100 image puts the vehicle at (50,
            // 50).
            this.vehicleLayoutLocation = new(
                (int)((this.Width - imageSize.Width) / 2f),
                (int)((this.Height - imageSize.Height) / 2f));
        }

        this.UpdateOrderSigns();

        this.Invalidate();
    }

    protected IClickableRenderingElement[] GetAllClickableElements()
    {
        // Renderer elements come first and order signs last; callers must ensure a renderer is
        // set. OnMouseClick walks the list reversed, so signs are hit-tested first.
        var list = this.VehicleLayoutRenderer.GetRenderingElements().OfType<IClickableRenderingElement>().ToList();
        list.AddRange(this.orderSignList.Values);
        return list.ToArray();
    }

    protected TireRenderingElement[] GetAllClickableTires()
    {
        var renderer = this.VehicleLayoutRenderer;
        if (renderer is null) return Array.Empty<TireRenderingElement>();
        return renderer.GetRenderingElements().OfType<TireRenderingElement>().ToArray();
    }

    protected Point TranslateToVehiclePoint(Point ptOnControl)
    {
        // Converts control coordinates into the renderer's local coordinates, whose origin is the
        // vehicle image's top-left corner.
        return new(ptOnControl.X - this.vehicleLayoutLocation.X, ptOnControl.Y - this.vehicleLayoutLocation.Y);
    }

    private Rectangle GetVehicleImageArea()
    {
        // Sized by the renderer's FitSize rather than the size returned from CreateLayout; both
        // paint and hit-testing use this rectangle.
        var size = this.VehicleLayoutRenderer is not null ? this.VehicleLayoutRenderer.FitSize : Size.Empty;
        return new(this.vehicleLayoutLocation.X, this.vehicleLayoutLocation.Y, size.Width, size.Height);
    }

    private void UpdateOrderSigns()
    {
        // Builds a fresh dictionary and swaps it in at the end, so the previous signs are dropped
        // entirely on each rebuild.
        Dictionary<TirePosition, OrderSignRenderingElement> signList = new();
        var seq = this.ScanSequence;
        if (seq is not null)
        {
            int x, y;
            var vehImageArea = this.GetVehicleImageArea();
            var leftX = vehImageArea.Left;
            var rightX = vehImageArea.Right;

            var twinSignList = new Dictionary<TirePosition, TwinTireOrderNumber>();
            var actTireElements = this.GetAllClickableTires();
            // Running number shown on signs. It counts only tires whose text is shown, so a
            // sequence of A (shown), B (not in threshold), C yields 1, none, 2.
            var orderOffset = 0;

            foreach (var tireMap in seq.SequenceList)
            {
                if (tireMap is null) continue;

                var tireLoc = tireMap.GetLocation();

                // Left signs end at the image's left edge and right signs start at its right edge;
                // tires without a left or right axle position get no sign.
                if (tireLoc.AxlePos == ESide.Left)
                    x = leftX - ORDER_SIGN_WIDTH_TWIN;
                else if (tireLoc.AxlePos == ESide.Right)
                    x = rightX;
                else
                    continue;

                var isSelectedTire = this.HighlightNextOrder && tireMap == seq.GetCurrent();

                // A tire outside the threshold keeps its place but shows no number, unless
                // IgnoreMeasurementStatus is set.
                var hideText = !this.IgnoreMeasurementStatus && tireMap.MeasureStatus == EMeasurementStatus.TireNotInTreshold;
                if (!hideText) orderOffset++;

                var actTire = actTireElements.FirstOrDefault((v) => v.ClickObject == tireLoc);
                // Skipped after the counter was advanced, so a tire absent from the renderer still
                // uses up a number.
                if (actTire is null) continue;

                // Twin tires share one sign per axle side, collected under a key whose twin type
                // is Single.
                if (tireLoc.TwinTirePos == ETwinType.Outside || tireLoc.TwinTirePos == ETwinType.Inside)
                {
                    y = actTire.Area.Y + vehImageArea.Y + (int)((actTire.Area.Height - ORDER_SIGN_HEIGHT_TWIN) / 2f);

                    var twinSignLoc = new TirePosition(tireLoc.Axle, tireLoc.AxlePos, ETwinType.Single, default(EVehicleSegment));
                    if (!twinSignList.TryGetValue(twinSignLoc, out var twinOrderNumber))
                    {
                        twinOrderNumber = new TwinTireOrderNumber();
                        twinSignList[twinSignLoc] = twinOrderNumber;
                    }

                    // Null means that twin has not been seen yet, while "" means it was seen but
                    // its number is hidden.
                    if (tireLoc.TwinTirePos == ETwinType.Inside)
                        twinOrderNumber.InnerOrderNumber = hideText ? "" : orderOffset.ToString();
                    else
                        twinOrderNumber.OuterOrderNumber = hideText ? "" : orderOffset.ToString();

                    // The selection stays set once either twin of the pair is the current tire.
                    if (isSelectedTire) twinOrderNumber.Selected = true;

                    // The shared sign is created only after both twins have been seen, positioned
                    // on whichever twin completed the pair.
                    if (twinOrderNumber.InnerOrderNumber is not null && twinOrderNumber.OuterOrderNumber is not null)
                    {
                        string orderText;

                        // The text follows the physical left-to-right order of the tires:
                        // outer/inner on the left side, inner/outer on the right.
                        if (tireLoc.AxlePos == ESide.Left)
                            orderText = twinOrderNumber.OuterOrderNumber + "/" + twinOrderNumber.InnerOrderNumber;
                        else if (tireLoc.AxlePos == ESide.Right)
                            orderText = twinOrderNumber.InnerOrderNumber + "/" + twinOrderNumber.OuterOrderNumber;
                        else continue;

                        // For twins the custom-sequence check matches by axis location; single
                        // tires below use exact Single matching.
                        var customSequence = seq.SequenceWay.CustomSequence is not null && seq.SequenceWay.CustomSequence.Any((seq) => seq.Equals(twinSignLoc, ETirePositionMatching.AxisLocation));

                        y = actTire.Area.Y + vehImageArea.Y + (int)((actTire.Area.Height - ORDER_SIGN_HEIGHT_TWIN) / 2f);
                        signList[tireLoc] = new(this, "TwinOrderSign_" + tireLoc, tireLoc,
                            new(x, y, ORDER_SIGN_WIDTH_TWIN, ORDER_SIGN_HEIGHT_TWIN))
                        {
                            IsSelected = twinOrderNumber.Selected,
                            IsCustomSequence = customSequence,
                            CustomSequenceColor = this.CustomSequenceSignColor,
                            CustomSequenceBorderWidth = ORDER_SIGN_BORDER_WIDTH,
                            SequenceText = orderText
                        };
                    }
                }
                else if (!hideText)
                {
                    y = actTire.Area.Y + vehImageArea.Y + (int)((actTire.Area.Height - ORDER_SIGN_HEIGHT_SINGLE) / 2f);

                    // Recomputed with the narrower single-sign width, so single signs still end
                    // exactly at the image edge.
                    if (tireLoc.AxlePos == ESide.Left)
                        x = leftX - ORDER_SIGN_WIDTH_SINGLE;
                    else if (tireLoc.AxlePos == ESide.Right)
                        x = rightX;
                    else continue;

                    var customSequence = seq.SequenceWay.CustomSequence is not null && seq.SequenceWay.CustomSequence.Any((seq) => seq.Equals(tireLoc, ETirePositionMatching.Single));

                    signList[tireLoc] = new(this, "SingleOrderSign_" + tireLoc, tireLoc,
                        new(x, y, ORDER_SIGN_WIDTH_SINGLE, ORDER_SIGN_HEIGHT_SINGLE))
                    {
                        IsSelected = isSelectedTire,
                        IsCustomSequence = customSequence,
                        CustomSequenceColor = this.CustomSequenceSignColor,
                        CustomSequenceBorderWidth = ORDER_SIGN_BORDER_WIDTH,
                        SequenceText = orderOffset.ToString()
                    };
                }
            }
        }

        this.orderSignList = signList;
    }

    protected bool IsPointInVehicleImageArea(Point point)
    {
        var imgRect = this.GetVehicleImageArea();
        return imgRect.Contains(point);
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        if (this.VehicleLayoutRenderer is not null)
        {
            var inVehicleImageArea = this.IsPointInVehicleImageArea(e.Location);
            // Reversed so elements added last, the order signs, win over renderer elements beneath
            // them.
            foreach (var el in this.GetAllClickableElements().Reverse())
            {
                var location = e.Location;
                // Renderer-owned elements are tested only inside the image area and in translated
                // coordinates; order signs use control coordinates.
                if (el.Parent == this.VehicleLayoutRenderer)
                {
                    if (!inVehicleImageArea) continue;
                    location = this.TranslateToVehiclePoint(location);
                }

                if (el.ContainsPoint(location))
                {
                    if (el is TireRenderingElement aTire)
                    {
                        this.TireClicked?.Invoke(aTire, new(aTire.ClickObject, e));
                        return;
                    }

                    if (el is AxleRenderingElement aAxle)
                    {
                        this.AxleClicked?.Invoke(aAxle, new(aAxle.ClickObject, e));
                        return;
                    }

                    if (el is OrderSignRenderingElement aOrder)
                    {
                        this.OrderSignClicked?.Invoke(aOrder, new(aOrder.ClickObject, e));
                        return;
                    }

                    // A hit on any other element type stops the search without raising an element
                    // event.
                    break;
                }
            }

            // Raised only when no tire, axle or sign handled the click, because those cases return
            // and also skip base.OnMouseClick.
            if (inVehicleImageArea) this.VehicleClicked?.Invoke(this, e);
        }

        base.OnMouseClick(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        if (this.VehicleLayoutRenderer is not null)
        {
            var actCursor = Cursors.Default;
            var inVehicleImageArea = this.IsPointInVehicleImageArea(e.Location);
            // Shows the hand cursor over any clickable element, so the iteration order does not
            // matter here.
            foreach (var el in this.GetAllClickableElements())
            {
                var location = e.Location;
                if (el.Parent == this.VehicleLayoutRenderer)
                {
                    if (!inVehicleImageArea) continue;
                    location = this.TranslateToVehiclePoint(location);
                }

                if (el.ContainsPoint(location))
                {
                    actCursor = Cursors.Hand;
                    break;
                }
            }

            this.Cursor = actCursor;
        }

        base.OnMouseMove(e);
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);
        // Recentres the vehicle and the signs whenever the control is resized.
        this.UpdateControlLayout();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        if (this.isInDesignMode) return;
        if (this.VehicleLayoutRenderer is null) return;
        // A zero FitSize means no layout has been computed yet, so nothing is drawn.
        if (this.FitSize.Width == 0 || this.FitSize.Height == 0) return;

        e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
        e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        e.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
        e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

        var vehImageArea = this.GetVehicleImageArea();

        // The renderer is redrawn into a new bitmap on every paint and disposed after use.
        using var vehicleImage = new Bitmap(vehImageArea.Width, vehImageArea.Height);
        this.VehicleLayoutRenderer.DrawToBitmap(vehicleImage);

        e.Graphics.DrawImage(vehicleImage, vehImageArea);

        // Signs are drawn after the vehicle image, so they appear on top of it.
        foreach (var el in this.orderSignList.Values) el.Draw(e.Graphics);
    }
}

/// <summary>
/// Collects the numbers of one twin pair until both are known; the pair's shared sign is created
/// only then.
/// </summary>
internal class TwinTireOrderNumber
{
    public string? InnerOrderNumber { get; set; }
    public string? OuterOrderNumber { get; set; }
    public bool Selected { get; set; }
}

/// <summary>
/// Carries the mouse button, click count, position and wheel delta of the original event, plus the
/// tire position that was hit.
/// </summary>
public class TireClickedEventArgs : MouseEventArgs
{
    public TirePosition TirePosition { get; }

    public TireClickedEventArgs(TirePosition tirePosition, MouseEventArgs eventArgs) : this(tirePosition,
        eventArgs.Button,
        eventArgs.Clicks, eventArgs.X, eventArgs.Y, eventArgs.Delta)
    {
    }

    public TireClickedEventArgs(TirePosition tirePosition, MouseButtons button, int clicks, int x, int y, int delta) :
        base(button, clicks, x, y, delta)
    {
        this.TirePosition = tirePosition;
    }
}
