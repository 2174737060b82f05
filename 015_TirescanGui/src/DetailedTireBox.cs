/*
 * Shows one TireMap in a single control: a status strip, a tread-depth map image, a photo preview
 * and tabs for tire info, rating and visual inspections. Assigning Tire hands it to the child
 * views and, once the control has loaded, calls UpdateTire, which refreshes photos, then status
 * (which ends in UpdateGui), then starts rendering the map image in the background. OnLoad
 * subscribes once to Controller and GuiController events; each handler ignores other tires and
 * moves its work to the UI thread, and Dispose removes the same handlers. When the control is
 * wider than 1350 px the measurement and photo panel sits beside the tabs; otherwise it moves into
 * an overview tab.
 */
using LANNELIO;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Tirescan.Gui
{
	public partial class DetailedTireBox : UserControl, ITireInfoView, ITreadDepthView
	{
		#region Enumerations

		/// <summary>
		/// Names the tab pages. SetTabPage maps each value to its TabPage and UpdateSelectedTab
		/// maps back; TabOverview only has a page in the tab control while the narrow layout is
		/// active.
		/// </summary>
		public enum ETireBoxTab
		{
			TabOverview,
			TabInfo,
			TabRating,
			TabVisualInspections
		}

		#endregion
		#region Delegates and Events

		/// <summary>
		/// Raised by SetTabPage when a tab different from the stored one is requested, even if that
		/// page is not currently in the tab control.
		/// </summary>
		public event EventHandler<ETireBoxTab> TabPageSelected;

		#endregion
		#region Private Members

		/// <summary>
		/// Starts true to match the designer layout, where the measurement panel sits in
		/// panelExtendedView and the constructor takes tabOverview out of the tabs.
		/// </summary>
		private bool isViewExtended = true;
		/// <summary>
		/// Set once by OnLoad outside design mode. Until then the Tire setter skips UpdateTire and
		/// UpdateTireImageAsync returns at once.
		/// </summary>
		private bool isInitialized;
		private bool isDesignMode;
		/// <summary>
		/// Text and color of the status strip, written by UpdateTireStatus and read by
		/// panelRatingArea_Paint.
		/// </summary>
		private string ratingText;
		/// <summary>
		/// Size seen by the last OnSizeChanged call; it starts empty, so the first non-zero width
		/// and height both count as changes.
		/// </summary>
		private Size oldSize;
		private Color ratingColor;
		/// <summary>
		/// Set by OnMeasurementStatusChanged. While true the strip shows the measuring text and no
		/// map image is rendered.
		/// </summary>
		private bool isMeasurementActive;
		private MeasurementProcess measurementObject;
		/// <summary>
		/// True when this tire or one of its segments is the controller's selected map; it picks
		/// the blue strip for pending and skipped tires.
		/// </summary>
		private bool isSelected;
		/// <summary>
		/// Guards actualMapImageProgress. Each UpdateTireImageAsync run stores its own token there,
		/// and only the run whose token is still current when it finishes may set the image.
		/// </summary>
		private object lockTireImage = new object();
		private object actualMapImageProgress = null;
		/// <summary>
		/// True between the main form's resize begin and end events, so pbMeasurement size changes
		/// do not start a render for every step of a drag.
		/// </summary>
		private bool windowIsResizing = false;
		private ETireBoxTab selectedTab = ETireBoxTab.TabOverview;

		#endregion
		#region Properties

		private TireMap _tire;
		public TireMap Tire
		{
			get => _tire;
			// The setter hands the tire to all three child views and recomputes isSelected, which
			// stays false while the Controller is not initialized. UpdateTire runs only after
			// OnLoad; before that OnLoad renders the tire itself.
			set
			{
				_tire = value;
				tireInfoControl.Tire = value;
				tireRatingView.Tire = value;
				visualInspectionListControl1.Tire = value;
				isSelected = Controller.IsInitialized && Controller.Instance.SelectedMap == Tire;

				if (isInitialized)
				{
					UpdateTire();
				}
			}
		}
		public bool CanOpenTireInfoView { get => true; }
		public bool CanOpenTreadDepthView { get => true; }

		/// <summary>
		/// True for the two view interfaces and false for any other type argument.
		/// </summary>
		public bool CanOpenView<T>()
			=> typeof(T) == typeof(ITireInfoView) ? CanOpenTireInfoView : typeof(T) == typeof(ITreadDepthView) && CanOpenTreadDepthView;

		/// <summary>
		/// Returns false without doing anything for types other than the two view interfaces, true
		/// after opening one of them.
		/// </summary>
		public bool OpenView<T>(bool highlightElement = false, string elementName = null)
		{
			if (typeof(T) == typeof(ITireInfoView))
				OpenTireInfoView();
			else if (typeof(T) == typeof(ITreadDepthView))
				OpenTreadDepthView();
			else
				return false;
			return true;
		}

		private bool _mapImageInProgress;
		private bool MapImageInProgress
		{
			get => _mapImageInProgress;
			// Written only under lockTireImage by UpdateTireImageAsync; the backing field changes
			// only when the value differs.
			set
			{
				if (value != MapImageInProgress)
				{
					_mapImageInProgress = value;
				}
			}
		}

		#endregion
		#region Construction

		/// <summary>
		/// vehicleLayoutCtl is taken out of its parent, and tabOverview out of the tabs because the
		/// control starts in the wide layout. The size handler added here is removed again in
		/// Dispose.
		/// </summary>
		public DetailedTireBox()
		{
			InitializeComponent();
			vehicleLayoutCtl.Parent.Controls.Remove(vehicleLayoutCtl);
			tabControl.TabPages.Remove(this.tabOverview);

			isDesignMode = this.IsDesignMode();

			DoubleBuffered = true;
			this.SizeChanged += OnSizeChanged;
		}

		#endregion
		#region Methods
		#region Base Methods

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// These two handlers are attached before the early returns below, so they also work in
			// design mode.
			tabControl.ControlAdded += TabControl_ControlsChanged;
			tabControl.ControlRemoved += TabControl_ControlsChanged;

			if (isDesignMode)
				return;

			if (isInitialized)
				return;

			// Set before subscribing, so a second OnLoad returns above and does not add the
			// Controller handlers twice.
			isInitialized = true;

			// events subscribing
			if (Controller.IsInitialized)
			{
				Controller.Instance.MapPicturesChanged += OnTirePicturesChanged;
				Controller.Instance.MapPictureDataChanged += OnTirePictureDataChanged;
				Controller.Instance.TireStatusChanged += OnTireStatusChanged;
				Controller.Instance.MeasurementStatusChanged += OnMeasurementStatusChanged;
				Controller.Instance.SelectedMapChanged += OnSelectedMapChanged;
				Controller.Instance.TireLayoutChanged += OnTireLayoutChanged;
			}
			if (GuiController.IsInitialised)
			{
				GuiController.Instance.TireRatingChanged += OnTireRatingChanged;
				GuiController.Instance.MainFormResizeBegin += MainForm_FormResizeBegin;
				GuiController.Instance.MainFormResizeEnd += MainForm_FormResizeEnd;
			}

			// update tire
			UpdateTirePosition();
			UpdateTire();
		}
		/// <summary>
		/// Off the UI thread it queues UpdateGui without waiting; on the UI thread it runs
		/// directly.
		/// </summary>
		public void BeginUpdateGui()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(UpdateGui));
			}
			else
			{
				UpdateGui();
			}
		}
		/// <summary>
		/// Derives flags from the tire and shows or enables the commands; off the UI thread it
		/// blocks through Invoke. Example: a tire with photos but no measurement gives isDataEmpty
		/// true and hasPhotos true, so clear and delete photos are available while edit, analysis
		/// and export are hidden.
		/// </summary>
		public void UpdateGui()
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(UpdateGui));
				return;
			}
			var tire = Tire;
			var isDataEmpty = tire == null || tire.IsEmpty;
			var isRated = tire != null && !tire.Rating.IsEmpty;
			var serviceMode = GuiController.Instance.ServiceMode;
			var hasPhotos = tire != null && tire.Pictures.Count > 0;
			var hasOcrResults = tire != null && Controller.Instance.GetTireOcrResult(tire) != null;

			Enabled = tire != null;
			btnOpenTireAnalysis.Enabled = !isDataEmpty;

			btnEditMap.Visible = !isDataEmpty;
			// The | on booleans evaluates both sides and gives the same result as a logical or.
			btnClear.Visible = !isDataEmpty | hasPhotos;
			// Deleting measurement data stays possible when a rating exists even without map data.
			cbtnDeleteMeasurementData.Enabled = mcbtnDeleteMeasureData.Enabled = !isDataEmpty | isRated;
			btnDeletePhotoes.Enabled = hasPhotos;
			cbtnRevaluateTire.Enabled = !isDataEmpty;
			cbtnRotateTire.Enabled = !isDataEmpty;
			btnOpenTireAnalysis.Visible = !isDataEmpty;

			btnExport.Visible = !isDataEmpty;
			// Export is visible whenever there is data but only enabled when the analysis module
			// check passes; the envelope export is shown only in service mode.
			btnExport.Enabled = GuiController.Instance.CheckForModule(ESoftwareModuleId.TS_Analyse, false);
			cbtnExportEnvelope.Visible = serviceMode;
			cbtnCorrectOcr.Enabled = hasOcrResults;
		}
		/// <summary>
		/// Update the text for the tire position.
		/// </summary>
		public void UpdateTirePosition()
		{
			TireMap tire = this.Tire;
			string tirePositionText = String.Empty;
			// With a layout renderer present the position button is hidden and its text stays
			// empty; with no tire the text is empty as well.
			var isTirePosUsingDefault = this.vehicleLayoutCtl?.VehicleLayoutRenderer == null;

			if (tire != null)
			{
				if (isTirePosUsingDefault)
				{
					// A valid location is shown on its own; otherwise the localized word for tire
					// is put in front of the location string.
					if (tire.GetLocation().IsValid)
					{
						// tire position already assigned manually
						tirePositionText = tire.GetLocationString(true);
					}
					else
					{
						// use default naming with "virtual" tire position
						tirePositionText = $"{Strings.Tire} " + tire.GetLocationString(true);
					}
				}
			}
			btnPosNumber.Text = tirePositionText;
			btnPosNumber.Visible = isTirePosUsingDefault;

			panelTireLocationView.Invalidate();
		}
		/// <summary>
		/// Computes the strip color and text, the rating tab icon, the skip button state and
		/// whether the side labels paint, then runs UpdateGui. Off the UI thread it blocks through
		/// Invoke.
		/// </summary>
		protected void UpdateTireStatus()
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(UpdateTireStatus));
				return;
			}
			var ratingLevel = ERatingLevel.NotRated;
			var statusColor = SystemColors.ControlLight;
			string statusText = null;
			EMeasurementStatus status = EMeasurementStatus.Pending;
			var tire = this.Tire;
            if (tire != null)
			{
				ratingLevel = tire.Rating?.GeneralRatingLevel ?? ERatingLevel.NotRated;
				status = tire.MeasureStatus;
				// An active measurement overrides the stored measure status.
				if (isMeasurementActive)
				{
					statusText = Tirescan.Core.Properties.Strings.IsMeasuring;
					statusColor = ColorTranslator.FromHtml(Tirescan.Core.Properties.Resources.ACTIVE_BLUE);
				}
				else
				{
					switch (status)
					{
						// Pending always shows its text; the color is blue only when selected and
						// stays ControlLight otherwise.
						case EMeasurementStatus.Pending:
							statusText = Strings.Pending;
							if (isSelected)
							{ 
								statusColor = ColorTranslator.FromHtml(Tirescan.Core.Properties.Resources.ACTIVE_BLUE);
							}
							break;

						// A measured tire with a rating gets color and text from the general
						// level, NotRated and BetweenLimit both showing passed in green. Without a
						// rating the strip turns white with no text.
						case EMeasurementStatus.Measured:
							if (tire.Rating != null)
							{
								// Levels not listed keep ControlLight here and get no text below.
								var ratingColor = tire.Rating.GeneralRatingLevel switch
								{
									ERatingLevel.NotRated => Colors.GoodGreen,
									ERatingLevel.BetweenLimit => Colors.GoodGreen,
									ERatingLevel.GeneralWarning => Colors.MarginalYellow,
									ERatingLevel.GeneralCheck => Colors.BadRed,
									_ => statusColor,
								};
								statusColor = ratingColor;
								statusText = tire.Rating.GeneralRatingLevel switch
								{
									ERatingLevel.NotRated => Tirescan.Core.Properties.Strings.Passed.ToUpper(),
									ERatingLevel.BetweenLimit => Tirescan.Core.Properties.Strings.Passed.ToUpper(),
									ERatingLevel.GeneralWarning => Tirescan.Core.Properties.Strings.Marginal.ToUpper(),
									ERatingLevel.GeneralCheck => Tirescan.Core.Properties.Strings.Critical.ToUpper(),
									_ => null,
								};
							}
							else
							{
								statusColor = Color.White;
							}
							break;
						// Skipped shows the not-available text, gray unless selected, then blue.
						case EMeasurementStatus.Skipped:
							if (!isSelected)
							{
								statusColor = Colors.Gray;
							}
							else
							{ 
								statusColor = ColorTranslator.FromHtml(Tirescan.Core.Properties.Resources.ACTIVE_BLUE); 
							}
							statusText = Tirescan.Core.Properties.Strings.NotAvaiable;
							break;
					}
				}
			}
			ratingColor = statusColor;
			ratingText = statusText;

			// Indexes follow the order of imageListTabs: 3 is the info sign used for NotRated and
			// any unlisted level, 4 the OK sign, 5 the yellow and 6 the red sign.
			switch (ratingLevel)
			{
				case ERatingLevel.BetweenLimit: tabRating.ImageIndex = 4; break;
				case ERatingLevel.GeneralWarning: tabRating.ImageIndex = 5; break;
				case ERatingLevel.GeneralCheck: tabRating.ImageIndex = 6; break;
				default: tabRating.ImageIndex = 3; break;
			}
			panelRatingArea.BackColor = statusColor;
			panelRatingArea.Invalidate();
			// Setting Checked in code raises CheckedChanged, which only changes the look, but not
			// Click, so the status is not written back to the tire.
			checkbtnSkip.Checked = status == EMeasurementStatus.Skipped;

			// Disabled side panels paint no text, so empty tires show no inside or outside labels.
			panelMapBoxLeftText.Enabled = tire != null && !tire.IsEmpty;
			panelMapBoxRightText.Enabled = tire != null && !tire.IsEmpty;

			UpdateGui();
		}
		/// <summary>
		/// Order: photos, then status (which also runs UpdateGui), then the map render, which is
		/// started and not awaited.
		/// </summary>
		protected void UpdateTire()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(UpdateTire));
				return;
			}

			UpdatePhotoes();
			UpdateTireStatus();
            UpdateTireImageAsync();
		}

        /// <summary>
        /// async void, so exceptions are caught inside and logged. A newer call supersedes an older
        /// one through the token kept in actualMapImageProgress.
        /// </summary>
        private async void UpdateTireImageAsync()
		{
			Size drawArea;
            if (!isInitialized)
            {
                return;
            }

            var tire = this.Tire;
			MapImage mapImage = null;
			Color backColor = Color.Transparent;
			var actualImageProgress = new object();
			try
			{
                lock (lockTireImage)
				{
                    // Registers this run as the newest one before any work starts.
                    this.actualMapImageProgress = actualImageProgress;
					MapImageInProgress = true;
				}

                // With no tire, a running measurement, or neither map data nor tread depths,
                // mapImage stays null and SetMapImage shows the scan and skip buttons instead.
                if (tire != null && !isMeasurementActive)
				{
					if (!tire.IsEmpty || tire.HasTreadDepths())
					{
						// The size is read here on the calling thread, as the worker below must
						// not touch the picture box.
						drawArea = new Size(pbMeasurement.ClientSize.Width, pbMeasurement.ClientSize.Height);

						await Task.Run(() =>
						{
							Size drawArea2;
							// The height follows the tire's aspect ratio. Example: width 400 with
							// WidthAbs 800 and HeightAbs 200 gives 400 / 4 = 100 px.
							if (!tire.IsEmpty)
								drawArea2 = new Size(drawArea.Width, (int)Math.Round(drawArea.Width / ((double)tire.WidthAbs / (double)tire.HeightAbs)));
							else
								drawArea2 = drawArea;
							mapImage = TireBoxHelper.CreateTreadImage(tire, drawArea2, out backColor);
						});
					}
				}
			}
			catch (Exception ex)
			{
				GuiController.Log(ex);
			}

			// SetMapImage marshals itself, so this works whichever thread resumes here.
			lock (lockTireImage)
			{
				// Example: runs A and B start in quick order and B stores its token last. If B
				// finishes first it clears the token and sets its image; A then finds a token that
				// is not its own and drops its result.
				if (actualMapImageProgress == actualImageProgress)
				{
					actualMapImageProgress = null;
					MapImageInProgress = false;
					SetMapImage(mapImage, backColor);
				}
			}
		}

		/// <summary>
		/// With an image it hides the scan and skip buttons, shows a hand cursor (a click opens the
		/// map editor) and uses the renderer's background unless it is transparent; with null it
		/// shows the buttons on white.
		/// </summary>
		private void SetMapImage(MapImage mapImage, Color backColor)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action(() =>
				{
					SetMapImage(mapImage, backColor);
				}));
				return;
			}

			if (mapImage != null)
			{
				this.panelMapImageButtons.Visible = false;
				Cursor cursor = pbMeasurement.Cursor = panelMapBoxLeftText.Cursor = panelMapBoxRightText.Cursor = Cursors.Hand;
				panelMeasurementImage.BackColor = pbMeasurement.BackColor = backColor != Color.Transparent ? backColor : Color.White;
			}
			else
			{
				this.panelMapImageButtons.Visible = true;
				Cursor cursor = pbMeasurement.Cursor = panelMapBoxLeftText.Cursor = panelMapBoxRightText.Cursor = Cursors.Default;
				panelMeasurementImage.BackColor = pbMeasurement.BackColor = Color.White;
			}
			if (mapImage != null)
			{
				if (mapImage.Map is BaseTireMap tire)
				{
					if (mapImage.Image != null)
					{
						var newWidth = mapImage.Image.Width;
						var newHeight = mapImage.Image.Height;
						// Unless the simple rating view is used, each side is capped at 1.3 times
						// the running tread area. Example: image 1000x300 with area 600x200 gives
						// limits 780 and 260, so the image becomes 780x260.
						if (!(mapImage is TreadDepthRatingMapImage treadDepthRatingMapImage && treadDepthRatingMapImage.IsSimpleViewUsed))
						{
							Rectangle runningTreadArea = tire.RunningTreadArea.ToRectangle();
							if (mapImage.Image.Width > runningTreadArea.Width * 1.3f)
								newWidth = (int)Math.Round(runningTreadArea.Width * 1.3);
							if (mapImage.Image.Height > runningTreadArea.Height * 1.3f)
								newHeight = (int)Math.Round(runningTreadArea.Height * 1.3);
						}

						// The image is replaced only when both sides changed; when only one side
						// exceeds its limit the image is kept as it is.
						if (newWidth != mapImage.Image.Width && newHeight != mapImage.Image.Height)
						{
							mapImage.Image = mapImage.Image.CreateFilledImage(new Size(newWidth, newHeight));
						}
					}
				}
			}
			// A null map image clears the picture box.
			pbMeasurement.Image = mapImage?.Image;
		}

		/// <summary>
		/// Builds a preview from at most the first three pictures, sized to pbTireImage, then
		/// applies it on the UI thread. Without pictures the gallery icon is centered instead.
		/// Errors are logged, not shown.
		/// </summary>
		public void UpdatePhotoes()
		{
			try
			{
				var tire = this.Tire;
				var previewImages = new System.Collections.Generic.List<Image>();
				Image previewImage = null;
				var picturesCount = 0;
				if (tire != null)
				{
					picturesCount = tire.Pictures.Count;
					if (picturesCount > 0)
					{
						previewImages.AddRange(tire.Pictures.Take(3).Select(pic => pic.Image));
					}
				}
				if (previewImages.Count > 0)
				{
					previewImage = previewImages.CreateImageCollectionView(pbTireImage.Size, 3);
				}
				Action action = new Action(() =>
				{
					if (previewImage != null)
					{
						pbTireImage.SizeMode = PictureBoxSizeMode.Zoom;
						pbTireImage.Image = previewImage;
					}
					else
					{
						pbTireImage.SizeMode = PictureBoxSizeMode.CenterImage;
						pbTireImage.Image = Resources.Gallery_24x24_dark;
					}
					// Example: four pictures show the first three with badge text 4; with one
					// picture the text is 1 but the badge is disabled.
					badgePhotoCount.SetBadgeText(pbTireImage, picturesCount.ToString());
					badgePhotoCount.SetBadgeEnabled(pbTireImage, picturesCount > 1);
				});
				if (InvokeRequired)
				{
					Invoke(action);
				}
				else
				{
					action.Invoke();
				}
			}
			catch (Exception ex)
			{
				Logger.Log(ex, "Error at \"UpdatePhotoes\"", ELogType.Error);
			}
		}
		private void OnTirePicturesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Picture events for other tires are ignored; the rest are posted to the UI thread and
			// rebuild the preview.
			if (Tire != sender)
				return;

			if (InvokeRequired)
			{
				BeginInvoke(new Action(() =>
				{
					OnTirePicturesChanged(sender, e);
				}));
				return;
			}
			UpdatePhotoes();
		}
		private void OnTirePictureDataChanged(object sender, PictureDataChangedEventArgs e)
		{
			if (Tire != sender)
				return;

			if (InvokeRequired)
			{
				BeginInvoke(new Action(() =>
				{
					OnTirePictureDataChanged(sender, e);
				}));
				return;
			}
			UpdatePhotoes();
		}
		public void OpenTireInfoView()
		{
			// SetTabPage returns true on every path, so the highlight always runs.
			if (SetTabPage(ETireBoxTab.TabInfo))
			{
				ControlHighlighter.Highlight(tireInfoControl, 2500);
			}
		}
		public void OpenTreadDepthView()
		{
			// In the wide layout tabOverview is not in the tabs, so only selectedTab changes and
			// the event is raised while pbMeasurement is already visible beside the tabs.
			if (SetTabPage(ETireBoxTab.TabOverview))
			{
				ControlHighlighter.Highlight(pbMeasurement, 2500);
			}
		}
		public bool SetTabPage(ETireBoxTab tabToSelect)
		{
			// Requesting the stored tab returns at once without raising TabPageSelected. A page
			// missing from the tab control still updates selectedTab and raises the event.
			if (tabToSelect == selectedTab)
				return true;

			this.selectedTab = tabToSelect;

			TabPage selectedTabPage = null;
			switch (tabToSelect)
			{
				case ETireBoxTab.TabOverview:
					selectedTabPage = tabOverview;
					break;
				case ETireBoxTab.TabInfo:
					selectedTabPage = tabInfo;
					break;
				case ETireBoxTab.TabRating:
					selectedTabPage = tabRating;
					break;
				case ETireBoxTab.TabVisualInspections:
					selectedTabPage = tabVisualInspections;
					break;
			}
			if (this.tabControl.Contains(selectedTabPage))
			{
				this.tabControl.SelectedTab = selectedTabPage;
			}

			this.TabPageSelected?.Invoke(this, this.selectedTab);
			return true;
		}
		private void tabControl_Selected(object sender, TabControlEventArgs e)
		{
			// UpdateSelectedTab copies the new page into selectedTab first, so the following
			// SetTabPage call returns at its first check without raising TabPageSelected.
			UpdateSelectedTab();
			this.SetTabPage(this.selectedTab);
		}
		/// <summary>
		/// If no page matches, including when none is selected, the stored tab is left as it was.
		/// </summary>
		private void UpdateSelectedTab()
		{
			var selectedTab = tabControl.SelectedTab;
			if (selectedTab == this.tabOverview)
				this.selectedTab = ETireBoxTab.TabOverview;
			else if (selectedTab == this.tabVisualInspections)
				this.selectedTab = ETireBoxTab.TabVisualInspections;
			else if (selectedTab == this.tabInfo)
				this.selectedTab = ETireBoxTab.TabInfo;
			else if (selectedTab == this.tabRating)
				this.selectedTab = ETireBoxTab.TabRating;
		}
		private void TabControl_ControlsChanged(object sender, ControlEventArgs e)
		{
			// Adding or removing tabOverview can change the selected page, so the stored tab is
			// synced here.
			UpdateSelectedTab();
		}
		protected void ShowPhotos()
		{
			GuiController.Instance.ShowTirePhotoGallery(Tire, null, null);
		}
		/// <summary>
		/// Wider than 1350 px moves the measurement panel into panelExtendedView docked left and
		/// removes tabOverview; otherwise it fills tabOverview, which is inserted first and
		/// selected. A layout switch or height change recomputes tab sizes, since both change how
		/// tabs share the height.
		/// </summary>
		protected void OnSizeChanged(object sender, EventArgs e)
		{
			var updateTabs = false;
			#region Switch Layout
			if (this.Width != oldSize.Width)
			{
				if (this.Width > 1350)
				{
					if (!isViewExtended)
					{
						this.tabControl.SuspendLayout();
						this.panelTireMeasureAndPhoto.SuspendLayout();
						this.panelTireMeasureAndPhoto.Dock = DockStyle.Left;
						// A control has one parent, so adding it here takes it out of tabOverview.
						this.panelExtendedView.Controls.Add(this.panelTireMeasureAndPhoto);
						this.tabControl.TabPages.Remove(tabOverview);
						TabPage currentTabPage = tabControl.SelectedTab;
						currentTabPage?.SuspendLayout();
						this.panelTireMeasureAndPhoto.ResumeLayout(true);
						isViewExtended = true;
						updateTabs = true;
						this.tabControl.ResumeLayout(true);
						currentTabPage?.ResumeLayout(true);

					}
				}
				else
				{
					if (isViewExtended)
					{
						TabPage currentTabPage = tabControl.SelectedTab;
                        this.tabControl.SuspendLayout();
						this.tabOverview.SuspendLayout();
						currentTabPage?.SuspendLayout();

						this.panelTireMeasureAndPhoto.SuspendLayout();
						this.panelTireMeasureAndPhoto.Dock = DockStyle.Fill;
						// Sized to the tab page before reparenting so the first layout after the
						// move starts from the page's size.
						this.panelTireMeasureAndPhoto.Size = this.tabOverview.Size;

						tabOverview.Controls.Add(panelTireMeasureAndPhoto);
						tabControl.TabPages.Insert(0, tabOverview);
						this.panelTireMeasureAndPhoto.ResumeLayout(true);

						// Selects the overview tab and raises TabPageSelected when it was not
						// selected already.
						SetTabPage(ETireBoxTab.TabOverview);

						isViewExtended = false;
						updateTabs = true;

						currentTabPage?.ResumeLayout(true);
						tabOverview.ResumeLayout(true);
						this.tabControl.ResumeLayout(true);

					}
				}		
			}
			#endregion
			#region Adapt Tab Sizes
			if (this.Height != oldSize.Height)
			{
				updateTabs = true;
			}

			if (updateTabs)
			{
				UpdateTabSizes();
			}
			#endregion
			oldSize = this.Size;
		}
		protected void UpdateTabSizes()
		{
			// Fixed-size tabs share the control's height. Example: 600 px and 4 tabs gives 600 / 4
			// - 2 = 148 px each. With no tab pages this divides by zero in floating point and the
			// int cast gives an undefined width. A control not laid out yet (height below 2) gets
			// width 0, as a negative item size is refused.
			this.tabControl.ItemSize = new Size(Math.Max(0, (int)(this.tabControl.Height / (float)this.tabControl.TabPages.Count) - 2), this.tabControl.ItemSize.Height);
		}
		#endregion
		#region Button Handling

		/// <summary>
		/// Also wired to the large scan button shown in the empty map area; errors from the
		/// measurement dialog are shown to the user.
		/// </summary>
		private async void btnScan_Click(object sender, EventArgs e)
		{
			try
			{
				await GuiController.Instance.StartMeasurementDlgAsync(Tire);
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}

		#endregion
		#region Controller Events

		/// <summary>
		/// UpdateTireStatus marshals itself, so this can run on the raising thread.
		/// </summary>
		private void OnTireStatusChanged(object sender, MapEventArgs e)
		{
			if (e.Map != Tire)
				return;

			UpdateTireStatus();
		}
		/// <summary>
		/// The re-render starts on the raising thread and marshals its result itself; status and
		/// command updates are queued to the UI thread.
		/// </summary>
		private void OnTireRatingChanged(object sender, MapEventArgs e)
		{
			if (e.Map != Tire)
				return;
            UpdateTireImageAsync();
			BeginInvoke(new Action(() =>
			{
				UpdateTireStatus();
				UpdateGui();
			}));
		}
		/// <summary>
		/// Looks for the first unfinished measurement whose tires include this tire or any of its
		/// segments. UI work is queued only while measuring or right after measuring stops, and
		/// only the stop triggers a new map image.
		/// </summary>
		private void OnMeasurementStatusChanged(object sender, MeasurementEventArgs e)
		{
			try
			{
				var tire = this.Tire;
				this.measurementObject = Controller.Instance.ActiveMeasurements.FirstOrDefault(m =>
						tire != null &&
						!m.Finished &&
						m.TiresToMeasure != null &&
						m.TiresToMeasure.Any(mToMeaure => tire.GetAllSegmentsIncludePrimary().Contains(mToMeaure)));
				var isMeasuring = measurementObject != null;
				// Example: active before and no match now gives ended true; active before and a
				// match now gives ended false.
				var tireMeasurementEnded = isMeasurementActive && !isMeasuring;
				isMeasurementActive = isMeasuring;
				if (isMeasuring || tireMeasurementEnded)
				{
					BeginInvoke(new Action(() =>
					{
						if (tireMeasurementEnded)
                        {
                            UpdateTireImageAsync();
                        }
						UpdateGui();
						UpdateTireStatus();
					}));
				}
			}
			catch (Exception ex)
			{
				Logger.Log(ex, ELogType.Error);
			}
		}
		/// <summary>
		/// Counts as selected when the changed map is this tire or one of its segments; any other
		/// map clears selection. Status is refreshed only when the flag flips.
		/// </summary>
		private void OnSelectedMapChanged(object sender, SelectedMapChangedEventArgs e)
		{
			bool selected;
			if (e.ChangedMap != Tire)
			{
				var segment = e.ChangedMap as TireMapSegment;
				selected = segment != null && Tire != null && Tire.IndexOfTireSegment(segment) > -1;
			}
			else
			{
				selected = true;
			}
			if (isSelected != selected)
			{
				isSelected = selected;
				UpdateTireStatus();
			}
		}

		private void panelRatingArea_Paint(object sender, PaintEventArgs e)
		{
			if (!String.IsNullOrWhiteSpace(ratingText))
			{
				// Text color comes from GetContrastColor against the strip color with dark gray
				// and white as candidates. Null or blank text draws nothing, as for a measured
				// tire without rating.
				TextRenderer.DrawText(e.Graphics, ratingText, panelRatingArea.Font, panelRatingArea.ClientRectangle, ratingColor.GetContrastColor(Color.FromArgb(60, 60, 60), Color.White));
			}
		}

		private void panelRatingArea_MouseClick(object sender, MouseEventArgs e)
		{
			try
			{
				if (e.Button == MouseButtons.Left)
				{
					// Left click makes this tire the controller's selected map.
					Controller.Instance.SelectedMap = Tire;
				}
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}
		/// <summary>
		/// Handles harmonisations after the underlying vehicle layout has changed (name of tire position or assignment of tire to tire position).
		/// </summary>
		private void OnTireLayoutChanged(object sender, ProjectEventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action(() =>
				{
					OnTireLayoutChanged(sender, e);
				}));
				return;
			}

			try
			{
				if (e.Project == Tire?.Project)
				{
					// since the displayed tire position text depends on the tire position in use,
					// the tire position text must be re-generated here
					UpdateTirePosition();
				}
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}
		#endregion
		#region GUI Events

		private void cbtnRemoveTire_Click(object sender, EventArgs e)
		{
			try
			{
				// The confirmation names the tire by the position button's text, which is empty
				// when the layout renderer is used. A null tire or project removes nothing.
				string tirePosition = this.btnPosNumber.Text;
				if (FormMessageHandler.ShowMessageBox(string.Format(Strings.ReallyDelete_X_Question, tirePosition ?? ""), Strings.DeleteTire, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					Tire?.VehicleProject?.Remove(Tire);
				}
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}
		private void pbMeasurement_SizeChanged(object sender, EventArgs e)
		{
            // Skipped during a main form resize; MainForm_FormResizeEnd renders once at the end.
            if (windowIsResizing)
                return;

			UpdateTireImageAsync();
		}
		private void MainForm_FormResizeBegin(object sender, EventArgs e)
		{
			windowIsResizing = true;
		}
		private void MainForm_FormResizeEnd(object sender, EventArgs e)
		{
			// Only renders if a resize begin was seen, so an end event alone does nothing.
			var wasResizing = windowIsResizing;
			windowIsResizing = false;
			if (wasResizing)
			{
				pbMeasurement_SizeChanged(sender, e);
			}
		}
		private async void btnOpenTireAnalysis_Click(object sender, EventArgs e)
        {
	        try
	        {
                await GuiController.Instance.ShowAnalysisPage(Tire);
	        }
	        catch (Exception ex)
	        {
		        FormMessageHandler.HandleError(ex);
	        }
        }

        private void panelTireMeasureAndPhoto_SizeChanged(object sender, EventArgs e)
		{
			// Keeps the photo box square with width following height; pbTireImage_SizeChanged
			// enforces the same rule.
			this.pbTireImage.Width = this.pbTireImage.Height;
		}
		/// <summary>
		/// Grab tire photo from camera.
		/// </summary>
		private async void btnCapturePhoto_Click(object sender, EventArgs e)
		{
			try
			{
				// Disabled while the dialog runs and re-enabled in finally, even after an error.
				btnCapturePhoto.Enabled = false;
				await GuiController.Instance.ShowGrabTirePhotoDlg(Tire, 300, -1);
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex, Tirescan.Core.Properties.ErrorStrings.FAILED_CAPTURE_RIM_IMAGE);
			}
			finally
			{
				btnCapturePhoto.Enabled = true;
			}
		}

		private async void btnOcr_Click(object sender, EventArgs e)
		{
			try
			{
                await GuiController.Instance.ShowStartOcrDlg(Tire, false, false, GuiController.EOcrOverwrite.Ask);
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex, Strings.OcrErrorTitle);
			}
		}

		private void btnGallery_Click(object sender, EventArgs e)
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
		private void pbTireImage_Click(object sender, EventArgs e)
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
		/// Flips the tire, then recalculates tread depths from the flipped data, then rates from
		/// those depths, off the UI thread. Unlike revaluation it does not re-rate the vehicle.
		/// </summary>
		private async void cbtnRotateTire_Click(object sender, EventArgs e)
		{
			TireMap tire = this.Tire;
			if (tire == null)
				return;

			try
			{
				await Task.Run(() =>
				{
                    Controller.Instance.RotateTire(tire, ERotation.Flip);
                    Controller.Instance.CalculateTreadDepths(tire);
                    Controller.Instance.RateTire(tire, false);
				});
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}

		/// <summary>
		/// Runs on the UI thread: tread depths, then the tire rating, then the rating of the whole
		/// vehicle project.
		/// </summary>
		private void cbtnRevaluateTire_Click(object sender, EventArgs e)
		{
			TireMap tire = this.Tire;
			if (tire == null)
				return;

			try
			{
				Controller.Instance.CalculateTreadDepths(tire);
				Controller.Instance.RateTire(tire, false);
				Controller.Instance.RateVehicle(tire.VehicleProject);
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}
		/// <summary>
		/// Used by menu items in both the main and the measurement context menus. Re-rating after
		/// clearing lets the rating follow the emptied data; the wait cursor is reset in finally.
		/// </summary>
		private void cbtnDeleteMeasurementData_Click(object sender, EventArgs e)
		{
			TireMap tire = this.Tire;
			if (tire == null)
				return;

			try
			{
				this.Cursor = Cursors.WaitCursor;
				Controller.Instance.ClearMap(tire);
				Controller.Instance.RateTire(tire, false);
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
		/// Left clicks on the map image and on both side labels forward to btnEditMap, whose
		/// handler itself returns for empty tires.
		/// </summary>
		private void pbMeasurement_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				this.btnEditMap.PerformClick();
			}
		}

		/// <summary>
		/// Only changes the look: checked uses white text and image 1, unchecked the parent's color
		/// and image 0.
		/// </summary>
		private void checkbtnSkip_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if (checkbtnSkip.Checked)
				{
					checkbtnSkip.ForeColor = Color.White;
					checkbtnSkip.ImageIndex = 1;
				}
				else
				{
					checkbtnSkip.ForeColor = checkbtnSkip.Parent.ForeColor;
					checkbtnSkip.ImageIndex = 0;
				}
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}

		/// <summary>
		/// User clicks write the new state into the tire: checked marks it skipped, unchecked
		/// pending again. Errors go to GuiController.HandleErrors.
		/// </summary>
		private void checkbtnSkip_Click(object sender, EventArgs e)
		{
			try
			{
				if (checkbtnSkip.Checked)
				{
					this.Tire.MeasureStatus = EMeasurementStatus.Skipped;
				}
				else
				{
					this.Tire.MeasureStatus = EMeasurementStatus.Pending;
				}
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}
		private void btnOpenVisualInspectionSettings_Click(object sender, EventArgs e)
		{
			try
			{
				GuiController.Instance.ShowSettingsDlg(ESettingsTabs.SettVisualInspections);
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}
		private void panelTireLocationView_Paint(object sender, PaintEventArgs e)
		{ }
		private void btnPosNumber_Click(object sender, EventArgs e)
		{
			try
			{
				OpenTirePositionSelection();
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}
		private void vehicleLayoutCtl_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				try
				{
					OpenTirePositionSelection();
				}
				catch (Exception ex)
				{
					FormMessageHandler.HandleError(ex);
				}
			}
		}
		/// <summary>
		/// The dialog is preloaded with the current location; on OK the position is assigned and
		/// the tire selected. A null tire opens nothing, and using disposes the dialog.
		/// </summary>
		protected void OpenTirePositionSelection()
		{
			var tire = Tire;
			if (tire == null)
				return;

			using (var dlg = new TirePositionSelectionDlg())
			{
				dlg.TirePosition = tire.GetLocation();
				if (GuiController.Instance.ShowDialog(dlg) == DialogResult.OK)
				{
					Controller.Instance.AssignTirePosToTire(tire, dlg.TirePosition);
					Controller.Instance.SelectedMap = tire;
				}
			}
		}
		/// <summary>
		/// Right label text is drawn rotated 90 degrees at the panel's center. An InnerSide tire
		/// shows outside here and OuterSide shows inside, mirroring the left label; other positions
		/// draw an empty string.
		/// </summary>
		private void panelMapBoxRightText_Paint(object sender, PaintEventArgs e)
		{
			var ctl = (sender as Control);
			if (ctl.Enabled)
			{
				var baseTire = this.Tire;
				if (baseTire != null)
				{
					var txtPos = Point.Round(new PointF(ctl.Width / 2f, ctl.Height / 2f));
					var rotation = RotateFlipType.Rotate90FlipNone;
					string txtInnerOuter = string.Empty;
					if (baseTire.InnerOuterPosition == EInnerOuterPos.InnerSide)
					{
						txtInnerOuter = Strings.Outside;
					}
					else if (baseTire.InnerOuterPosition == EInnerOuterPos.OuterSide)
					{
						txtInnerOuter = Strings.Inside;
					}
					e.Graphics.DrawRotatedString(txtInnerOuter, this.Font, Brushes.White, rotation, txtPos);
				}
			}
		}
		/// <summary>
		/// Left label text is rotated 270 degrees; InnerSide shows inside and OuterSide outside.
		/// </summary>
		private void panelMapBoxLeftText_Paint(object sender, PaintEventArgs e)
		{
			var ctl = (sender as Control);
			if (ctl.Enabled)
			{
				var tire = this.Tire;
				if (tire != null)
				{
					var txtPos = Point.Round(new PointF(ctl.Width / 2f, ctl.Height / 2f));
					var rotation = RotateFlipType.Rotate270FlipNone;
					string txtInnerOuter = string.Empty;
					if (tire.InnerOuterPosition == EInnerOuterPos.InnerSide)
					{
						txtInnerOuter = Strings.Inside;
					}
					else if (tire.InnerOuterPosition == EInnerOuterPos.OuterSide)
					{
						txtInnerOuter = Strings.Outside;
					}
					e.Graphics.DrawRotatedString(txtInnerOuter, this.Font, Brushes.White, rotation, txtPos);
				}
			}
		}
		private void cbtnCorrectOcr_Click(object sender, EventArgs e)
		{
			try
			{
				GuiController.Instance.ShowOcrCheckDlg(Tire, true, GuiController.EOcrOverwrite.Ask);
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex, Strings.OcrErrorTitle);
			}
		}
		private void btnDeletePhotoes_Click(object sender, EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				Controller.Instance.ClearTirePhotoes(Tire);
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

		private void btnClear_Click(object sender, EventArgs e)
		{
			try
			{
				// The title uses the tire's location, read before asking. On OK the map is
				// cleared, re-rated and its photos removed, in that order.
				if (FormMessageHandler.ShowMessageBox(Strings.ReallyClearAllTireDataQ, string.Format(Strings.ClearTireDataTitleForTireX, Tire.GetLocationString(true)), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
				{
					this.Cursor = Cursors.WaitCursor;
					var tire = this.Tire;
					Controller.Instance.ClearMap(tire);
					Controller.Instance.RateTire(tire, false);
					Controller.Instance.ClearTirePhotoes(tire);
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

		private void btnEditMap_Click(object sender, EventArgs e)
		{
			var tire = this.Tire;
			// Empty or missing tires open no editor, which also covers clicks forwarded from the
			// map image.
			if (tire == null || tire.IsEmpty)
				return;

			try
			{
				GuiController.Instance.ShowTireEditDialog(tire);
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}

		private void CbtnExportToTstMap_Click(object sender, EventArgs e)
		{
			try
			{
				// The only export called synchronously; the others are awaited, and each shows its
				// errors to the user.
				TireBoxHelper.ExportToTstMap(Tire);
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
				await TireBoxHelper.ExportToStl(Tire);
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
				await TireBoxHelper.ExportRawData(Tire);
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
				await TireBoxHelper.ExportEnvelope(Tire);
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
				await TireBoxHelper.ExportTreadDepthImage(Tire);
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
				await TireBoxHelper.ExportFalseColorImage(Tire);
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
				await TireBoxHelper.ExportMeasurePoints(Tire);
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}

		private void pbTireImage_SizeChanged(object sender, EventArgs e)
		{
			// Setting Width raises SizeChanged again; the check stops this once width equals
			// height.
			if (this.pbTireImage.Height != this.pbTireImage.Width)
			{
				this.pbTireImage.Width = this.pbTireImage.Height;
			}
		}

		#endregion

		#region Cleanup

		/// <summary>
		/// Removes the handlers that OnLoad attached, under the same initialization checks, whether
		/// or not disposing is true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			SizeChanged -= OnSizeChanged;
			if (Controller.IsInitialized)
			{
				Controller.Instance.MapPicturesChanged -= OnTirePicturesChanged;
				Controller.Instance.TireStatusChanged -= OnTireStatusChanged;
				Controller.Instance.MeasurementStatusChanged -= OnMeasurementStatusChanged;
				Controller.Instance.SelectedMapChanged -= OnSelectedMapChanged;
				Controller.Instance.MapPictureDataChanged -= OnTirePictureDataChanged;
				Controller.Instance.TireLayoutChanged -= OnTireLayoutChanged;
			}
			if (GuiController.IsInitialised)
			{
				GuiController.Instance.TireRatingChanged -= OnTireRatingChanged;
				GuiController.Instance.MainFormResizeBegin -= MainForm_FormResizeBegin;
				GuiController.Instance.MainFormResizeEnd -= MainForm_FormResizeEnd;
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
		#endregion
	}
}
