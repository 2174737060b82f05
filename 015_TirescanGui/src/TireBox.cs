/*
 * Builds and drives one tire's card in the UI: a header showing position and pass state, tab
 * buttons, and a content area that switches between the tread map image and several views that are
 * created only when first opened. The Tire setter is the main entry point. It pushes the map into
 * the child views and then refreshes status, RDKS radios, photos, defects, wear buttons and
 * badges. OnLoad runs once, subscribes to Controller and GuiController events (Dispose removes
 * them again) and enables UpdateGui, UpdateTireImageAsync and StartHighlightToolButtons, which do
 * nothing before it. Handlers from worker threads marshal onto the UI thread with Invoke or
 * BeginInvoke before touching controls. Toolbar, menu and map clicks forward to Controller,
 * GuiController or TireBoxHelper and show any exception through FormMessageHandler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using LANNELIO;
using LANNELIO.Devices;

using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using Tirescan.Ocr;


namespace Tirescan.Gui
{
    public partial class TireBox : UserControl, ITireInfoView, ITreadDepthView
    {
        /// <summary>
        /// Guards actualMapImageProgress so that a render finishing on one thread and a new render
        /// starting on another agree on which request is current.
        /// </summary>
        private object lockTireImage = new object();
        /// <summary>
        /// Tab currently shown; as a field it starts at TabTread, the enum's zero value, and
        /// SetTabPage returns early when asked for the tab already stored here.
        /// </summary>
        private ETireBoxTab selectedTab;
        /// <summary>
        /// True between the main form's resize begin and end events; size handlers skip
        /// re-rendering meanwhile and MainForm_FormResizeEnd replays them once.
        /// </summary>
        private bool windowIsResizing;
        /// <summary>
        /// Set once by OnLoad; UpdateGui, UpdateTireImageAsync and StartHighlightToolButtons do
        /// nothing until then, and Dispose only unsubscribes events when it is true.
        /// </summary>
        private bool isInitialized;
        /// <summary>
        /// Minimum width in pixels that lblHasPassed needs; lblLocation_TextChanged measures it and
        /// UpdateLocationControl uses it to decide whether lblLocation fits.
        /// </summary>
        private int hasPassedMinWidth;
        /// <summary>
        /// Map display created in the constructor and docked into panelMapImage; SetMapImage
        /// assigns the rendered MapImage to it.
        /// </summary>
        protected MapBox mapBox;
        /// <summary>
        /// Keeps the image the designer assigned to pbPictures, captured in the constructor before
        /// any photo preview replaces it.
        /// </summary>
        private Image photoPlaceholder;
        /// <summary>
        /// Whether the controller's selected map is this tire or one of its segments; it changes
        /// the header color for pending or skipped tires and underlines the location label.
        /// </summary>
        private bool isSelected;
        private bool isAnyMeasurementsActive;
        /// <summary>
        /// True while an unfinished measurement includes this tire or one of its segments; it
        /// drives the progress overlay and the header's measuring state.
        /// </summary>
        private bool isMeasurementActive;
        /// <summary>
        /// Measurement found by the last OnMeasurementStatusChanged; BtnCancelMeasuring_Click
        /// aborts this object, so it is null when nothing for this tire is running.
        /// </summary>
        private MeasurementProcess measurementObject;
        /// <summary>
        /// Controls the edit icon drawn at the map's center in MapBox_Paint; a left click on the
        /// map clears it.
        /// </summary>
        private bool showEditIcon;

        /// <summary>
        /// The tab views below are built lazily in SetTabPage; the segments view is disposed
        /// whenever another tab is chosen, the others stay cached and the Tire setter updates them.
        /// </summary>
        private TireSegmentSelectionCtl tireSegmentSelectionView;
        private DepthLineView depthLineView;
        private TireInfoControl tireInfoView;
        private TireRatingView tireRatingView;
        /// <summary>
        /// Sector picked by a map click and handed once to the edit dialog; BtnEditMap_Click reads
        /// it and resets it to null, so a later edit starts without a preselection.
        /// </summary>
        private TreadSector selectedSectorToEdit;

        /// <summary>
        /// highlightColor is the starting color of the tool-button flash; currentHighlightColor
        /// holds the fading value that the timer lowers in alpha on each tick.
        /// </summary>
        private Color highlightColor = Color.LightGray;
        private Color currentHighlightColor = Color.Transparent;

        /// <summary>
        /// Token of the most recent UpdateTireImageAsync call; only the call whose own token still
        /// matches this field may publish its image, so results from overtaken renders are dropped.
        /// </summary>
        private object actualMapImageProgress;

        /// <summary>
        /// Page that SetTabPage last brought to the front; UpdateProgressbar shows the render
        /// spinner only while this is pageTireView.
        /// </summary>
        private Control currentViewPage;

        private TireMap _tire;
        private BaseTireMap _selectedTireSegment;
        private bool _mapImageInProgress;

        /// <summary>
        /// Raised by the SelectedTireSegment setter whenever the stored segment reference changes.
        /// </summary>
        public event EventHandler SelectedSegmentChanged;

        /// <summary>
        /// Raised by SetTabPage after a new tab page has been brought to the front, with the tab
        /// that was chosen.
        /// </summary>
        public event EventHandler<ETireBoxTab> TabPageSelected;

        /// <summary>
        /// Map shown by this card; assigning it refreshes every part of the card, and the cached
        /// tab views only receive it if they already exist.
        /// </summary>
        public TireMap Tire
        {
            get
            {
                return _tire;
            }
            set
            {
                _tire = value;
                if (tireInfoView != null)
                {
                    tireInfoView.Tire = value;
                }
                if (depthLineView != null)
                {
                    depthLineView.Tire = value;
                }
                if (tireRatingView != null)
                {
                    tireRatingView.Tire = value;
                }

                // Selection is recomputed here because the card may now show a different tire than
                // the one the controller has selected.
                isSelected = Controller.Instance.SelectedMap == value;
                // Resetting the segment selection to the whole tire raises SelectedSegmentChanged
                // and flashes the tool buttons if the previous selection was another map.
                SelectedTireSegment = value;

                // Renders the tread image in the background; before OnLoad this returns at once
                // and OnLoad starts the first render itself.
                UpdateTireImageAsync();
                UpdateTireStatus();
                UpdateRdksStatus();
                UpdateTirePhotoView();
                UpdateDefectsCounter();
                UpdateWearButtons();
                UpdateGui();
                UpdateTireDataSpecifiedBadge();
                UpdateTireSegmentBadge();

                visualInspectionListControl1.Tire = value;
            }
        }
#nullable enable
        /// <summary>
        /// If the selected segment is null, the Tire will be is selected.
        /// </summary>
        public BaseTireMap? SelectedTireSegment
        {
            // Falls back to Tire when no segment is stored, so setting it to null means "whole
            // tire" and the getter is null only when Tire is null as well.
            get { return _selectedTireSegment ?? Tire; }
            set
            {
                // Only a real change raises the event, redraws and flashes the tool buttons;
                // assigning the same reference again does nothing.
                if (value != _selectedTireSegment)
                {
                    _selectedTireSegment = value;
                    SelectedSegmentChanged?.Invoke(this, EventArgs.Empty);
                    UpdateGui();
                    // Flashes the tool button panel to show that toolbar commands now act on the
                    // new selection.
                    StartHighlightToolButtons();
                }
            }
        }
#nullable disable

        /// <summary>
        /// Set true while a tread image is being rendered; each real change calls
        /// BeginUpdateProgressbar, which may come from a worker thread, to show or hide the
        /// spinner.
        /// </summary>
        private bool MapImageInProgress
        {
            get
            {
                return _mapImageInProgress;
            }
            set
            {
                if (value != MapImageInProgress)
                {
                    _mapImageInProgress = value;
                    BeginUpdateProgressbar();
                }
            }
        }

        /// <summary>
        /// Mirrors the card's layout for right-to-left display: the collapse strip, wear and RDKS
        /// panels switch sides, and the left and right wear buttons swap both their labels and
        /// their EWearPattern tags.
        /// </summary>
        public override RightToLeft RightToLeft
        {
            get
            {
                return base.RightToLeft;
            }
            set
            {
                if (value != base.RightToLeft)
                {
                    if (value == RightToLeft.Yes)
                    {
                        panelCollapseSide.Dock = DockStyle.Left;
                        // The side panel gets the opposite direction of the card, so its content
                        // keeps a fixed reading direction while the card is mirrored.
                        panelSide.RightToLeft = RightToLeft.No;
                        btnWornLeft.Tag = EWearPattern.OuterEdge;
                        btnWornRight.Tag = EWearPattern.InnerEdge;
                        panelWear.Dock = DockStyle.Right;
                        panelRdksButtons.Dock = DockStyle.Left;
                        btnWornLeft.Text = "OUT";
                        btnWornRight.Text = "IN";
                    }
                    else
                    {
                        panelCollapseSide.Dock = DockStyle.Right;
                        panelSide.RightToLeft = RightToLeft.Yes;
                        btnWornLeft.Tag = EWearPattern.InnerEdge;
                        btnWornRight.Tag = EWearPattern.OuterEdge;
                        panelWear.Dock = DockStyle.Left;
                        panelRdksButtons.Dock = DockStyle.Right;
                        btnWornLeft.Text = "IN";
                        btnWornRight.Text = "OUT";
                    }
                    pageTireView.RightToLeft = value;

                    if (value != base.RightToLeft)
                    {
                        base.RightToLeft = value;
                    }

                    // The default tags set above are overridden by UpdateWearButtons whenever the
                    // tire has a known inner or outer position.
                    UpdateWearButtons();
                    UpdateMapPanel();
                }
            }
        }

        /// <summary>
        /// Builds the designer layout, then creates the MapBox by hand with zoom, scrolling and
        /// auto-fit turned off, so SetMapImage controls its size and zoom alone.
        /// </summary>
        public TireBox()
        {
            InitializeComponent();
            pbPictures.BackColor = Color.Black;
            DoubleBuffered = true;

            // The not-OK radio uses the application's marginal yellow when checked; the designer
            // only sets the checked colors of the other two.
            radioRdksNotOk.FlatAppearance.CheckedBackColor = Colors.MarginalYellow;
            
            // The progress overlay fills the whole tread page and so covers the map while it is
            // visible.
            panelProgress.Dock = DockStyle.Fill;

            mapBox = new MapBox();
            mapBox.SuspendLayout();
            mapBox.Size = panelMapImage.Size;
            mapBox.BorderStyle = BorderStyle.None;
            mapBox.Dock = DockStyle.Fill;
            mapBox.GridDisplayMode = ImageBoxGridDisplayMode.None;
            mapBox.BackColor = panelMapImage.BackColor;
            mapBox.AutoZoomToFit = false;
            mapBox.AutoScroll = false;
            mapBox.AllowZoom = false;
            mapBox.SizeMode = ImageBoxSizeMode.Normal;
            mapBox.Cursor = Cursors.Hand;
            panelMapImage.Controls.Add(mapBox);
            mapBox.MouseClick += MapBox_MouseClick;
            mapBox.MouseMove += MapBox_MouseMove;
            mapBox.MouseLeave += MapBox_MouseLeave;
            mapBox.Paint += MapBox_Paint;
            mapBox.ResumeLayout(performLayout: true);
            // Has to run after InitializeComponent, because the designer is what assigns this
            // image to pbPictures.
            photoPlaceholder = pbPictures.Image;

            // The Total and Middle tags never change; UpdateWearButtons sets the left and right
            // tags. All four must exist before UpdateTireStatus casts Tag to EWearPattern.
            btnWornBoth.Tag = EWearPattern.Total;
            btnWornCenter.Tag = EWearPattern.Middle;

            UpdateWearButtons();
        }

        /// <summary>
        /// Runs the first full refresh and subscribes to the global events, only once even if Load
        /// is raised again. Every subscription made here has a matching removal in Dispose.
        /// </summary>
        private void OnLoad(object? sender, EventArgs e)
        {
            if (isInitialized)
                return;

            isInitialized = true;

            // Computed here too, since Tire may have been assigned before the control was loaded.
            isSelected = Controller.Instance.SelectedMap == Tire;

            UpdateTireStatus();
            UpdateGui();
            UpdateTireImageAsync();
            
            //Initialize
            SetTabPage(ETireBoxTab.TabTread);              //Tread View per default
            UpdateRdksStatus();
            UpdateTireDataSpecifiedBadge();

            //Events
            Controller.Instance.DeviceConnectChanged += OnDeviceConnectChanged;
            Controller.Instance.SelectedMapChanged += OnSelectedMapChanged;
            Controller.Instance.MeasurementStatusChanged += OnMeasurementStatusChanged;
            Controller.Instance.TeadDepthMapDataChanged += OnTeadDepthMapDataChanged;
            Controller.Instance.TireSegmentChanged += OnTireSegmentChanged;
            Controller.Instance.TireSegmentRemoved += OnTireSegmentRemoved;
            Controller.Instance.OcrResultsChanged += OnOcrResultsChanged;
            Controller.Instance.MapPicturesChanged += OnPicturesChanged;
            Controller.Instance.MapPictureDataChanged += OnTirePictureDataChanged;
            Controller.Instance.TireStatusChanged += OnTireStatusChanged;
            Controller.Instance.TireRdksStatusChanged += OnTireRdksStatusChanged;
            GuiController.Instance.ServiceModeChanged += OnServiceModeChanged;
            GuiController.Instance.LicenseChanged += OnLicenseChanged;
            GuiController.Instance.TireRatingChanged += OnTireRatingChanged;
            GuiController.Instance.MainFormResizeBegin += MainForm_FormResizeBegin;
            GuiController.Instance.MainFormResizeEnd += MainForm_FormResizeEnd;
            GuiController.Instance.MandatoryInputsChanged += OnMandatoryInputsChanged;
            GuiController.Instance.SettingsChanged += OnApplicationSettingsChanged;
            GuiController.Instance.InputFieldPlausibilityChanged += OnInputPlausibilityCheckedChanged;
            Tirescan.Gui.Properties.Settings.Default.PropertyChanged += OnSettings_PropertyChanged;
            // The size handlers are attached only after the first render, so layout changes during
            // construction do not start extra renders.
            mapBox.SizeChanged += MapBox_SizeChanged;
            pageTireView.SizeChanged += pageTireView_SizeChanged;
        }

        /// <summary>
        /// Queues UpdateGui without blocking when called from a worker thread; the device, OCR,
        /// service-mode and license handlers use it.
        /// </summary>
        public void BeginUpdateGui()
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)BeginUpdateGui);
                return;
            }
            UpdateGui();
        }

        /// <summary>
        /// Recomputes the visibility and enabled state of the tab buttons, toolbar, menus and OCR
        /// controls from the current tire, selected segment, service or viewer mode and licenses.
        /// It blocks the calling thread through Invoke when called off the UI thread.
        /// </summary>
        public void UpdateGui()
        {
            if (!isInitialized)
                return;

            if (InvokeRequired)
            {
                Invoke((MethodInvoker)UpdateGui);
                return;
            }


            TireMap  tire = this.Tire;
            BaseTireMap? tireSegment = SelectedTireSegment;
            // A null selection counts as empty, so every map-dependent control is hidden or
            // disabled when no tire is assigned.
            bool mapIsEmpty = tireSegment == null || tireSegment.IsEmpty;
            bool hasTireRating = tire != null && !tire.Rating.IsEmpty;

            bool service = GuiController.Instance.ServiceMode;
            bool viewerMode = GuiController.Instance.IsViewerMode;

            bool isTireMeasured = tire != null && tire.Pictures.Count > 0;
            bool hasTireInfos = tire != null && tire.GetAllSpecifiedTireInfos().Any();

            checkTabDepthLine.Enabled = !mapIsEmpty;

            if (mapIsEmpty)
            {
                // The depth-line tab cannot stay selected on an empty map; unchecking it fires
                // TopButtons_CheckedChanged, which checks it again if no other tab is checked.
                checkTabDepthLine.Checked = false;
            }

            btnEditMap.Visible = !mapIsEmpty;
            // Clear stays available as long as there is anything to remove: map data, photos, or
            // specified tire infos.
            btnClear.Visible = !mapIsEmpty | isTireMeasured | hasTireInfos;

            btnDeleteMeasureData.Enabled = !mapIsEmpty | hasTireRating;
            btnDeletePhotoes.Enabled = isTireMeasured;  

            checkTabDepthLine.Visible = service && !mapIsEmpty;
            // The segments tab appears in service mode or when the analysis module is licensed,
            // even if the map is empty.
            checkTabTireSegments.Visible = service || GuiController.Instance.AnalyseModuleLicensed;
            cbtnExportEnvelope.Visible = service;
            cbtnExportAllEnvelope.Visible = service;

            cbtnRevaluateTire.Enabled = !mapIsEmpty;
            btnRotateTire.Enabled = !mapIsEmpty;

            btnOpenTireAnalayis.Visible = !mapIsEmpty;

            btnExport.Visible = !mapIsEmpty;
            // Export can be visible but disabled: visibility follows the map, enablement follows
            // the analysis module check, whose second argument is false here, unlike the scan
            // paths.
            btnExport.Enabled = GuiController.Instance.CheckForModule(ESoftwareModuleId.TS_Analyse, false);


            UpdateMapPanel();

            lblLocation.Text = tire != null ? Data.Translator.TranslateTirePosShort(tire.VehicleProject, tire) : string.Empty;

            // While any measurement runs, the whole toolbar panel is disabled, not only the scan
            // buttons.
            panelButtons.Enabled = !isAnyMeasurementsActive;
            btnRescan.Enabled = btnScanNewSegment.Enabled = btnScan.Enabled = !viewerMode && !isAnyMeasurementsActive;
            // Photo capture needs the camera setting, an available camera, no viewer mode and no
            // running measurement, all at once.
            btnCapturePhoto.Enabled = Properties.Camera.Default.EnableTireCamera && Controller.Instance.IsTireCameraAvailable && !viewerMode && !isAnyMeasurementsActive;

            TireMapOcrResult? ocrResult = Controller.Instance.GetTireOcrResult(tire, false);
            bool hasOcrResult = ocrResult != null;
            btnCorrectOcr.Visible = hasOcrResult;
            cbtnCorrectOcr.Enabled = hasOcrResult;
            cbtnDeleteOcr.Enabled = hasOcrResult; 

            // OCR can start from a new photo capture or from existing pictures, so either
            // condition enables it.
            btnExecuteOcr.Enabled = btnCapturePhoto.Enabled | isTireMeasured;

            TireInfoControl.UpdateOcrBadgeByOcrResult(this.badgeOcr, btnCorrectOcr, ocrResult);

            UpdateProgressbar();

            UpdateMandatoryFieldMarks();
        }

        /// <summary>
        /// Queues UpdateProgressbar without blocking; the MapImageInProgress setter uses it because
        /// it can run on a render thread.
        /// </summary>
        private void BeginUpdateProgressbar()
        {
            if (InvokeRequired && IsHandleCreated)
            {
                BeginInvoke((MethodInvoker)UpdateProgressbar);
                return;
            }
            UpdateProgressbar();
        }

        /// <summary>
        /// Both marshaling checks also require a created handle, since Invoke throws without one;
        /// without a handle the overlay stays hidden.
        /// </summary>
        private void UpdateProgressbar()
        {
            if (InvokeRequired && IsHandleCreated)
            {
                Invoke((MethodInvoker)UpdateProgressbar);
                return;
            }
            
            // Spinner rule: shown while a measurement for this tire runs, while the main window is
            // being resized, or while a render runs and the tread page is the current one.
            panelProgress.Visible = IsHandleCreated && (isMeasurementActive || windowIsResizing || (MapImageInProgress && currentViewPage == pageTireView));
        }

        /// <summary>
        /// Copies tire.RdksStatus into the three radio buttons. Their handlers are detached
        /// meanwhile so that these programmatic changes do not call SetRdksStatus and write the
        /// same status back.
        /// </summary>
        private void UpdateRdksStatus()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)UpdateRdksStatus);
                return;
            }
            var tire = Tire;
            if (tire != null)
            {
                radioNoRdks.CheckedChanged -= radioRdks_CheckedChanged;
                radioRdksOk.CheckedChanged -= radioRdks_CheckedChanged;
                radioRdksNotOk.CheckedChanged -= radioRdks_CheckedChanged;
                switch (tire.RdksStatus)
                {
                    case ERdksStatus.NoRdks:
                        radioNoRdks.Checked = true;
                        break;
                    case ERdksStatus.RdksOk:
                        radioRdksOk.Checked = true;
                        break;
                    case ERdksStatus.RdksNotOk:
                        radioRdksNotOk.Checked = true;
                        break;
                    // Unset has no radio of its own, so all three are cleared; nothing is done
                    // when no tire is assigned.
                    case ERdksStatus.Unset:
                        radioNoRdks.Checked = false;
                        radioRdksOk.Checked = false;
                        radioRdksNotOk.Checked = false;
                        break;
                    default:
                        break;
                }
                radioNoRdks.CheckedChanged += radioRdks_CheckedChanged;
                radioRdksOk.CheckedChanged += radioRdks_CheckedChanged;
                radioRdksNotOk.CheckedChanged += radioRdks_CheckedChanged;
            }
        }

        /// <summary>
        /// Chooses between two layouts for the tread page. When the page is narrower than the map's
        /// minimum width, the side panel's minimum width and the collapse strip together, the side
        /// panel fills the page; otherwise it docks to one edge beside the map.
        /// </summary>
        private void UpdateMapPanel()
        {
            var tire = Tire;
            // A result of -1 means the panel is not a child of pageTireView, in which case the
            // method stops before changing anything.
            int sideIndex = pageTireView.Controls.GetChildIndex(panelSide, false);
            int mapAreaIndex = pageTireView.Controls.GetChildIndex(panelMapArea, false);
            if (sideIndex == -1 || mapAreaIndex == -1)
                return;
            // Example: with minimum widths 300 and 250 and a 20 pixel collapse strip, a page
            // narrower than 570 pixels switches to the side-panel-first layout.
            if (pageTireView.Width < panelMapArea.MinimumSize.Width + panelSide.MinimumSize.Width + panelCollapseSide.Width)
            {
                //Side panel view forward
                if (sideIndex > mapAreaIndex)
                {
                    // WinForms docks children starting from the highest index, so the panel set to
                    // Fill must have the lower index in order to take the space left after the
                    // others.
                    pageTireView.Controls.SetChildIndex(panelSide, mapAreaIndex);
                }
                panelSide.Dock = DockStyle.Fill;
            }
            else
            {
                //Map view forward
                if (mapAreaIndex > sideIndex)
                {
                    pageTireView.Controls.SetChildIndex(panelMapArea, sideIndex);
                }
                // In right-to-left mode the side panel docks left, matching the collapse strip
                // that the RightToLeft setter moves to the left.
                if (RightToLeft == RightToLeft.Yes)
                {
                    panelSide.Dock = DockStyle.Left;
                }
                else
                {
                    panelSide.Dock = DockStyle.Right;
                }
            }

            // Only one of the two rotated side labels is enabled, depending on whether the tire is
            // in the inner or outer position; the paint handlers draw nothing for a disabled
            // panel.
            panelMapBoxRightText.Enabled = tire != null && !tire.IsEmpty && tire.InnerOuterPosition == EInnerOuterPos.Inner;
            panelMapBoxLeftText.Enabled = tire != null && !tire.IsEmpty && tire.InnerOuterPosition == EInnerOuterPos.Outer;

            bool showVisualInspection = Properties.Settings.Default.ShowVisualInspections;
            // The side panel needs the visual-inspection setting plus the extended license or
            // service mode; the collapse strip ignores the setting, so it can switch the panel
            // back on.
            panelSide.Visible = showVisualInspection && (GuiController.Instance.ExtendedModuleLicensed || GuiController.Instance.ServiceMode);
            panelCollapseSide.Visible = GuiController.Instance.ExtendedModuleLicensed || GuiController.Instance.ServiceMode;
            // The arrow points left when the panel is shown and the strip is docked left, or when
            // it is hidden and the strip is docked right; in all other cases it points right.
            if (showVisualInspection && panelCollapseSide.Dock == DockStyle.Left || !showVisualInspection && panelCollapseSide.Dock == DockStyle.Right)
            {
                btnCollapseSide.Image = Resources.Left_16x16;
            }
            else
            {
                btnCollapseSide.Image = Resources.Right_16x16;
            }

        }

        /// <summary>
        /// Renders the tread image off the UI thread at the MapBox's current size, scaled to keep
        /// the map's aspect ratio. Overlapping calls are resolved by a token: only the latest call
        /// sets the image and ends the in-progress state.
        /// </summary>
        private async void UpdateTireImageAsync()
        {
            if (!isInitialized)
                return;

            TireMap? tire = this.Tire;
            MapImage mapImage = null;
            Color mapBackColor = Color.Transparent;
            // A new object per call serves as the identity of this request; reference comparison
            // in the finally block tells whether a newer call has replaced it.
            object actualImageProgress = new object();
            try
            {
                lock (lockTireImage)
                {
                    actualMapImageProgress = actualImageProgress;
                    MapImageInProgress = true;
                }
                // Renders only when there is a map or calculated tread depths; otherwise mapImage
                // stays null and SetMapImage shows the scan and skip buttons.
                if (tire != null && (!tire.IsEmpty || tire.HasTreadDepths()))
                {
                    // The size is read on the calling thread before Task.Run, because the worker
                    // must not access the control.
                    var drawArea = new Size(mapBox.ClientSize.Width, mapBox.ClientSize.Height);
                    await Task.Run(() =>
                    {
                        Thread.CurrentThread.SetNameIfEmpty("Tread_Image_Rendering_" + tire.GetLocationString(true));

                        Size renderSize;

                        //Calculate aspect ratio of the tire profile
                        double aspectRatio = tire.IsEmpty ? 0 : tire.WidthAbs / (double)tire.HeightAbs;
                        if (aspectRatio == 0)
                        {
                            renderSize = drawArea;
                        }
                        else if (((float)drawArea.Width / drawArea.Height) > aspectRatio)
                        {
                            renderSize = new Size((int)Math.Round(drawArea.Height * aspectRatio), drawArea.Height);
                        }
                        else
                        {
                            renderSize = new Size(drawArea.Width, (int)Math.Round(drawArea.Width / aspectRatio));
                        }
                        // The background color comes back as an out value and is applied to both
                        // the map panel and the MapBox.
                        mapImage = TireBoxHelper.CreateTreadImage(tire, renderSize, out mapBackColor);
                    });
                }
            }
            catch (Exception ex)
            {
                // A render failure is only logged; mapImage stays null, so the card falls back to
                // the scan buttons.
                GuiController.Log(ex);
            }
            finally
            {
                lock (lockTireImage)
                {
                    // An older call that finishes after a newer one has started leaves the
                    // in-progress flag and the image alone.
                    if (actualMapImageProgress == actualImageProgress)
                    {
                        actualMapImageProgress = null;
                        MapImageInProgress = false;
                        SetMapImage(mapImage, mapBackColor);
                    }
                }
            }
        }

        /// <summary>
        /// Redraws the map overlay and refreshes the controls after any application settings
        /// change, marshaled without blocking.
        /// </summary>
        private void OnApplicationSettingsChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(() => { OnApplicationSettingsChanged(sender, e); });
                return;
            }
            mapBox.Invalidate();
            UpdateGui();
        }

        /// <summary>
        /// Reacts only to the visual-inspection setting, which decides whether the side panel is
        /// shown; other settings are ignored here.
        /// </summary>
        private void OnSettings_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Properties.Settings.ShowVisualInspections))
            {
                if (InvokeRequired)
                {
                    BeginInvoke((MethodInvoker)(() => { OnSettings_PropertyChanged(sender, e); }));
                    return;
                }
                UpdateMapPanel();
            }
        }

        //Updates the link telling whether surface defects exist
        private void UpdateDefectsCounter()
        {
            // Picks the text and icon of the defects link: a yellow or red sign follows the tire's
            // general rating level; only when that is neither marginal nor bad does an
            // information-level visual inspection switch to the info icon and text.
            var tire = Tire;
            if (tire != null)
            {
                // With no defects and no info inspection the text stays empty and the icon null,
                // so the link row shows nothing.
                string text = tire.Rating.CountDefects()>0? Strings.DefectsAvailable : "";
                var highestRatingLevel = tire.Rating.GeneralRatingLevel;
                Image signImage = null;
                if (highestRatingLevel == ERatingLevel.Marginal)
                {
                    signImage = Core.Properties.Resources.SignYellow_16x16;
                }
                else if (highestRatingLevel == ERatingLevel.Bad)
                {
                    signImage = Core.Properties.Resources.SignRed_16x16;
                }
                else if (tire.Rating.VisualInspections.Any(vi => vi.RatingLevel == ERatingLevel.Information))
                {
                    signImage = Core.Properties.Resources.SignInfo_16x16;
                    text = Strings.InfoAvailable;
                }

                linkExistingDefects.Text = text;
                pbDefectsWarnIcon.Image = signImage;
            }
        }

        /// <summary>
        /// Publishes a rendered image on the UI thread. A null image clears nothing in the MapBox;
        /// it only restores the default color and shows the scan and skip buttons.
        /// </summary>
        private void SetMapImage(MapImage mapImage, Color backColor)
        {
            if (InvokeRequired)
            {
                BeginInvoke(() => { SetMapImage(mapImage, backColor); });
                return;
            }

            bool hasMapImage = mapImage != null;

            if (hasMapImage)
            {
                tableMapImageButtons.Visible = false;
                // A transparent render color means no background was chosen, so the system control
                // color is used instead.
                panelMapArea.BackColor = mapBox.BackColor = backColor != Color.Transparent ? backColor : SystemColors.Control;
                mapBox.MapImage = mapImage;
                // Resets zoom to 100 percent, because the image is already rendered at the display
                // size.
                mapBox.Zoom = 100;
            }
            else
            {
                panelMapArea.BackColor = mapBox.BackColor = SystemColors.Control;
                tableMapImageButtons.Visible = true;
            }
        }

        /// <summary>
        /// Builds a combined preview from all the tire's pictures, then applies the preview and
        /// count badge on the UI thread, blocking when called from another thread.
        /// </summary>
        private void UpdateTirePhotoView()
        {
            Image previewImage = null;
            int picturesCount = 0;
            var tire = Tire;
            if (tire != null)
            {
                picturesCount = tire.Pictures.Count;
                if (picturesCount > 0)
                {
                    var images = new List<Image>(tire.Pictures.Select(pic => pic.Image));
                    // The preview is created on the calling thread; only the control assignments
                    // below are marshaled.
                    previewImage = images.CreateImageCollectionView(pbPictures.MaximumSize, 3);
                }
            }

            Action setImage = () =>
            {
                pbPictures.Image = previewImage;
                pbPictures.Visible = previewImage != null;
                badgeCount.SetBadgeText(pbPictures, picturesCount.ToString());
                // The badge number only appears when there are two or more pictures; a single
                // picture shows just its preview.
                badgeCount.SetBadgeEnabled(pbPictures, picturesCount > 1);
            };
            if (InvokeRequired)
            {
                Invoke(setImage);
            }
            else
            {
                setImage();
            }
        }

        /// <summary>
        /// Sets the header's color and text from the measurement status, rating level, selection
        /// and active measurement, then syncs the skip toggle, the location underline and the wear
        /// buttons. It returns after queuing itself when called off the UI thread.
        /// </summary>
        private void UpdateTireStatus()
        {
            if (this.InvokeRequired)
            {
                BeginInvoke((MethodInvoker)UpdateTireStatus);
                return;
            }
            Color headerColor = SystemColors.ControlLight;
            var wear = EWearPattern.Unset;
            Color wearColor = Color.Gray;

            var tire = Tire;
            if (tire != null)
            {
                var tireMeasureStatus = tire.MeasureStatus;

                // An active measurement overrides every stored status with the measuring text and
                // the active blue.
                if (!isMeasurementActive)
                {
                    switch (tireMeasureStatus)
                    {
                        case EMeasurementStatus.Pending:
                            lblHasPassed.Text = Strings.Pending;
                            // A pending tire gets the active blue only while selected; otherwise
                            // the header keeps the ControlLight default.
                            if (isSelected)
                            {
                                headerColor = ColorTranslator.FromHtml(Core.Properties.Resources.ACTIVE_BLUE);
                            }
                            break;
#nullable enable
                        case EMeasurementStatus.Passed:
                            if (tire.Rating != null)
                            {
                                switch (tire.Rating.GeneralRatingLevel)
                                {
                                    // Unset counts as passed, so a tire without a rating level
                                    // still gets the green passed header.
                                    case ERatingLevel.Unset:
                                    case ERatingLevel.Good:
                                        headerColor = Colors.GoodGreen;
                                        lblHasPassed.Text = Core.Properties.Strings.Passed.ToUpper();
                                        break;
                                    case ERatingLevel.Marginal:
                                        headerColor = Colors.MarginalYellow;
                                        lblHasPassed.Text = Core.Properties.Strings.Marginal.ToUpper();
                                        break;
                                    case ERatingLevel.Bad:
                                        headerColor = Colors.BadRed;
                                        lblHasPassed.Text = Core.Properties.Strings.Critical.ToUpper();
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                headerColor = Color.White;
                            }
                            break;
#nullable disable
                        // A skipped tire is gray when not selected and blue when selected, and
                        // always shows the not-available text.
                        case EMeasurementStatus.Skipped:
                            if (!isSelected )
                            {
                                headerColor = Colors.Gray;
                            }
                            else
                            {
                                headerColor = ColorTranslator.FromHtml(Core.Properties.Resources.ACTIVE_BLUE);
                            }
                            lblHasPassed.Text = Core.Properties.Strings.NotAvaiable;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    lblHasPassed.Text = Core.Properties.Strings.IsMeasuring;
                    headerColor = ColorTranslator.FromHtml(Core.Properties.Resources.ACTIVE_BLUE);
                }

                // This assignment fires CheckbtnSkip_CheckedChanged, which updates the toggle's
                // colors, but not the Click handler, so the stored status is not written back.
                checkbtnSkip.Checked = tireMeasureStatus == EMeasurementStatus.Skipped;
                wear = tire.Rating.WearRating.WearPattern;
                // A checked wear button is red when the wear rating is bad and yellow for any
                // other level.
                wearColor = tire.Rating.WearRating.RatingLevel == ERatingLevel.Bad ? Colors.BadRed : Colors.MarginalYellow;
            }

            if (isSelected)
            {
                // A new Font is created only when the underline state actually changes, so
                // repeated status updates do not replace the font every time.
                if (!lblLocation.Font.Underline)
                {
                    lblLocation.Font = new Font(lblLocation.Font, lblLocation.Font.Style | FontStyle.Underline);
                }
            }
            else
            {
                if (lblLocation.Font.Underline)
                {
                    lblLocation.Font = new Font(lblLocation.Font, lblLocation.Font.Style & ~FontStyle.Underline);
                }
            }

            panelHeader.BackColor = headerColor;
            // The header text switches between dark gray and white, whichever contrasts with the
            // background.
            panelHeader.ForeColor = Colors.GetContrastColor(headerColor, Color.FromArgb(60, 60, 60), Color.White);
            btnWornBoth.FlatAppearance.CheckedBackColor = wearColor;
            btnWornCenter.FlatAppearance.CheckedBackColor = wearColor;
            btnWornLeft.FlatAppearance.CheckedBackColor = wearColor;
            btnWornRight.FlatAppearance.CheckedBackColor = wearColor;

            // Exactly the button whose tag matches the current wear pattern is checked; Unset
            // checks none.
            btnWornBoth.Checked = wear == (EWearPattern)btnWornBoth.Tag;
            btnWornCenter.Checked = wear == (EWearPattern)btnWornCenter.Tag;
            btnWornLeft.Checked = wear == (EWearPattern)btnWornLeft.Tag;
            btnWornRight.Checked = wear == (EWearPattern)btnWornRight.Tag;
        }

        /// <summary>
        /// Only refreshes the depth-line view if that tab has been opened at least once.
        /// </summary>
        private void UpdateDepthLineView()
        {
            depthLineView?.UpdateDepthLine();

        }

        private void ShowPhotos()
        {
            GuiController.Instance.ShowTirePhotoGallery(Tire);
        }

        /// <summary>
        /// Main scan and rescan share this handler; both measure SelectedTireSegment, which falls
        /// back to the whole tire.
        /// </summary>
        private async void BtnScan_Click(object sender, EventArgs e)
        {
            try
            {
                await ScanSegment(SelectedTireSegment);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Scanning a segment (not the primary tire map) requires the analysis module; the check
        /// with true may tell the user, and the method returns without measuring if it fails.
        /// </summary>
        public async Task ScanSegment(BaseTireMap? tire)
        {
            //Segmentieren = Modul Vollversion
            if (tire is TireMapSegment && !GuiController.Instance.CheckForModule(ESoftwareModuleId.TS_Analyse, true))
            {
                return;
            }
            await GuiController.Instance.StartMeasurementDlgAsync(tire);
        }

        /// <summary>
        /// Adds and scans a new segment. An empty tire is scanned directly instead, so its first
        /// scan fills the primary map.
        /// </summary>
        public async Task ScanNewSegment()
        {
            TireMap? tire = this.Tire;
            if (tire != null)
            {
                //Segmentieren = Modul Vollversion
                if (!GuiController.Instance.CheckForModule(ESoftwareModuleId.TS_Analyse, true))
                {
                    return;
                }
                // No more than nine segments per tire; at nine or more a warning is shown and
                // nothing is added.
                if (tire.TreadSegments.Length >= 9)
                {
                    GuiController.ShowMessageBox(Strings.MaxSegmentsReached, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The segment is attached to the tire before scanning, so the measurement dialog
                // gets a map that already belongs to the tire.
                BaseTireMap tireSegment = !tire.IsEmpty ? new TireMapSegment() : tire;
                TireMapSegment? segment = tireSegment as TireMapSegment;
                if (segment != null)
                {
                    tire.AddTireSegment(segment);
                }

                try
                {
                    await ScanSegment(tireSegment);
                    // Reached only when the scan does not throw; on an exception the previous
                    // selection stays.
                    SelectedTireSegment = tireSegment;
                }
                finally
                {
                    //Wurde keine neue Messung ausgeführt wird, wird das neue Segment wieder entfernt
                    if ((tireSegment as TireMapSegment) is TireMapSegment newSegment && tireSegment.IsEmpty)
                    {
                        tire.RemoveTireSegment(newSegment);
                    }
                }
            }
        }

        private async void btnScanNewSegment_Click(object sender, EventArgs e)
        {
            try
            {
                await ScanNewSegment();
            }
            catch (Exception exc)
            {
                FormMessageHandler.HandleError(exc);
            }
        }

        private void BtnEditMap_Click(object sender, EventArgs e)
        {
            try
            {
                // The sector picked by a map click is used once; clearing it first means later
                // edits open without a preselection even if the dialog throws.
                var preselectSector = selectedSectorToEdit;
                selectedSectorToEdit = null;
                if (SelectedTireSegment != null)
                {
                    GuiController.Instance.ShowTireEditDialog(SelectedTireSegment, preselectSector);
                }

            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void BtnCapturePhoto_Click(object sender, EventArgs e)
        {
            try
            {
                // Disabled during the dialog to prevent a second capture, and re-enabled in
                // finally even though UpdateGui may compute a different state.
                btnCapturePhoto.Enabled = false;
                await GuiController.Instance.ShowGrabTirePhotoDlg(Tire);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex, Core.Properties.ErrorStrings.FAILED_CAPTURE_RIM_IMAGE);
            }
            finally
            {
                btnCapturePhoto.Enabled = true;
            }
        }

        /// <summary>
        /// Asks for confirmation, then clears the map of the selected segment, re-rates it with
        /// false as second argument, deletes its photos and finally removes the whole tire's data.
        /// </summary>
        private void BtnClear_Click(object sender, EventArgs e)
        {
            try
            {
                var ask = FormMessageHandler.ShowMessageBox(Strings.ReallyClearAllTireDataQ, String.Format(Strings.ClearTireDataTitleForTireX, Tire.GetLocationString(true)), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (ask == DialogResult.Yes)
                {
                    Cursor = Cursors.WaitCursor;
                    var tireSegment = SelectedTireSegment;
                    Controller.Instance.ClearMap(tireSegment);
                    Controller.Instance.RateTire(tireSegment, false);
                    Controller.Instance.ClearTirePhotoes(tireSegment);
                    Tire?.RemoveTireData();
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void pbPictures_Click(object sender, EventArgs e)
        {
            try
            {
                // With no pictures, a click on the preview area acts like the capture button;
                // PerformClick only raises Click when the button can be selected.
                if (Tire.Pictures.Count == 0)
                {
                    btnCapturePhoto.PerformClick();
                }
                else
                {
                    ShowPhotos();
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Ignores events about other maps; the sender is compared to this tire, and the real work
        /// runs on the UI thread.
        /// </summary>
        private void OnPicturesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (Tire != sender)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(() => { OnPicturesChanged(sender, e); });
                return;
            }
            try
            {
                UpdateTirePhotoView();
                UpdateGui();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void OnTirePictureDataChanged(object sender, PictureDataChangedEventArgs e)
        {
            if (Tire != sender)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(() => { OnTirePictureDataChanged(sender, e); });
                return;
            }
            try
            {
                UpdateTirePhotoView();
                UpdateGui();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// The image render starts right away on the calling thread; the status, depth-line, defect
        /// and control refreshes are queued to the UI thread.
        /// </summary>
        private void OnTireRatingChanged(object? sender, MapEventArgs e)
        {
            if (e.Map == Tire)
            {
                UpdateTireImageAsync();

                this.BeginInvoke((MethodInvoker)(() =>
                {
                    UpdateTireStatus();
                    UpdateDepthLineView();
                    UpdateDefectsCounter();
                    UpdateGui();
                }));
            }
        }

        /// <summary>
        /// Re-reads the RDKS state into the radios when another part of the program changes it for
        /// this tire.
        /// </summary>
        private void OnTireRdksStatusChanged(object? sender, MapEventArgs e)
        {
            if (e.Map != Tire)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(() => { OnTireRdksStatusChanged(sender, e); });
                return;
            }
            UpdateRdksStatus();
        }

        private void OnDeviceConnectChanged(object sender, DeviceEventArgs e)
        {
            BeginUpdateGui();
        }

        /// <summary>
        /// Every tab check box shares this handler; it turns the checked state into a tab switch
        /// and disables automatic image brightness when the box is checked on the blue background
        /// from the resources.
        /// </summary>
        private void TopButtons_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TsCheckBox? checkBox = sender as TsCheckBox;
                if (checkBox != null)
                {
                    SetTabPage(checkBox);
                    checkBox.EnableAutoImageBrightness = !(checkBox.BackColor == ColorTranslator.FromHtml(Core.Properties.Resources.DORVEZA_BLUE) && checkBox.Checked);
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Shows the page for the given tab. The check boxes are set first, and each change calls
        /// back into SetTabPage through TopButtons_CheckedChanged.
        /// </summary>
        public bool SetTabPage(ETireBoxTab tabToSelect)
        {
            // Trace from Tread to Ratings: unchecking Tread leaves no box checked, so the handler
            // checks it again; then checking Ratings recurses, unchecks Tread and switches the
            // page, and the outer call sees selectedTab already equal to Ratings and returns.
            checkTabTread.Checked = (tabToSelect == ETireBoxTab.TabTread);
            checkTabTireSegments.Checked = (tabToSelect == ETireBoxTab.TabSegments);
            checkTabTireInfo.Checked = (tabToSelect == ETireBoxTab.TabInfo);
            checkTabDepthLine.Checked = (tabToSelect == ETireBoxTab.TabDepthLine);
            checkTabRatings.Checked = (tabToSelect == ETireBoxTab.TabRatings);

            if (tabToSelect == selectedTab)
                return true;

            selectedTab = tabToSelect;

            //Remove segments view when not needed
            if (!checkTabTireSegments.Checked)
            {
                if (tireSegmentSelectionView != null)
                {
                    SelectedTireSegment = Tire;
                    tireSegmentSelectionView.Dispose();
                }
                tireSegmentSelectionView = null;
            }

            Control pageToShow;
            switch (tabToSelect)
            {
                case ETireBoxTab.TabSegments:
                    if (tireSegmentSelectionView == null)
                    {
                        tireSegmentSelectionView = new TireSegmentSelectionCtl(this);
                        tireSegmentSelectionView.SuspendLayout();
                        tireSegmentSelectionView.Dock = DockStyle.Fill;
                        tireSegmentSelectionView.Tire = Tire;
                        // The new segments view starts with the card's current selection and its
                        // double click opens the edit dialog.
                        tireSegmentSelectionView.SelectedSegment = this.SelectedTireSegment;
                        tireSegmentSelectionView.TireDoubleClicked += TireSegmentSelectionView_TireDoubleClicked;
                        tireSegmentSelectionView.ResumeLayout(false);
                        panelContent.Controls.Add(tireSegmentSelectionView);
                    }
                    pageToShow = tireSegmentSelectionView;
                    break;

                case ETireBoxTab.TabInfo:
                    if (tireInfoView == null)
                    {
                        tireInfoView = new TireInfoControl(Tire);

                        tireInfoView.SuspendLayout();
                        tireInfoView.Dock = DockStyle.Fill;
                        // The child views stay left-to-right even when the card is mirrored.
                        tireInfoView.RightToLeft = RightToLeft.No;
                        tireInfoView.ResumeLayout(false);
                        panelContent.Controls.Add(tireInfoView);
                    }
                    pageToShow = tireInfoView;
                    break;

                case ETireBoxTab.TabDepthLine:
                    if (depthLineView == null)
                    {
                        depthLineView = new DepthLineView(Tire);
                        depthLineView.SuspendLayout();
                        depthLineView.Dock = DockStyle.Fill;
                        depthLineView.RightToLeft = RightToLeft.No;
                        depthLineView.ResumeLayout(false);
                        panelContent.Controls.Add(depthLineView);
                    }
                    pageToShow = depthLineView;
                    break;

                case ETireBoxTab.TabRatings:
                    if (tireRatingView == null)
                    {
                        // The ratings view is created once. The Tire setter updates it once it
                        // exists.
                        tireRatingView = new TireRatingView();
                        tireRatingView.SuspendLayout();
                        tireRatingView.Tire = this.Tire;
                        tireRatingView.Dock = DockStyle.Fill;
                        tireRatingView.Padding = new Padding(10, 10, 10, 0);
                        tireRatingView.RightToLeft = RightToLeft.No;
                        tireRatingView.ResumeLayout(false);
                        panelContent.Controls.Add(tireRatingView);

                    }
                    pageToShow = tireRatingView;
                    break;

                default:
                    pageToShow = pageTireView;
                    break;
            }

            // All pages are docked to fill panelContent, so moving the page to child index 0
            // brings it to the front and makes it the visible one.
            currentViewPage = pageToShow;
            panelContent.Controls.SetChildIndex(pageToShow, 0);

            TabPageSelected?.Invoke(this, tabToSelect);
            return true;
        }

        /// <summary>
        /// Maps a tab check box to its tab. Unchecking the only checked box checks it again, so one
        /// tab always stays selected; a box that is not one of the five keeps the current tab.
        /// </summary>
        private void SetTabPage(TsCheckBox checkedCtl)
        {
            if (!checkedCtl.Checked)
            {
                if (!checkTabTread.Checked && !checkTabTireSegments.Checked && !checkTabTireInfo.Checked && !checkTabDepthLine.Checked &&
                    !checkTabRatings.Checked)
                {
                    checkedCtl.Checked = true;
                }

                return;
            }

            ETireBoxTab tabToSelect;
            if (checkedCtl == checkTabTread)
            {
                tabToSelect = ETireBoxTab.TabTread;
            }
            else if (checkedCtl == checkTabTireSegments)
            {
                tabToSelect = ETireBoxTab.TabSegments;
            }
            else if (checkedCtl == checkTabTireInfo)
            {
                tabToSelect = ETireBoxTab.TabInfo;
            }
            else if (checkedCtl == checkTabDepthLine)
            {
                tabToSelect = ETireBoxTab.TabDepthLine;
            }
            else if (checkedCtl == checkTabRatings)
            {
                tabToSelect = ETireBoxTab.TabRatings;
            }
            else
            {
                tabToSelect = selectedTab;
            }
            SetTabPage(tabToSelect);
        }

        /// <summary>
        /// Sets which wear pattern the left and right buttons stand for. The tire's inner or outer
        /// position decides first; only when it has neither does the right-to-left setting choose.
        /// </summary>
        protected void UpdateWearButtons()
        {
            EWearPattern leftButtonValue; // inner

            TireMap? tire = this.Tire;
            if (tire != null && tire.InnerOuterPosition == EInnerOuterPos.Outer)
            {
                leftButtonValue = EWearPattern.OuterEdge;
            }
            else if (tire != null && tire.InnerOuterPosition == EInnerOuterPos.Inner)
            {
                leftButtonValue = EWearPattern.InnerEdge;
            }
            else if (RightToLeft == RightToLeft.Yes)
            {
                leftButtonValue = EWearPattern.OuterEdge;
            }
            else // (rtl = No)
            {
                leftButtonValue = EWearPattern.InnerEdge;
            }

            if (leftButtonValue == EWearPattern.InnerEdge)
            {
                btnWornLeft.Text = "IN";
                btnWornRight.Text = "OUT";
                btnWornLeft.Tag = EWearPattern.InnerEdge;
                btnWornRight.Tag = EWearPattern.OuterEdge;
            }
            else
            {
                btnWornLeft.Text = "OUT";
                btnWornRight.Text = "IN";
                btnWornLeft.Tag = EWearPattern.OuterEdge;
                btnWornRight.Tag = EWearPattern.InnerEdge;
            }
        }

        /// <summary>
        /// Hides lblLocation when lblHasPassed has no more than its minimum width, and shows it
        /// again only when the header minus the location width still exceeds that minimum.
        /// </summary>
        private void UpdateLocationControl()
        {
            int headerWidth = lblHasPassed.Width + lblHasPassed.Margin.Horizontal;
            int locationWidth = lblLocation.Width + lblLocation.Margin.Horizontal;

            if (headerWidth > hasPassedMinWidth)
            {
                // Example: minimum 80, header 200, location 100 gives 100, above 80, so the
                // location is shown; a header of 170 gives 70 and keeps it hidden.
                if (!lblLocation.Visible && ((headerWidth - locationWidth) > hasPassedMinWidth))
                {
                    lblLocation.Visible = true;
                    lblHasPassed.Dock = DockStyle.Fill;
                }
            }
            else if (lblLocation.Visible)
            {
                lblLocation.Visible = false;
                lblHasPassed.Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// Only changes the look of the skip toggle: white text and image 1 when checked, the
        /// table's text color and image 0 otherwise.
        /// </summary>
        private void CheckbtnSkip_CheckedChanged(object sender, EventArgs e)
        {
            if (checkbtnSkip.Checked)
            {
                checkbtnSkip.ForeColor = Color.White;
                checkbtnSkip.ImageIndex = 1;
            }
            else
            {
                checkbtnSkip.ForeColor = tableMapImageButtons.ForeColor;
                checkbtnSkip.ImageIndex = 0;
            }
        }

        /// <summary>
        /// Click, unlike CheckedChanged, comes only from the user, so only here is the status
        /// written to the tire: skipped or back to pending.
        /// </summary>
        private void CheckbtnSkip_Click(object sender, EventArgs e)
        {
            try
            {
                if (checkbtnSkip.Checked)
                {
                    Tire.MeasureStatus = EMeasurementStatus.Skipped;
                }
                else
                {
                    Tire.MeasureStatus = EMeasurementStatus.Pending;
                }
            }
            catch (Exception ex)
            {
                GuiController.HandleErrors(ex);
            }
        }

        private void OnTireStatusChanged(object? sender, MapEventArgs e)
        {
            if (e.Map != Tire)
                return;
            UpdateTireStatus();
        }

        /// <summary>
        /// The tire counts as selected when the controller selects the tire itself or any of its
        /// segments; the header is only refreshed when that changes.
        /// </summary>
        private void OnSelectedMapChanged(object? sender, SelectedMapChangedEventArgs e)
        {
            bool tireIsSelectedState = e.ChangedMap == Tire || (e.ChangedMap is TireMapSegment segment && Tire != null && Tire.IndexOfTireSegment(segment) > -1);
            if (isSelected != tireIsSelectedState)
            {
                isSelected = tireIsSelectedState;
                UpdateTireStatus();
            }
        }

        /// <summary>
        /// Finds the first unfinished active measurement that covers this tire or any of its
        /// segments, detects when such a measurement has just ended, and then refreshes the card on
        /// the UI thread.
        /// </summary>
        private void OnMeasurementStatusChanged(object? sender, MeasurementEventArgs e)
        {
            try
            {
                var tire = this.Tire;
                measurementObject = Controller.Instance.ActiveMeasurements.FirstOrDefault(m => tire != null && !m.Finished && m.TiresToMeasure != null && m.TiresToMeasure.Any(mToMeaure => tire.GetAllSegmentsIncludePrimary().Contains(mToMeaure)));

                bool tireMeasurementActive = measurementObject != null;
                // Example: a previous state of true and no matching measurement now means ended;
                // only then is the tread image rendered again with the new data.
                bool tireMeasurementEnded = isMeasurementActive && !tireMeasurementActive; // isActive changed from true to false

                isMeasurementActive = tireMeasurementActive;

                if (tireMeasurementActive || tireMeasurementEnded)
                {
                    BeginInvoke(() =>
                    {
                        if (tireMeasurementEnded)
                        {
                            UpdateTireImageAsync();
                        }
                        UpdateGui();
                        UpdateTireStatus();
                    });
                }
            }
            catch (Exception ex)
            {
                // Errors here are logged as warnings and never shown to the user.
                Logger.Log(ex, ELogType.Warning);
            }
        }

        private void OnTeadDepthMapDataChanged(object? sender, MapEventArgs e)
        {
            if (e.Map != Tire)
                return;
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() => { OnTeadDepthMapDataChanged(sender, e); }));
                return;
            }
            // New tread depth data can change the map state, the depth line and which edge each
            // wear button stands for.
            UpdateGui();
            UpdateDepthLineView();
            UpdateWearButtons();
        }

        private void OnTireSegmentChanged(object? sender, MapEventArgs e)
        {
            if (e.Map != Tire)
                return;
            UpdateTireSegmentBadge(); 
        }

        /// <summary>
        /// Shows "+N" on the segments tab when the tire has segments and sizes the badge to the
        /// text. Example: a 24 pixel wide text on a 60 pixel wide reference button gives x = 60 -
        /// 24 + 2 - 5 = 33, width 26, height 18.
        /// </summary>
        private void UpdateTireSegmentBadge()
        {
            int count = Tire?.TreadSegments.Length ?? 0;
            if (count > 0)
            {
                string text = "+" + count.ToString();

                var size = TextRenderer.MeasureText(text, badgeCount.Font);
                badgeCount.SetBadgeText(checkTabTireSegments, text);
                Rectangle bounds;
                if (size.Width > 18)
                {
                    bounds = new Rectangle((int)(checkTabTireInfo.Width - size.Width) + 2 - 5, 3, (int)size.Width + 2, 18);
                }
                else
                {
                    // Text up to 18 pixels wide uses a fixed 18 by 18 square, 5 pixels in from the
                    // reference width.
                    bounds = new Rectangle(checkTabTireInfo.Width - 18 - 5, 3, 18, 18);
                }
                badgeCount.SetBadgeArea(checkTabTireSegments, bounds);
                badgeCount.SetBadgeEnabled(checkTabTireSegments, true);
            }
            else
            {
                badgeCount.SetBadgeEnabled(checkTabTireSegments,false);
            }
        }
       

        /// <summary>
        /// When the removed segment is the selected one, the selection is set to null, which makes
        /// the getter return the whole tire.
        /// </summary>
        private void OnTireSegmentRemoved(object sender, TireMapSegmentEventArgs e)
        {
            if (SelectedTireSegment == e.TireSegment)
            {
                if (InvokeRequired)
                {
                    BeginInvoke((MethodInvoker)(() => { OnTireSegmentRemoved(sender, e); }));
                    return;
                }
                SelectedTireSegment = null;
            }
        }

        private void OnOcrResultsChanged(object? sender, MapEventArgs e)
        {
            if (e.Map == Tire)
            {
                BeginUpdateGui();
            }
        }

        private void OnServiceModeChanged(object sender, EventArgs e)
        {
            BeginUpdateGui();
            mapBox.Invalidate();
        }

        private void OnLicenseChanged(object sender, EventArgs e)
        {
            BeginUpdateGui();
        }

        /// <summary>
        /// Mouse movement and leave only request a repaint, so overlays drawn in MapBox_Paint
        /// follow the pointer state.
        /// </summary>
        private void MapBox_MouseMove(object? sender, MouseEventArgs e)
        {
            mapBox.Invalidate();

        }

        private void MapBox_MouseLeave(object? sender, EventArgs e)
        {
            mapBox.Invalidate();
        }

        /// <summary>
        /// A left click finds the first sector that contains the clicked map point or whose
        /// horizontal range covers its X, stores it for the edit dialog and triggers the edit
        /// button.
        /// </summary>
        private void MapBox_MouseClick(object? sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var sectorsMeasurePoint = Controller.GetSectorsMeasurePoint(Tire);
                if (sectorsMeasurePoint != null)
                {
                    var sectors = sectorsMeasurePoint.Sectors;
                    var clickPosition = mapBox.GetMapFromControlPoint(e.Location);
                    // GetMapFromControlPoint returns -1 coordinates for clicks outside the image;
                    // those open the editor without a preselected sector.
                    if (clickPosition.X != -1 && clickPosition.Y != -1)
                    {
                        foreach (var treadSector in sectors)
                        {
                            if (treadSector.AreaIdx.Contains(Point.Round(clickPosition)) ||
                                    (clickPosition.X >= treadSector.AreaIdx.Left && clickPosition.X <= treadSector.AreaIdx.Right))
                            {
                                selectedSectorToEdit = treadSector;
                                break;
                            }
                        }
                    }
                }
                // PerformClick does nothing while btnEditMap is hidden, which UpdateGui does for
                // an empty map.
                btnEditMap.PerformClick();
                showEditIcon = false;
                mapBox.Invalidate();
            }
        }

        /// <summary>
        /// Draws the overlays on top of the map image: an optional edit icon in the center and, if
        /// the setting is on, the tread width text at the bottom.
        /// </summary>
        private void MapBox_Paint(object? sender, PaintEventArgs e)
        {
            TireMap? tireMap = Tire;

            if (tireMap == null)
                return;

            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            e.Graphics.CompositingQuality = CompositingQuality.HighQuality;


            if (showEditIcon)
            {
                Point currentPos = Point.Round(new PointF(mapBox.ClientRectangle.Width / 2f, mapBox.ClientRectangle.Height / 2f));
                var editRect = new Rectangle((int)(currentPos.X - Resources.Edit_grey_16x.Width / 2f),
                             (int)(currentPos.Y - Resources.Edit_grey_16x.Height / 2f),
                             Resources.Edit_grey_16x.Width, Resources.Edit_grey_16x.Height);
                // The translucent white circle reaches 15 pixels beyond the icon on each side, so
                // the icon stays readable on any map color.
                e.Graphics.FillEllipse(new SolidBrush(Color.FromArgb(200, Color.White)), editRect.X - 15, editRect.Y - 15, editRect.Width + 30, editRect.Height + 30);
                e.Graphics.DrawImageUnscaled(Resources.Edit_grey_16x, editRect);
            }

            if (Properties.Settings.Default.ShowTreadSizes)
            {
                float treadWidth = tireMap.CalculateTreadWidth();
                if (treadWidth > 0f)
                {
                    // Width is rounded to whole millimetres; a width of 0 or less means no text is
                    // drawn.
                    string treadWidthText = $"{Strings.ProfileWidth}: {treadWidth.ToString("F0")}mm";
                    if (GuiController.Instance.ServiceMode)
                    {
                        // Service mode adds a second line with the full measured width.
                        treadWidthText += $"\n{Strings.MeasuringWidth}: {tireMap.WidthAbs.ToString("F0")}mm";
                    }
                    SizeF size = e.Graphics.MeasureString(treadWidthText, this.Font);
                    var bgBox = this.ClientRectangle;
                    using (SolidBrush textBgBrush = new SolidBrush(Color.FromArgb(100, Color.Black)))
                    {
                        // The text sits 6 pixels above the bottom edge of the MapBox, with the
                        // measured text height subtracted.
                        e.Graphics.DrawStringWithBackground(treadWidthText, this.Font, Brushes.White, textBgBrush, 0, mapBox.Height - 6 - size.Height, 3, true, bgBox);
                    }
                }
            }

        }

        /// <summary>
        /// Order matters: depths are recalculated before rating the tire, and the vehicle is rated
        /// last, from the new tire rating.
        /// </summary>
        private void CbtnRevaluateTire_Click(object sender, EventArgs e)
        {
            var tireSegment = SelectedTireSegment;
            if (tireSegment == null)
                return;
            try
            {
                Controller.Instance.CalculateTreadDepths(tireSegment);
                Controller.Instance.RateTire(tireSegment);
                Controller.Instance.RateVehicle(tireSegment.VehicleProject);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// The single-map export items work on the selected segment, or on the tire when no segment
        /// is selected; the items further down labelled "All" take the whole tire.
        /// </summary>
        private void CbtnExportToTstMap_Click(object sender, EventArgs e)
        {
            try
            {
                TireBoxHelper.ExportToTstMap(SelectedTireSegment);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void CbtnExportToStl_Click(object sender, EventArgs e)
        {
            try
            {
                await TireBoxHelper.ExportToStl(SelectedTireSegment);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void CbtnExportRawData_Click(object sender, EventArgs e)
        {
            try
            {
                await TireBoxHelper.ExportRawData(SelectedTireSegment);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void CbtnExportEnvelope_Click(object sender, EventArgs e)
        {
            try
            {
                await TireBoxHelper.ExportEnvelope(SelectedTireSegment);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }
        private async void cbtnExportTreadDepthImage_Click(object sender, EventArgs e)
        {
            try
            {
                await TireBoxHelper.ExportTreadDepthImage(SelectedTireSegment);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void CbtnExportFalseColorImage_Click(object sender, EventArgs e)
        {
            try
            {
                await TireBoxHelper.ExportFalseColorImage(SelectedTireSegment);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void cbtnExportMeasurePoints_Click(object sender, EventArgs e)
        {
            try
            {
                await TireBoxHelper.ExportMeasurePoints(SelectedTireSegment);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void cbtnExportAllToStl_Click(object sender, EventArgs e)
        {
            try
            {
                await TireBoxHelper.ExportSegmentsToStlOfAllSegments(Tire);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void cbtnExportAllRawData_Click(object sender, EventArgs e)
        {
            try
            {
                await TireBoxHelper.ExportSegmentsRawDataOfAllSegments(Tire);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void cbtnExportAllEnvelope_Click(object sender, EventArgs e)
        {
            try
            {
                await TireBoxHelper.ExportEnvelopeOfAllSegments(Tire);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void cbtnExportAllTreadDepthImage_Click(object sender, EventArgs e)
        {
            try
            {
                await TireBoxHelper.ExportTreadDepthImageOfAllSegments(Tire);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void cbtnExportAllFalseColorImage_Click(object sender, EventArgs e)
        {
            try
            {
                await TireBoxHelper.ExportFalseColorImageOfAllSegments(Tire);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void cbtnExportAllMeasurePoints_Click(object sender, EventArgs e)
        {
            try
            {
                await TireBoxHelper.ExportMeasurePointsOfAllSegments(Tire);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// The "All" export items are enabled only when the tire has at least one segment; they are
        /// re-evaluated each time the menu opens.
        /// </summary>
        private void contextMenuExport_Opening(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            bool hasSegments = Tire != null && Tire.TreadSegments.Length > 0;

            cbtnExportAllMeasurePoints.Enabled = cbtnExportAllFalseColorImage.Enabled = cbtnExportAllEnvelope.Enabled = cbtnExportAllRawData.Enabled = cbtnExportAllTreadDepthImage.Enabled = cbtnExportAllToStl.Enabled = hasSegments;
        }

        /// <summary>
        /// Debug command that finds the separations of the whole tire and opens them in a dialog,
        /// passing false as its second argument.
        /// </summary>
        private void TbtnDebugRunSeparation_Click(object? sender, EventArgs e)
        {
            try
            {
                GuiController.Instance.FindSeparations(Tire, out MapSeparations currentSeparations, 4);
                GuiController.Instance.ShowTireSeparationDlg(ref currentSeparations, false);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Aborts the measurement found by the last status change; if none is stored the click does
        /// nothing.
        /// </summary>
        private void BtnCancelMeasuring_Click(object sender, EventArgs e)
        {
            try
            {
                if (measurementObject != null)
                {
                    GuiController.Instance.AbortMeasurement(measurementObject);
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Centers the tool button panel horizontally in the card. Example: a card 800 wide and a
        /// panel 300 wide put the panel at x = 250.
        /// </summary>
        private void panelToolButtons_SizeChanged(object sender, EventArgs e)
        {
            panelToolButtons.Location = new Point((int)Math.Round(this.Width / 2f - panelToolButtons.Width / 2f), panelToolButtons.Location.Y);
        }

        private async void btnShowAnalysisPage_Click(object sender, EventArgs e)
        {
            try
            {
                BaseTireMap? tire = SelectedTireSegment;
                if (tire != null)
                {
                    await GuiController.Instance.ShowAnalysisPage(tire);
                }
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Changing the choice fires this for the radio being unchecked and for the one being
        /// checked; both calls read the checked radio, so the same status can be sent twice.
        /// </summary>
        private void radioRdks_CheckedChanged(object? sender, EventArgs e)
        {
            var tire = Tire;
            if (tire != null)
            {
                if (radioRdksOk.Checked)
                {
                    Controller.Instance.SetRdksStatus(tire, ERdksStatus.RdksOk);
                }
                else if (radioRdksNotOk.Checked)
                {
                    Controller.Instance.SetRdksStatus(tire, ERdksStatus.RdksNotOk);
                }
                else if (radioNoRdks.Checked)
                {
                    Controller.Instance.SetRdksStatus(tire, ERdksStatus.NoRdks);
                }
            }
        }

        /// <summary>
        /// Rotation by 180 degrees, depth recalculation and rating run in order on a worker thread;
        /// the new image comes through the controller's events.
        /// </summary>
        private async void btnRotateTire_Click(object sender, EventArgs e)
        {
            var selectedSegment = SelectedTireSegment;
            if (selectedSegment == null)
                return;
            try
            {
                await Task.Run(() =>
                {
                    Controller.Instance.RotateTire(selectedSegment, ERotation.Deg180);
                    Controller.Instance.CalculateTreadDepths(selectedSegment);
                    Controller.Instance.RateTire(selectedSegment);
                });
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Cycles the wear rating of the clicked pattern: a new pattern starts as marginal, a
        /// second click makes it bad, a third clears both pattern and level. A repeated click at
        /// any other level sets marginal again.
        /// </summary>
        private void WearButton_Click(object sender, EventArgs e)
        {
            if (sender is Control ctl)
            {
                if (ctl.Tag is EWearPattern clickedPattern)
                {
                    var ratingLevel = ERatingLevel.Marginal;
                    if (Tire.Rating.WearRating.WearPattern == clickedPattern)
                    {
                        switch (Tire.Rating.WearRating.RatingLevel)
                        {
                            case ERatingLevel.Marginal:
                                ratingLevel = ERatingLevel.Bad;
                                break;
                            case ERatingLevel.Bad:
                                ratingLevel = ERatingLevel.Unset;
                                clickedPattern = EWearPattern.Unset;
                                break;
                        }
                    }
                    Controller.Instance.SetTireWearPattern(Tire, clickedPattern, ratingLevel, true);
                }
            }
        }

        /// <summary>
        /// Only flips the setting; OnSettings_PropertyChanged then updates the side panel layout.
        /// </summary>
        private void lblCollapseRight_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.ShowVisualInspections = !Properties.Settings.Default.ShowVisualInspections;
        }

        /// <summary>
        /// Checking the ratings tab box is enough, because its CheckedChanged handler switches the
        /// page.
        /// </summary>
        private void linkExistingDefects_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            checkTabRatings.Checked = true;
        }

        private void linkExistingDefects_BackColorChanged(object sender, EventArgs e)
        {
            linkExistingDefects.LinkColor = Colors.GetContrastColor(linkExistingDefects.BackColor, ForeColor, Color.LightGray);
        }

        private void OnInputPlausibilityCheckedChanged(object? sender, InputPlausibilityEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(() => { OnInputPlausibilityCheckedChanged(sender, e); });
                return;
            }
            UpdateTireDataSpecifiedBadge();
        }

        /// <summary>
        /// Colors the badge on the info tab in priority order: missing mandatory tire data in red,
        /// a tire or axle mismatch in yellow with a warning sign, all mandatory data present in
        /// green with a check mark, otherwise blue if tire data is specified.
        /// </summary>
        private void UpdateTireDataSpecifiedBadge()
        {
            if (InvokeRequired)
            {
                Invoke(UpdateTireDataSpecifiedBadge);
                return;
            }

            var tire = Tire;

            Color color = Color.Transparent;
            string text = string.Empty;
            Size badgeSize = new Size(12, 12);
            if (tire != null)
            {
                bool hasMandatoryInputFields = GuiController.Instance.GetMandatoryTireInputFields().Any();
                bool invalidMandatoryTireDataFields;
                string[] missingMandatoryFields;
                invalidMandatoryTireDataFields = hasMandatoryInputFields && !GuiController.Instance.CheckMandatoryTireInputs(tire, out missingMandatoryFields) && MandatoryFieldHandler.ContainsTireData(missingMandatoryFields);
                // The comparison with true handles a null plausibility result or mismatch list as
                // no mismatch.
                bool mismatchTireData = GuiController.Instance.InputFieldsPlausibility?.TireAxleMismatches?.Any(mis => mis.ContainsTire(tire.GetLocation())) == true;
                if (invalidMandatoryTireDataFields)
                {
                    color = Color.FromArgb(150, Colors.BadRed);
                }
                else if (mismatchTireData)
                {
                    text = "⚠";
                    color = Color.FromArgb(200, Colors.MarginalYellow);
                    badgeSize = new Size(21, 21);
                }
                else if (hasMandatoryInputFields && !invalidMandatoryTireDataFields)
                {
                    text = "✔️";
                    color = Color.FromArgb(200, Colors.GoodGreen);
                    badgeSize = new Size(17, 17);
                }
                else if (tire.IsTireDataSpecified)
                {
                    color = Color.FromArgb(230, Colors.InfoBlue);
                }
            }


            // A transparent color means none of the cases applies, and the badge is hidden.
            badgeCheck.Visible = color != Color.Transparent;
            badgeCheck.BackColor = color;

            badgeCheck.SetBadgeText(checkTabTireInfo, text);
            // Only the size changes; the badge keeps the position set in the designer.
            badgeCheck.SetBadgeArea(checkTabTireInfo, new Rectangle(badgeCheck.GetBadgeArea(checkTabTireInfo).Location, badgeSize));
        }

        private void TireSegmentSelectionView_TireDoubleClicked(object sender, MapEventArgs e)
        {
            btnEditMap.PerformClick();
        }

        /// <summary>
        /// Starts the fading flash of the tool buttons; a flash already running is not restarted.
        /// </summary>
        private void StartHighlightToolButtons()
        {
            if (!isInitialized)
            {
                return;
            }
            if (!timerToolButtonsHighlighter.Enabled)
            {
                currentHighlightColor = highlightColor;
                timerToolButtonsHighlighter.Start();
            }
        }

        /// <summary>
        /// Each tick paints the current color and lowers its alpha by 8. Starting from 255, alpha
        /// goes 247, 239 and so on and reaches 0 on tick 32, about 320 ms nominally at a 10 ms
        /// interval.
        /// </summary>
        private void timerToolButtonsHighlighter_Tick(object? sender, EventArgs e)
        {
            panelToolButtons.BackColor = currentHighlightColor;
            int alpha = currentHighlightColor.A - 8;
            if (alpha < 0)
                alpha = 0;
            currentHighlightColor = Color.FromArgb(alpha, currentHighlightColor);

            if (alpha == 0)
            {
                timerToolButtonsHighlighter.Stop();
                panelToolButtons.BackColor = Color.Transparent;
            }
        }

        /// <summary>
        /// Renders again for the new size, unless the main window is being resized, in which case
        /// MainForm_FormResizeEnd does it once.
        /// </summary>
        private void MapBox_SizeChanged(object? sender, EventArgs e)
        {
            if (windowIsResizing)
                return;
            UpdateTireImageAsync();
        }

        private void pageTireView_SizeChanged(object? sender, EventArgs e)
        {
            if (windowIsResizing)
                return;
            UpdateMapPanel();
        }

        private void MainForm_FormResizeBegin(object? sender, EventArgs e)
        {
            windowIsResizing = true;
            UpdateProgressbar();
        }

        /// <summary>
        /// Replays the skipped size handlers once, and only when a resize was actually in progress.
        /// </summary>
        private void MainForm_FormResizeEnd(object? sender, EventArgs e)
        {
            var wasResizing = windowIsResizing;
            windowIsResizing = false;
            if (wasResizing)
            {
                MapBox_SizeChanged(sender, e);
                pageTireView_SizeChanged(sender, e);
                UpdateProgressbar();
            }
        }

        /// <summary>
        /// Recomputes the space needed for the status text, 5 pixels plus text width and padding,
        /// whenever the location text changes; UpdateGui sets that text on every refresh.
        /// </summary>
        private void lblLocation_TextChanged(object sender, EventArgs e)
        {
            int headerWidth = TextRenderer.MeasureText(lblHasPassed.Text, lblHasPassed.Font).Width + lblHasPassed.Padding.Horizontal;

            hasPassedMinWidth = headerWidth + 5;
            UpdateLocationControl();
        }

        private void tableHeader_SizeChanged(object sender, EventArgs e)
        {
            UpdateLocationControl();
        }

        /// <summary>
        /// Clicking either header label makes this tire the controller's selected map, which comes
        /// back through OnSelectedMapChanged.
        /// </summary>
        private void Header_Click(object? sender, EventArgs e)
        {
            try
            {
                TireMap? tire = Tire;
                Controller.Instance.SelectedMap = tire;
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Unlike Clear, this deletes only the map data of the selected segment and re-rates it;
        /// photos and tire data stay.
        /// </summary>
        private void btnDeleteMeasureData_Click(object sender, EventArgs e)
        {
            var tireSegment = SelectedTireSegment;
            if (tireSegment == null)
                return;
            try
            {
                Cursor = Cursors.WaitCursor;
                Controller.Instance.ClearMap(tireSegment);
                Controller.Instance.RateTire(tireSegment);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnDeletePhotoes_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                var tireSegment = SelectedTireSegment;
                Controller.Instance.ClearTirePhotoes(tireSegment);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnRemoveTireInfos_Click(object sender, EventArgs e)
        {
            try
            {
                Tire?.RemoveTireData();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void btnExecuteOcr_Click(object sender, EventArgs e)
        {
            try
            {
                await GuiController.Instance.ShowStartOcrDlg(Tire);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex, Strings.OcrErrorTitle);
            }
        }

        private void btnCorrectOcr_Click(object sender, EventArgs e)
        {
            try
            {
                GuiController.Instance.ShowOcrCheckDlg(Tire, true);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex, Strings.OcrErrorTitle);
            }
        }

        /// <summary>
        /// Both side labels draw the same text rotated around the panel center: this one by 90
        /// degrees, the left one with an extra flip on both axes so it reads the other way.
        /// </summary>
        private void panelMapBoxRightText_Paint(object sender, PaintEventArgs e)
        {
            var panel = sender as Control;
            if (panel.Enabled)
            {
                Point center = Point.Round(new PointF(panel.Width / 2f, panel.Height / 2f));
                const RotateFlipType rotateType = RotateFlipType.Rotate90FlipNone;
                e.Graphics.DrawRotatedString(Strings.Outside, this.Font, Brushes.White, rotateType, center);
            }
        }

        private void panelMapBoxLeftText_Paint(object sender, PaintEventArgs e)
        {
            var panel = sender as Control;
            if (panel.Enabled)
            {
                Point center = Point.Round(new PointF(panel.Width / 2f, panel.Height / 2f));
                const RotateFlipType rotateType = RotateFlipType.Rotate90FlipXY;
                e.Graphics.DrawRotatedString(Strings.Outside, this.Font, Brushes.White, rotateType, center);
            }
        }

        /// <summary>
        /// Uses a blocking Invoke so that callers on other threads still get the result.
        /// </summary>
        protected bool OpenTireInfoView()
        {
            if (InvokeRequired)
            {
                return (bool)Invoke(new Func<bool>(OpenTireInfoView));
            }
            if (!CanOpenTireInfoView)
                return false;
            return SetTabPage(ETireBoxTab.TabInfo);
        }

        protected bool OpenTreadDepthView()
        {
            if (InvokeRequired)
            {
                return (bool)Invoke(new Func<bool>(OpenTreadDepthView));
            }
            if (!CanOpenTreadDepthView)
                return false;
            return SetTabPage(ETireBoxTab.TabTread);
        }

        /// <summary>
        /// Marks the RDKS label as mandatory or not, according to the current setting.
        /// </summary>
        public void UpdateMandatoryFieldMarks()
        {
            GuiController.Instance.SetMandatoryLabelMark(lblRdksStatus, Properties.Settings.Default.MandatoryInputTireRdks);
        }

        private void OnMandatoryInputsChanged(object? sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(() => { OnMandatoryInputsChanged(sender, e); });
                return;
            }
            UpdateMandatoryFieldMarks();
        }

        private void btnShowImages_Click(object sender, EventArgs e)
        {
            try
            {
                ShowPhotos();
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        /// <summary>
        /// Remove tire infos is enabled only when tire data is specified, checked each time the
        /// menu opens.
        /// </summary>
        private void contextMenuExtended_Opening(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            btnRemoveTireInfos.Enabled = Tire != null && Tire.IsTireDataSpecified;
        }

        /// <summary>
        /// The debug rotations act on the whole tire, not the selected segment, and run while a
        /// waiting dialog is shown.
        /// </summary>
        private async void btnRotate90_Click(object sender, EventArgs e)
        {
            try
            {
                await WaitingForm.StartShowDialog(string.Empty, () =>
                {
                    Controller.Instance.RotateTire(Tire, ERotation.Deg90);
                }, this);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private async void cbtnRotate270_Click(object sender, EventArgs e)
        {
            try
            {
                await WaitingForm.StartShowDialog(string.Empty, () =>
                {
                    Controller.Instance.RotateTire(Tire, ERotation.Deg270);
                }, this);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        private void cbtnDeleteOcr_Click(object sender, EventArgs e)
        {
            try
            {
                Controller.Instance.RemoveOcrResult(Tire);
            }
            catch (Exception ex)
            {
                FormMessageHandler.HandleError(ex);
            }
        }

        #region IView<ITireInfoView> and IView<ITreadDepthView>

        /// <summary>
        /// Opens the right tab for a named element and highlights it for 2500 ms. Names must match
        /// the literals here exactly, including the ones used as defaults in OpenView; unknown
        /// names highlight the whole card.
        /// </summary>
        public bool HighlightElement(string elementName)
        {
            switch (elementName)
            {
                case "TreadDepthView":
                    if (!OpenTreadDepthView())
                    {
                        return false;
                    }
                    ControlHighlighter.Highlight(mapBox, 2500);
                    break;
                case "TireDataVíew":
                    if (!OpenTireInfoView())
                    {
                        return false;
                    }
                    if (tireInfoView != null)
                    {
                        ControlHighlighter.Highlight(tireInfoView, 2500);
                    }
                    break;
                case "TireSizeField":
                case "TireManufacturerField":
                case "TireModelField":
                case "TireSeasonField":
                    if (!OpenTireInfoView())
                    {
                        return false;
                    }
                    // Field names go to the tire info view, which decides whether it knows the
                    // field.
                    return tireInfoView?.HighlightElement(elementName) ?? false;
                default:
                    ControlHighlighter.Highlight(this, 2500);
                    break;
            }
            return true;
        }

        /// <summary>
        /// Returns true for either known view type even when opening the view fails; only unknown
        /// types give false.
        /// </summary>
        public bool OpenView<T>(bool highlightElement = false, string elementName = null)
        {
            if (typeof(T) == typeof(ITireInfoView))
            {
                if (OpenTireInfoView() && highlightElement)
                {
                    HighlightElement(elementName ?? "TireDataVíew");
                }
                return true;
            }
            else if (typeof(T) == typeof(ITreadDepthView))
            {
                if (OpenTreadDepthView() && highlightElement)
                {
                    HighlightElement(elementName ?? "TreadDepthView");
                }
                return true;
            }
            return false;
        }

        public bool CanOpenTireInfoView
        {
            get { return true; }
        }

        public bool CanOpenTreadDepthView
        {
            get { return true; }
        }

        public bool CanOpenView<T>()
        {
            if (typeof(T) == typeof(ITireInfoView))
            {
                return CanOpenTireInfoView;
            }
            if (typeof(T) == typeof(ITreadDepthView))
            {
                return CanOpenTreadDepthView;
            }
            return false;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Removes the global event subscriptions only when OnLoad added them, so the singletons
        /// keep no references to a disposed card. The progress overlay is hidden before the
        /// controls are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!DesignMode && isInitialized)
            {
                Controller.Instance.DeviceConnectChanged -= OnDeviceConnectChanged;
                Controller.Instance.SelectedMapChanged -= OnSelectedMapChanged;
                Controller.Instance.MeasurementStatusChanged -= OnMeasurementStatusChanged;
                Controller.Instance.TeadDepthMapDataChanged -= OnTeadDepthMapDataChanged;
                Controller.Instance.TireSegmentChanged -= OnTireSegmentChanged;
                Controller.Instance.TireSegmentRemoved -= OnTireSegmentRemoved;
                Controller.Instance.OcrResultsChanged -= OnOcrResultsChanged;
                Controller.Instance.MapPicturesChanged -= OnPicturesChanged;
                Controller.Instance.MapPictureDataChanged -= OnTirePictureDataChanged;
                Controller.Instance.TireStatusChanged -= OnTireStatusChanged;
                Controller.Instance.TireRdksStatusChanged -= OnTireRdksStatusChanged;
                GuiController.Instance.ServiceModeChanged -= OnServiceModeChanged;
                GuiController.Instance.LicenseChanged -= OnLicenseChanged;
                GuiController.Instance.TireRatingChanged -= OnTireRatingChanged;
                GuiController.Instance.MainFormResizeBegin -= MainForm_FormResizeBegin;
                GuiController.Instance.MainFormResizeEnd -= MainForm_FormResizeEnd;
                GuiController.Instance.MandatoryInputsChanged -= OnMandatoryInputsChanged;
                GuiController.Instance.SettingsChanged -= OnApplicationSettingsChanged;
                Tirescan.Gui.Properties.Settings.Default.PropertyChanged -= OnSettings_PropertyChanged;
                GuiController.Instance.InputFieldPlausibilityChanged -= OnInputPlausibilityCheckedChanged;
            }

            panelProgress.Visible = false;
            progressCircle1.Visible = false;

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Tab identifiers; TabTread is 0, so it is also the default value of selectedTab.
        /// </summary>
        public enum ETireBoxTab
        {
            TabTread = 0,
            TabSegments = 1,
            TabInfo = 2,
            TabDepthLine = 3,
            TabRatings = 4,
        }
    }
}
