/*
 * Shows one tire map as an interactive, zoomable analysis view. The user can measure on it, crop
 * it or erase parts of it. The Map setter and ViewMode choose displayedMap; UpdateRanges derives
 * the axis and Z bounds from it; UpdateUI renders an image on a pool thread and sets scaleX and
 * scaleY, which every map, image and control conversion then depends on. Mouse moves feed
 * MapSelectionPoint, the coordinate readouts, the tick-mark value labels, the cross profile and a
 * preview measure label. SetToolMode is the switch for interaction state and toolbar enabling.
 * Events from the controller and the measure-point collection are marshalled back to the UI thread
 * before labels are added, removed or recalculated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using LANNELIO;
using Tirescan.Data;

using Tirescan.Core;
using Tirescan.Extension;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using Controller = Tirescan.Core.Controller;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace Tirescan.Gui
{
	/// <summary>
	/// Implements INotifyPropertyChanged so the Minimum and Maximum properties can be data-bound to
	/// the tick marks and the cross profile in OnLoad; each setter raises PropertyChanged only when
	/// the value really changes.
	/// </summary>
	public class AnalysisView : UserControl, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Interaction mode set only through SetToolMode; None re-enables every toolbar, while the
		/// other modes disable tools that would conflict until the user accepts, aborts or presses
		/// Escape.
		/// </summary>
		public enum EToolMode
		{
			None,
			Cropping,
			Erase,
			MeasureDepth,
			MeasureDepthStamp,
			MeasurePointToPoint,
			MeasureRaw
		}

		/// <summary>
		/// Bit flags, so the Standard and Envelope layers can be toggled independently with XOR
		/// from the context menu.
		/// </summary>
		[Flags]
		enum EViewMode : short
		{
			Standard = 0x01,
			Envelope = 0x02,
			Depths = 0x04,
			/// <summary>
			/// Equals 0x05; the ViewMode setter and UpdateUI treat this combination as a separate
			/// rating mode rather than as two active layers.
			/// </summary>
			TireRatingImage = Standard | Depths,
		}

		#region events

		/// <summary>
		/// RangeChanged is raised right after MinimumChanged or MaximumChanged by the color bar
		/// handlers, so a subscriber to RangeChanged alone sees every change.
		/// </summary>
		public virtual event EventHandler RangeChanged;
		public virtual event EventHandler MinimumChanged;
		public virtual event EventHandler MaximumChanged;
		public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Re-raised at the end of mapBox_Paint, after all overlays are drawn, so subscribers paint
		/// on top of the measure graphics.
		/// </summary>
		public virtual event PaintEventHandler ImageBoxPaint;

		#endregion

		#region fields
		
		/// <summary>
		/// Ratio between rendered image pixels and map cells, copied from the last MapImage built
		/// in UpdateUI, or reset to 1 there when no image is built; every map, image and control
		/// conversion divides or multiplies by these two fields.
		/// </summary>
		private float scaleX = 1f;
		private float scaleY = 1f;
		private Pen fixLinePen = new Pen(Color.FromArgb(128,Color.CadetBlue)) { DashStyle = DashStyle.Dash, DashPattern = new float[] { 5, 2 } };
		/// <summary>
		/// Shared dashed pen, drawn over a white line by DrawDottedLine and used for the vertical
		/// cursor line in the cross profile.
		/// </summary>
		private Pen tickMarkIndicatorPen = new Pen(Color.FromArgb(128, Color.Black)) { DashStyle = DashStyle.Dash, DashPattern = new float[] { 5, 2 } };
		/// <summary>
		/// True until the first mouse move over the map box; while it stays true, resizing the
		/// control re-fits the zoom and re-places all labels.
		/// </summary>
		private bool autoZoom = true;
		/// <summary>
		/// Cleared at the end of the first UpdateUI run; only that run creates labels for measure
		/// points already stored in the map, and later points arrive through MeasurePointAdded.
		/// </summary>
		private bool initialising = true;
		private DataPoint currentMeasurePoint;
		/// <summary>
		/// Wired in OnLoad to compute stamp-depth previews off the UI thread; its completion
		/// handler restarts it whenever a newer mouse location was recorded during the run.
		/// </summary>
		private BackgroundWorker workerMeasurePreview = new BackgroundWorker();
		/// <summary>
		/// Last mouse position in map-box control coordinates; the erase brush preview reads it
		/// while painting, and the preview worker consumes and clears it.
		/// </summary>
		private PointF lastMouseLocation = PointF.Empty;
		/// <summary>
		/// Press position for telling clicks from drags; mouseWasMoved becomes true once the
		/// pointer leaves a 10-pixel margin around it, and clicks are ignored from then on.
		/// </summary>
		private Point mouseDownPos;
		private bool mouseWasMoved;
		/// <summary>
		/// Erase squares in image coordinates, collected while erasing, painted in the invalid
		/// color and converted to map rectangles on Accept; SetToolMode clears them on every call.
		/// </summary>
		List<Rectangle> eraserImageLocations = new List<Rectangle>();
		/// <summary>
		/// Controller singleton assigned in the constructor; all measuring, envelope and map edits
		/// go through it.
		/// </summary>
		protected Controller controller;
		/// <summary>
		/// Index of the preview measure point that the next mouse move positions; each intermediate
		/// click advances it, and the click on the last point commits the measure.
		/// </summary>
		private int previewLocations = 0;
        /// <summary>
        /// Preview label built from the current tool mode's measure; it follows the cursor, is
        /// replaced by every SetToolMode call and is null when the factory creates no label.
        /// </summary>
        private MeasureLabel previewLabel;
		#endregion

		#region attributes

		/// <summary>
		/// Number of decimals used for every displayed value: readouts, size labels, tick labels
		/// and the stamp diameter.
		/// </summary>
		public int DecimalPlaces { get; set; } = 2;
		
		private RectangleF oldMapRegion;
		/// <summary>
		/// The map actually rendered and sampled for ranges, profiles and tick labels; depending on
		/// ViewMode it is Map, its envelope, its depth map or null.
		/// </summary>
		private RasteredMap displayedMap;
		/// <summary>
		/// Side length, in image pixels, of the square erase brush; taken from trackErazerSize by
		/// UpdateEraserSize.
		/// </summary>
		private int eraserSize;
		private EViewMode _viewMode = EViewMode.Standard;
		/// <summary>
		/// Raw map cell under the cursor, before the fix-point override; Empty means there is no
		/// selection.
		/// </summary>
		private PointF _mapSelectionPoint = Point.Empty;
		/// <summary>
		/// Screen position of the selection, cached so the cross-profile paint can convert it into
		/// its own client coordinates.
		/// </summary>
		private Point _screenSelectionPoint = Point.Empty;
		/// <summary>
		/// Reference point in map cells for the relative readouts; the X and Y axes are
		/// independent, and 0 on an axis means that axis is not held.
		/// </summary>
		private PointF _fixPoint = PointF.Empty;

		#endregion

		#region properties
        private BaseTireMap _map;
		private EToolMode _toolMode;

		/// <summary>
		/// Moving the measure-point handlers from the old map to the new one keeps label creation
		/// and removal tied to the displayed map; assigning the same instance does nothing.
		/// </summary>
		private BaseTireMap Map
		{
			get
			{
				return _map;
			}
			set
			{
				if (_map != value)
				{
					// Unsubscribe first, so the previous map's collection can no longer add or
					// remove labels in this view.
					if (Map != null)
					{
						Map.MeasurePoints.MeasurePointAdded -= MeasurePoints_MeasurePointAdded;
						Map.MeasurePoints.MeasurePointRemoved -= MeasurePoints_MeasurePointRemoved;
					}

					_map = value;
				
					if (Map != null)
					{
						Map.MeasurePoints.MeasurePointAdded += MeasurePoints_MeasurePointAdded;
						Map.MeasurePoints.MeasurePointRemoved += MeasurePoints_MeasurePointRemoved;
					}
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// The setter always recomputes displayedMap, even when the value is unchanged, which
		/// UpdateMap relies on by assigning ViewMode to itself.
		/// </summary>
		private EViewMode ViewMode
		{
			get { return _viewMode; }
			set
			{
				_viewMode = value;

				RasteredMap map = null;

				// A combination not listed here, such as Depths with Envelope (0x06), reaches
				// default and leaves displayedMap null, so UpdateUI then renders no image.
				switch (ViewMode)
				{
					case EViewMode.Standard:
						map = Map;
						break;
					case EViewMode.Envelope:
						map = controller.GetEnvelope(Map);
						break;
					// With both Standard and Envelope set, the envelope is still the displayed
					// map; UpdateUI draws a grayscale of the raw map over it.
					case EViewMode.Standard | EViewMode.Envelope:
						map = controller.GetEnvelope(Map);
						break;
					case EViewMode.Depths:
						// The depth map is fetched from the controller, which creates it on first
						// request.
						map = controller.GetOrCreateDepthMap(Map);
						break;
					case EViewMode.TireRatingImage:
						map = Map;
						break;
					default:
						break;
				}

				displayedMap = map;
			}
		}

        /// <summary>
        /// Read-only; change the mode only through SetToolMode, so that toolbar state, erase areas
        /// and the preview label stay consistent with it.
        /// </summary>
        private EToolMode ToolMode
        {
            get { return _toolMode; }
        }

        /// <summary>
        /// The getter replaces each axis held by FixPoint with the held value: a stored (120, 40)
        /// with FixPoint (0, 75) returns (120, 75), so the cross-profile row and tick labels stay
        /// on row 75 while the cursor moves.
        /// </summary>
        public PointF MapSelectionPoint
        {
            get
            {
                var point = _mapSelectionPoint;
                if (FixPoint.X != 0) point.X = FixPoint.X;
                if (FixPoint.Y != 0) point.Y = FixPoint.Y;
                return point;
            }
            // The setter stores the raw cursor cell, converts it to screen pixels for
            // ScreenSelectionPoint and repaints all three tick-mark axes so their value labels
            // follow.
            set
            {
                if (value != _mapSelectionPoint)
                {
                    _mapSelectionPoint = value;
                    var point = GetPointToControl(value);
                    // An Empty value maps to Point.Empty instead of being converted, so a cleared
                    // selection produces no screen position.
                    _screenSelectionPoint = value.IsEmpty ? Point.Empty : mapBox.PointToScreen(new Point((int)Math.Round(point.X), (int)Math.Round(point.Y)));
                    tickMarkX.Invalidate();
                    tickMarkZ.Invalidate();
                    tickMarkY.Invalidate();
                }
            }
        }

        private Point ScreenSelectionPoint
        {
            get { return _screenSelectionPoint; }
        }

        public Color ImageBackColor
        {
            get { return mapBox.BackColor; }
            set
            {
                mapBox.BackColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Repaints the map box on change so the dotted hold lines are redrawn at the new position
        /// or removed.
        /// </summary>
        private PointF FixPoint
        {
            get { return _fixPoint; }
            set
            {
                if (value != _fixPoint)
                {
                    _fixPoint = value;
                    mapBox.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the measure image.
        /// </summary>
        /// <value>The measure image.</value>
        public MapImage MeasureImage
        {
            get { return mapBox.MapImage; }
            set
            {
                mapBox.MapImage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the image zoom factor.
        /// </summary>
        /// <value>The image zoom factor.</value>
        public float ZoomFactor
        {
            // mapBox.Zoom is an integer percentage, so the factor is multiplied by 100 and
            // rounded; for example 0.5 becomes 50.
            get { return Convert.ToSingle(mapBox.ZoomFactor); }
            set
            {
                mapBox.Zoom = (int) Math.Round(value * 100);
                OnPropertyChanged();
            }
        }

        public CrossProfileControl CrossProfileBottom
        {
            get { return ctlCrossSectionBottom; }
        }

       
        /// <summary>
        /// NaN until UpdateRanges runs, meaning no range is known; UpdateUI shows a width of 0
        /// while either X bound is NaN.
        /// </summary>
        private float _minimumX = float.NaN;
        public float MinimumX
        {
            get { return _minimumX; }
            set
            {
                if (value != _minimumX)
                {
                    _minimumX = value;
                    OnPropertyChanged();
                }
            }
        }
        private float _maximumX = float.NaN;
        public float MaximumX
        {
            get { return _maximumX; }
            set
            {
                if (value != _maximumX)
                {
                    _maximumX = value;
                    OnPropertyChanged();
                }
            }
        }
        private float _minimumY = float.NaN;
        public float MinimumY
        {
            get { return _minimumY; }
            set
            {
                if (value != _minimumY)
                {
                    _minimumY = value;
                    OnPropertyChanged();
                }
            }
        }
        private float _maximumY = float.NaN;
        public float MaximumY
        {
            get { return _maximumY; }
            set
            {
                if (value != _maximumY)
                {
                    _maximumY = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// The Z bounds are also the false-color range: the color bar writes them, and UpdateUI
        /// renders only while MinimumZ is below MaximumZ.
        /// </summary>
        private float _minimumZ = float.NaN;
        public float MinimumZ
        {
            get { return _minimumZ; }
            set
            {
                if (value != _minimumZ)
                {
                    _minimumZ = value;
                    OnPropertyChanged();
                }
            }
        }
        private float _maximumZ = float.NaN;
        public float MaximumZ
        {
            get { return _maximumZ; }
            set
            {
                if (value != _maximumZ)
                {
                    _maximumZ = value;
                    OnPropertyChanged();
                }
            }
        }

		#endregion properties

		#region methods

		/// <summary>
		/// Order matters: controls are created and the axis decorations collapsed, settings are
		/// applied, and then the map is assigned so its events are hooked before UpdateMap derives
		/// displayedMap and ranges and SetToolMode(None) builds the initial toolbar state.
		/// </summary>
		public AnalysisView(BaseTireMap map)
		{
			InitializeComponent();

			trackColorBar.SetColors(ColorBarControl.EGradients.BlueRedWithBlack);
			// Zero ranges and sizes hide the axes and the profile until the first zoom or scroll
			// event sizes them to the image region.
			tickMarkX.Minimum = tickMarkX.Maximum = 0;
			tickMarkY.Minimum = tickMarkY.Maximum = 0;
			tickMarkZ.Minimum = tickMarkZ.Maximum = 0;
			tickMarkX.Width = 0;
			tickMarkY.Height = 0;
			tickMarkZ.Height = 0;
			ctlCrossSectionBottom.Width = 0;
            toolStripAcceptChanges.Visible = false;

            DoubleBuffered = true;
            // change DoubleBuffered on panel because there is not public settter
            typeof(Panel).InvokeMember("DoubleBuffered", System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, panelCrossSectionBottom, new object[] { true });

            SetOriginLabel(0, 0);
            // Track-bar values are hundredths of a millimetre, so a configured minimum of 0.1 mm
            // becomes 10.
            trackStampDiameter.Minimum = (int)(MeasurementSettings.Default.StampDiameterMin * 100);
            trackStampDiameter.Maximum = (int)(MeasurementSettings.Default.StampDiameterMax * 100);
            var val = MeasurementSettings.Default.StampDiameter;
            if (val < MeasurementSettings.Default.StampDiameterMin || val > MeasurementSettings.Default.StampDiameterMax)
            {
                // A stored diameter outside the configured limits is replaced by the midpoint of
                // the track-bar range, converted to mm.
                MeasurementSettings.Default.StampDiameter = (trackStampDiameter.Maximum + trackStampDiameter.Minimum) / 200f;
            }

            // Ctrl+H toggles the horizontal hold line and Ctrl+J the vertical one, the same
            // actions as Shift-click and Ctrl-click on the map.
            cbtnFixHorizontal.ShortcutKeys = Keys.Control | Keys.H;
            cbtnFixVertical.ShortcutKeys = Keys.Control | Keys.J;

		    // Admin mode overrides the configured limits with 3..500 hundredths (0.03 to 5 mm),
		    // marks the image border and shows the raw measure tool.
		    if (GuiController.Instance.AdminMode)
		    {
                mapBox.ImageBorderStyle = ImageBoxBorderStyle.FixedSingle;
                trackStampDiameter.Minimum = 3;
                trackStampDiameter.Maximum = 500;
                btnChangeView.BackColor = Color.Red;
                btnMeasureRaw.Visible = true;
            }
		    else
		    {
		        btnChangeView.Visible = false;
                btnMeasureRaw.Visible = false;
            }

            // The envelope raw-data export is offered only in service mode.
            tbtnExportRawDataEnvelope.Visible = GuiController.Instance.ServiceMode;

			controller = Controller.Instance;
			// Assigning Map here hooks its measure-point events before UpdateMap computes
			// displayedMap and the ranges.
			Map = map;
			UpdateMap();
			SetToolMode(null, EToolMode.None);
		}

		/// <summary>
		/// Bindings are set up here rather than in the constructor; the cross profile's Y axis is
		/// bound to this view's Z range because it plots height against X.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			ctlCrossSectionBottom.DataBindings.Add("MinimumX", this, "MinimumX");
			ctlCrossSectionBottom.DataBindings.Add("MaximumX", this, "MaximumX");
			ctlCrossSectionBottom.DataBindings.Add("MinimumY", this, "MinimumZ");
			ctlCrossSectionBottom.DataBindings.Add("MaximumY", this, "MaximumZ");
			ctlCrossSectionBottom.DataBindings.Add("Height", panelCrossSectionBottom, "Height");
			tickMarkX.DataBindings.Add("Minimum", this, "MinimumX");
			tickMarkX.DataBindings.Add("Maximum", this, "MaximumX");
			tickMarkZ.DataBindings.Add("Minimum", this, "MinimumZ");
			tickMarkZ.DataBindings.Add("Maximum", this, "MaximumZ");
			tickMarkY.DataBindings.Add("Minimum", this, "MinimumY");
			tickMarkY.DataBindings.Add("Maximum", this, "MaximumY");
			// The image tools panel is enabled only while the map box holds an image; the
			// formatter turns a null image into false.
			var bind = new Binding("Enabled", mapBox, "Image");
			bind.Format += BindingConverters.ConvertNullToFalse;
			panelImageTools.DataBindings.Add(bind);
			
            // Zoom levels are in percent; the slider and numeric box take their limits from this
            // list, so zoom input stays between 10 and 600.
            mapBox.ZoomLevels = new ZoomLevelCollection(new [] { 10, 12, 14, 16, 18, 20, 22, 25, 30, 35, 40, 50, 60, 70, 80, 90, 100, 125, 150, 175, 200, 250, 300, 400, 600 });

            trackZoom.Minimum = mapBox.ZoomLevels.Min();
            trackZoom.Maximum = mapBox.ZoomLevels.Max();
			// OnPropertyChanged makes the numeric box follow the slider while it is dragging, not
			// only after it loses focus.
			numZoomImage.DataBindings.Add("Value", trackZoom, "Value", false, DataSourceUpdateMode.OnPropertyChanged);
			numZoomImage.Minimum = trackZoom.Minimum;
			numZoomImage.Maximum = trackZoom.Maximum;

            trackStampDiameter.ValueChanged += trackStampDiameter_ValueChanged;
            tstxtStampDiameter.TextBox.LostFocus += tstxtStampDiameter_LostFocus;
            // Enter sends TAB, which moves focus away, fires LostFocus and so applies the typed
            // diameter.
            tstxtStampDiameter.KeyPress += (s, ea) => { if (ea.KeyChar == '\r' || ea.KeyChar == '\r') { SendKeys.Send("{TAB}"); } };

            trackErazerSize.ValueChanged += TrackErazerSize_ValueChanged;
            txtEraserSize.TextBox.LostFocus += txtEraserSize_LostFocus;
            txtEraserSize.KeyPress += (s, ea) => { if (ea.KeyChar == '\r' || ea.KeyChar == '\r') { SendKeys.Send("{TAB}"); } };
            
			// These controller events may be raised from other threads; both handlers marshal to
			// the UI thread.
			controller.MapDataChanged += OnMapDataChanged;
			controller.MeasurePointsDataChanged += OnMeasurePointsDataChanged;
			
			// initialize background worker
			workerMeasurePreview.DoWork += (se, ev) =>
			{
				// The stamp-depth result is written onto the measure point object itself; the
				// worker sets no Result value.
				var measurePoint = ev.Argument as MeasureStampDepth;
				controller.MeasureDepthStamp(Map, measurePoint);
			};
			workerMeasurePreview.RunWorkerCompleted += (se, ev) =>
			{
				// If the mouse moved during the run, the newest location becomes the preview point
				// and the worker restarts at once; intermediate positions are dropped, so only the
				// latest one is measured.
				if (!lastMouseLocation.IsEmpty)
				{
					previewLabel.MeasurePoint.SetPoints(new [] { new DataPoint(GetPointToMapAbs(lastMouseLocation), EPinType.Red), DataPoint.Empty });
					lastMouseLocation = PointF.Empty;
					workerMeasurePreview.RunWorkerAsync(previewLabel.MeasurePoint);
					return;
				}
				if (ev.Error == null && !ev.Cancelled && ev.Result is SingleResult)
				{
                    previewLabel.UpdateResult();
				}
			};

			// First render; this pass also creates the labels for measure points already stored in
			// the map.
			UpdateUI();
		}
        /// <summary>
        /// Recomputes every label when measurement data changes; a call from another thread is
        /// posted with BeginInvoke and returns at once.
        /// </summary>
        private void OnMeasurePointsDataChanged(object sender, MapEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() => OnMeasurePointsDataChanged(sender, e)));
                return;
            }
            UpdateAllMeasureLabelValues();
        }
		public void ZoomToFit()
		{
			mapBox.ZoomToFit();
		}

		public void ZoomFullSize()
		{
			mapBox.ActualSize();
		}

		#region translate points

		/// <summary>
		/// Image pixels divided by the scale give map cells: with scaleX 2, image x 50 is cell 25.
		/// </summary>
		public PointF GetMapPtFromImage(PointF ptOnImage)
		{
			return GetMapPtFromImage(ptOnImage.X, ptOnImage.Y);
        }
        public PointF GetMapPtFromImage(float x, float y)
        {
            return new PointF(x / scaleX, y / scaleY);
        }

		public RectangleF GetMapRegionFromImage(RectangleF regionOnImage)
		{
			return GetMapRegionFromImage(regionOnImage.X, regionOnImage.Y, regionOnImage.Width, regionOnImage.Height);
		}
		public RectangleF GetMapRegionFromImage(Rectangle regionOnImage)
		{
			return GetMapRegionFromImage(regionOnImage.X, regionOnImage.Y, regionOnImage.Width, regionOnImage.Height);
		}
        /// <summary>
        /// The origin is divided by the scale and floored to a whole cell, while the width and
        /// height are multiplied by the scale factors.
        /// </summary>
        public RectangleF GetMapRegionFromImage(float x, float y, float width, float height)
        {
            return new RectangleF((float)Math.Floor(x / scaleX), (float)Math.Floor(y / scaleY), width * scaleX, height * scaleY);
        } 

		public PointF GetImagePtFromMap(PointF ptOnMap)
		{
			return GetImagePtFromMap(ptOnMap.X, ptOnMap.Y);
        }
        public PointF GetImagePtFromMap(float x, float y)
        {
            return new PointF(x * scaleX, y * scaleY);
        }

        /// <summary>
        /// Returns PointF.Empty for points outside the image, and callers test IsEmpty to detect
        /// off-map positions; a point that maps exactly to cell (0, 0) is also Empty.
        /// </summary>
        public PointF PointToMap(PointF ctlPt, bool fitToBounds = false)
        {
            if (IsPointInMap(ctlPt))
            {
                return GetMapPtFromImage(mapBox.PointToImage(ctlPt,fitToBounds));
            }
            return PointF.Empty;
        }

		/// <summary>
		/// Control pixel to map cell to absolute coordinate read from the map; Empty when there is
		/// no map or the point is off the image.
		/// </summary>
		public PointF GetPointToMapAbs(PointF ctlPt)
		{
			if (Map == null) return PointF.Empty;
			var map = PointToMap(ctlPt);
			if (map.IsEmpty) return map;
			Coordinate coo = Map.GetCooAt(map.X, map.Y);
			return new PointF(coo.X, coo.Y);
		}

		public PointF GetControlPointFromAbs(float xAbs, float yAbs)
		{
			return GetControlPointFromAbs(new PointF(xAbs, yAbs));
		}
       
        /// <summary>
		/// Converts a absolute coordinate in mm to panel coordinate.
		/// </summary>
		/// <param name="ptAbs">The absolute point.</param>
		/// <returns>Abs Point in mm to image point</returns>
        public PointF GetControlPointFromAbs(PointF ptAbs)
        {
            var mapPt = GetMapPointFromAbs(ptAbs);
            if (mapPt.IsEmpty)
            {
                return PointF.Empty;
            }
            return GetPointToControl(mapPt);
        }

        /// <summary>
        /// Gets the map coordinates from a absolute point
        /// </summary>
        /// <param name="ptAbs">The pt abs.</param>
        /// <returns></returns>
		public PointF GetMapPointFromAbs(PointF ptAbs)
		{
			return Map.GetIndex(ptAbs);
		}

        /// <summary>
		/// Converts a image coordinate to panel control coordinate.
		/// </summary>
		/// <param name="mapPt">The image point.</param>
		/// <returns>Map Point to logic point of the imagebox</returns>
		public PointF GetPointToControl(PointF mapPt)
		{
			return GetPointToControl(mapPt.X, mapPt.Y);
		}
		/// <summary>
		/// Applies the scale and then the image box offset for zoom and scroll, so the result is
		/// valid only for the current zoom and scroll position.
		/// </summary>
		public PointF GetPointToControl(float x, float y)
		{
			return mapBox.GetOffsetPoint(GetImagePtFromMap(x, y));
		}

		public SizeF GetScaledImageSizeFromMap(SizeF size)
		{
			return GetScaledImageSizeFromMap(size.Width, size.Height);
		}
		/// <summary>
		/// Converts a size in map units to screen pixels: divide by the map factor, then apply zoom
		/// and image scale. For example 4 with FactorX 0.5, zoom 2 and scaleX 1 gives 16 pixels.
		/// </summary>
		public SizeF GetScaledImageSizeFromMap(float width, float height)
		{
			return new SizeF(
				width / Map.FactorX * ZoomFactor * scaleX, 
				height / Map.FactorY * ZoomFactor * scaleY);
		}

        /// <summary>
        /// The whole image rectangle in control coordinates, shifted by zoom and scroll;
        /// UpdateControlSizes aligns the axes and profile to it. Empty while no image is shown.
        /// </summary>
        public RectangleF GetMapRegion()
        {
            if (mapBox.Image == null) return RectangleF.Empty;
             return mapBox.GetOffsetRectangle(0, 0, mapBox.Image.Width, mapBox.Image.Height);
        }

        /// <summary>
        /// The visible part of the image, converted to map cells.
        /// </summary>
        public RectangleF GetMapViewRegion()
        {
            if (mapBox.Image == null) return RectangleF.Empty;
            return GetMapRegionFromImage(mapBox.GetImageViewPort());
        }

        /// <summary>
        /// Same rectangle as GetMapRegion but without the null-image guard; it is called only while
        /// painting the stamp preview.
        /// </summary>
        public Rectangle GetImageRegion()
        {
            return mapBox.GetOffsetRectangle(0, 0, mapBox.Image.Width, mapBox.Image.Height);
        }
		#endregion
       
        public bool IsPointInMap(PointF pt)
        {
            return mapBox.IsPointInImage(pt.X, pt.Y);
        }

	    /// <summary>
	    /// Switches the interaction mode. Every other item on the measure toolbar is unchecked,
	    /// while the sender keeps its state. The image box gets its selection mode and drag
	    /// behaviour, and measuring modes get a fresh preview measure and label. Calling it with
	    /// the current mode, as MouseClick does after committing a measure, starts the next
	    /// measurement in that mode.
	    /// </summary>
	    public void SetToolMode(object sender, EToolMode toolMode)
        {
            _toolMode = toolMode;
            foreach (var item in toolStripMeasureFuncs.Items)
            {
                if (item != sender)
                {
                    if (item is ToolStripButton)
                    {
                        ((ToolStripButton) item).Checked = false;
                    }
                    if (item is ToolStripSplitCheckButton)
                    {
                        ((ToolStripSplitCheckButton)item).Checked = false;
                    }
                }
            }
            // Pending erase areas are dropped on every mode change, so leaving erase mode without
            // Accept discards them.
            eraserImageLocations.Clear();
            btnEnableCrop.Checked = ToolMode == EToolMode.Cropping;
            chkbtnEraser.Checked = ToolMode == EToolMode.Erase;
            
            mapBox.Cursor = Cursors.Default;
            var acceptChanges = false;
            var mayDrag = false;
            ImageBoxSelectionMode selectionMode = ImageBoxSelectionMode.None;
            IUserMeasure mp = null;
            switch (ToolMode)
            {
                case EToolMode.Cropping:
                    acceptChanges = true;
                    selectionMode = ImageBoxSelectionMode.Rectangle;
                    // Cropping starts with the whole image selected, and the user shrinks the
                    // rectangle from there.
                    mapBox.SelectAll();
                    break;
                case EToolMode.Erase:
                    UpdateEraserSize();
                    acceptChanges = true;
                    mayDrag = true;
                    break;
                case EToolMode.None:
                    // Returning to None clears any leftover crop selection.
                    SelectedRegionMap = RectangleF.Empty;
                    break;
                case EToolMode.MeasureDepth:
                    mp = new MeasurePointDepth();
                    // Checked here as well, because the mode can also be entered from code without
                    // a click on this button.
                    btnMeasureSurEnvDistance.Checked = true;
                    break;
                case EToolMode.MeasureDepthStamp:
                    // The diameter is copied from the settings when the measure is created; a
                    // later change takes effect at the next SetToolMode call.
                    mp = new MeasureStampDepth()
                    {
                        StampDiameter = MeasurementSettings.Default.StampDiameter,
                    };
                    tbtnMeasureStampDepth.Checked = true;
                    break;
                case EToolMode.MeasurePointToPoint:
                    // Two initially empty red points: the first click sets point 0 and the second
                    // click commits with point 1.
                    mp = new MeasurePointPt2Pt(new DataPoint(PointF.Empty, EPinType.Red), new DataPoint(PointF.Empty, EPinType.Red));
                    btnMeasurePtToPt.Checked = true;
                    break;
                case EToolMode.MeasureRaw:
                    mp = new MeasurePoint();
                    btnMeasureRaw.Checked = true;
                    break;
                default:
                    break;
            }

            // In any active mode only the owning tool stays usable: while cropping, for example,
            // the eraser, reflect, filter, clear and envelope buttons are disabled, and so are the
            // measure, options and general toolbars.
            bool enableButtons = ToolMode != EToolMode.None;
            chkbtnEraser.Enabled = (!enableButtons || toolMode == EToolMode.Erase);
            btnEnableCrop.Enabled = (!enableButtons || toolMode == EToolMode.Cropping);
            tbtnReflectHorizontal.Enabled = !enableButtons;
            tbtnReflectVertical.Enabled = !enableButtons;
            btnRecalculateEnvelope.Enabled = !enableButtons;
            tbtnMedianFilter.Enabled = !enableButtons;
            tbtnClearMap.Enabled = !enableButtons;
            toolStripMeasureFuncs.Enabled = (!enableButtons || toolMode == EToolMode.MeasureDepth ||
                toolMode == EToolMode.MeasureDepthStamp || toolMode == EToolMode.MeasurePointToPoint || toolMode == EToolMode.MeasureRaw);
            toolStripMeasureOptions.Enabled = !enableButtons;
            toolstripGeneral.Enabled = !enableButtons;

            // Accept and Abort are shown only for cropping and erasing, the two modes that collect
            // edits before applying them.
            toolStripAcceptChanges.Visible = acceptChanges;
			
            mapBox.SelectionMode = selectionMode;
            // Disables panning by mouse drag, so that a left-button drag in erase mode paints
            // erase squares.
            mapBox.DisableMouseDrag = mayDrag;
            previewLocations = 0;
            // The old preview label is removed and disposed before a new one is built, so at most
            // one preview exists.
            panelMapBox.Controls.Remove(previewLabel);
            previewLabel?.Dispose();
            previewLabel = MeasureLabelFactory.CreateLabel(mp);
            if (previewLabel != null)
            {
                // Stays hidden until the first mouse move over the image positions it.
                previewLabel.Visible = false;
                panelMapBox.Controls.Add(previewLabel);
                previewLabel.BringToFront();
			}

            mapBox.Invalidate();
        }
        /// <summary>
        /// Rebuilds the image for the current ViewMode and Z range, then updates size labels, zoom,
        /// envelope and, on the first run, the stored labels. It is async void, so callers continue
        /// while the image is built on a pool thread behind a waiting dialog.
        /// </summary>
        protected virtual async void UpdateUI()
        {
            // Marshals to the UI thread with a synchronous Invoke and returns; the marshalled call
            // does the work.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate { UpdateUI(); });
                return;
            }

            Tirescan.Core.MapImage mapImage = null;
            if (displayedMap != null)
            {
                // The task reads ViewMode, Map and the Z bounds and writes mapImage, scaleX and
                // scaleY from a pool thread; the UI code below reads them only after the waiting
                // dialog returns.
                Task imageCreationTask = Task.Run(() =>
                {
                    // An empty or flat Z range renders nothing, for example when UpdateRanges
                    // found no valid Z and set both bounds to 0; mapImage stays null and the
                    // scales keep their previous values.
                    if (MinimumZ < MaximumZ)
                    {
                        if (ViewMode == EViewMode.Standard || ViewMode == EViewMode.Depths)
                        {
                            mapImage = controller.CreateFalseColorImage(displayedMap, MinimumZ, MaximumZ);
                        }
                        else if ((ViewMode & EViewMode.Envelope) == EViewMode.Envelope)
                        {
                            mapImage = controller.CreateFalseColorImage(controller.GetEnvelope(Map), MinimumZ, MaximumZ);
                            if (ViewMode == (EViewMode.Standard | EViewMode.Envelope))
                            {
                                // For the Standard plus Envelope mode, a grayscale image of the
                                // raw map is passed through CreateOpacityImage and drawn over the
                                // envelope false-color image with SourceOver blending.
                                using (var g = Graphics.FromImage(mapImage.Image))
                                {
                                    g.CompositingMode = CompositingMode.SourceOver;
                                    var stdImage = GuiController.CreateOpacityImage(controller.CreateGrayscaleImage(Map, MinimumZ, MaximumZ).Image);
                                    if (stdImage != null) g.DrawImage(stdImage, 0, 0);
                                }
                            }
                        }
                        else if (ViewMode == EViewMode.TireRatingImage)
                        {
							Size viewSize;
							// The view is enlarged along one side to match Map.Ratio: a 100x50 map
							// with Ratio 3 gives 150x50, and with Ratio 0.5 it gives 100x200.
							if (Map.Ratio > 1)
							{
								viewSize = new Size((int)Math.Floor(Map.Height * Map.Ratio), Map.Height);
							}
							else
							{
								viewSize = new Size(Map.Width, (int)Math.Floor(Map.Width / Map.Ratio));
							}
							var viewImage = new Bitmap(viewSize.Width, viewSize.Height);
							using (var viewGraphics = Graphics.FromImage(viewImage))
							{
								var renderer = new TireRatingRenderer(Map);
								renderer.Draw(viewGraphics, new RectangleF(0, 0, viewImage.Width, viewImage.Height));
								var tests = controller.GetAllTreadGrooves(Map);

								// Each tread groove from the controller is drawn in white over the
								// rating image, using the same target rectangle.
								foreach (var groove in tests)
								{
									renderer.DrawGroove(viewGraphics, groove, Color.White, new RectangleF(0, 0, viewImage.Width, viewImage.Height));
								}
								mapImage = new TreadDepthRatingMapImage(this.Map, viewImage, renderer.SimpleViewUsed, controller.InvalidColor);
							}
                        }
                        // Later coordinate conversions use the scale factors of the built image;
                        // without an image both scales return to 1.
                        if (mapImage != null)
                        {
                            scaleX = mapImage.ScaleFactorX;
                            scaleY = mapImage.ScaleFactorY;
                        }
                        else
                        {
                            scaleX = 1;
                            scaleY = 1;
                        }
                    }
                });
                
                // The dialog stays open until the rendering task finishes, so the code below
                // always sees the finished mapImage.
                await WaitingForm.StartShowDialog(string.Empty, () => imageCreationTask.Wait(), GuiController.Instance.MainForm);
            }

            // For example MinimumX -10.5 and MaximumX 30.25 show 40.75 with two decimals; a NaN
            // bound shows 0.
            lblWidth.Text = Math.Round(float.IsNaN(MinimumX) || float.IsNaN(MaximumX) ? 0 : MaximumX - MinimumX, DecimalPlaces).ToString();
            lblHeight.Text = Math.Round(float.IsNaN(MinimumY) || float.IsNaN(MaximumY) ? 0 : MaximumY - MinimumY, DecimalPlaces).ToString();

            // Service mode appends the cell counts in parentheses, such as "40.75 (812)".
            if (GuiController.Instance.ServiceMode && displayedMap != null)
            {
                lblWidth.Text += " (" + displayedMap.Width + ")";
                lblHeight.Text += " (" + displayedMap.Height + ")";
            }

            // update clipping rendering
            if (mapImage != null)
                MeasureImage = mapImage;
            else
            {
                // Without an image the box is cleared, and the cross profile is still redrawn from
                // displayedMap.
                MeasureImage = null;
                UpdateCrossProfiles();

            }

            // Every rebuild re-fits the zoom, which also fires the zoom event that lays out the
            // axes and label visibility.
            ZoomToFit();

            Cursor = Cursors.WaitCursor;

            // update envelope
            await controller.GetEnvelopeAsync(this.Map);

            // only at start: insert measurement points
            if (initialising && Map != null)
            {
                // Only user measures get labels; other entries in the collection are skipped by
                // OfType.
                foreach (var item in Map.MeasurePoints.OfType<IUserMeasure>())
                {
                    AddMeasureLabel(item);
                }
            }
            
            initialising = false;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Samples the row at MapSelectionPoint.Y across the whole width of displayedMap. Valid
        /// cells give (X, Z) points, invalid cells give NaN so the profile shows a gap, and
        /// envelope points are added only where the envelope holds a valid value. A row outside the
        /// map leaves every point at (0, 0) and no envelope points; an Empty selection changes
        /// nothing.
        /// </summary>
        private void UpdateCrossProfiles()
        {
            if (!MapSelectionPoint.IsEmpty)
            {
                PointF[] points = new PointF[displayedMap.Width];
                List<PointF> envPoints = new List<PointF>(0);
                if (MapSelectionPoint.Y > -1 && MapSelectionPoint.Y < displayedMap.Height)
                {
                    EnvelopeMap envMap = controller.GetEnvelope(Map);
                    for (int x = 0; x < displayedMap.Width; x++)
                    {
                        var c = displayedMap.GetCooAt(x, MapSelectionPoint.Y);
                        if (c.IsValid)
                        {
                            points[x].X = c.X;
                            points[x].Y = c.Z;
                        }
                        else
                        {
                            points[x].X = points[x].Y = Single.NaN;
                        }

                        if (envMap != null)
                        {
                            float val = envMap[x, MapSelectionPoint.Y];
                            if (val != Coordinate.InvalidValue)
                                envPoints.Add(new PointF(c.X, val));
                        }
                    }
                }

                CrossProfileBottom.Points = points;
                CrossProfileBottom.EnvelopePoints = envPoints.ToArray();
                panelCrossSectionBottom.Invalidate(true);
            }
        }
		/// <summary>
		/// Calls the controller measurement that matches the label type, on displayedMap, which may
		/// be the envelope or depth map, then refreshes the label text and repaints. The preview
		/// label's stamp depth runs synchronously on each mouse move, while placed stamp labels run
		/// on a pool thread, and because the method is async void the caller continues before that
		/// finishes.
		/// </summary>
		protected async void CalculateMeasureLabel(MeasureLabel label)
		{
			var map = displayedMap;

			if (map != null && label != null)
			{
				if (label is MeasureLabelPoint)
				{
					controller.MeasureRaw(map, label.MeasurePoint as MeasurePoint);
				}
				else if (label is MeasureLabelDepth)
				{
					controller.MeasureStraigth(map, label.MeasurePoint as MeasurePointDepth);
				}
                else if (label is MeasureLabelStampDepth stampLabel)
				{
					stampLabel.MeasurePoint.TargetPoint = new DataPoint(0, 0, 0, 0, EPinType.Red);
					if (label == previewLabel)
					{
						controller.MeasureDepthStamp(map, stampLabel.MeasurePoint);
					}
					else
                    await Task.Run(() =>
					{
						var measurePoint = stampLabel.MeasurePoint;
						controller.MeasureDepthStamp(map, measurePoint);
						var result = measurePoint.Result;
					});
				}
                else if (label is MeasureLabelPt2Pt)
				{
					controller.MeasurePointToPoint(map, label.MeasurePoint as MeasurePointPt2Pt);
				}

				// For placed stamp labels this runs only after the pool-thread measurement
				// completes, so the label shows the new result.
				label.UpdateResult();
				this.mapBox.Invalidate();
			}
		}


		/// <summary>
		/// The self-assignment forces the ViewMode setter to choose displayedMap again for the
		/// current map before the ranges are recomputed; callers follow with UpdateUI to render.
		/// </summary>
		protected void UpdateMap()
		{
          
			ViewMode = ViewMode;
			UpdateRanges();
		}
		/// <summary>
		/// Invalid X and Y bounds become NaN, meaning no range, while invalid Z bounds become 0,
		/// which makes the minimum equal the maximum and suppresses rendering in UpdateUI.
		/// </summary>
		protected void UpdateRanges()
		{
			if (displayedMap == null) return;


			var minimumX = displayedMap.Min(EAxis.X);
			minimumX = minimumX != Coordinate.InvalidValue ? minimumX : Single.NaN;
			var maximumX = displayedMap.Max(EAxis.X);
			maximumX = maximumX != Coordinate.InvalidValue ? maximumX : Single.NaN;
			var minimumY = displayedMap.Min(EAxis.Y);
			minimumY = minimumY != Coordinate.InvalidValue ? minimumY : Single.NaN;
			var maximumY = displayedMap.Max(EAxis.Y);
			maximumY = maximumY != Coordinate.InvalidValue ? maximumY : Single.NaN;
			var minimumZ = displayedMap.Min(EAxis.Z);
			minimumZ = minimumZ != Coordinate.InvalidValue ? minimumZ : 0;
			var maximumZ = displayedMap.Max(EAxis.Z);
			maximumZ = maximumZ != Coordinate.InvalidValue ? maximumZ : 0;

			// The range handler is detached while the color bar is reset, so these assignments
			// cannot reach trackColorBar_ValueRangeChanged and start a render halfway through the
			// update; it is reattached at the end.
			trackColorBar.ValueRangeChanged -= trackColorBar_ValueRangeChanged;
			// Limits are assigned only when they differ; the selected range is then reset to the
			// full Z range.
			if (trackColorBar.TrackMinimum != minimumZ)
			{
				trackColorBar.TrackMinimum = minimumZ;
			}
			trackColorBar.TrackValueMin = minimumZ;
			if (trackColorBar.TrackMaximum != maximumZ)
			{
				trackColorBar.TrackMaximum = maximumZ;
			}
			trackColorBar.TrackValueMax = maximumZ;

			// These setters raise PropertyChanged, which pushes the new ranges into the bound tick
			// marks and the cross profile.
			MinimumX = minimumX;
			MaximumX = maximumX;
			MinimumY = minimumY;
			MaximumY = maximumY;
			MinimumZ = minimumZ;
			MaximumZ = maximumZ;

			trackColorBar.ValueRangeChanged += trackColorBar_ValueRangeChanged;

		}

		/// <summary>
		/// Handles only events for this view's map; they are posted to the UI thread, and then
		/// displayedMap, the ranges and the image are rebuilt in that order.
		/// </summary>
		protected void OnMapDataChanged(object sender, MapEventArgs e)
		{

			if (e.Map == Map)
			{
                if (InvokeRequired)
                {
                    BeginInvoke((MethodInvoker)delegate { OnMapDataChanged(sender, e); });
                    return;
                }

                UpdateMap();
				UpdateUI();
			}
        }

		#endregion

		#region controls events

		/// <summary>
		/// Records the press for the click-versus-drag test; in erase mode a left press inside the
		/// image adds one square under the cursor at once.
		/// </summary>
		private void mapBox_MouseDown(object sender, MouseEventArgs e)
		{
			mouseDownPos = e.Location;
			mouseWasMoved = false;

			if (ToolMode == EToolMode.Erase && e.Button.HasFlag(MouseButtons.Left) && mapBox.IsPointInImage(e.Location))
			{
				AddEraseArea(GetEraseArea(Point.Round(mapBox.GetImageFromControlPoint(e.Location, false))));
			}
		}

		private void AddEraseArea(Rectangle area)
		{
			eraserImageLocations.Add(area);
			mapBox.Invalidate();
		}

		/// <summary>
		/// A square of side eraserSize centred on the image point: size 20 at (100, 60) starts at
		/// (90, 50). For size 5, Math.Round turns 2.5 into 2 (round half to even), so the square
		/// starts at 98.
		/// </summary>
		private Rectangle GetEraseArea(Point location)
		{
			return new Rectangle(location.X - (int) Math.Round(eraserSize / 2d), location.Y - (int) Math.Round(eraserSize / 2d), eraserSize, eraserSize);
		}

		/// <summary>
		/// A left click inside the map without a drag toggles hold lines: Ctrl toggles the vertical
		/// line and Shift the horizontal one, and both toggle when both keys are down.
		/// </summary>
		private void mapBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && !mouseWasMoved)
			{
				if (IsPointInMap(e.Location))
				{
					if ((ModifierKeys & Keys.Control) == Keys.Control)
						cbtnFixVertical.PerformClick();
					if ((ModifierKeys & Keys.Shift) == Keys.Shift)
						cbtnFixHorizontal.PerformClick();
				}
			}
			mouseDownPos = Point.Empty;
			mouseWasMoved = false;
		}

		/// <summary>
		/// On each move, updates auto zoom, the selection point, the relative readouts, the erase
		/// preview, the drag test, the cross profile and the preview measure.
		/// </summary>
		private void mapBox_MouseMove(object sender, MouseEventArgs e)
		{
			autoZoom = false;
			lastMouseLocation = e.Location;
			Coordinate fixCoo = Coordinate.Empty;
			Coordinate currCoo = Coordinate.Empty;
		    PointF currMapPt = PointF.Empty;
			if (IsPointInMap(e.Location))
			{
			    currMapPt = PointToMap(e.Location);
				
			}
		    if (!currMapPt.IsEmpty)
		    {
		        MapSelectionPoint = currMapPt;
		        currCoo = Map.GetCooAt(currMapPt.X, currMapPt.Y);
		    }
            fixCoo = Map.GetCooAt(FixPoint.X, FixPoint.Y);

			if (ToolMode == EToolMode.Erase)
			{
				if (e.Button == MouseButtons.Left &&  mapBox.IsPointInImage(e.Location))
				{
					AddEraseArea(GetEraseArea(Point.Round(mapBox.GetImageFromControlPoint(e.Location, false))));
				}
				mapBox.Invalidate();
			}

			// The origin label shows the coordinate at the hold point rounded to DecimalPlaces, or
			// 0 ; 0 when no hold point is set.
			if (!FixPoint.IsEmpty)
			{
				SetOriginLabel((float)Math.Round(fixCoo.X, DecimalPlaces), (float)Math.Round(fixCoo.Y, DecimalPlaces));
			}
			else
			{
				SetOriginLabel(0,0);
			}

			// The readouts are the cursor coordinate minus the hold coordinate: X 52.346 with a
			// hold X of 10.2 shows 42.15; an invalid cursor coordinate shows "0".
			var xVal = currCoo.X != Coordinate.InvalidValue ? Math.Round(currCoo.X - fixCoo.X, DecimalPlaces).ToString() : "0";
			var yVal = currCoo.Y != Coordinate.InvalidValue ? Math.Round(currCoo.Y - fixCoo.Y, DecimalPlaces).ToString() : "0";
			if (GuiController.Instance.ServiceMode)
			{
			    xVal += " (" + Math.Round(currMapPt.X) + ")";
                yVal += " (" + Math.Round(currMapPt.Y) + ")";
			}
			lblXValue.Text = xVal;
			lblYValue.Text = yVal;

			// Once the pointer moves more than 10 pixels on either axis from the press, the
			// gesture counts as a drag, and MouseUp and MouseClick ignore it.
			if (mouseDownPos != Point.Empty && mouseWasMoved == false)
			{
				if (e.X > mouseDownPos.X + 10 || e.X < mouseDownPos.X - 10 ||
				    e.Y > mouseDownPos.Y + 10 || e.Y < mouseDownPos.Y - 10)
				{
					mouseWasMoved = true;
				}
			}

            // The profile is not resampled while the left button is held, so dragging and erasing
            // skip that per-move work.
            if (e.Button != MouseButtons.Left) UpdateCrossProfiles();

			if (previewLabel != null)
            {
                // Only the point at previewLocations follows the cursor; earlier points keep the
                // positions set by clicks, and off the map the current point is emptied.
                var points = previewLabel.MeasurePoint.GetPoints();
                points[previewLocations].Location = !currMapPt.IsEmpty ? GetPointToMapAbs(e.Location) : PointF.Empty;
                previewLabel.MeasurePoint.SetPoints(points);

				// Recomputed on every move; for stamp depth this runs synchronously because this
				// is the preview label.
				CalculateMeasureLabel(previewLabel);
                mapBox.Invalidate();

                if (!currMapPt.IsEmpty)
                {
                    previewLabel.Visible = true;
					var p = this.panelMapBox.PointToClient(Cursor.Position);
					// LocateNear receives the panel bounds, a desired position centred 25 pixels
					// above the cursor, and a 20-pixel square around the cursor.
					previewLabel.Location = MeasureLabelLayouter.LocateNear(previewLabel, this.panelMapBox.ClientRectangle, new Point(p.X - (int) (previewLabel.Width / 2F), p.Y - previewLabel.Height - 25), new Rectangle(e.Location.X - 10, e.Location.Y - 10, 20, 20));
                }
                else
                {
                    previewLabel.Visible = false;
                }
            }

		}

		/// <summary>
		/// Only plain left clicks count: no modifier key, no drag, and valid map data under the
		/// cursor. An intermediate click keeps the current point and moves on to the next, and the
		/// click on the last point commits the measure and starts a new preview in the same mode. A
		/// right click sends Escape, which ProcessCmdKey turns into a return to None.
		/// </summary>
		private void mapBox_MouseClick(object sender, MouseEventArgs e)
		{
		    if (e.Button == MouseButtons.Left && !mouseWasMoved && ModifierKeys == Keys.None)
		    {
		        if (IsPointInMap(e.Location))
		        {
		            var ptF = PointToMap(e.Location);

		            var coo = Map.GetCooAt(ptF.X, ptF.Y);

		            if (coo == null || !coo.IsValid) return;

		            if (previewLabel != null && coo != null && coo.IsValid)
		            {
		                if (previewLocations == previewLabel.MeasurePoint.PointsCount - 1)
		                {
		                    controller.AddMeasurePoint(Map, previewLabel.MeasurePoint);
		                    SetToolMode(this, ToolMode);
		                }
		                else if (previewLabel is MeasureLabelStampDepth && previewLabel.MeasurePoint.IsValid)
		                {
		                    // A stamp measure is committed as soon as it is valid, without waiting
		                    // for its last point.
		                    controller.AddMeasurePoint(Map, previewLabel.MeasurePoint);
		                    SetToolMode(null, ToolMode);
		                }
		                else
		                {
		                    previewLocations++;
		                }
		            }
		        }
		    }
		    else if (e.Button == MouseButtons.Right)
		    {
		        // Escape goes through ProcessCmdKey, which leaves the current tool mode.
		        SendKeys.Send("{ESC}");
		    }
		}

        private void colorBarMin_ValueChanged(object sender, EventArgs e)
        {
            MinimumChanged?.Invoke(this, EventArgs.Empty);
            RangeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void colorBarMax_ValueChanged(object sender, EventArgs e)
        {
            MaximumChanged?.Invoke(this, EventArgs.Empty);
            RangeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The slider value is the zoom percentage; mapBox_Zoomed writes back the clamped value
        /// after zooms from other sources.
        /// </summary>
        private void trackZoom_ValueChanged(object sender, EventArgs e)
        {
            mapBox.Zoom = trackZoom.Value;
        }

		/// <summary>
		/// Handles the Zoomed event of the mapBox control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="Cyotek.Windows.Forms.ImageBoxZoomEventArgs"/> instance containing the event data.</param>
		private void mapBox_Zoomed(object sender, ImageBoxZoomEventArgs e)
		{
			// Clamped to the slider range before assignment, because TrackBar.Value throws outside
			// Minimum..Maximum; for example 800 becomes 600.
			int zoom = e.NewZoom;
			if (zoom > trackZoom.Maximum)
			{
				zoom = trackZoom.Maximum;
			}
			else if (zoom < trackZoom.Minimum)
			{
				zoom = trackZoom.Minimum;
			}
			trackZoom.Value = zoom;
			UpdateControlSizes();
			CheckMeasurePointVisibleState();
		}

        /// <summary>
        /// Handles the Scroll event of the mapBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ScrollEventArgs"/> instance containing the event data.</param>
        private void mapBox_Scroll(object sender, ScrollEventArgs e)
        {
			// Layout and label visibility are refreshed on every scroll step except the EndScroll
			// notification.
			if (e.Type != ScrollEventType.EndScroll)
			{
				UpdateControlSizes();
				CheckMeasurePointVisibleState();
			}
        }

		/// <summary>
		/// Aligns the X axis and the cross profile horizontally, and the Y axis vertically, with
		/// the image's on-screen rectangle, so ticks line up with pixels at the current zoom and
		/// scroll.
		/// </summary>
		private void UpdateControlSizes()
		{
			tickMarkX.SuspendLayout();
			tickMarkY.SuspendLayout();
			ctlCrossSectionBottom.SuspendLayout();


			var b = GetMapRegion();
			tickMarkY.Top = (int)Math.Round(b.Top);
			tickMarkX.Left = ctlCrossSectionBottom.Left = (int)Math.Round(b.Left);
			tickMarkY.Height = (int)Math.Round(b.Height);
			tickMarkX.Width = ctlCrossSectionBottom.Width = (int)Math.Round(b.Width);

			tickMarkX.ResumeLayout();
			tickMarkY.ResumeLayout();
			ctlCrossSectionBottom.ResumeLayout();
		}
		/// <summary>
		/// A label becomes visible when at least one of its points, converted to control pixels,
		/// lies inside the image box viewport, and hidden otherwise.
		/// </summary>
		public void CheckMeasurePointVisibleState()
        {
	        if (Map != null)
	        {
		        var mapRegion = GetMapRegion();
		        oldMapRegion = mapRegion;
		        var controlRegion = mapBox.GetImageViewPort();
				foreach (var label in panelMapBox.Controls.OfType<MeasureLabel>())
		        {
			        var points = label.MeasurePoint.GetPoints();
			        bool visible = false;
			        foreach (var pt in points)
			        {
				        var ctlPt = GetPointToControl(Map.GetIndex(pt.Location));
				        if (controlRegion.Contains((int) Math.Round(ctlPt.X), (int) Math.Round(ctlPt.Y)))
				        {
					        visible = true;
					        break; 
				        }
			        }
			        label.Visible = visible;
		        }
	        }
        }

        /// <summary>
        /// Half-width of an ellipse of the given size at height y measured from its top; outside
        /// 0..height it returns 0. For a 10x10 ellipse, y 5 gives 5 and y 0 gives 0.
        /// </summary>
        private static float EllipseCalculateX(float width, float height, float y)
        {
            if (y < 0 || y > height) return 0;

            y = y - height / 2;

            float a = width / 2;
            float b = height / 2;

            return (float) (a * Math.Sqrt(b * b - y * y) / b);
        }
	    /// <summary>
	    /// Paints overlays in this order: erase areas and the brush outline, hold lines, the
	    /// preview measure, leader lines for visible placed labels, then ImageBoxPaint subscribers.
	    /// </summary>
	    private void mapBox_Paint(object sender, PaintEventArgs e)
	    {
            if (Map == null) return;

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
			if (ToolMode == EToolMode.Erase)
			{
				foreach (var location in eraserImageLocations)
				{
					// Pending erase areas are filled in the controller's invalid color, previewing
					// how the erased cells will look.
					using (Brush selectionBrush = new SolidBrush(controller.InvalidColor))
					{
						e.Graphics.FillRectangle(selectionBrush, mapBox.GetControlFromImageRectangle(location));
					}
				}
				var mousePoint = Point.Round(lastMouseLocation);
				// A translucent white square with an outline shows where the next erase square
				// would go.
				if (mapBox.IsPointInImage(mousePoint))
				{
					using (Brush areaBrush = new SolidBrush(Color.FromArgb(100, Color.White)))
					{
						var area = GetEraseArea(Point.Round(mapBox.GetImageFromControlPoint(mousePoint, false)));
						var rect = mapBox.GetControlFromImageRectangle(area);
						e.Graphics.FillRectangle(areaBrush, rect);
						e.Graphics.DrawRectangle(Pens.White, rect.X, rect.Y, rect.Width, rect.Height);
					}
				}
			}

			// draw fixpoint
			if (FixPoint.X != 0)
			{
				// The vertical hold line spans the map box height; only the X of the converted
				// point is used, so Y 0 is arbitrary.
				var pt = GetPointToControl(FixPoint.X, 0);
				var val = pt.X;
				this.DrawDottedLine(e.Graphics, val, mapBox.Top, val, mapBox.Bottom);

			}
			if (FixPoint.Y != 0)
			{
				// The horizontal hold line spans the map box width; only the Y of the converted
				// point is used.
				var pt = GetPointToControl(0, FixPoint.Y);
				var val = pt.Y;
				DrawDottedLine(e.Graphics, mapBox.Left, val, mapBox.Right, val);
			}
			
            if (previewLabel != null)
            {
                if (previewLabel is MeasureLabelStampDepth stampLabel)
                {
                    // The stamp footprint is drawn only once the measure point has a location.
                    if (!stampLabel.MeasurePoint.Point.IsEmpty)
                    {
                        var targetPoint = this.GetControlPointFromAbs(stampLabel.MeasurePoint.Point.Location);
                        var stampPoint = this.GetControlPointFromAbs(stampLabel.MeasurePoint.TargetPoint.Location);

                        // Clipped to the image rectangle, so the footprint never paints over the
                        // background; the previous clip is restored afterwards.
                        var oldClip = e.Graphics.Clip;
                        e.Graphics.Clip = new Region(GetImageRegion());
                        
                        var stampWidth = MeasurementSettings.Default.StampDiameter;
						// The stamp diameter converted to on-screen pixels; in the invalid case
						// the full circle uses this size.
						var dotSize = GetScaledImageSizeFromMap(stampWidth, stampWidth) ;

                        if (stampLabel.MeasurePoint.IsValid)
                        {
                            // calculate line indea
							SolidBrush selectionBrush = new SolidBrush(Color.FromArgb(127, Color.Gray));
                            PointF targetMapPoint = this.GetMapPointFromAbs(stampLabel.MeasurePoint.TargetPoint.Location);
                            // dx and dy are the horizontal offsets from the clicked point to the
                            // target, and zdif is the target's height above the envelope at the
                            // target cell.
                            var dx = stampLabel.MeasurePoint.TargetPoint.X - stampLabel.MeasurePoint.Point.X;
                            var dy = stampLabel.MeasurePoint.TargetPoint.Y - stampLabel.MeasurePoint.Point.Y;
                            var zdif = stampLabel.MeasurePoint.TargetPoint.Z - Map.Envelope[targetMapPoint.X, targetMapPoint.Y];
                            var lineLength = Controller.PtPtDistance(targetPoint, stampPoint);

                            var xCross = 1f;
                            if (dx != 0 || dy != 0)
                            {
                                // The footprint narrows along the slope as diameter / sqrt(1 +
                                // (dx² + dy²) / zdif²): diameter 2, dx 3, dy 4 and zdif 5 give 2 /
                                // sqrt(2), about 1.41, before scaling. A zdif of 0 makes the
                                // quotient infinite and the width 0, and the next check replaces
                                // that with the full diameter.
                                xCross = GetScaledImageSizeFromMap((float)(stampWidth / Math.Sqrt(1 + (Math.Pow(dx, 2) + Math.Pow(dy, 2)) / Math.Pow(zdif, 2))), 0).Width;
                            }
                            // The direction of the offset in degrees; atan2 keeps the correct
                            // quadrant, so dx -1 and dy 0 give 180.
                            var rotation = (float)(Math.Atan2(dy, dx) * (180 / Math.PI));

                            if (xCross == 0) xCross = dotSize.Width;
                            // draw target stamp depth lines

                            e.Graphics.FillEllipse(new SolidBrush(Color.FromArgb(150, Color.White)), stampPoint.X - xCross / 2, stampPoint.Y - dotSize.Height / 2, xCross, dotSize.Height, rotation);
                            // Builds a capsule starting at targetPoint with half-ellipse caps,
                            // extending lineLength pixels along +X, then rotated about targetPoint
                            // to point toward stampPoint.
                            var stampLinePath = new GraphicsPath();
                            stampLinePath.StartFigure();
                            stampLinePath.AddArc(targetPoint.X - xCross / 2, targetPoint.Y - dotSize.Height / 2, xCross, dotSize.Height, 90, 180);
                            stampLinePath.AddLine(targetPoint.X, targetPoint.Y - dotSize.Height / 2, targetPoint.X + lineLength, targetPoint.Y - dotSize.Height / 2);
                            stampLinePath.AddArc(targetPoint.X + lineLength - xCross / 2, targetPoint.Y - dotSize.Height / 2, xCross, dotSize.Height, -90, 180);
                            stampLinePath.CloseFigure();
                            // Rotate the matrix.
                            Matrix rareaXForm = new Matrix();
                            rareaXForm.RotateAt(rotation, targetPoint);
                            e.Graphics.Transform = rareaXForm;
                            e.Graphics.FillPath(selectionBrush, stampLinePath);
							// Rotating back by the same angle returns the transform to identity
							// before the outline ellipse is drawn.
							rareaXForm.RotateAt(-rotation, targetPoint);
							e.Graphics.Transform = rareaXForm;
                            e.Graphics.DrawEllipse(new Pen(Color.White, 1), targetPoint.X - xCross / 2, targetPoint.Y - dotSize.Height / 2, xCross, dotSize.Height, rotation);
                        }
                        else
                        {
                            // draw invalid area
                            var area = new RectangleF(targetPoint.X - dotSize.Width / 2, targetPoint.Y - dotSize.Height / 2, dotSize.Width, dotSize.Height);

	                        // An invalid stamp shows a red disc crossed by two diagonals; clipping
	                        // to the ellipse keeps the diagonals inside it.
	                        var path = new GraphicsPath();
	                        path.AddEllipse(targetPoint.X - dotSize.Width / 2, targetPoint.Y - dotSize.Height / 2, dotSize.Width, dotSize.Height);
	                        e.Graphics.Clip = new Region(path);
                            e.Graphics.FillPath(new SolidBrush(Color.FromArgb(127, Color.Red)), path );
							e.Graphics.DrawLine(Pens.White, area.Left, area.Top, area.Right, area.Bottom);
                            e.Graphics.DrawLine(Pens.White, area.Left, area.Bottom, area.Right, area.Top);
                            e.Graphics.DrawEllipse(new Pen(Color.White, 2), targetPoint.X - dotSize.Width / 2, targetPoint.Y - dotSize.Height / 2, dotSize.Width, dotSize.Height);
                        }
                        // Restoring the clip matters because later overlays in this handler draw
                        // outside the image region.
                        e.Graphics.Clip = oldClip;
                    }
                }
                else
                {
                    // Previews other than stamp depth draw a dot for each point that is set, and a
                    // line to the previous point when both are set.
                    var prevPoints = previewLabel.MeasurePoint.GetPoints();
                    DataPoint prevPt = DataPoint.Empty;
                    foreach (var item in prevPoints)
                    {
                        if (!item.IsEmpty)
                        {
                            DrawMeasureDot(e.Graphics, GetControlPointFromAbs(item.Location), Color.White);
                            if (!prevPt.IsEmpty)
                            {
                                DrawPointToPointLine(e.Graphics, GetControlPointFromAbs(prevPt.Location), GetControlPointFromAbs(item.Location));
                            }
                        }
                        prevPt = item;
                    }
                }
            }

            // The preview and hidden labels are skipped. A single-point label gets a leader line
            // from its centre to the point; a two-point label gets the measurement line plus a
            // leader from its midpoint.
            foreach (var label in panelMapBox.Controls.OfType<MeasureLabel>().Where(m => m.Visible && m != previewLabel))
            {
                var p = new Point((int)Math.Round(label.Left + label.Width / 2D), (int)Math.Round(label.Top + label.Height / 2D));
                var points = label.MeasurePoint.GetPoints().ToArray();
                if (points.Length == 1)
                {
                    var lePoint = GetControlPointFromAbs(points[0].Location);
                    e.Graphics.DrawLine(Pens.White, lePoint, p);
                    DrawMeasureDot(e.Graphics, lePoint, Color.White);
                }
                else if (points.Length == 2)
                {
                    var lePoint1 = GetControlPointFromAbs(points[0].Location);
                    var lePoint2 = GetControlPointFromAbs(points[1].Location);
                    DrawPointToPointLine(e.Graphics, lePoint1, lePoint2);
                    var pt = new Point((int)Math.Round((lePoint1.X + lePoint2.X) /2), (int)Math.Round((lePoint1.Y + lePoint2.Y) /2));
                    DrawLabelLine(e.Graphics, pt, p);
                    DrawMeasureDot(e.Graphics, lePoint1, Color.White);
                    DrawMeasureDot(e.Graphics, lePoint2, Color.White);
                }
            }
            ImageBoxPaint?.Invoke(sender, e);
	    }
        /// <summary>
        /// An 11-pixel translucent dark disc with a 5-pixel centre in the given color, readable on
        /// both light and dark pixels.
        /// </summary>
        private void DrawMeasureDot(Graphics g, PointF location, Color color)
        {
            
            g.FillEllipse(new SolidBrush(Color.FromArgb(120, Color.Black)), location.X - 5, location.Y - 5, 11, 11);
            g.FillEllipse(new SolidBrush(color), location.X - 2, location.Y - 2, 5, 5);
        }
        
        private void DrawLabelLine(Graphics g, PointF startpoint, PointF endpoint)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.DrawLine(Pens.White, startpoint, endpoint);
        }
        private void DrawPointToPointLine(Graphics g, PointF startpoint, PointF endpoint)
        {
             g.DrawLine(new Pen(Color.FromArgb(120, Color.Black), 5), startpoint, endpoint);
            g.DrawLine(new Pen(Color.White, 1), startpoint, endpoint);
        }

        /// <summary>
        /// The box is 20 pixels wider than the wider string and 9 pixels taller than both lines
        /// together; the second line starts 3 pixels below the first.
        /// </summary>
        private void DrawValueLabel(Graphics g, string str1, string str2, Point location)
        {
            var line1Width = g.MeasureString(str1, Font);
            var line2Width = g.MeasureString(str2, Font);
            g.FillRectangle(new SolidBrush(Color.FromArgb(120, Color.Black)),
                location.X,
                location.Y,
                20 + (line1Width.Width > line2Width.Width ? line1Width.Width : line2Width.Width),
                line1Width.Height + line2Width.Height + 9);
            g.DrawString(str1, Font, Brushes.White, location.X + 3, location.Y + 4);
            g.DrawString(str2, Font, Brushes.White, location.X + 3, location.Y + 4 + line1Width.Height + 3);
        }

		#endregion
        /// <summary>
        /// Shows "x ; y mm", or clears the text when either value is NaN.
        /// </summary>
        private void SetOriginLabel(float valX, float valY)
        {
            if (!(float.IsNaN(valX) || float.IsNaN(valY)))
            {
                lblOriginPoint.Text = valX + " ; " + valY + " mm";
            }
            else
            {
                lblOriginPoint.Text = "";
            }
        }
        #region double sided crossgraph
        /// <summary>
        /// The cached screen selection point, converted to this control's client coordinates, gives
        /// the vertical cursor line. The Z under the selection, translated on tickMarkZ's scale
        /// minus its top padding, gives the height of the horizontal line.
        /// </summary>
        private void ctlCrossSectionBottom_Paint(object sender, PaintEventArgs e)
        {
	        var ctl = (Control) sender;
	        var val = ctl.PointToClient(ScreenSelectionPoint);
			{
				e.Graphics.DrawLine(tickMarkIndicatorPen, val.X, ctl.ClientRectangle.Top, val.X, ctl.ClientRectangle.Height);

		        if (displayedMap != null && MapSelectionPoint != PointF.Empty )
		        {
			        var zVal = displayedMap.GetZAt(MapSelectionPoint);

			        if (zVal != Coordinate.InvalidValue)
			        {
				        var zCoordinate = tickMarkZ.TranslateToCoordinate(zVal) - tickMarkZ.Padding.Top;
				        if (!double.IsNaN(zCoordinate))
				        {
					        DrawDottedLine(e.Graphics, ctl.ClientRectangle.Left, (float) zCoordinate, ctl.ClientRectangle.Right, (float) zCoordinate);
				        }
			        }
		        }
			}
        }

	    /// <summary>
	    /// Draws the same horizontal Z line across the surrounding panel, so the line extends past
	    /// the profile control's edges.
	    /// </summary>
	    private void panelCrossSectionBottom_Paint(object sender, PaintEventArgs e)
	    {
	        var ctl = (Control) sender;
	        if (displayedMap != null && MapSelectionPoint != PointF.Empty)
	        {
		        var zVal = displayedMap.GetZAt(MapSelectionPoint);

		        if (zVal != Coordinate.InvalidValue)
		        {
			        var zCoordinate = tickMarkZ.TranslateToCoordinate(zVal) - tickMarkZ.Padding.Top;
			        if (!double.IsNaN(zCoordinate))
			        {
				        DrawDottedLine(e.Graphics, ctl.ClientRectangle.Left, (float) zCoordinate, ctl.ClientRectangle.Right, (float) zCoordinate);
			        }
		        }
	        }
			
		}

        #region ticks
	    /// <summary>
	    /// Each axis post-paint labels the selected cell's value on that axis: X and Y from the map
	    /// coordinate, and Z from GetZAt.
	    /// </summary>
	    private void tickMarkX_PostPaint(object sender, PaintEventArgs e)
	    {
		    if (displayedMap != null && MapSelectionPoint != PointF.Empty)
	        {
		        DrawTickMarkLabel((ColorBarControl.TickMark) sender, e.Graphics, displayedMap.GetCooAt(MapSelectionPoint.X, MapSelectionPoint.Y).X);
	        }
	    }

	    private void tickMarkY_PostPaint(object sender, PaintEventArgs e)
	    {
		    if (displayedMap != null && MapSelectionPoint != PointF.Empty)
	        {
		        DrawTickMarkLabel((ColorBarControl.TickMark) sender, e.Graphics, displayedMap.GetCooAt(MapSelectionPoint.X, MapSelectionPoint.Y).Y);
	        }
	    }

	    private void tickMarkZ_PostPaint(object sender, PaintEventArgs e)
	    {
		    if (displayedMap != null && MapSelectionPoint != PointF.Empty)
	        {
		        DrawTickMarkLabel((ColorBarControl.TickMark) sender, e.Graphics, displayedMap.GetZAt(MapSelectionPoint));
	        }
	    }

	    /// <summary>
	    /// Converts the value to a pixel position on the tick mark. Left and Top alignments draw a
	    /// band across the full width centred on that position; the others draw a box as wide as
	    /// the text plus 8 pixels. A short 4-pixel line marks the exact position.
	    /// </summary>
	    private void DrawTickMarkLabel(ColorBarControl.TickMark sender, Graphics g, float value) 
        {
            if (sender == null && Map == null && MapSelectionPoint == PointF.Empty) return; 
            
           
            if (value != Coordinate.InvalidValue)
            {
                // A NaN position means the value cannot be placed on this tick mark, and nothing
                // is drawn.
                var position = sender.TranslateToCoordinate(value);
                if (!double.IsNaN(position))
                {
                    Rectangle bounds;
                    Point linePoint;
                    Point linePointTxt;

                    string text = Math.Round(value, DecimalPlaces).ToString();

                    if (sender.Alignment == ColorBarControl.EAlignment.Left || sender.Alignment == ColorBarControl.EAlignment.Top)
                    {
                        bounds = new Rectangle(0, (int)Math.Round(position - sender.Font.Height / 2D - 4), sender.Width, sender.Font.Height + 4 + 4);
                        if (sender.Alignment == ColorBarControl.EAlignment.Left)
                        {
                            linePoint = new Point(0, (int)Math.Round(position));
                        }
                        else
                        {
                            linePoint = new Point(sender.Right - 4, (int)Math.Round(position));
                        }
                        linePointTxt = new Point(linePoint.X + 4, linePoint.Y);
                    }
                    else
                    {
                        var width = g.MeasureString(text, sender.Font).Width;
                        bounds = new Rectangle((int)Math.Round(position - (width) / 2 - 4), 0, (int)Math.Round(width + 4 + 4), sender.Height);
                        if (sender.Alignment == ColorBarControl.EAlignment.Bottom)
                        {
                            linePoint = new Point((int)Math.Round(position), 0);
                        }
                        else
                        {
                            linePoint = new Point((int)Math.Round(position), sender.Bottom - 4);
                        }
                        linePointTxt = new Point(linePoint.X, linePoint.Y + 4);
                    }

                    using (var brush = new SolidBrush(Color.FromArgb(200, 230, 230, 230)))
                    {
                        g.FillRectangle(brush, bounds);
                    }
                   
                    g.DrawString(text, sender.Font, Brushes.Black, bounds, new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
                    using (var pen = new Pen(Color.Black))
                    {
                        g.DrawLine(pen, linePoint, linePointTxt);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// A solid translucent white line with the dashed pen drawn on top of it, so the line shows
        /// on both light and dark pixels.
        /// </summary>
        private void DrawDottedLine(Graphics g, float x1, float y1, float x2, float y2)
        {
            using (Pen dashedPen = new Pen(Color.FromArgb(128, Color.White)))
            {
				g.DrawLine(dashedPen, (int) Math.Round(x1), (int) Math.Round(y1), (int) Math.Round(x2), (int) Math.Round(y2));
				g.DrawLine(tickMarkIndicatorPen, (int) Math.Round(x1), (int) Math.Round(y1), (int) Math.Round(x2), (int) Math.Round(y2));
            }
        }

        #endregion
		#region Measure Points
		
		/// <summary>
		/// Disposes every label whose measure equals the removed one; disposing a control also
		/// removes it from the panel.
		/// </summary>
		private void MeasurePoints_MeasurePointRemoved(object sender, MeasurePointEventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke((MethodInvoker)(() => MeasurePoints_MeasurePointRemoved(sender, e)));
				return;
			}
			foreach (var item in panelMapBox.Controls.OfType<MeasureLabel>())
			{
				if (item.MeasurePoint.Equals(e.MeasurePoint))
				{
					item.Dispose();
				}
			}
		}

		/// <summary>
		/// Measures that are not IUserMeasure arrive here as null, and AddMeasureLabel ignores
		/// them.
		/// </summary>
		private void MeasurePoints_MeasurePointAdded(object sender, MeasurePointEventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke((MethodInvoker)(() => MeasurePoints_MeasurePointAdded(sender, e)));
				return;
			}
			AddMeasureLabel(e.MeasurePoint as IUserMeasure);
		}

		/// <summary>
		/// Creates a label, repaints the image under it whenever it moves, and removes its measure
		/// through the controller when it is deleted; it then computes the label's value and places
		/// it near its points.
		/// </summary>
		private void AddMeasureLabel(IUserMeasure mpoint)
		{
			if (mpoint == null)
			{
				return;
			}
			// The map is captured now, so Delete removes the measure from the map the label was
			// created for, even if Map changes later.
			var map = this.Map;
            var label = MeasureLabelFactory.CreateLabel(mpoint);
            if (label == null) return;
		    
			label.Move += (sender, e) => mapBox.Invalidate(((Control)sender).Bounds);
			label.Delete += (sender, e) =>
			{
				controller.RemoveMeasurePoint(map, label.MeasurePoint);
				mapBox.Invalidate();
			};
			label.MouseDown += (sender, e) =>
            {
                label.BringToFront();
			};
			this.panelMapBox.Controls.Add(label);
            label.BringToFront();
			CalculateMeasureLabel(label);
            PlaceMeasureLabel(label);
			mapBox.Invalidate();
        }
        /// <summary>
        /// ToArray snapshots the labels, so the collection is not enumerated live while the
        /// recalculations run.
        /// </summary>
        private void UpdateAllMeasureLabelValues()
        {
            if (Map!=null)
            {
                foreach (var label in panelMapBox.Controls.OfType<MeasureLabel>().ToArray())
                {
                    this.CalculateMeasureLabel(label);
                }
                
            }
            
        }

        /// <summary>
        /// Places the label near the centroid of its non-empty points: (10, 4) and (20, 8) give
        /// (15, 6). The label is centred 30 pixels above that point, inside the panel with a
        /// 10-pixel margin.
        /// </summary>
        private void PlaceMeasureLabel(MeasureLabel label)
        {
            var pt = PointF.Empty;
            var points = label.MeasurePoint.GetPoints().Where(l => !l.IsEmpty);
            foreach (var item in points)
            {
                pt.X += item.X;
                pt.Y += item.Y;
            }
            
            pt.X = pt.X / points.Count();
            pt.Y /= points.Count();

            var ctlPt = GetControlPointFromAbs(pt);
            label.Location = MeasureLabelLayouter.LocateNear(label,
                new Rectangle(10, 10, panelMapBox.Width - 20, panelMapBox.Height - 20),
                new Point((int)(ctlPt.X - label.Width / 2f), (int)(ctlPt.Y - label.Height - 30)));
        }
        /// <summary>
        /// Used after re-fitting and reflecting, when the labels' points have moved on screen.
        /// </summary>
        private void ReorderMeasureLabels()
        {
            foreach (var label in panelMapBox.Controls.OfType<MeasureLabel>())
            {
                PlaceMeasureLabel(label);
            }
            mapBox.Invalidate();
        }

		#endregion
		
		/// <summary>
		/// Any error from the export dialog is reported through HandleErrors instead of escaping
		/// the async void method.
		/// </summary>
		private async void ShowExportContourDlg(BaseTireMap tire, int y)
        {
            try
            {
               await GuiController.Instance.ShowExportTreadContourDlg(tire, y,null);
            }
	        catch (Exception ex)
	        {
				GuiController.HandleErrors(ex);
	        }
        }

        /// <summary>
        /// The color bar selection becomes the Z range and the image is re-rendered with it.
        /// </summary>
        private void trackColorBar_ValueRangeChanged(object sender, EventArgs e)
        {
            MinimumZ = Convert.ToSingle(trackColorBar.TrackValueMin);
            MaximumZ = Convert.ToSingle(trackColorBar.TrackValueMax);
            UpdateUI();
        }

		#region properties

		/// <summary>
		/// Converts the image box selection to map cells by dividing by the scale; the setter
		/// multiplies and rounds. With scale 2, a selection of (40, 20, 100, 60) is cells (20, 10,
		/// 50, 30).
		/// </summary>
		private RectangleF SelectedRegionMap
		{
			get
			{
				return new RectangleF(mapBox.SelectionRegion.X / scaleX,
					mapBox.SelectionRegion.Y / scaleY,
					mapBox.SelectionRegion.Width / scaleX,
					mapBox.SelectionRegion.Height / scaleY);
			}
			set
			{
				mapBox.SelectionRegion = Rectangle.Round(new RectangleF(value.X * scaleX,
					value.Y * scaleY,
					value.Width * scaleX,
					value.Height * scaleY));
			}
		}

		#endregion

		#region ToolStrip

		/// <summary>
		/// Each view switch sets ViewMode, then recomputes ranges for the new displayedMap, then
		/// renders, in that order.
		/// </summary>
		private void falseColorToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				ViewMode = EViewMode.Standard;
				UpdateRanges();
				UpdateUI();
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

		private void depthsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				ViewMode = EViewMode.Depths;
				UpdateRanges();
				UpdateUI();
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

		private void btnTireRatingImage_Click(object sender, EventArgs e)
		{
			try
			{
				ViewMode = EViewMode.TireRatingImage;
				UpdateRanges();
				UpdateUI();
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}
		/// <summary>
		/// Applies the pending crop or erase. Errors show only their message, and the mode returns
		/// to None only when no error occurred.
		/// </summary>
		private void btnAccept_Click(object sender, EventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;

				switch (ToolMode)
				{
					case EToolMode.Cropping:
						// Passes when either side is at least 5 cells; for example 3.6 by 120 is
						// accepted. The origin is rounded and the size floored.
						if (SelectedRegionMap.Width >= 5 || SelectedRegionMap.Height >= 5)
                        Controller.Instance.CutMap(Map, new Rectangle((int)Math.Round(SelectedRegionMap.X), (int)Math.Round(SelectedRegionMap.Y), (int)Math.Floor(SelectedRegionMap.Width), (int)Math.Floor(SelectedRegionMap.Height)));
						else
							throw new Exception("The region is to small.");

						break;
					case EToolMode.Erase:
						var mapAreas = new List<Rectangle>();
						foreach (var area in eraserImageLocations)
						{
							mapAreas.Add(Rectangle.Round(mapBox.GetMapFromImageRectangle(area)));
						}
						Controller.Instance.EraseMapRegion(Map, mapAreas.ToArray());
                        
						break;
				}

				SetToolMode(null, EToolMode.None);
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex.Message);
			}
			Cursor = Cursors.Default;
		}


		private void btnAbort_Click(object sender, EventArgs e)
		{
			SetToolMode(null, EToolMode.None);
		}

        /// <summary>
        /// A second click on the active crop button opens its drop-down instead of leaving
        /// cropping.
        /// </summary>
        private void btnEnableCrop_ButtonClick(object sender, EventArgs e)
        {
            if (ToolMode != EToolMode.Cropping)
            {
                SetToolMode(sender, EToolMode.Cropping);
            }
            else
            {
                btnEnableCrop.ShowDropDown();
            }
        }

        private void btnErase_ButtonClick(object sender, EventArgs e)
        {
            if (ToolMode != EToolMode.Erase)
            {
                SetToolMode(sender, EToolMode.Erase);
            }
            else
            {
                chkbtnEraser.ShowDropDown();
            }
        }
		private void btnZoomToFit_Click(object sender, EventArgs e)
		{
			ZoomToFit();
		}

		private void btnFullSize_Click(object sender, EventArgs e)
		{
			ZoomFullSize();
		}

		/// <summary>
		/// The button's check state, toggled by CheckOnClick, decides between entering this measure
		/// mode and returning to None.
		/// </summary>
		private void btnMeasureSurEnvDistance_Click(object sender, EventArgs e)
		{
			SetToolMode(sender, ((ToolStripButton)sender).Checked ? EToolMode.MeasureDepth : EToolMode.None);
		}

		private void tbtnTreadDepth3D_ButtonClick(object sender, EventArgs e)
		{
			SetToolMode(sender, ((ToolStripSplitCheckButton)sender).Checked ? EToolMode.MeasureDepthStamp : EToolMode.None);
		}

		private void btnMeasurePtToPt_Click(object sender, EventArgs e)
		{
			SetToolMode(sender, ((ToolStripButton)sender).Checked ? EToolMode.MeasurePointToPoint : EToolMode.None);
		}

		private void btnMeasureRaw_Click(object sender, EventArgs e)
		{
			SetToolMode(sender, ((ToolStripButton)sender).Checked ? EToolMode.MeasureRaw : EToolMode.None);
		}

		/// <summary>
		/// Hides or shows all labels, leaves any measuring mode and disables the measure toolbar
		/// while labels are hidden.
		/// </summary>
		private void btnHideMeasPts_CheckedChanged(object sender, EventArgs e)
		{
            foreach (var item in panelMapBox.Controls.OfType<MeasureLabel>())
			{
				item.Visible = !btnHideAllMps.Checked;
			}
			mapBox.Invalidate();

            SetToolMode(sender, EToolMode.None);
            toolStripMeasureFuncs.Enabled = !btnHideAllMps.Checked;
		}

		/// <summary>
		/// The confirmation is asked only when the map holds measure points.
		/// </summary>
		private void btnDeleteAllMps_Click(object sender, EventArgs e)
		{
			SetToolMode(sender, EToolMode.None);
			if (Map.MeasurePoints.Count == 0)
			{
				return;
			}
			if (GuiController.ShowMessageBox(Strings.DeleteAllMPointsQ, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				controller.RemoveAllMeasurePoints(Map);
			}
			mapBox.Invalidate();
		}

        /// <summary>
        /// The map is mirrored through the controller, and the labels are then re-placed because
        /// their points moved.
        /// </summary>
        private void tbtnReflectHorizontal_Click(object sender, EventArgs e)
        {
            SetToolMode(sender, EToolMode.None);
            try
            {
                Cursor = Cursors.WaitCursor;
                controller.ReflectMap(Map, false, true);
                ReorderMeasureLabels();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex.Message);
            }
            Cursor = Cursors.Default;
        }

        private void tbtnReflectVertical_Click(object sender, EventArgs e)
        {
            SetToolMode(sender, EToolMode.None);
            try
            {
                Cursor = Cursors.WaitCursor;
                controller.ReflectMap(Map, true, false);
                ReorderMeasureLabels();
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex.Message);
            }
            Cursor = Cursors.Default;
        }

		/// <summary>
		/// If neither layer item is checked, the standard item is checked again and the mode is
		/// kept; otherwise the Standard bit is toggled with XOR.
		/// </summary>
		private void contextBtnStandardView_Click(object sender, EventArgs e)
		{
			if (!contextBtnEnvelopeView.Checked && !contextBtnStandardView.Checked)
			{

				contextBtnStandardView.Checked = true;
				return;
			}
			ViewMode = ViewMode ^ EViewMode.Standard;
			UpdateRanges();
			UpdateUI();
		}

		/// <summary>
		/// Toggling Envelope off while Standard is off gives 0; a programmatic click on the
		/// standard item then brings back a visible layer.
		/// </summary>
		private void contextBtnEnvelopeView_Click(object sender, EventArgs e)
		{
			ViewMode = ViewMode ^ EViewMode.Envelope;
			if (ViewMode == 0)
			{
				contextBtnStandardView.PerformClick();
			}
			else
			{
				UpdateRanges();
				UpdateUI();
			}
		}

        /// <summary>
        /// The dialog is preset with the map's step widths, or the defaults when those are not
        /// positive; the envelope is rebuilt behind a waiting dialog, and then the profile is
        /// redrawn.
        /// </summary>
        private async void btnRecalculateEnvelope_Click(object sender, EventArgs e)
        {
            SetToolMode(sender, EToolMode.None);
      
            using (EnvelopeForm frm = new EnvelopeForm())
            {
                frm.ValueAxial = Map.EnvStepWidthAxial > 0 ? Map.EnvStepWidthAxial : MeasurementSettings.Default.StepWidthEnvelopeAxialMM;
                frm.ValueRadial = Map.EnvStepWidthRadial > 0 ? Map.EnvStepWidthRadial : MeasurementSettings.Default.StepWidthEnvelopeRadialMM;
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
					Cursor = Cursors.WaitCursor;
					var tires = new List<BaseTireMap>();
                    tires.Insert(0, Map);
                   
                    await WaitingForm.StartShowDialog(Strings.RecalculatingEnvelope, () =>
                    {
                        // update tires
                        foreach (var item in tires)
                        {
                            item.EnvStepWidthAxial = Convert.ToSingle(frm.ValueAxial);
                            item.EnvStepWidthRadial = Convert.ToSingle(frm.ValueRadial);
                            controller.CreateEnvelope(item);
                        }
                    }, GuiController.Instance.MainForm);
                    UpdateCrossProfiles();
                }
            }
            Cursor = Cursors.Default;
        }
        /// <summary>
        /// Opens a separate non-modal window at half the primary screen's size, titled with the
        /// project file name and the tire position.
        /// </summary>
        private void tbtnShowTreadDepthView_Click(object sender, EventArgs e)
        {
            if (Map != null)
            {
                try
                {
                    TreadDepthView ctl = new TreadDepthView() { Dock = DockStyle.Fill };

                    var frm = new Form()
                    {
                        ShowIcon = false,
                        Width = Screen.PrimaryScreen.Bounds.Width / 2,
                        Height = Screen.PrimaryScreen.Bounds.Height / 2,
                        Text = Path.GetFileNameWithoutExtension(Controller.Instance.Project.FilePath) + " " + Tirescan.Data.Translator.TranslateTirePos(Controller.Instance.Project as TireMapProject, Map)
                    };
                    frm.Show();
                    Cursor = Cursors.WaitCursor;
                    ctl.Map = Map;
                    frm.Controls.Clear();
                    frm.Controls.Add(ctl);

                }
                catch (Exception ex)
                {
                    GuiController.HandleErrors(ex.Message);
                }
                Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Runs four passes: axial, then radial at the chosen widths, then both again at twice
        /// those widths. For example axial 3 and radial 5 give widths 3, 5, 6 and 10.
        /// </summary>
        private async void tbtnMedianFilter_Click(object sender, EventArgs e)
        {
            SetToolMode(sender, EToolMode.None);
            if (Map != null && !Map.IsEmpty)
            {


              using (FilterForm form = new FilterForm())
                 {
                     form.StartPosition = FormStartPosition.CenterParent;
                     if (form.ShowDialog(this) == DialogResult.OK)
                     {
                         Cursor = Cursors.WaitCursor;
                         await WaitingForm.StartShowDialog(Strings.FilterData, () =>
                         {
                             Stopwatch sw = Stopwatch.StartNew();
                             controller.FilterMedian(Map, Convert.ToSingle(form.MedianAxial), IterationOrientation.Horizontal, form.FilterRestriction);
                             controller.FilterMedian(Map, Convert.ToSingle(form.MedianRadial), IterationOrientation.Vertical, form.FilterRestriction);
                             controller.FilterMedian(Map, Convert.ToSingle(form.MedianAxial) * 2, IterationOrientation.Horizontal, form.FilterRestriction);
                             controller.FilterMedian(Map, Convert.ToSingle(form.MedianRadial) * 2, IterationOrientation.Vertical, form.FilterRestriction);
                             sw.Stop();
                         }, GuiController.Instance.MainForm);
                         UpdateCrossProfiles();
                     }
                 }
            }
            Cursor = Cursors.Default;
        }

		#endregion ToolStrip

		#region ContextMenu

		/// <summary>
		/// Holds both axes at the current selection when no hold point is set; otherwise clears the
		/// hold point.
		/// </summary>
		private void cbtnFixPoint_Click(object sender, EventArgs e)
		{
			if (FixPoint.IsEmpty)
			{
				if (!MapSelectionPoint.IsEmpty)
				{
					FixPoint = MapSelectionPoint;
				}
			}
			else
			{
				FixPoint = PointF.Empty;
			}

			contextMenuMapBox.Close();
		}
        /// <summary>
        /// Toggles only the row: it takes the selection's Y when not held (0) and goes back to 0
        /// when held.
        /// </summary>
        private void cbtnFixHorizontal_Click(object sender, EventArgs e)
        {
            FixPoint = new PointF(FixPoint.X, FixPoint.Y == 0 ? MapSelectionPoint.Y : 0);
        }
        private void cbtnFixVertical_Click(object sender, EventArgs e)
        {
            FixPoint = new PointF(FixPoint.X == 0 ? MapSelectionPoint.X : 0, FixPoint.Y);
        }
		/// <summary>
		/// The hold and export items are enabled only when the menu opens over the map, and the
		/// check marks mirror which axes are held.
		/// </summary>
		private void contextMenuMapBox_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			var ctlPt = mapBox.PointToClient(Cursor.Position);
			var pos = IsPointInMap(ctlPt);
			cbtnFixPoint.Enabled = pos;
			ctxbtnMapBoxExportContour.Enabled = pos;
            cbtnFixVertical.Checked = FixPoint.X != 0;
            cbtnFixHorizontal.Checked = FixPoint.Y != 0;
		}

		private void contextDepthLineView_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			var mapPt = MapSelectionPoint;
			ctxbtnDepthLineViewExportContour.Enabled = !mapPt.IsEmpty;
		}

		private void cbtnClearFixPt_Click(object sender, EventArgs e)
		{
			FixPoint = PointF.Empty;
		}

		private void btnReorder_Click(object sender, EventArgs e)
		{
		    ReorderMeasureLabels();
        }

		#endregion

		private void tbtnClearMap_Click(object sender, EventArgs e)
		{
			SetToolMode(sender, EToolMode.None);
			if (GuiController.ShowMessageBox(Strings.DeleteMeasurementDataQ,Strings.DeleteMeasurementData, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
			{
				controller.ClearMap(Map);
			}
		}

        /// <summary>
        /// Re-fits and re-places labels only until the user first moves the mouse over the map.
        /// </summary>
        private void MapView_SizeChanged(object sender, EventArgs e)
        {
            if (autoZoom)
            {
                this.ZoomToFit();
				ReorderMeasureLabels();
            }
        }

		#region TreadDepth3D
		/// <summary>
		/// Loads the stored diameter into the slider, clamped to its limits, and enters stamp-depth
		/// mode as the drop-down opens.
		/// </summary>
		private void tbtnTreadDepth3D_DropDownOpening(object sender, EventArgs e)
		{
            var val = (int)Math.Round(MeasurementSettings.Default.StampDiameter * 100F);
            if (val > trackStampDiameter.Maximum)
            {
                val = trackStampDiameter.Maximum;
            }
            if (val < trackStampDiameter.Minimum)
            {
                val = trackStampDiameter.Minimum;
            }

            trackStampDiameter.Value = val;
			SetToolMode(tbtnMeasureStampDepth, EToolMode.MeasureDepthStamp);
        }

        private void tbtnStampDiameterAccept_Click(object sender, EventArgs e)
		{
			try
			{
                tbtnMeasureStampDepth.HideDropDown();
                if (ToolMode != EToolMode.MeasureDepthStamp)
                    SetToolMode(this, EToolMode.MeasureDepthStamp);
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

       

        /// <summary>
        /// The typed millimetre value is clamped against the slider limits in hundredths: "0.05"
        /// with minimum 10 becomes 0.1 mm. Unparsable text keeps the current value, and assigning
        /// Value runs trackStampDiameter_ValueChanged.
        /// </summary>
        private void tstxtStampDiameter_LostFocus(object sender, EventArgs e)
        {
            float val;
            if (float.TryParse(tstxtStampDiameter.Text, out val))
            {
                if (val * 100 < trackStampDiameter.TrackBar.Minimum)
                {
                    val = (float)(trackStampDiameter.Minimum / 100d);
                }
                else if (val*100 > trackStampDiameter.TrackBar.Maximum)
                {
                    val = (float)(trackStampDiameter.Maximum / 100d);
                }
            }
            else
            {
                // Unparsable text falls back to the bar's current value, converted to mm.
                val = trackStampDiameter.Value / 100f;
            }
            trackStampDiameter.Value = (int)Math.Round(val * 100);
        }

		/// <summary>
		/// Converts hundredths to millimetres rounded to DecimalPlaces, stores the result in the
		/// settings and echoes it in the text box; for example 257 becomes 2.57.
		/// </summary>
		private void trackStampDiameter_ValueChanged(object sender, EventArgs e)
		{
			var val = (float)Math.Round((float)trackStampDiameter.Value / 100d, DecimalPlaces);
            MeasurementSettings.Default.StampDiameter = val;
			tstxtStampDiameter.Text = val.ToString();
		}

		#endregion

		#region Eraser

		/// <summary>
		/// Clamps typed pixel sizes to the slider limits, and unparsable text keeps the current
		/// value; UpdateEraserSize then rewrites the text box.
		/// </summary>
		private void txtEraserSize_LostFocus(object sender, EventArgs e)
		{
			int val;
			if (int.TryParse(txtEraserSize.Text, out val))
			{
				if (val < trackErazerSize.TrackBar.Minimum)
				{
					val = trackErazerSize.Minimum;
				}
				else if (val > trackErazerSize.TrackBar.Maximum)
				{
					val = trackErazerSize.Maximum;
				}
			}
			else
			{
				val = trackErazerSize.Value;
			}
			trackErazerSize.Value = val;
			UpdateEraserSize();
		}

		private void TrackErazerSize_ValueChanged(object sender, EventArgs e)
		{
			UpdateEraserSize();
		}

		/// <summary>
		/// Copies the slider value into the brush size and normalises the text box to that value.
		/// </summary>
		private void UpdateEraserSize()
		{
			eraserSize = trackErazerSize.Value;
			txtEraserSize.Text = eraserSize.ToString();
		}

		private void tbtnEraserAccept_Click(object sender, EventArgs e)
		{
			try
			{
                chkbtnEraser.HideDropDown();
				if (ToolMode != EToolMode.Erase)
				{
					SetToolMode(this, EToolMode.Erase);
				}
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

		#endregion

		private void exportConteurToolStripMenuItem_Click(object sender, EventArgs e)
		{
			btnExportContour.PerformClick();
		}

		private void ctxbtnMapBoxExportContour_Click(object sender, EventArgs e)
		{
			btnExportContour.PerformClick();
		}

		/// <summary>
		/// The export uses the selection row, rounded to a whole cell, and the hold row when Y is
		/// held.
		/// </summary>
		private void btnExportContour_Click(object sender, EventArgs e)
		{
			ShowExportContourDlg(Map, Point.Round(MapSelectionPoint).Y);
		}

		
		/// <summary>
		/// Uses a synchronous Invoke, so bound controls are updated before the property setter
		/// returns.
		/// </summary>
		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			if (InvokeRequired)
			{
				Invoke((MethodInvoker)(() => OnPropertyChanged(propertyName)));
				return;
			}
			PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #region Data export

        /// <summary>
        /// Each export handler shows its dialog for this single map and reports any error through
        /// HandleErrors.
        /// </summary>
        private async void tbtnExportMeasurePoints_Click(object sender, EventArgs e)
        {
            try
            {
                await GuiController.Instance.ShowExportUserMeasurePointDlg(new [] { Map },null);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }
        private void btnExportToTst_Click(object sender, EventArgs e)
        {
            try
            {
                GuiController.Instance.ShowExportTstMapDlg(Map);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private async void tbtnExportStl_Click(object sender, EventArgs e)
        {
            try
            {
                var dotsPerMm = GuiController.Instance.ShowExportStlQualityDlg();
                await GuiController.Instance.ShowExportStlDlg(new[] { Map }, dotsPerMm,null);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private async void tbtnExportRawData_Click(object sender, EventArgs e)
        {
            try
            {
                await GuiController.Instance.ShowExportRawDataDlg(new [] { Map },null);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private async void tbtnExportRawDataEnvelope_Click(object sender, EventArgs e)
        {
            try
            {
                await GuiController.Instance.ShowExportEnvelopeRawDataDlg(new [] { Map },null);
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

		#endregion

		#region Export Data

		/// <summary>
		/// Draws the panel into a bitmap the size of the image box, draws the visible labels on
		/// top, then copies only the image viewport by drawing with a negative offset and saves it.
		/// </summary>
		private void tbtnExportScreenshot_Click(object sender, EventArgs e)
		{
			try
			{
				using (TsSaveFileDialog dlg = new TsSaveFileDialog())
				{
					dlg.Title = Strings.ExportTo;
					dlg.FileName = controller.CreateDefaultName(Map);
					dlg.Filter = "Image format|*.jpg";
					if (dlg.ShowDialog(this) == DialogResult.OK)
					{
					    using (Bitmap bmp = new Bitmap(mapBox.Width, mapBox.Height))
					    {
					        panelMapBox.DrawToBitmap(bmp,mapBox.Bounds);

					        foreach (var item in panelMapBox.Controls.OfType<MeasureLabel>())
					        {
					            if (item.Visible)
					                item.DrawToBitmap(bmp, item.Bounds);
					        }
					        var viewPort = mapBox.GetImageViewPort();
					        using (Bitmap capture = new Bitmap(viewPort.Width, viewPort.Height))
					        {
					            using (Graphics g = Graphics.FromImage(capture))
					            {
					                g.DrawImage(bmp, new Point(-viewPort.X, -viewPort.Y));
					            }
					            capture.Save(dlg.FileName);
					        }
					    }
					}
				}
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

		private void tbtnTireProperties_Click(object sender, EventArgs e)
		{
			try
			{
				// Properties are shown for the source tire map; nothing opens when there is none.
				var tire = TireMapHelper.GetSourceTireMap(Map);

				if (tire != null)
				{
					using (TireInfoDlg dlg = new TireInfoDlg(tire))
					{
						dlg.ShowDialog(this);
					}
				}
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}
		

		private async void btnSaveXml_Click(object sender, EventArgs e)
		{ 
             try
			{
                await GuiController.Instance.ShowExportXmlDlgAsync();
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

		#endregion

        /// <summary>
        /// Enters crop mode first, then replaces the select-all region with the area computed by
        /// CalculateAutoTireCutArea, converted to image coordinates.
        /// </summary>
        private void automaticTireCuttingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                SetToolMode(sender, EToolMode.Cropping);
                mapBox.SelectionRegion = Rectangle.Round(
                    mapBox.GetImageFromMapRectangle(
                    Controller.CalculateAutoTireCutArea(Map,
                    MeasurementSettings.Default.ObjectsMinGapMm)));
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Escape leaves any tool mode from anywhere in the view; the key still goes on to the base
        /// class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                this.SetToolMode(null, EToolMode.None);
                currentMeasurePoint.Location = PointF.Empty;
				mapBox.Invalidate();
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Unhooks from the controller singleton and from the map's collection, which would
        /// otherwise keep this view reachable and still call its handlers after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            controller.MapDataChanged -= OnMapDataChanged;
            controller.MeasurePointsDataChanged -= OnMeasurePointsDataChanged;
            var measure = Map;
            if (measure!=null)
            {
                measure.MeasurePoints.MeasurePointAdded -= MeasurePoints_MeasurePointAdded;
                measure.MeasurePoints.MeasurePointRemoved -= MeasurePoints_MeasurePointRemoved;
            }
            if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalysisView));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.panelMapBox = new Tirescan.Forms.OverlayPanel();
            this.mapBox = new Tirescan.Gui.MapBox();
            this.contextMenuMapBox = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextBtnStandardView = new System.Windows.Forms.ToolStripMenuItem();
            this.contextBtnEnvelopeView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ctxbtnMapBoxExportContour = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnFixPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnFixHorizontal = new System.Windows.Forms.ToolStripMenuItem();
            this.cbtnFixVertical = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.cbtnClearFixPt = new System.Windows.Forms.ToolStripMenuItem();
            this.panel4 = new System.Windows.Forms.Panel();
            this.tickMarkY = new ColorBarControl.TickMark();
            this.panelCrossSectionBottom = new System.Windows.Forms.Panel();
            this.btnExportContour = new System.Windows.Forms.Button();
            this.ctlCrossSectionBottom = new CrossProfileControl();
            this.contextDepthLineView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ctxbtnDepthLineViewExportContour = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tickMarkX = new ColorBarControl.TickMark();
            this.panel5 = new System.Windows.Forms.Panel();
            this.tickMarkZ = new ColorBarControl.TickMark();
            this.panel3 = new System.Windows.Forms.Panel();
            this.flowOverlayPanel1 = new Tirescan.Forms.FlowOverlayPanel();
            this.label7 = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblHeight = new System.Windows.Forms.Label();
            this.panelImageTools = new System.Windows.Forms.FlowLayoutPanel();
            this.trackZoom = new System.Windows.Forms.TrackBar();
            this.numZoomImage = new System.Windows.Forms.NumericUpDown();
            this.lblZValue = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblYValue = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblXValue = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblOriginPoint = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolStripPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.toolstripGeneral = new Tirescan.Forms.CustomToolStrip();
            this.tbtnTireProperties = new System.Windows.Forms.ToolStripButton();
            this.tbtnScreenshot = new System.Windows.Forms.ToolStripButton();
            this.tbtnExport = new System.Windows.Forms.ToolStripDropDownButton();
            this.dataExportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtnExportMeasurePoints = new System.Windows.Forms.ToolStripMenuItem();
            this.tbtnExportTst = new System.Windows.Forms.ToolStripMenuItem();
            this.tbtnExportStl = new System.Windows.Forms.ToolStripMenuItem();
            this.tbtnExportRawData = new System.Windows.Forms.ToolStripMenuItem();
            this.tbtnExportRawDataEnvelope = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripViewFuncs = new Tirescan.Forms.CustomToolStrip();
            this.btnFullSize = new System.Windows.Forms.ToolStripButton();
            this.btnZoomToFit = new System.Windows.Forms.ToolStripButton();
            this.btnChangeView = new System.Windows.Forms.ToolStripSplitButton();
            this.falseColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.depthsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnTireRatingImage = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripEditFuncs = new Tirescan.Forms.CustomToolStrip();
            this.chkbtnEraser = new Tirescan.Forms.ToolStripSplitCheckButton();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.txtEraserSize = new System.Windows.Forms.ToolStripTextBox();
            this.trackErazerSize = new Tirescan.Forms.TrackBarMenuItem();
            this.tbtnEraserAccept = new System.Windows.Forms.ToolStripMenuItem();
            this.btnEnableCrop = new Tirescan.Forms.ToolStripSplitCheckButton();
            this.automaticTireCuttingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tbtnReflectHorizontal = new System.Windows.Forms.ToolStripButton();
            this.tbtnReflectVertical = new System.Windows.Forms.ToolStripButton();
            this.btnRecalculateEnvelope = new System.Windows.Forms.ToolStripButton();
            this.tbtnMedianFilter = new System.Windows.Forms.ToolStripButton();
            this.tbtnClearMap = new System.Windows.Forms.ToolStripButton();
            this.toolStrip2 = new Tirescan.Forms.CustomToolStrip();
            this.tbtnShowTreadDepthView = new System.Windows.Forms.ToolStripButton();
            this.toolStripMeasureFuncs = new Tirescan.Forms.CustomToolStrip();
            this.tbtnMeasureStampDepth = new Tirescan.Forms.ToolStripSplitCheckButton();
            this.stampDiameterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.trackStampDiameter = new Tirescan.Forms.TrackBarMenuItem();
            this.tstxtStampDiameter = new System.Windows.Forms.ToolStripTextBox();
            this.tbtnStampDiameterAccept = new System.Windows.Forms.ToolStripMenuItem();
            this.btnMeasureSurEnvDistance = new System.Windows.Forms.ToolStripButton();
            this.btnMeasureRaw = new System.Windows.Forms.ToolStripButton();
            this.btnMeasurePtToPt = new System.Windows.Forms.ToolStripButton();
            this.toolStripMeasureOptions = new Tirescan.Forms.CustomToolStrip();
            this.btnHideAllMps = new System.Windows.Forms.ToolStripButton();
            this.btnReorder = new System.Windows.Forms.ToolStripButton();
            this.btnDeleteAllMps = new System.Windows.Forms.ToolStripButton();
            this.toolStripAcceptChanges = new Tirescan.Forms.CustomToolStrip();
            this.btnAccept = new System.Windows.Forms.ToolStripButton();
            this.btnAbort = new System.Windows.Forms.ToolStripButton();
            this.trackColorBar = new ColorBarControl.TrackColorBar();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel6 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panelMapBox.SuspendLayout();
            this.contextMenuMapBox.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panelCrossSectionBottom.SuspendLayout();
            this.contextDepthLineView.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel3.SuspendLayout();
            this.flowOverlayPanel1.SuspendLayout();
            this.panelImageTools.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackZoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZoomImage)).BeginInit();
            this.panel2.SuspendLayout();
            this.toolStripPanel.SuspendLayout();
            this.toolstripGeneral.SuspendLayout();
            this.toolStripViewFuncs.SuspendLayout();
            this.toolStripEditFuncs.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.toolStripMeasureFuncs.SuspendLayout();
            this.toolStripMeasureOptions.SuspendLayout();
            this.toolStripAcceptChanges.SuspendLayout();
            this.panel6.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.panelMapBox);
            this.splitContainer.Panel1.Controls.Add(this.panel4);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.panelCrossSectionBottom);
            this.splitContainer.Panel2.Controls.Add(this.panel1);
            this.splitContainer.Panel2.Controls.Add(this.panel5);
            // 
            // panelMapBox
            // 
            this.panelMapBox.Controls.Add(this.mapBox);
            resources.ApplyResources(this.panelMapBox, "panelMapBox");
            this.panelMapBox.Name = "panelMapBox";
            // 
            // mapBox
            // 
            this.mapBox.BackColor = System.Drawing.Color.Black;
            this.mapBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mapBox.ContextMenuStrip = this.contextMenuMapBox;
            resources.ApplyResources(this.mapBox, "mapBox");
            this.mapBox.GridDisplayMode = Cyotek.Windows.Forms.ImageBoxGridDisplayMode.None;
            this.mapBox.Name = "mapBox";
            this.mapBox.SelectionColor = System.Drawing.Color.White;
            this.mapBox.SelectionRegion = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.mapBox.TextDisplayMode = Cyotek.Windows.Forms.ImageBoxGridDisplayMode.None;
            this.mapBox.Zoomed += new System.EventHandler<Cyotek.Windows.Forms.ImageBoxZoomEventArgs>(this.mapBox_Zoomed);
            this.mapBox.Scroll += new System.Windows.Forms.ScrollEventHandler(this.mapBox_Scroll);
            this.mapBox.Paint += new System.Windows.Forms.PaintEventHandler(this.mapBox_Paint);
            this.mapBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.mapBox_MouseClick);
            this.mapBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mapBox_MouseDown);
            this.mapBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mapBox_MouseMove);
            this.mapBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mapBox_MouseUp);
            // 
            // contextMenuMapBox
            // 
            this.contextMenuMapBox.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextBtnStandardView,
            this.contextBtnEnvelopeView,
            this.toolStripSeparator3,
            this.ctxbtnMapBoxExportContour,
            this.cbtnFixPoint});
            this.contextMenuMapBox.Name = "contextMenuMapBox";
            resources.ApplyResources(this.contextMenuMapBox, "contextMenuMapBox");
            this.contextMenuMapBox.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuMapBox_Opening);
            // 
            // contextBtnStandardView
            // 
            this.contextBtnStandardView.Checked = true;
            this.contextBtnStandardView.CheckOnClick = true;
            this.contextBtnStandardView.CheckState = System.Windows.Forms.CheckState.Checked;
            this.contextBtnStandardView.Name = "contextBtnStandardView";
            resources.ApplyResources(this.contextBtnStandardView, "contextBtnStandardView");
            this.contextBtnStandardView.Click += new System.EventHandler(this.contextBtnStandardView_Click);
            // 
            // contextBtnEnvelopeView
            // 
            this.contextBtnEnvelopeView.CheckOnClick = true;
            this.contextBtnEnvelopeView.Name = "contextBtnEnvelopeView";
            resources.ApplyResources(this.contextBtnEnvelopeView, "contextBtnEnvelopeView");
            this.contextBtnEnvelopeView.Click += new System.EventHandler(this.contextBtnEnvelopeView_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // ctxbtnMapBoxExportContour
            // 
            resources.ApplyResources(this.ctxbtnMapBoxExportContour, "ctxbtnMapBoxExportContour");
            this.ctxbtnMapBoxExportContour.Name = "ctxbtnMapBoxExportContour";
            this.ctxbtnMapBoxExportContour.Click += new System.EventHandler(this.ctxbtnMapBoxExportContour_Click);
            // 
            // cbtnFixPoint
            // 
            this.cbtnFixPoint.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cbtnFixHorizontal,
            this.cbtnFixVertical,
            this.toolStripSeparator4,
            this.cbtnClearFixPt});
            this.cbtnFixPoint.Name = "cbtnFixPoint";
            resources.ApplyResources(this.cbtnFixPoint, "cbtnFixPoint");
            this.cbtnFixPoint.Click += new System.EventHandler(this.cbtnFixPoint_Click);
            // 
            // cbtnFixHorizontal
            // 
            this.cbtnFixHorizontal.Name = "cbtnFixHorizontal";
            resources.ApplyResources(this.cbtnFixHorizontal, "cbtnFixHorizontal");
            this.cbtnFixHorizontal.Click += new System.EventHandler(this.cbtnFixHorizontal_Click);
            // 
            // cbtnFixVertical
            // 
            this.cbtnFixVertical.Name = "cbtnFixVertical";
            resources.ApplyResources(this.cbtnFixVertical, "cbtnFixVertical");
            this.cbtnFixVertical.Click += new System.EventHandler(this.cbtnFixVertical_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // cbtnClearFixPt
            // 
            this.cbtnClearFixPt.Name = "cbtnClearFixPt";
            resources.ApplyResources(this.cbtnClearFixPt, "cbtnClearFixPt");
            this.cbtnClearFixPt.Click += new System.EventHandler(this.cbtnClearFixPt_Click);
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.panel4.Controls.Add(this.tickMarkY);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // tickMarkY
            // 
            this.tickMarkY.Alignment = ColorBarControl.EAlignment.Top;
            resources.ApplyResources(this.tickMarkY, "tickMarkY");
            this.tickMarkY.BackColor = System.Drawing.Color.White;
            this.tickMarkY.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.tickMarkY.Maximum = 100D;
            this.tickMarkY.Minimum = 0D;
            this.tickMarkY.Name = "tickMarkY";
            this.tickMarkY.PostPaint += new System.Windows.Forms.PaintEventHandler(this.tickMarkY_PostPaint);
            // 
            // panelCrossSectionBottom
            // 
            this.panelCrossSectionBottom.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.panelCrossSectionBottom.Controls.Add(this.btnExportContour);
            this.panelCrossSectionBottom.Controls.Add(this.ctlCrossSectionBottom);
            resources.ApplyResources(this.panelCrossSectionBottom, "panelCrossSectionBottom");
            this.panelCrossSectionBottom.Name = "panelCrossSectionBottom";
            this.panelCrossSectionBottom.Paint += new System.Windows.Forms.PaintEventHandler(this.panelCrossSectionBottom_Paint);
            // 
            // btnExportContour
            // 
            resources.ApplyResources(this.btnExportContour, "btnExportContour");
            this.btnExportContour.Name = "btnExportContour";
            this.toolTip.SetToolTip(this.btnExportContour, resources.GetString("btnExportContour.ToolTip"));
            this.btnExportContour.UseVisualStyleBackColor = true;
            this.btnExportContour.Click += new System.EventHandler(this.btnExportContour_Click);
            // 
            // ctlCrossSectionBottom
            // 
            this.ctlCrossSectionBottom.AutoUpdateXRange = false;
            this.ctlCrossSectionBottom.AutoUpdateYRange = false;
            this.ctlCrossSectionBottom.BackColor = System.Drawing.Color.White;
            this.ctlCrossSectionBottom.ContextMenuStrip = this.contextDepthLineView;
            resources.ApplyResources(this.ctlCrossSectionBottom, "ctlCrossSectionBottom");
            this.ctlCrossSectionBottom.EnvelopePoints = null;
            this.ctlCrossSectionBottom.MaximumX = 0F;
            this.ctlCrossSectionBottom.MaximumY = 0F;
            this.ctlCrossSectionBottom.MinimumX = 0F;
            this.ctlCrossSectionBottom.MinimumY = 0F;
            this.ctlCrossSectionBottom.Name = "ctlCrossSectionBottom";
            this.ctlCrossSectionBottom.Points = null;
            this.ctlCrossSectionBottom.ScalaFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ctlCrossSectionBottom.Paint += new System.Windows.Forms.PaintEventHandler(this.ctlCrossSectionBottom_Paint);
            // 
            // contextDepthLineView
            // 
            this.contextDepthLineView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxbtnDepthLineViewExportContour});
            this.contextDepthLineView.Name = "contextDepthLineView";
            resources.ApplyResources(this.contextDepthLineView, "contextDepthLineView");
            this.contextDepthLineView.Opening += new System.ComponentModel.CancelEventHandler(this.contextDepthLineView_Opening);
            // 
            // ctxbtnDepthLineViewExportContour
            // 
            resources.ApplyResources(this.ctxbtnDepthLineViewExportContour, "ctxbtnDepthLineViewExportContour");
            this.ctxbtnDepthLineViewExportContour.Name = "ctxbtnDepthLineViewExportContour";
            this.ctxbtnDepthLineViewExportContour.Click += new System.EventHandler(this.exportConteurToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.panel1.Controls.Add(this.tickMarkX);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tickMarkX
            // 
            this.tickMarkX.Alignment = ColorBarControl.EAlignment.Bottom;
            resources.ApplyResources(this.tickMarkX, "tickMarkX");
            this.tickMarkX.BackColor = System.Drawing.Color.White;
            this.tickMarkX.ContextMenuStrip = this.contextDepthLineView;
            this.tickMarkX.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.tickMarkX.Maximum = 100D;
            this.tickMarkX.Minimum = 0D;
            this.tickMarkX.Name = "tickMarkX";
            this.tickMarkX.PostPaint += new System.Windows.Forms.PaintEventHandler(this.tickMarkX_PostPaint);
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.panel5.Controls.Add(this.tickMarkZ);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // tickMarkZ
            // 
            this.tickMarkZ.Alignment = ColorBarControl.EAlignment.Top;
            this.tickMarkZ.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.tickMarkZ, "tickMarkZ");
            this.tickMarkZ.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.tickMarkZ.Maximum = 100D;
            this.tickMarkZ.Minimum = 0D;
            this.tickMarkZ.Name = "tickMarkZ";
            this.tickMarkZ.PostPaint += new System.Windows.Forms.PaintEventHandler(this.tickMarkZ_PostPaint);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.flowOverlayPanel1);
            this.panel3.Controls.Add(this.panelImageTools);
            this.panel3.Name = "panel3";
            // 
            // flowOverlayPanel1
            // 
            resources.ApplyResources(this.flowOverlayPanel1, "flowOverlayPanel1");
            this.flowOverlayPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.flowOverlayPanel1.Controls.Add(this.label7);
            this.flowOverlayPanel1.Controls.Add(this.lblWidth);
            this.flowOverlayPanel1.Controls.Add(this.label5);
            this.flowOverlayPanel1.Controls.Add(this.lblHeight);
            this.flowOverlayPanel1.Name = "flowOverlayPanel1";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.toolTip.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // lblWidth
            // 
            resources.ApplyResources(this.lblWidth, "lblWidth");
            this.lblWidth.Name = "lblWidth";
            this.toolTip.SetToolTip(this.lblWidth, resources.GetString("lblWidth.ToolTip"));
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.toolTip.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // lblHeight
            // 
            resources.ApplyResources(this.lblHeight, "lblHeight");
            this.lblHeight.Name = "lblHeight";
            this.toolTip.SetToolTip(this.lblHeight, resources.GetString("lblHeight.ToolTip"));
            // 
            // panelImageTools
            // 
            resources.ApplyResources(this.panelImageTools, "panelImageTools");
            this.panelImageTools.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.panelImageTools.Controls.Add(this.trackZoom);
            this.panelImageTools.Controls.Add(this.numZoomImage);
            this.panelImageTools.Controls.Add(this.lblZValue);
            this.panelImageTools.Controls.Add(this.label4);
            this.panelImageTools.Controls.Add(this.lblYValue);
            this.panelImageTools.Controls.Add(this.label3);
            this.panelImageTools.Controls.Add(this.lblXValue);
            this.panelImageTools.Controls.Add(this.label1);
            this.panelImageTools.Controls.Add(this.lblOriginPoint);
            this.panelImageTools.Controls.Add(this.label2);
            this.panelImageTools.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
            this.panelImageTools.Name = "panelImageTools";
            // 
            // trackZoom
            // 
            resources.ApplyResources(this.trackZoom, "trackZoom");
            this.trackZoom.LargeChange = 50;
            this.trackZoom.Maximum = 800;
            this.trackZoom.Minimum = 5;
            this.trackZoom.Name = "trackZoom";
            this.trackZoom.SmallChange = 10;
            this.trackZoom.TickFrequency = 10;
            this.trackZoom.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackZoom.Value = 100;
            this.trackZoom.ValueChanged += new System.EventHandler(this.trackZoom_ValueChanged);
            // 
            // numZoomImage
            // 
            resources.ApplyResources(this.numZoomImage, "numZoomImage");
            this.numZoomImage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.numZoomImage.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.numZoomImage.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.numZoomImage.Name = "numZoomImage";
            this.numZoomImage.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // lblZValue
            // 
            resources.ApplyResources(this.lblZValue, "lblZValue");
            this.lblZValue.Name = "lblZValue";
            this.toolTip.SetToolTip(this.lblZValue, resources.GetString("lblZValue.ToolTip"));
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.toolTip.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // lblYValue
            // 
            resources.ApplyResources(this.lblYValue, "lblYValue");
            this.lblYValue.Name = "lblYValue";
            this.toolTip.SetToolTip(this.lblYValue, resources.GetString("lblYValue.ToolTip"));
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.toolTip.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // lblXValue
            // 
            resources.ApplyResources(this.lblXValue, "lblXValue");
            this.lblXValue.Name = "lblXValue";
            this.toolTip.SetToolTip(this.lblXValue, resources.GetString("lblXValue.ToolTip"));
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.toolTip.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // lblOriginPoint
            // 
            resources.ApplyResources(this.lblOriginPoint, "lblOriginPoint");
            this.lblOriginPoint.Name = "lblOriginPoint";
            this.toolTip.SetToolTip(this.lblOriginPoint, resources.GetString("lblOriginPoint.ToolTip"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.toolTip.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.toolStripPanel);
            this.panel2.Name = "panel2";
            // 
            // toolStripPanel
            // 
            resources.ApplyResources(this.toolStripPanel, "toolStripPanel");
            this.toolStripPanel.BackColor = System.Drawing.Color.White;
            this.toolStripPanel.Controls.Add(this.toolstripGeneral);
            this.toolStripPanel.Controls.Add(this.toolStripViewFuncs);
            this.toolStripPanel.Controls.Add(this.toolStripEditFuncs);
            this.toolStripPanel.Controls.Add(this.toolStrip2);
            this.toolStripPanel.Controls.Add(this.toolStripMeasureFuncs);
            this.toolStripPanel.Controls.Add(this.toolStripMeasureOptions);
            this.toolStripPanel.Controls.Add(this.toolStripAcceptChanges);
            this.toolStripPanel.Name = "toolStripPanel";
            // 
            // toolstripGeneral
            // 
            this.toolstripGeneral.BackColor = System.Drawing.Color.White;
            this.toolstripGeneral.CheckedBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(0)))), ((int)(((byte)(120)))), ((int)(((byte)(215)))));
            this.toolstripGeneral.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolstripGeneral.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolstripGeneral.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtnTireProperties,
            this.tbtnScreenshot,
            this.tbtnExport});
            resources.ApplyResources(this.toolstripGeneral, "toolstripGeneral");
            this.toolstripGeneral.Name = "toolstripGeneral";
            // 
            // tbtnTireProperties
            // 
            this.tbtnTireProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbtnTireProperties, "tbtnTireProperties");
            this.tbtnTireProperties.Name = "tbtnTireProperties";
            this.tbtnTireProperties.Click += new System.EventHandler(this.tbtnTireProperties_Click);
            // 
            // tbtnScreenshot
            // 
            this.tbtnScreenshot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbtnScreenshot, "tbtnScreenshot");
            this.tbtnScreenshot.Name = "tbtnScreenshot";
            this.tbtnScreenshot.Click += new System.EventHandler(this.tbtnExportScreenshot_Click);
            // 
            // tbtnExport
            // 
            this.tbtnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dataExportToolStripMenuItem,
            this.toolStripSeparator7,
            this.tbtnExportMeasurePoints,
            this.tbtnExportTst,
            this.tbtnExportStl,
            this.tbtnExportRawData,
            this.tbtnExportRawDataEnvelope});
            resources.ApplyResources(this.tbtnExport, "tbtnExport");
            this.tbtnExport.Name = "tbtnExport";
            // 
            // dataExportToolStripMenuItem
            // 
            resources.ApplyResources(this.dataExportToolStripMenuItem, "dataExportToolStripMenuItem");
            this.dataExportToolStripMenuItem.Name = "dataExportToolStripMenuItem";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // tbtnExportMeasurePoints
            // 
            this.tbtnExportMeasurePoints.Name = "tbtnExportMeasurePoints";
            resources.ApplyResources(this.tbtnExportMeasurePoints, "tbtnExportMeasurePoints");
            this.tbtnExportMeasurePoints.Click += new System.EventHandler(this.tbtnExportMeasurePoints_Click);
            // 
            // tbtnExportTst
            // 
            resources.ApplyResources(this.tbtnExportTst, "tbtnExportTst");
            this.tbtnExportTst.Name = "tbtnExportTst";
            this.tbtnExportTst.Click += new System.EventHandler(this.btnExportToTst_Click);
            // 
            // tbtnExportStl
            // 
            this.tbtnExportStl.Name = "tbtnExportStl";
            resources.ApplyResources(this.tbtnExportStl, "tbtnExportStl");
            this.tbtnExportStl.Click += new System.EventHandler(this.tbtnExportStl_Click);
            // 
            // tbtnExportRawData
            // 
            this.tbtnExportRawData.Name = "tbtnExportRawData";
            resources.ApplyResources(this.tbtnExportRawData, "tbtnExportRawData");
            this.tbtnExportRawData.Click += new System.EventHandler(this.tbtnExportRawData_Click);
            // 
            // tbtnExportRawDataEnvelope
            // 
            this.tbtnExportRawDataEnvelope.Name = "tbtnExportRawDataEnvelope";
            resources.ApplyResources(this.tbtnExportRawDataEnvelope, "tbtnExportRawDataEnvelope");
            this.tbtnExportRawDataEnvelope.Click += new System.EventHandler(this.tbtnExportRawDataEnvelope_Click);
            // 
            // toolStripViewFuncs
            // 
            this.toolStripViewFuncs.BackColor = System.Drawing.Color.White;
            this.toolStripViewFuncs.CheckedBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(0)))), ((int)(((byte)(120)))), ((int)(((byte)(215)))));
            this.toolStripViewFuncs.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripViewFuncs.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripViewFuncs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFullSize,
            this.btnZoomToFit,
            this.btnChangeView});
            resources.ApplyResources(this.toolStripViewFuncs, "toolStripViewFuncs");
            this.toolStripViewFuncs.Name = "toolStripViewFuncs";
            // 
            // btnFullSize
            // 
            this.btnFullSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnFullSize, "btnFullSize");
            this.btnFullSize.Name = "btnFullSize";
            this.btnFullSize.Click += new System.EventHandler(this.btnFullSize_Click);
            // 
            // btnZoomToFit
            // 
            this.btnZoomToFit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnZoomToFit, "btnZoomToFit");
            this.btnZoomToFit.Name = "btnZoomToFit";
            this.btnZoomToFit.Click += new System.EventHandler(this.btnZoomToFit_Click);
            // 
            // btnChangeView
            // 
            this.btnChangeView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnChangeView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.falseColorToolStripMenuItem,
            this.depthsToolStripMenuItem,
            this.btnTireRatingImage});
            resources.ApplyResources(this.btnChangeView, "btnChangeView");
            this.btnChangeView.Name = "btnChangeView";
            // 
            // falseColorToolStripMenuItem
            // 
            this.falseColorToolStripMenuItem.Name = "falseColorToolStripMenuItem";
            resources.ApplyResources(this.falseColorToolStripMenuItem, "falseColorToolStripMenuItem");
            this.falseColorToolStripMenuItem.Click += new System.EventHandler(this.falseColorToolStripMenuItem_Click);
            // 
            // depthsToolStripMenuItem
            // 
            this.depthsToolStripMenuItem.Name = "depthsToolStripMenuItem";
            resources.ApplyResources(this.depthsToolStripMenuItem, "depthsToolStripMenuItem");
            this.depthsToolStripMenuItem.Click += new System.EventHandler(this.depthsToolStripMenuItem_Click);
            // 
            // btnTireRatingImage
            // 
            this.btnTireRatingImage.Name = "btnTireRatingImage";
            resources.ApplyResources(this.btnTireRatingImage, "btnTireRatingImage");
            this.btnTireRatingImage.Click += new System.EventHandler(this.btnTireRatingImage_Click);
            // 
            // toolStripEditFuncs
            // 
            this.toolStripEditFuncs.BackColor = System.Drawing.Color.White;
            this.toolStripEditFuncs.CheckedBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(0)))), ((int)(((byte)(120)))), ((int)(((byte)(215)))));
            this.toolStripEditFuncs.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripEditFuncs.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripEditFuncs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chkbtnEraser,
            this.btnEnableCrop,
            this.tbtnReflectHorizontal,
            this.tbtnReflectVertical,
            this.btnRecalculateEnvelope,
            this.tbtnMedianFilter,
            this.tbtnClearMap});
            resources.ApplyResources(this.toolStripEditFuncs, "toolStripEditFuncs");
            this.toolStripEditFuncs.Name = "toolStripEditFuncs";
            // 
            // chkbtnEraser
            // 
            this.chkbtnEraser.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.chkbtnEraser.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.chkbtnEraser.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.txtEraserSize,
            this.trackErazerSize,
            this.tbtnEraserAccept});
            resources.ApplyResources(this.chkbtnEraser, "chkbtnEraser");
            this.chkbtnEraser.Name = "chkbtnEraser";
            this.chkbtnEraser.ButtonClick += new System.EventHandler(this.btnErase_ButtonClick);
            // 
            // toolStripMenuItem1
            // 
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // txtEraserSize
            // 
            resources.ApplyResources(this.txtEraserSize, "txtEraserSize");
            this.txtEraserSize.Name = "txtEraserSize";
            // 
            // trackErazerSize
            // 
            this.trackErazerSize.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.trackErazerSize, "trackErazerSize");
            this.trackErazerSize.Maximum = 100;
            this.trackErazerSize.Minimum = 1;
            this.trackErazerSize.Name = "trackErazerSize";
            this.trackErazerSize.TickFrequency = 2;
            this.trackErazerSize.Value = 20;
            // 
            // tbtnEraserAccept
            // 
            this.tbtnEraserAccept.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.tbtnEraserAccept, "tbtnEraserAccept");
            this.tbtnEraserAccept.Name = "tbtnEraserAccept";
            this.tbtnEraserAccept.Click += new System.EventHandler(this.tbtnEraserAccept_Click);
            // 
            // btnEnableCrop
            // 
            this.btnEnableCrop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnEnableCrop.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.automaticTireCuttingToolStripMenuItem});
            resources.ApplyResources(this.btnEnableCrop, "btnEnableCrop");
            this.btnEnableCrop.Name = "btnEnableCrop";
            this.btnEnableCrop.ButtonClick += new System.EventHandler(this.btnEnableCrop_ButtonClick);
            // 
            // automaticTireCuttingToolStripMenuItem
            // 
            this.automaticTireCuttingToolStripMenuItem.Name = "automaticTireCuttingToolStripMenuItem";
            resources.ApplyResources(this.automaticTireCuttingToolStripMenuItem, "automaticTireCuttingToolStripMenuItem");
            this.automaticTireCuttingToolStripMenuItem.Click += new System.EventHandler(this.automaticTireCuttingToolStripMenuItem_Click);
            // 
            // tbtnReflectHorizontal
            // 
            this.tbtnReflectHorizontal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbtnReflectHorizontal, "tbtnReflectHorizontal");
            this.tbtnReflectHorizontal.Name = "tbtnReflectHorizontal";
            this.tbtnReflectHorizontal.Click += new System.EventHandler(this.tbtnReflectHorizontal_Click);
            // 
            // tbtnReflectVertical
            // 
            this.tbtnReflectVertical.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbtnReflectVertical, "tbtnReflectVertical");
            this.tbtnReflectVertical.Name = "tbtnReflectVertical";
            this.tbtnReflectVertical.Click += new System.EventHandler(this.tbtnReflectVertical_Click);
            // 
            // btnRecalculateEnvelope
            // 
            this.btnRecalculateEnvelope.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnRecalculateEnvelope, "btnRecalculateEnvelope");
            this.btnRecalculateEnvelope.Name = "btnRecalculateEnvelope";
            this.btnRecalculateEnvelope.Click += new System.EventHandler(this.btnRecalculateEnvelope_Click);
            // 
            // tbtnMedianFilter
            // 
            this.tbtnMedianFilter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbtnMedianFilter, "tbtnMedianFilter");
            this.tbtnMedianFilter.Name = "tbtnMedianFilter";
            this.tbtnMedianFilter.Click += new System.EventHandler(this.tbtnMedianFilter_Click);
            // 
            // tbtnClearMap
            // 
            this.tbtnClearMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbtnClearMap, "tbtnClearMap");
            this.tbtnClearMap.Name = "tbtnClearMap";
            this.tbtnClearMap.Click += new System.EventHandler(this.tbtnClearMap_Click);
            // 
            // toolStrip2
            // 
            this.toolStrip2.BackColor = System.Drawing.Color.White;
            this.toolStrip2.CheckedBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(0)))), ((int)(((byte)(120)))), ((int)(((byte)(215)))));
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtnShowTreadDepthView});
            resources.ApplyResources(this.toolStrip2, "toolStrip2");
            this.toolStrip2.Name = "toolStrip2";
            // 
            // tbtnShowTreadDepthView
            // 
            this.tbtnShowTreadDepthView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tbtnShowTreadDepthView, "tbtnShowTreadDepthView");
            this.tbtnShowTreadDepthView.Name = "tbtnShowTreadDepthView";
            this.tbtnShowTreadDepthView.Click += new System.EventHandler(this.tbtnShowTreadDepthView_Click);
            // 
            // toolStripMeasureFuncs
            // 
            this.toolStripMeasureFuncs.BackColor = System.Drawing.Color.White;
            this.toolStripMeasureFuncs.CheckedBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(0)))), ((int)(((byte)(120)))), ((int)(((byte)(215)))));
            this.toolStripMeasureFuncs.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMeasureFuncs.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripMeasureFuncs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbtnMeasureStampDepth,
            this.btnMeasureSurEnvDistance,
            this.btnMeasureRaw,
            this.btnMeasurePtToPt});
            resources.ApplyResources(this.toolStripMeasureFuncs, "toolStripMeasureFuncs");
            this.toolStripMeasureFuncs.Name = "toolStripMeasureFuncs";
            // 
            // tbtnMeasureStampDepth
            // 
            this.tbtnMeasureStampDepth.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.tbtnMeasureStampDepth.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbtnMeasureStampDepth.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stampDiameterToolStripMenuItem,
            this.trackStampDiameter,
            this.tstxtStampDiameter,
            this.tbtnStampDiameterAccept});
            resources.ApplyResources(this.tbtnMeasureStampDepth, "tbtnMeasureStampDepth");
            this.tbtnMeasureStampDepth.Name = "tbtnMeasureStampDepth";
            this.tbtnMeasureStampDepth.ButtonClick += new System.EventHandler(this.tbtnTreadDepth3D_ButtonClick);
            this.tbtnMeasureStampDepth.DropDownOpening += new System.EventHandler(this.tbtnTreadDepth3D_DropDownOpening);
            // 
            // stampDiameterToolStripMenuItem
            // 
            resources.ApplyResources(this.stampDiameterToolStripMenuItem, "stampDiameterToolStripMenuItem");
            this.stampDiameterToolStripMenuItem.Name = "stampDiameterToolStripMenuItem";
            // 
            // trackStampDiameter
            // 
            this.trackStampDiameter.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.trackStampDiameter, "trackStampDiameter");
            this.trackStampDiameter.Maximum = 3000;
            this.trackStampDiameter.Minimum = 10;
            this.trackStampDiameter.Name = "trackStampDiameter";
            this.trackStampDiameter.TickFrequency = 100;
            this.trackStampDiameter.Value = 10;
            // 
            // tstxtStampDiameter
            // 
            resources.ApplyResources(this.tstxtStampDiameter, "tstxtStampDiameter");
            this.tstxtStampDiameter.Name = "tstxtStampDiameter";
            // 
            // tbtnStampDiameterAccept
            // 
            this.tbtnStampDiameterAccept.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.tbtnStampDiameterAccept, "tbtnStampDiameterAccept");
            this.tbtnStampDiameterAccept.Name = "tbtnStampDiameterAccept";
            this.tbtnStampDiameterAccept.Click += new System.EventHandler(this.tbtnStampDiameterAccept_Click);
            // 
            // btnMeasureSurEnvDistance
            // 
            this.btnMeasureSurEnvDistance.CheckOnClick = true;
            this.btnMeasureSurEnvDistance.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMeasureSurEnvDistance, "btnMeasureSurEnvDistance");
            this.btnMeasureSurEnvDistance.Name = "btnMeasureSurEnvDistance";
            this.btnMeasureSurEnvDistance.Click += new System.EventHandler(this.btnMeasureSurEnvDistance_Click);
            // 
            // btnMeasureRaw
            // 
            this.btnMeasureRaw.CheckOnClick = true;
            this.btnMeasureRaw.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMeasureRaw, "btnMeasureRaw");
            this.btnMeasureRaw.Name = "btnMeasureRaw";
            this.btnMeasureRaw.Click += new System.EventHandler(this.btnMeasureRaw_Click);
            // 
            // btnMeasurePtToPt
            // 
            this.btnMeasurePtToPt.CheckOnClick = true;
            this.btnMeasurePtToPt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMeasurePtToPt, "btnMeasurePtToPt");
            this.btnMeasurePtToPt.Name = "btnMeasurePtToPt";
            this.btnMeasurePtToPt.Click += new System.EventHandler(this.btnMeasurePtToPt_Click);
            // 
            // toolStripMeasureOptions
            // 
            this.toolStripMeasureOptions.BackColor = System.Drawing.Color.White;
            this.toolStripMeasureOptions.CheckedBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(0)))), ((int)(((byte)(120)))), ((int)(((byte)(215)))));
            this.toolStripMeasureOptions.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMeasureOptions.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripMeasureOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnHideAllMps,
            this.btnReorder,
            this.btnDeleteAllMps});
            resources.ApplyResources(this.toolStripMeasureOptions, "toolStripMeasureOptions");
            this.toolStripMeasureOptions.Name = "toolStripMeasureOptions";
            // 
            // btnHideAllMps
            // 
            this.btnHideAllMps.CheckOnClick = true;
            this.btnHideAllMps.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnHideAllMps, "btnHideAllMps");
            this.btnHideAllMps.Name = "btnHideAllMps";
            this.btnHideAllMps.CheckedChanged += new System.EventHandler(this.btnHideMeasPts_CheckedChanged);
            // 
            // btnReorder
            // 
            this.btnReorder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnReorder, "btnReorder");
            this.btnReorder.Name = "btnReorder";
            this.btnReorder.Click += new System.EventHandler(this.btnReorder_Click);
            // 
            // btnDeleteAllMps
            // 
            this.btnDeleteAllMps.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnDeleteAllMps, "btnDeleteAllMps");
            this.btnDeleteAllMps.Name = "btnDeleteAllMps";
            this.btnDeleteAllMps.Click += new System.EventHandler(this.btnDeleteAllMps_Click);
            // 
            // toolStripAcceptChanges
            // 
            this.toolStripAcceptChanges.BackColor = System.Drawing.Color.DodgerBlue;
            this.toolStripAcceptChanges.CanOverflow = false;
            this.toolStripAcceptChanges.CheckedBackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(0)))), ((int)(((byte)(120)))), ((int)(((byte)(215)))));
            this.toolStripPanel.SetFlowBreak(this.toolStripAcceptChanges, true);
            this.toolStripAcceptChanges.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripAcceptChanges.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripAcceptChanges.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAccept,
            this.btnAbort});
            this.toolStripAcceptChanges.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            resources.ApplyResources(this.toolStripAcceptChanges, "toolStripAcceptChanges");
            this.toolStripAcceptChanges.Name = "toolStripAcceptChanges";
            // 
            // btnAccept
            // 
            this.btnAccept.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnAccept, "btnAccept");
            this.btnAccept.Margin = new System.Windows.Forms.Padding(1);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // btnAbort
            // 
            this.btnAbort.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.btnAbort, "btnAbort");
            this.btnAbort.Margin = new System.Windows.Forms.Padding(1);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnAbort.Click += new System.EventHandler(this.btnAbort_Click);
            // 
            // trackColorBar
            // 
            resources.ApplyResources(this.trackColorBar, "trackColorBar");
            this.trackColorBar.Name = "trackColorBar";
            this.trackColorBar.SliderTextSuffix = "";
            this.trackColorBar.TrackMaximum = 0D;
            this.trackColorBar.TrackMinimum = 0D;
            this.trackColorBar.TrackValueMax = 100D;
            this.trackColorBar.TrackValueMin = 0D;
            this.trackColorBar.ValueRangeChanged += new System.EventHandler(this.trackColorBar_ValueRangeChanged);
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.trackColorBar);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // AnalysisView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel3);
            this.DoubleBuffered = true;
            this.Name = "AnalysisView";
            this.SizeChanged += new System.EventHandler(this.MapView_SizeChanged);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.panelMapBox.ResumeLayout(false);
            this.contextMenuMapBox.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panelCrossSectionBottom.ResumeLayout(false);
            this.contextDepthLineView.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.flowOverlayPanel1.ResumeLayout(false);
            this.flowOverlayPanel1.PerformLayout();
            this.panelImageTools.ResumeLayout(false);
            this.panelImageTools.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackZoom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZoomImage)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.toolStripPanel.ResumeLayout(false);
            this.toolStripPanel.PerformLayout();
            this.toolstripGeneral.ResumeLayout(false);
            this.toolstripGeneral.PerformLayout();
            this.toolStripViewFuncs.ResumeLayout(false);
            this.toolStripViewFuncs.PerformLayout();
            this.toolStripEditFuncs.ResumeLayout(false);
            this.toolStripEditFuncs.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.toolStripMeasureFuncs.ResumeLayout(false);
            this.toolStripMeasureFuncs.PerformLayout();
            this.toolStripMeasureOptions.ResumeLayout(false);
            this.toolStripMeasureOptions.PerformLayout();
            this.toolStripAcceptChanges.ResumeLayout(false);
            this.toolStripAcceptChanges.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Container that owns the context menus and the tooltip and disposes them together with
        /// this control.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Hosts the map box and the floating measure labels; the label loops and the screenshot
        /// enumerate this panel's children.
        /// </summary>
        protected Tirescan.Forms.OverlayPanel panelMapBox;
        protected System.Windows.Forms.Panel panel3;
        protected System.Windows.Forms.FlowLayoutPanel panelImageTools;
        protected System.Windows.Forms.TrackBar trackZoom;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Label lblXValue;
        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.Label lblYValue;
        protected System.Windows.Forms.SplitContainer splitContainer;
        protected System.Windows.Forms.Panel panelCrossSectionBottom;
        protected CrossProfileControl ctlCrossSectionBottom;
        protected System.Windows.Forms.NumericUpDown numZoomImage;
        protected Tirescan.Gui.MapBox mapBox;
        protected Tirescan.Forms.CustomToolStrip toolStripViewFuncs;
        protected System.Windows.Forms.Label lblZValue;
        protected System.Windows.Forms.Label label4;
        protected System.Windows.Forms.ToolStripButton btnZoomToFit;
        protected System.Windows.Forms.Panel panel2;
        protected System.Windows.Forms.Panel panel1;
        protected ColorBarControl.TickMark tickMarkX;
        protected ColorBarControl.TickMark tickMarkZ;
        protected System.Windows.Forms.Panel panel4;
        protected ColorBarControl.TickMark tickMarkY;
        protected System.Windows.Forms.Panel panel5;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        protected System.Windows.Forms.ToolStripButton btnMeasureSurEnvDistance;
        protected System.Windows.Forms.ToolStripButton btnMeasurePtToPt;
        private System.Windows.Forms.ToolStripButton btnMeasureRaw;
        private System.Windows.Forms.ToolStripButton btnFullSize;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnHideAllMps;
        private System.Windows.Forms.ToolStripButton btnDeleteAllMps;
        private Tirescan.Forms.CustomToolStrip toolStripMeasureFuncs;
        private System.Windows.Forms.FlowLayoutPanel toolStripPanel;
        private Tirescan.Forms.CustomToolStrip toolStripAcceptChanges;
        private System.Windows.Forms.ToolStripButton btnAccept;
        private System.Windows.Forms.ToolStripButton btnAbort;
        private System.Windows.Forms.ContextMenuStrip contextMenuMapBox;
        private System.Windows.Forms.ToolStripMenuItem contextBtnStandardView;
        private System.Windows.Forms.ToolStripMenuItem contextBtnEnvelopeView;
        private ColorBarControl.TrackColorBar trackColorBar;
        private Tirescan.Forms.FlowOverlayPanel flowOverlayPanel1;
        protected System.Windows.Forms.Label label7;
        protected System.Windows.Forms.Label lblWidth;
        protected System.Windows.Forms.Label label5;
        protected System.Windows.Forms.Label lblHeight;
        private Tirescan.Forms.CustomToolStrip toolStripEditFuncs;
        protected System.Windows.Forms.ToolStripButton btnRecalculateEnvelope;
        private System.Windows.Forms.ToolStripButton tbtnShowTreadDepthView;
        private Tirescan.Forms.CustomToolStrip toolStrip2;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.Label lblOriginPoint;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripMenuItem cbtnFixPoint;
        private System.Windows.Forms.ToolStripMenuItem cbtnFixHorizontal;
        private System.Windows.Forms.ToolStripMenuItem cbtnFixVertical;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem cbtnClearFixPt;
        private System.Windows.Forms.ToolStripButton tbtnMedianFilter;
        protected Tirescan.Forms.ToolStripSplitCheckButton btnEnableCrop;
        private System.Windows.Forms.ToolStripButton tbtnReflectHorizontal;
        private System.Windows.Forms.ToolStripButton tbtnReflectVertical;
        private System.Windows.Forms.ToolStripButton tbtnClearMap;
        private System.Windows.Forms.ToolStripButton btnReorder;
        private Tirescan.Forms.ToolStripSplitCheckButton tbtnMeasureStampDepth;
        private Tirescan.Forms.TrackBarMenuItem trackStampDiameter;
        private System.Windows.Forms.ToolStripTextBox tstxtStampDiameter;
        private System.Windows.Forms.ToolStripMenuItem stampDiameterToolStripMenuItem;
        private Tirescan.Forms.CustomToolStrip toolStripMeasureOptions;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.ToolStripSplitButton btnChangeView;
        private System.Windows.Forms.ToolStripMenuItem falseColorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem depthsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem btnTireRatingImage;
        private System.Windows.Forms.ContextMenuStrip contextDepthLineView;
        private System.Windows.Forms.ToolStripMenuItem ctxbtnDepthLineViewExportContour;
        private System.Windows.Forms.ToolStripMenuItem ctxbtnMapBoxExportContour;
        private System.Windows.Forms.Button btnExportContour;
        private Tirescan.Forms.ToolStripSplitCheckButton chkbtnEraser;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private Tirescan.Forms.TrackBarMenuItem trackErazerSize;
        private System.Windows.Forms.ToolStripTextBox txtEraserSize;
        private System.Windows.Forms.ToolStripMenuItem tbtnEraserAccept;
        private System.Windows.Forms.ToolStripMenuItem tbtnStampDiameterAccept;
        protected Tirescan.Forms.CustomToolStrip toolstripGeneral;
        private System.Windows.Forms.ToolStripDropDownButton tbtnExport;
        private System.Windows.Forms.ToolStripMenuItem tbtnExportTst;
        private System.Windows.Forms.ToolStripMenuItem tbtnExportStl;
        private System.Windows.Forms.ToolStripMenuItem tbtnExportRawData;
        private System.Windows.Forms.ToolStripMenuItem tbtnExportRawDataEnvelope;
        private System.Windows.Forms.ToolStripButton tbtnScreenshot;
        private System.Windows.Forms.ToolStripButton tbtnTireProperties;
        private System.Windows.Forms.ToolStripMenuItem dataExportToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem tbtnExportMeasurePoints;
        private System.Windows.Forms.ToolStripMenuItem automaticTireCuttingToolStripMenuItem;
    }
}
