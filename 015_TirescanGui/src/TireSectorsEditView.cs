/*
 * Lets the user inspect and correct the tread depth result of each sector of a tire map. The tire
 * is drawn in a MapBox with a depth-line view below it. Clicking a sector starts an edit, and a
 * new value can come from typed input, a groove button, a point on the depth line or a draggable
 * virtual measuring stamp. Tire must be set before SectorMpoint, because the SectorMpoint setter
 * builds the renderer from Tire and creates one SectorEdit per sector, each with a snapshot of the
 * sector's original state. activeFunction selects idle, manual-entry or stamp mode, and
 * StartFunction, UpdateGui and TireBox_Paint all branch on it. Accepting writes into the sector,
 * sets HasChanges and re-rates the tire; cancelling restores a snapshot.
 */
using LANNELIO;
using Cyotek.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tirescan.Core;
using Tirescan.Data;
using Tirescan.Forms;
using Tirescan.Gui.Properties;

namespace Tirescan.Gui
{
	internal sealed partial class TireSectorsEditView : UserControl
	{
		/// <summary>
		/// Wraps one TreadSector. The New* setters write into the sector immediately, set IsEdited
		/// and raise SectorChanged. OldStates keeps the values from construction time so that
		/// RecoveryOldStates can roll them back.
		/// </summary>
		private sealed class SectorEdit
		{
			public TreadSector Sector { get; }

			public bool NewEnabled
			{
				get => Sector.Enabled;
				set
				{
					// Only a real change counts: assigning the current value leaves IsEdited as it
					// is and raises no event.
					if (value != Sector.Enabled)
					{
						Sector.Enabled = value;
						IsEdited = true;
						SectorChanged?.Invoke(this, EventArgs.Empty);
					}
				}
			}

			public IMeasureResult NewResult
			{
				get => Sector.Result;
				set
				{
					// Unlike NewEnabled, any assignment marks the sector as edited, even one that
					// stores the same result object.
					Sector.Result = value;
					IsEdited = true;
					SectorChanged?.Invoke(this, EventArgs.Empty);
				}
			}

			public ECalcType NewCalcMode
			{
				get => Sector.CalcMode;
				set
				{
					IsEdited = true;
					SectorChanged?.Invoke(this, EventArgs.Empty);
				}
			}

			/// <summary>
			/// This snapshot is taken once, when the SectorEdit is created in the SectorMpoint
			/// setter, not when an edit starts.
			/// </summary>
			public SectorStateSaver OldStates { get; }

			public bool IsEdited { get; set; }

			public event EventHandler SectorChanged;

			public SectorEdit(TreadSector sector)
			{
				Sector = sector;
				OldStates = new SectorStateSaver(sector);
			}

			public void RecoveryOldStates()
			{
				// Restores the creation-time snapshot and clears IsEdited, so GetEditedSectors no
				// longer lists this sector.
				OldStates.Reset();
				IsEdited = false;
			}
		}

		/// <summary>
		/// Snapshot of a sector's Enabled flag, Result reference, CalcMode and plausibility flag. A
		/// null sector gives an empty snapshot whose Reset does nothing.
		/// </summary>
		private sealed class SectorStateSaver
		{
			public TreadSector Sector { get; }

			public bool Enabled { get; }

			public IMeasureResult Result { get; }

			public ECalcType CalcMode { get; }

			public bool IsNotPlausible { get; }

			public SectorStateSaver(TreadSector sector)
			{
				Sector = sector;
				if (sector != null)
				{
					Enabled = sector.Enabled;
					Result = sector.Result;
					CalcMode = sector.CalcMode;
					// A sector without a result is recorded as plausible.
					IsNotPlausible = sector.Result?.IsNotPlausible == true;
				}
			}

			/// <summary>
			/// CalcType and IsNotPlausible are written into the sector's current Result before the
			/// saved Result reference is put back. If the current result is the saved object, its
			/// fields get restored. If it was replaced, the replacement receives the old values and
			/// is then swapped out.
			/// </summary>
			public void Reset()
			{
				if (Sector != null)
				{
					Sector.Enabled = Enabled;
					if (Sector.Result != null)
					{
						Sector.Result.CalcType = CalcMode;
						Sector.Result.IsNotPlausible = IsNotPlausible;
					}
					Sector.Result = Result;
				}
			}
		}

		/// <summary>
		/// Holds one SectorEdit per non-null sector of SectorMpoint. The list and all its snapshots
		/// are rebuilt each time SectorMpoint is assigned.
		/// </summary>
		private readonly List<SectorEdit> sectorStates = new List<SectorEdit>();
		/// <summary>
		/// The sector under edit; null means no edit is active, as IsEditActive reports.
		/// </summary>
		private SectorEdit sectorEditer;
		/// <summary>
		/// Snapshot taken by StartEdit and used by CancelEdit. It is separate from the SectorEdit's
		/// own creation-time snapshot.
		/// </summary>
		private SectorStateSaver editSectorOldState;
		private TireRatingRenderer renderer;

		private EFunctions activeFunction = EFunctions.None;
		/// <summary>
		/// Set by numDepth_TextChanged. AcceptEdit parses the text box only when this is true, so a
		/// value merely displayed by UpdateGui is never written back as a manual result.
		/// </summary>
		private bool manualTextChanged = false;
		/// <summary>
		/// Control position of the last press in tireBox. MouseClick treats a release within 5 px
		/// of it as a click, and MouseUp clears it.
		/// </summary>
		private Point mouseDownLoc;
		/// <summary>
		/// Added to groove depths for display and stored as the Offset of groove results. Outside
		/// the designer it comes from the controller's default sector parameters.
		/// </summary>
		private float treadOffset;
		private bool isDesignMode;

		/// <summary>
		/// Set when the depth line reports a new selected point, so that the next left MouseUp on
		/// the depth line is skipped once instead of switching sectors or accepting.
		/// </summary>
		private bool ignoreNextMouseUpLeft;
		private MeasureStampDepth measureStamp;
		private StampDrawer stampDraft;
		private bool stampMoving;
		private PointF stampMouseDownOffset = Point.Empty;
		/// <summary>
		/// Ticks of the most recent stamp move. A pending measurement whose ticks no longer match
		/// is discarded.
		/// </summary>
		private long stampCalcTime = 0;
		/// <summary>
		/// Painted groove labels, rebuilt by UpdateGui in manual mode and positioned and drawn in
		/// TireBox_Paint.
		/// </summary>
		private List<GrooveButton> grooveSigns = new List<GrooveButton>();

		private BaseTireMap _tire;
		private SectorsMeasurePoint _sectorMpoint;

		/// <summary>
		/// For an Inner tire the left wear button stands for Inner wear; for any other position it
		/// stands for Outer, and the right button takes the opposite. A null tire disables the
		/// whole sidebar.
		/// </summary>
		public BaseTireMap Tire
		{
			get => _tire;
			set
			{
				_tire = value;
				if (value != null)
				{
					btnWornBoth.Tag = EWearPattern.Both;
					btnWornCenter.Tag = EWearPattern.Center;
					btnWornLeft.Tag = value.InnerOuterPosition == EInnerOuterPos.Inner ? EWearPattern.Inner : EWearPattern.Outer;
					btnWornRight.Tag = value.InnerOuterPosition == EInnerOuterPos.Inner ? EWearPattern.Outer : EWearPattern.Inner;
				}
				panelSideBar.Enabled = value != null;
				depthLineView.Tire = value;
				BeginUpdateTireRatingControls();
			}
		}

		/// <summary>
		/// Set to true by AcceptEdit and the ApplyUnplausible methods; this class never sets it
		/// back to false.
		/// </summary>
		public bool HasChanges { get; private set; }

		/// <summary>
		/// Assigning this rebuilds sectorStates ordered by each sector's left index, skipping null
		/// sectors. It then recreates the renderer from the current Tire and starts an asynchronous
		/// redraw.
		/// </summary>
		public SectorsMeasurePoint SectorMpoint
		{
			get => _sectorMpoint;
			set
			{
				_sectorMpoint = value;
				// Snapshots are retaken here, so a later RecoveryOldStates returns a sector to its
				// state at this assignment.
				sectorStates.Clear();
				if (value != null)
				{
					var orderedSectors = value.Sectors.OrderBy(s => s.AreaIdx.Left);
					foreach (TreadSector sector in orderedSectors)
					{
						if (sector != null)
						{
							sectorStates.Add(new SectorEdit(sector));
						}
					}
				}

				if (Tire != null)
				{
					renderer = new TireRatingRenderer(Tire);
					renderer.ShowShoulderValues = true;
				}
				else
				{
					renderer = null;
				}

				RedrawTireAsync();

				BeginUpdateTireRatingControls();
			}
		}

		private TreadSector ActiveSector => sectorEditer?.Sector ?? null;

		public bool IsEditActive => sectorEditer != null;

		public TireSectorsEditView()
		{
			InitializeComponent();

			isDesignMode = LicenseManager.UsageMode == LicenseUsageMode.Designtime;

			// The button color follows Enabled through a read-only binding: blue when enabled,
			// white when disabled. The Format handler is attached before the binding is added, since
			// Mono pushes the value at once on Add.
			var acceptColorBinding = new Binding("BackColor", btnAccept, "Enabled", false, DataSourceUpdateMode.Never);
			acceptColorBinding.Format += (s, ea) =>
			{
				if (ea.Value != null && (bool)ea.Value)
				{
					ea.Value = Color.FromArgb(58, 113, 163);
				}
				else
				{
					ea.Value = Color.White;
				}
			};
			btnAccept.DataBindings.Add(acceptColorBinding);
			// The stamp drawer follows tireBox zooming and scrolling. Each time its control
			// position changes, StampDraft_LocationChanged measures the depth under it.
			measureStamp = new MeasureStampDepth(PointF.Empty, 1.5f);
			stampDraft = new StampDrawer(tireBox);
			stampDraft.LocationChanged += StampDraft_LocationChanged;

			// The controller is only queried at run time, not in the designer.
			if (!isDesignMode)
			{
				treadOffset = Controller.Instance.CreateDefaultSectorParams().TreadOffset;
			}
		}

		#region Form events
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (isDesignMode)
			{
				return;
			}

			GuiController.Instance.TireRatingChanged += OnTireRatingChanged;

			// Restores the split from the depth line's saved share of the height. For example, a
			// height of 500 and a share of 0.3 give a SplitterDistance of 350. The SplitterMoved
			// handler is attached only after this assignment, so the initial value is not written
			// back to the setting.
			splitView.SplitterDistance = (int)(splitView.Height * (1.0f - GuiSettings.Default.DepthLineViewSizePercentage));
			splitView.SplitterMoved += SplitView_SplitterMoved;

			if (GuiController.Instance.ServiceMode)
			{
				depthLineView.ShowDepthFrequency = true;
			}

			tireBox.SizeChanged += TireBox_SizeChanged;
			// autoFit zooms the image to fit on first display.
			RedrawTireAsync(true);

			UpdateGui();
			ActiveControl = this.numDepth;
		}

		protected override void Dispose(bool disposing)
		{
			// GuiController.Instance is accessed only when GuiController reports that it is
			// initialised.
			if (GuiController.IsInitialised)
			{
				GuiController.Instance.TireRatingChanged -= OnTireRatingChanged;
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion Form events

		#region GUI events
		/// <summary>
		/// Recomputes the sector label, the depth value, the groove buttons and the enabled and
		/// visible states from sectorEditer, activeFunction and SectorMpoint. TextChanged is
		/// detached during the update, so setting numDepth.Value does not mark the text as manually
		/// changed.
		/// </summary>
		private void UpdateGui()
		{
			bool sectorEditActive = true;
			bool canResetSelected = false;
			bool showActivationButton = false;
			bool isNotPlausible = false;
			bool sectorResetResultEnabled = sectorEditer != null && sectorEditer.NewEnabled;

			this.numDepth.TextChanged -= this.numDepth_TextChanged;

			// Groove buttons are rebuilt from scratch on every call.
			foreach (GrooveButton btn in grooveSigns)
			{
				btn.Dispose();
			}
			grooveSigns.Clear();

			SectorEdit sectoredit = sectorEditer;
			if (sectoredit != null && sectoredit.Sector != null)
			{
				TreadSector sector = sectoredit.Sector;
				IMeasureResult sectorResult = sector.Result;

				isNotPlausible = sector.Result?.IsNotPlausible == true;

				lblSectorName.Text = Tirescan.Core.Translator.TranslateSectorName(sector.SectorType);
				// Shows the result rounded to numDepth's single decimal place, or NaN when the
				// sector has no result.
				numDepth.Value = sectorResult != null ? sectorResult.GetRoundedValue((uint)numDepth.DecimalPlaces) : float.NaN;

				// Groove buttons are offered only in manual mode and only for sectors that are not
				// shoulders.
				if (activeFunction == EFunctions.SetManually && !sector.IsShoulder)
				{
					List<Groove> grooves = new List<Groove>(Controller.Instance.GetAllTreadGrooves(Tire));
					foreach (Groove groove in grooves)
					{
						if (groove != null)
						{
							GrooveButton gbtn = new GrooveButton(groove, tireBox);
							string btnText;

							if (sectorResult is SectorGrooveResult gresult)
							{
								// Disables the groove the current groove result already uses, and
								// any groove less than 5 apart in position from it. For example,
								// grooves at 120 and 123 are 3 apart, so the second one is
								// disabled too.
								if (groove == gresult.Groove || Math.Abs(RangeF.FromBeginEnd(groove.Position, gresult.Groove.Position).Length) < 5.0f)
								{
									gbtn.Enabled = false;
								}
							}

							if (!float.IsNaN(groove.Depth))
							{
								// The label shows depth plus treadOffset, rounded to the shown
								// decimals and clamped at 0. For example, depth 3.04 with offset
								// 0.5 and 1 decimal place gives "3.5mm".
								float gval = MeasureResultHelper.GetRoundedValue(groove.Depth + this.treadOffset, (uint)GuiController.Instance.ShownDecimalPlaces);
								if (gval < 0)
								{
									gval = 0.0f;
								}
								btnText = gval.ToString("n" + GuiController.Instance.ShownDecimalPlaces) + "mm";
								if (gbtn.Enabled)
								{
									// Only enabled buttons get the second "choose" line.
									btnText += "\n" + Strings.Choose;
								}
							}
							else
							{
								btnText = "-";
							}

							gbtn.Text = btnText;
							gbtn.BackColor = Color.FromArgb(125, Color.DeepSkyBlue);
							gbtn.ForeColor = Color.White;

							grooveSigns.Add(gbtn);
						}
					}
				}
			}
			else
			{
				lblSectorName.Text = Strings.ChooseSector;
				numDepth.Value = double.NaN;
			}

			if (SectorMpoint != null)
			{
				// Reset Selected needs a manually calculated edited sector. Reset All needs at
				// least one manually calculated sector anywhere in SectorMpoint.
				canResetSelected = sectoredit != null && (sectoredit.NewCalcMode == ECalcType.Manually || (sectoredit.Sector != null && sectoredit.Sector.CalcMode == ECalcType.Manually));
				showActivationButton = SectorMpoint.Sectors.Any(sector => sector.CalcMode == ECalcType.Manually);
			}

			sectorEditActive = sectoredit != null;

			// Manual entry is blocked while the stamp is in use.
			bool groupSectorsEnabled = sectoredit != null && !(activeFunction == EFunctions.MeasureWithStamp);
			panelManuallys.Enabled = groupSectorsEnabled;

			btnDeActivate.Enabled = sectorEditActive && MeasurementSettings.Default.AllowDisableSectors;
			btnActivateSector.Enabled = sectorEditActive;
			// Exactly one of the two toggle buttons is visible. The deactivate button shows when
			// no edit is active or the sector is enabled, and the activate button shows for a
			// disabled sector. Deactivating also requires AllowDisableSectors.
			btnDeActivate.Visible = !sectorEditActive || sectorResetResultEnabled;
			btnActivateSector.Visible = !btnDeActivate.Visible;

			panelAcceptButtons.Enabled = sectorEditActive;

			tbtnMeasureVirtually.Enabled = sectorEditActive && sectorEditer != null && sectorEditer.NewEnabled;
			tbtnResetSelected.Enabled = canResetSelected;

			tbtnResetAll.Enabled = showActivationButton;

			// Validation is offered only for a result flagged as implausible.
			tbtnValidateTreadDepth.Enabled = isNotPlausible;

			this.numDepth.TextChanged += this.numDepth_TextChanged;
			tireBox.Invalidate();
		}

		/// <summary>
		/// Finishes any running edit first: an enabled sector is accepted, a disabled one is only
		/// ended. It then takes a fresh snapshot for CancelEdit and picks the matching SectorEdit.
		/// A sector missing from sectorStates leaves sectorEditer null. The edit then enters
		/// SetManually mode, which focuses the text box, and the depth line allows point selection.
		/// </summary>
		public void StartEdit(TreadSector sector)
		{
			if (sectorEditer != null)
			{
				if (sectorEditer.NewEnabled)
				{
					AcceptEdit();
				}
				else
				{
					EndEdit();
				}
			}

			editSectorOldState = new SectorStateSaver(sector);
			sectorEditer = sectorStates.FirstOrDefault(ss => ss.Sector == sector);
			if (sectorEditer != null)
			{
				// Clears flags left by earlier edits of this sector, so IsEdited reflects only
				// this edit when EndEdit decides whether to re-rate.
				sectorEditer.IsEdited = false;
			}
			StartFunction(EFunctions.SetManually);
			depthLineView.EnableSelectPoints = true;
			depthLineView.Invalidate();
		}

		/// <summary>
		/// Clears the edit state before switching to None, so the UpdateGui call inside
		/// StartFunction already shows the no-sector layout. Values are not restored here. The tire
		/// is re-rated only when the sector was edited, and errors from re-rating or redrawing are
		/// logged, not propagated.
		/// </summary>
		private void EndEdit()
		{
			bool sectorDataEdited = sectorEditer?.IsEdited == true;
			sectorEditer = null;
			editSectorOldState = null;
			StartFunction(EFunctions.None);
			try
			{
				if (sectorDataEdited)
				{
					Controller.Instance.RateTire(Tire, true);
				}
				RedrawTireAsync(false);
				depthLineView.EnableSelectPoints = false;
				depthLineView.Invalidate();
			}
			catch (Exception ex)
			{
				Logger.Log(ex, ELogType.Error);
			}
		}

		/// <summary>
		/// Ends the edit and re-enables a disabled sector that was edited.
		/// </summary>
		public void AcceptEdit()
		{
			AcceptEdit(true, true);
		}

		/// <summary>
		/// Pending typed text first becomes a manual SectorAreaResult capped at numDepth.Maximum,
		/// so "120" becomes 100; text that does not parse is ignored. An edited sector is then
		/// re-enabled unless autoResetEnabled is false, SectorMpoint may apply the implausible
		/// result, and HasChanges is set. The edit ends only when endEdit is true.
		/// </summary>
		private void AcceptEdit(bool endEdit = true, bool autoResetEnabled = true)
		{
			if (activeFunction == EFunctions.SetManually && manualTextChanged && sectorEditer != null)
			{
				// The flag is cleared before parsing, so the same text is not applied twice.
				manualTextChanged = false;

				// float.TryParse uses the current culture's number format.
				if (float.TryParse(numDepth.Text, out float value))
				{
					sectorEditer.NewResult = new SectorAreaResult
					{
						CalcType = ECalcType.Manually,
						ValueRaw = (float)Math.Min(value, numDepth.Maximum)
					};

					sectorEditer.NewCalcMode = ECalcType.Manually;
				}
			}

			if (sectorEditer != null && sectorEditer.IsEdited)
			{
				if (!sectorEditer.NewEnabled && autoResetEnabled)
				{
					sectorEditer.NewEnabled = true;
				}

				if (SectorMpoint != null && SectorMpoint.ApplyUnplausibleSectorResult(sectorEditer.Sector))
				{
					HasChanges = true;
				}

				if (sectorEditer.IsEdited)
				{
					HasChanges = true;
				}
			}

			if (endEdit)
			{
				EndEdit();
			}
			// The depth line is repainted even when the edit stays open.
			depthLineView.Invalidate();
		}

		/// <summary>
		/// Restores the snapshot from StartEdit, not the one from SectorMpoint assignment. The
		/// restore does not clear IsEdited, so EndEdit still re-rates the tire after a modified
		/// sector is cancelled.
		/// </summary>
		public void CancelEdit()
		{
			if (sectorEditer != null && editSectorOldState != null)
			{
				editSectorOldState.Reset();
			}
			EndEdit();
		}

		#endregion GUI events

		#region Functions
		/// <summary>
		/// Does nothing when the mode is already active. Stamp mode locks zoom, marks the sector as
		/// manual and, once the fitted redraw finishes on the UI thread, places the stamp at the
		/// middle of the active sector with no value text. Switching to None hides the stamp by
		/// moving it to Point.Empty.
		/// </summary>
		private void StartFunction(EFunctions function)
		{
			if (activeFunction == function)
			{
				return;
			}

			bool allowZoom = true;
			if (function == EFunctions.MeasureWithStamp)
			{
				if (Tire != null && sectorEditer != null && ActiveSector != null)
				{
					allowZoom = false;
					sectorEditer.NewCalcMode = ECalcType.Manually;
					RedrawTireAsync(true).ContinueWith((task) =>
					{
						tireBox.GetControlFromMapRectangle(ActiveSector.AreaIdx);
						stampDraft.ValueStr = null;
						stampDraft.MapLocation = ActiveSector.AreaIdx.GetMid();
					}, TaskScheduler.FromCurrentSynchronizationContext());
				}
			}
			else if (function == EFunctions.None)
			{
				stampDraft.ValueStr = null;
				stampDraft.MapLocation = Point.Empty;
			}
			tireBox.AllowZoom = allowZoom;
			tbtnMeasureVirtually.Checked = function == EFunctions.MeasureWithStamp;

			stampMoving = false;
			// activeFunction must be assigned before UpdateGui, which reads it.
			activeFunction = function;
			UpdateGui();

			depthLineView.SelectedPointIndex = -1;

			if (function == EFunctions.SetManually)
			{
				FocusInputText();
			}
		}

		private void FocusInputText()
		{
			numDepth.Focus();
			numDepth.SelectAll();
		}

		/// <summary>
		/// Collects the SectorEdits whose IsEdited flag is set; IsASectorEdited is true when there
		/// is at least one.
		/// </summary>
		private SectorEdit[] GetEditedSectors()
		{
			List<SectorEdit> edSectors = new List<SectorEdit>();
			foreach (SectorEdit edStateSector in this.sectorStates)
			{
				if (edStateSector.IsEdited)
				{
					edSectors.Add(edStateSector);
				}
			}
			return edSectors.ToArray();
		}

		public bool IsASectorEdited()
		{
			return GetEditedSectors().Length > 0;
		}

		/// <summary>
		/// Returns false when there is no SectorMpoint or nothing was applied; HasChanges is set
		/// only on true.
		/// </summary>
		public bool ApplyAllUnplausibleResults()
		{
			if (SectorMpoint?.ApplyAllUnplausibleResults() == true)
			{
				HasChanges = true;
				return true;
			}
			return false;
		}

		public bool ApplyUnplausibleSectorResult(TreadSector sector)
		{
			if (SectorMpoint?.ApplyUnplausibleSectorResult(sector) == true)
			{
				HasChanges = true;
				return true;
			}
			return false;
		}
		#endregion Functions

		#region Buttons
		/// <summary>
		/// Toggles stamp mode. A second press cancels the whole edit and restores the snapshot,
		/// rather than only leaving the mode.
		/// </summary>
		private void btnMeasureVirtually_Click(object sender, EventArgs e)
		{
			try
			{
				if (activeFunction != EFunctions.MeasureWithStamp)
				{
					StartFunction(EFunctions.MeasureWithStamp);
				}
				else if (activeFunction == EFunctions.MeasureWithStamp)
				{
					CancelEdit();
				}
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}
		#endregion Buttons 

		#region Event Handler
		/// <summary>
		/// A left click counts only when released within 5 px of the press on both axes, so panning
		/// does not select. A press at (100,50) with a release at (104,53) counts; a release at
		/// (106,50) does not. Groove buttons are checked first: an enabled one stores a manual
		/// groove result and accepts, and any hit ends the handling. Otherwise, outside stamp mode,
		/// the sector whose [Left, Right) range contains the map X is selected, and clicking the
		/// active sector again ends the edit.
		/// </summary>
		private void TireBox_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && e.X >= mouseDownLoc.X - 5 && e.X <= mouseDownLoc.X + 5 && e.Y >= mouseDownLoc.Y - 5 && e.Y <= mouseDownLoc.Y + 5)
			{
				TreadSector enteredSector = ActiveSector;
				if (enteredSector != null && sectorEditer != null)
				{
					foreach (GrooveButton gbtn in grooveSigns)
					{
						if (gbtn.Contains(e.Location))
						{
							if (gbtn.Enabled)
							{
								sectorEditer.NewResult = new SectorGrooveResult
								{
									Groove = gbtn.Groove,
									CalcType = ECalcType.Manually,
									Offset = treadOffset
								};
								sectorEditer.NewCalcMode = ECalcType.Manually;
								AcceptEdit();
							}
							return;
						}
					}
				}

				if (this.SectorMpoint != null && activeFunction != EFunctions.MeasureWithStamp)
				{
					PointF locOnMap = tireBox.GetMapFromControlPoint(e.Location, true);
					foreach (TreadSector sector in this.SectorMpoint.Sectors)
					{
						if (locOnMap.X >= sector.AreaIdx.Left && locOnMap.X < sector.AreaIdx.Right)
						{
							if (enteredSector == sector)
							{
								EndEdit();
							}
							else
							{
								this.StartEdit(sector);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// WinForms raises MouseClick before MouseUp, so clearing mouseDownLoc here does not
		/// disturb the click test.
		/// </summary>
		private void TireBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				if (activeFunction == EFunctions.MeasureWithStamp)
				{
					stampMoving = false;
				}
			}
			if (!mouseDownLoc.IsEmpty)
			{
				mouseDownLoc = Point.Empty;
			}
		}

		/// <summary>
		/// Escape on the map cancels and restores the StartEdit snapshot. The view-level Escape in
		/// TireSectorsEditView_KeyPress only ends the edit.
		/// </summary>
		private void TireBox_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape && activeFunction != EFunctions.None)
			{
				CancelEdit();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Pressing inside the stamp starts a drag. The offset keeps the grab point under the
		/// cursor: a stamp at (200,150) pressed at (210,145) gives an offset of (10,-5).
		/// </summary>
		private void TireBox_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && activeFunction == EFunctions.MeasureWithStamp && stampDraft.IsPointWithinBounds(e.Location))
			{
				stampMoving = true;
				stampMouseDownOffset = new PointF(e.X - stampDraft.Location.X, e.Y - stampDraft.Location.Y);
			}
			mouseDownLoc = e.Location;
		}

		/// <summary>
		/// Updates the groove hover flags and, while dragging, moves the stamp centre to the cursor
		/// minus the grab offset, clamped to the image viewport. PreventMouseDrag stops tireBox
		/// from panning during the drag. The cursor becomes a hand over a sector in idle mode and
		/// over the stamp in stamp mode.
		/// </summary>
		private void TireBox_MouseMove(object sender, MouseEventArgs e)
		{
			foreach (GrooveButton gbtn in grooveSigns)
			{
				gbtn.MouseHover = gbtn.Enabled && gbtn.Contains(e.Location);
			}

			if (this.stampMoving && sectorEditer != null)
			{
				PointF locOnMap = new PointF(e.Location.X - stampMouseDownOffset.X, e.Location.Y - stampMouseDownOffset.Y);
				Rectangle imgViewPort = tireBox.GetImageViewPort();
				// Clamping example: with the viewport's left edge at 30, a computed X of 12
				// becomes 30.
				if (locOnMap.X < imgViewPort.Left)
				{
					locOnMap.X = imgViewPort.Left;
				}
				if (locOnMap.Y < imgViewPort.Top)
				{
					locOnMap.Y = imgViewPort.Top;
				}
				if (locOnMap.X > imgViewPort.Right)
				{
					locOnMap.X = imgViewPort.Right;
				}
				if (locOnMap.Y > imgViewPort.Bottom)
				{
					locOnMap.Y = imgViewPort.Bottom;
				}
				stampDraft.SetLocationByControlPoint(locOnMap);
			}
			if (e.Button == MouseButtons.Left && stampMoving)
			{
				tireBox.PreventMouseDrag();
			}

			Cursor cur = Cursors.Default;

			switch (activeFunction)
			{
				case EFunctions.None:
					if (this.Bounds.Contains(e.Location))
					{
						PointF mousePosOnMap = tireBox.GetMapFromControlPoint(e.Location, false);
						bool enterSector = SectorMpoint?.Sectors?.Any(sector => mousePosOnMap.X >= sector.AreaIdx.Left && mousePosOnMap.X < sector.AreaIdx.Right) == true;
						if (enterSector)
						{
							cur = Cursors.Hand;
						}
					}
					break;

				case EFunctions.MeasureWithStamp:
					if (stampDraft.Area.Contains(e.Location))
					{
						cur = Cursors.Hand;
					}
					break;
			}

			if (cur != this.Cursor)
			{
				this.Cursor = cur;
			}
			tireBox.Invalidate();
		}

		/// <summary>
		/// Leaving the map ends any stamp drag and clears all hover states.
		/// </summary>
		private void TireBox_MouseLeave(object sender, EventArgs e)
		{
			if (activeFunction == EFunctions.MeasureWithStamp)
			{
				stampMoving = false;
			}
			foreach (GrooveButton gbtn in grooveSigns)
			{
				gbtn.MouseHover = false;
			}

			this.Cursor = Cursors.Default;
			tireBox.Invalidate();
		}

		/// <summary>
		/// Debounces the measurement. Each move records its ticks, waits 20 ms on a worker thread
		/// and measures only if no newer move has arrived. The check is repeated after the await,
		/// so a result from a superseded move is never stored. The tire and SectorEdit are captured
		/// at the start, and the result goes into that captured edit.
		/// </summary>
		private async void StampDraft_LocationChanged(object sender, EventArgs e)
		{
			var tire = Tire;
			SectorEdit sectorEdit = sectorEditer;
			if (tire == null || sectorEdit == null)
			{
				return;
			}

			PointF mapLoc = stampDraft.GetMapLocation();
			// Converts the stamp's map location to absolute tire coordinates and keeps the
			// existing pin type.
			measureStamp.Point = new(tire.GetAbsolute(mapLoc), measureStamp.Point.PinType);

			long ticks = DateTime.Now.Ticks;
			stampCalcTime = ticks;
			float depth = float.NaN;
			await Task.Run(() =>
			{
				System.Threading.Thread.Sleep(20);
				DataPoint imgPoint = default;
				if (stampCalcTime == ticks)
				{
					depth = Controller.Instance.MeasureDepthStamp(tire, measureStamp, out imgPoint);
				}
			});

			if (stampCalcTime == ticks)
			{
				SectorAreaResult result = new SectorAreaResult();
				result.CalcType = ECalcType.Manually;
				result.ValueRaw = depth;

				sectorEdit.NewResult = result;

				// The label shows one more decimal than elsewhere: with ShownDecimalPlaces 1 it
				// uses format "n2". A NaN or negative depth shows no label.
				float displayVal = result.GetRoundedValue((uint)(GuiController.Instance.ShownDecimalPlaces + 1));
				stampDraft.ValueStr = float.IsNaN(displayVal) || displayVal < 0 ? null : displayVal.ToString("n" + (GuiController.Instance.ShownDecimalPlaces + 1));

				tireBox.Invalidate();
			}
		}

		/// <summary>
		/// Renders the full-size rating image on a worker thread with annotations, depths, grooves
		/// and sectors switched off, because TireBox_Paint draws those as overlays on every paint.
		/// Resize mode leaves the bitmap blank. With no tire nothing happens, and with no renderer
		/// the MapImage gets a null image.
		/// </summary>
		private async Task RedrawTireAsync(bool autoFit = false)
		{
			BaseTireMap tire = Tire;
			if (tire == null)
			{
				return;
			}

			Bitmap image = null;
			if (renderer != null)
			{
				await Task.Run(() =>
				{
					Size fullSize = renderer.GetFullSize();
					image = new Bitmap(fullSize.Width, fullSize.Height);
					using (Graphics imgGraph = Graphics.FromImage(image))
					{
						switch (activeFunction)
						{
							case EFunctions.Resize:

								break;

							default:
								renderer.EnableDrawAnnotations = false;
								renderer.EnableDrawDepths = false;
								renderer.EnableDrawGrooves = false;
								renderer.EnableDrawSectors = false;
								renderer.ShowRatingColors = true;
								renderer.UnplausibleValuesDisplayStyle = UnplausibleDisplaySyle.DepthValueAndRectangle;
								renderer.ShowOffsets = true;

								renderer.Draw(imgGraph, new Rectangle(Point.Empty, fullSize));
								break;
						}
					}
				});
			}

			// Runs on the UI thread after the await, so tireBox can be updated directly.
			tireBox.MapImage = new MapImage(tire, image, Color.Transparent);

			if (autoFit)
			{
				if (image != null)
				{
					// For a wide image the zoom region is 1.2 times the image size, leaving a
					// margin around it. Otherwise the region is derived from the control's own
					// size.
					if (image.Width > image.Height)
					{
						tireBox.ZoomToRegion(0, 0, image.Width * 1.2f, image.Height * 1.2f);
					}
					else
					{
						tireBox.ZoomToRegion(0, tireBox.Height * 0.1f, tireBox.Width * 0.8f, image.Height * 0.8f);
					}
				}
			}

			tireBox.Invalidate();
		}

		/// <summary>
		/// Escape anywhere in the view ends the edit without restoring values.
		/// </summary>
		private void TireSectorsEditView_KeyPress(object sender, KeyPressEventArgs e)
		{
			try
			{
				if (e.KeyChar == (char)Keys.Escape)
				{
					EndEdit();
					e.Handled = true;
				}
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}

		/// <summary>
		/// Enter accepts; Escape ends the edit without restoring values.
		/// </summary>
		private void numDepth_KeyPress(object sender, KeyPressEventArgs e)
		{
			try
			{
				if (e.KeyChar == (char)Keys.Enter)
				{
					AcceptEdit();
					e.Handled = true;
				}
				else if (e.KeyChar == (char)Keys.Escape)
				{
					EndEdit();
					e.Handled = true;
				}
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}

		private void numDepth_EnterKeyPressed(object sender, EventArgs e)
		{
			try
			{
				// Focus moves off the text box before the value is accepted.
				SelectNextControl(numDepth, true, false, true, true);
				AcceptEdit();
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}

		/// <summary>
		/// Any change to the text, including keypad input, marks it for AcceptEdit. UpdateGui
		/// detaches this handler during its own updates.
		/// </summary>
		private void numDepth_TextChanged(object sender, EventArgs e)
		{
			manualTextChanged = true;
		}
		#endregion Event Handler

		#region TireBoxEvents & Functions
		/// <summary>
		/// Draws overlays on the rendered image in this order: renderer annotations and sectors,
		/// dimming around the active sector, side labels, groove buttons, hover highlight, sector
		/// values, warning banner and stamp. Later drawings cover earlier ones. Painting stops
		/// early when there is no tire, sector data or image.
		/// </summary>
		private void TireBox_Paint(object sender, PaintEventArgs e)
		{
			Rectangle imgRect = tireBox.GetImageRegion();

			BaseTireMap tire = Tire;

			if (SectorMpoint == null || tire == null || imgRect.IsEmpty)
			{
				return;
			}
			TireTreadSectors sectors = SectorMpoint.Sectors;
			if (tireBox.Image == null || sectors == null)
			{
				return;
			}

			e.Graphics.InterpolationMode = InterpolationMode.High;
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
			e.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

			WarnSignCollection warnSigns = new WarnSignCollection();
			using Brush foreColor = new SolidBrush(this.ForeColor);
			Point localePos = tireBox.PointToClient(Control.MousePosition);
			PointF localeMapPos = tireBox.GetMapFromControlPoint(localePos, false);

			var activeSectorFunc = ActiveSector;

			switch (activeFunction)
			{
				case EFunctions.None:

					// The warning banner appears only in idle mode and only when some sector
					// result is implausible.
					if (sectors.Any(sector => sector.Result != null && sector.Result.IsNotPlausible))
					{
						Brush warnSignBack = new SolidBrush(Color.FromArgb(180, Color.Yellow));
						Font signIconFont = SymbolFont.SegoeMdl2AssetsFont.CreateFont(Math.Max(this.Font.Size, 24), FontStyle.Regular);
						Font textFont = SymbolFont.SegoeUiSymbolFont.CreateFont(Math.Max(this.Font.Size, 15), FontStyle.Regular);
						warnSigns.Add(new WarnSign(e.Graphics, Strings.UnplausibleDepthsInMeasurement, "\uE815", textFont, signIconFont, foreColor, warnSignBack, new StringFormat { LineAlignment = StringAlignment.Center }));
					}
					break;
			}

			if (renderer != null)
			{
				renderer.DrawAnnotations(e.Graphics, imgRect);
				renderer.DrawSectors(e.Graphics, imgRect);
			}

			TreadSector enteredSector = activeSectorFunc;

			if (enteredSector != null)
			{
				RectangleF sectorCtlRect = tireBox.GetControlFromMapRectangle(enteredSector.AreaIdx);

				// Translucent silver dims everything to the left and right of the active sector's
				// column.
				e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(125, Color.Silver)), 0, 0, sectorCtlRect.Left, tireBox.Height - 1);
				e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(125, Color.Silver)), sectorCtlRect.Right, 0, tireBox.Width - sectorCtlRect.Right, tireBox.Height - 1);
			}

			// 23-px dark strips on both edges carry the side labels.
			Rectangle leftArea = new Rectangle(0, 0, 23, tireBox.ClientRectangle.Height);
			Rectangle rightArea = new Rectangle(tireBox.ClientRectangle.Right - 23, 0, 23, tireBox.ClientRectangle.Height);
			e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(125, Color.Black)), leftArea);
			e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(125, Color.Black)), rightArea);
			using (var drawFont = new Font(new FontFamily("Arial"), 12f, FontStyle.Regular, GraphicsUnit.Point))
			{
				string innerStr;
				string outerStr;
				// For an Inner tire the left strip reads Inside and the right strip Outside; for
				// Outer they swap. Any other position leaves both labels empty. This matches the
				// wear-button mapping in the Tire setter.
				if (tire.InnerOuterPosition == EInnerOuterPos.Inner)
				{
					outerStr = Strings.Outside;
					innerStr = Strings.Inside;
				}
				else if (tire.InnerOuterPosition == EInnerOuterPos.Outer)
				{
					outerStr = Strings.Inside;
					innerStr = Strings.Outside;
				}
				else
				{
					innerStr = outerStr = "";
				}
				e.Graphics.DrawRotatedString(innerStr, drawFont, Brushes.White, RotateFlipType.Rotate270FlipNone, Point.Round(new PointF(leftArea.X + leftArea.Width / 2.0f, leftArea.Y + leftArea.Height / 2.0f)));
				e.Graphics.DrawRotatedString(outerStr, drawFont, Brushes.White, RotateFlipType.Rotate90FlipNone, Point.Round(new PointF(rightArea.X + rightArea.Width / 2.0f, rightArea.Y + rightArea.Height / 2.0f)));
			}

			foreach (GrooveButton gbtn in grooveSigns)
			{
				if (renderer != null)
				{
					renderer.DrawGroove(e.Graphics, gbtn.Groove, Color.FromArgb(80, gbtn.Enabled ? gbtn.BackColor : Color.Gray), imgRect);
				}
				// Each button sits 20 px above the groove's point at map Y 0. If that places it
				// above the top edge, it is moved down so that its Area.Top becomes 10.
				float gpos = gbtn.Groove.Position;
				PointF gpos2 = tireBox.GetControlFromMapPoint(gpos, 0);
				gpos2.Y -= 20;
				gbtn.Location = Point.Round(gpos2);
				if (gbtn.Area.Top < 0)
				{
					gbtn.Location = new Point(gbtn.Location.X, 10 + gbtn.Area.Height);
				}
				gbtn.Draw(e.Graphics);
			}

			if (activeFunction == EFunctions.None)
			{
				if (tireBox.Bounds.Contains(localePos))
				{
					foreach (TreadSector sector in sectors)
					{
						if (localeMapPos.X >= sector.AreaIdx.Left && localeMapPos.X < sector.AreaIdx.Right)
						{
							RectangleF touchArea = tireBox.GetControlFromMapRectangle(sector.AreaIdx);
							using (var hoverBack = new SolidBrush(Color.FromArgb(25, Color.White)))
							{
								e.Graphics.FillRectangle(hoverBack, touchArea);
							}
							break;
						}
					}
				}
			}

			// Sector values are hidden in stamp mode, and disabled sectors get no value. During an
			// edit the active sector shows its current result in white at the renderer's decimals,
			// while the other sectors are drawn faded.
			if (activeFunction != EFunctions.MeasureWithStamp)
			{
				foreach (TreadSector sector in sectors)
				{
					if (sector.Enabled)
					{
						if (enteredSector != null)
						{
							if (sector == enteredSector && sectorEditer != null && sectorEditer.NewResult != null)
							{
								renderer?.DrawSectorResult(e.Graphics, sector, sectorEditer.NewResult.GetRoundedValue(renderer.ShownDecimals), imgRect, Color.White);
							}
							else
							{
								renderer?.DrawSectorResult(e.Graphics, sector, imgRect, Color.FromArgb(100, Color.White));
							}
						}
						else
						{
							renderer?.DrawSectorResult(e.Graphics, sector, imgRect);
						}
					}
				}
			}

			if (warnSigns.Count > 0)
			{
				warnSigns.DrawAll(e.Graphics, tireBox.ClientRectangle);
			}

			// A Location of Point.Empty means the stamp is hidden.
			if (!stampDraft.Location.IsEmpty)
			{
				stampDraft.Draw(e.Graphics);
			}
		}

		private void TireBox_SizeChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Keeps the stamp position in map coordinates and derives the control-space centre,
		/// Location, whenever the map location, the zoom or the scroll changes. LocationChanged
		/// fires only when that control position actually differs.
		/// </summary>
		private class StampDrawer
		{
			private PointF _mapLocation;
			private PointF _location;
			private SolidBrush stampBackBrush = new SolidBrush(Color.FromArgb(100, Color.White));
			private Pen stampForePen = new Pen(Color.FromArgb(150, Color.Gray), 6f);

			public MapBox MapBox { get; set; }
			public float StampDiameter { get; set; } = 1.0f;
			public PointF MapLocation
			{
				get => _mapLocation;
				set
				{
					_mapLocation = value;
					UpdateStamp();
				}
			}
			public PointF Location
			{
				get => _location;
				private set
				{
					if (value != Location)
					{
						_location = value;
						LocationChanged?.Invoke(this, EventArgs.Empty);
					}
				}
			}
			/// <summary>
			/// The ring is StampDiameter plus 60 px; the default diameter of 1.0 gives a 61-px
			/// square Area centred on Location.
			/// </summary>
			public int Width => (int)Math.Round(StampDiameter + 60);
			public int Height => (int)Math.Round(StampDiameter + 60);
			public RectangleF Area => new RectangleF(Location.X - Width / 2.0f, Location.Y - Height / 2.0f, Width, Height);
			public string ValueStr { get; set; }

			public event EventHandler LocationChanged;

			public StampDrawer(MapBox mapBox)
			{
				ArgumentNullException.ThrowIfNull(mapBox, nameof(mapBox));
				this.MapBox = mapBox;
				mapBox.Zoomed += MapBox_Zoomed;
				mapBox.Scroll += MapBox_Scroll;
			}

			public PointF GetLocationFromMapPoint(PointF pointOnMap)
			{
				return MapBox.GetControlFromMapPoint(pointOnMap);
			}

			public PointF GetMapLocation()
			{
				return GetMapLocation(Location);
			}

			public PointF GetMapLocation(PointF locationOnMap)
			{
				return MapBox.GetMapFromControlPoint(locationOnMap, true);
			}

			public void SetLocationByMapPoint(PointF pointOnMap)
			{
				MapLocation = pointOnMap;
			}

			public void SetLocationByControlPoint(PointF pointOnControl)
			{
				MapLocation = GetMapLocation(pointOnControl);
			}

			public bool IsPointWithinBounds(PointF point)
			{
				return IsPointWithinBounds(point.X, point.Y);
			}

			public bool IsPointWithinBounds(float x, float y)
			{
				return Area.Contains(x, y);
			}

			public void Draw(Graphics g)
			{
				using Brush textMoschBrush = new SolidBrush(Color.FromArgb(125, Color.Black));
				g.FillEllipse(stampBackBrush, Area);
				g.DrawEllipse(stampForePen, Area);

				// The inner circle uses StampDiameter converted from map to control units, so it
				// scales with zoom while the outer ring does not.
				float innerCircleDiameter = MapBox.GetControlFromMapSize(StampDiameter, 0).Width;
				g.FillEllipse(stampBackBrush, Location, innerCircleDiameter, innerCircleDiameter);
				g.DrawEllipse(Pens.White, Location, innerCircleDiameter, innerCircleDiameter);

				if (!string.IsNullOrEmpty(ValueStr))
				{
					using Font drawFont = new Font("Segoe UI", 14, FontStyle.Bold);
					// The value label is bottom-aligned 7 px above the top of the ring, with "mm"
					// appended.
					Point loc = new Point((int)Math.Round(Location.X), (int)Math.Round(Location.Y - Height / 2.0f - 7));
					g.DrawStringWithBackground(ValueStr + "mm", drawFont, Brushes.White, textMoschBrush, loc.X, loc.Y, 3, true, stringFormat: new StringFormat { LineAlignment = StringAlignment.Far, Alignment = StringAlignment.Center });
				}
			}

			/// <summary>
			/// An empty MapLocation maps to an empty Location, which hides the stamp. Errors are
			/// reported instead of thrown because this runs from zoom and scroll events.
			/// </summary>
			public void UpdateStamp()
			{
				try
				{
					if (!MapLocation.IsEmpty)
					{
						Location = MapBox.GetControlFromMapPoint(MapLocation);
					}
					else
					{
						Location = Point.Empty;
					}
					MapBox.Invalidate();
				}
				catch (Exception ex)
				{
					FormMessageHandler.HandleError(ex);
				}
			}

			private void MapBox_Zoomed(object sender, ImageBoxZoomEventArgs e)
			{
				UpdateStamp();
			}

			private void MapBox_Scroll(object sender, ScrollEventArgs e)
			{
				UpdateStamp();
			}
		}

		/// <summary>
		/// A painted label, not a Control. Location is the bottom centre of Area, and hit tests use
		/// Area: a Location of (300,200) with the 100x48 default size gives Area (250,152,100,48).
		/// </summary>
		private class GrooveButton : IDisposable
		{
			private static Font font = new Font("Segoe UI", 12f, FontStyle.Regular);
			private bool isDisposed;

			public Control Parent { get; private set; }
			public Groove Groove { get; }
			public Point Location { get; set; }
			public Size SignSize { get; set; } = new Size(100, 48);
			public Rectangle Area => new Rectangle((int)Math.Round(Location.X - SignSize.Width / 2.0f), Location.Y - SignSize.Height, SignSize.Width, SignSize.Height);
			public bool MouseHover { get; set; }
			public Color BackColor { get; set; } = Color.White;
			public Color ForeColor { get; set; } = Color.FromArgb(40, 40, 40);
			public bool Enabled { get; set; } = true;
			public string Text { get; set; } = string.Empty;

			public GrooveButton(Groove groove, Control parentCtl)
			{
				Groove = groove;
				Parent = parentCtl;
			}

			public void Dispose()
			{
				if (isDisposed)
				{
					return;
				}
				isDisposed = true;
			}

			public bool Contains(Point point)
			{
				return Area.Contains(point);
			}

			public bool Contains(int x, int y)
			{
				return Area.Contains(x, y);
			}

			/// <summary>
			/// Draws nothing when Text is empty. Hover raises the background alpha from 190 to 230,
			/// and a disabled button is gray. A triangle 20 px wide and 8 px tall below the text
			/// box points to the groove.
			/// </summary>
			public void Draw(Graphics g)
			{
				if (!string.IsNullOrEmpty(Text))
				{
					using Brush btnBack = new SolidBrush(Color.FromArgb(MouseHover ? 230 : 190, Enabled ? BackColor : Color.Gray));
					using Brush btnFore = new SolidBrush(Enabled ? ForeColor : Color.FromArgb(180, 180, 180));
					g.SmoothingMode = SmoothingMode.HighQuality;
					g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
					g.InterpolationMode = InterpolationMode.HighQualityBicubic;
					Point loc = Point.Round(Area.GetMid());
					var textRect = g.DrawStringWithBackground(Text, font, btnFore, btnBack, loc.X, loc.Y, 5, true, stringFormat: new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });

					GraphicsPath path = new GraphicsPath();
					Size triSize = new Size(20, 20);
					Point[] triPoints = new Point[]
					{
						new Point((int)Math.Round(loc.X - triSize.Width / 2.0f), textRect.Bottom),
						new Point((int)Math.Round(loc.X + triSize.Width / 2.0f), textRect.Bottom),
						new Point(loc.X, textRect.Bottom + 8)
					};
					path.AddPolygon(triPoints);
					g.FillPath(btnBack, path);
				}
			}
		}

		/// <summary>
		/// DrawAll stacks the signs downward starting at Y 0, each in a full-width band as tall as
		/// the sign.
		/// </summary>
		private class WarnSignCollection : Collection<WarnSign>
		{
			public int GetFullHeight()
			{
				int height = 0;
				foreach (var sign in Items)
				{
					height += sign.Height;
				}
				return height;
			}

			public void DrawAll(Graphics g, Rectangle drawArea)
			{
				int dy = 0;
				foreach (var sign in Items)
				{
					sign.Draw(g, new Rectangle(drawArea.X, dy, drawArea.Width, sign.Height));
					dy += sign.Height;
				}
			}
		}

		/// <summary>
		/// Height is the larger of the measured icon and text heights. Only the constructor that
		/// takes an icon measures sizeSign, so a text-only sign has zero icon size.
		/// </summary>
		private class WarnSign
		{
			private Size sizeSign;
			private Size sizeText;
			public string Text { get; set; }
			public string IconText { get; set; }
			public Font TextFont { get; set; }
			public Font IconFont { get; set; }
			public Brush ForeBrush { get; set; }
			public Brush BackBrush { get; set; }
			public int Height => Math.Max(sizeSign.Height, sizeText.Height);
			public StringFormat Format { get; set; }

			public WarnSign(Graphics g, string text, Font textFont, Brush foreBrush, Brush backBrush, StringFormat format = null)
			{
				ArgumentNullException.ThrowIfNull(g, nameof(g));
				this.Text = text;
				this.TextFont = textFont;
				this.ForeBrush = foreBrush;
				this.BackBrush = backBrush;
				this.Format = format;
				this.IconText = string.Empty;
				this.IconFont = textFont;

				sizeText = Size.Ceiling(g.MeasureString(text, textFont));
			}

			public WarnSign(Graphics g, string text, string iconText, Font textFont, Font iconFont, Brush foreBrush, Brush backBrush, StringFormat format = null) : this(g, text, textFont, foreBrush, backBrush, format)
			{
				this.Text = text;
				this.IconText = iconText;
				this.TextFont = textFont;
				this.IconFont = iconFont;
				this.ForeBrush = foreBrush;
				this.BackBrush = backBrush;

				sizeSign = Size.Ceiling(g.MeasureString(iconText, iconFont));
			}

			/// <summary>
			/// Fills the whole band, then centres icon and text together. For an area 800 wide,
			/// text 300 and icon 40: lineWidth is 345, startX is 227.5 and the text starts at
			/// 277.5.
			/// </summary>
			public void Draw(Graphics g, Rectangle area)
			{
				g.FillRectangle(BackBrush, area);

				float lineWidth = sizeText.Width + sizeSign.Width + 5;
				float startX = (area.Width - lineWidth) / 2;
				RectangleF symbArea = new RectangleF(startX, area.Y, sizeSign.Width, area.Height);
				RectangleF textArea = new RectangleF(startX + sizeSign.Width + 10, area.Y, sizeText.Width, area.Height);

				if (!string.IsNullOrEmpty(IconText) && IconFont != null)
				{
					g.DrawString(IconText, IconFont, ForeBrush, symbArea, Format);
				}
				g.DrawString(Text, TextFont, ForeBrush, textArea, Format);
			}
		}

		private enum EFunctions
		{
			None,
			SetManually,
			MeasureWithStamp,
			Resize
		}
		#endregion TireBoxEvents & Functions

		#region Buttons
		/// <summary>
		/// On-screen keypad for numDepth. Enter does nothing here and Back removes the last
		/// character. Any other key replaces the whole text when something is selected, otherwise
		/// it appends: after FocusInputText selects "3.5", pressing 4 gives "4", and without a
		/// selection it gives "3.54".
		/// </summary>
		private void numKeyboard_NumKeyPressed(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Enter)
			{
			}
			else if (e.KeyChar == (char)Keys.Back)
			{
				if (this.numDepth.TextLength > 0)
				{
					this.numDepth.Text = this.numDepth.Text.Substring(0, this.numDepth.TextLength - 1);
				}
			}
			else
			{
				if (!string.IsNullOrEmpty(this.numDepth.SelectedText))
				{
					this.numDepth.Text = e.KeyChar.ToString();
				}
				else
				{
					this.numDepth.AppendText(e.KeyChar.ToString());
				}
			}
		}

		private void btnAccept_Click(object sender, EventArgs e)
		{
			try
			{
				AcceptEdit();
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				CancelEdit();
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

		/// <summary>
		/// Ends the edit first, re-rating if the sector was edited, then restores the sector to its
		/// state at SectorMpoint assignment and re-rates again. With no sector selected it only
		/// refreshes the GUI.
		/// </summary>
		private void btnReset_Click(object sender, EventArgs e)
		{
			try
			{
				SectorEdit selsec = sectorEditer;
				EndEdit();
				if (selsec == null)
				{

				}
				else
				{
					selsec.RecoveryOldStates();
					Controller.Instance.RateTire(Tire, true);
					RedrawTireAsync(false);
				}
				UpdateGui();
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

		/// <summary>
		/// Recalculates every tread depth and rates the tire and its vehicle behind a waiting
		/// dialog. SectorMpoint is then reassigned from the controller, so sectorStates and their
		/// snapshots are rebuilt from the new results.
		/// </summary>
		private async void btnResetAll_Click(object sender, EventArgs e)
		{
			try
			{
				EndEdit();
				if (Tire == null)
				{
					return;
				}

				await WaitingForm.StartShowDialog("", () =>
				{
					Controller.Instance.CalculateTreadDepths(Tire);

					Controller.Instance.RateTire(Tire, false);
					Controller.Instance.RateVehicle(Tire.VehicleProject);
				}, GuiController.Instance.MainForm);

				SectorMpoint = Controller.GetSectorsMeasurePoint(Tire);

				UpdateGui();
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

		/// <summary>
		/// Passes autoResetEnabled false so that AcceptEdit does not immediately re-enable a sector
		/// that is being deactivated; the edit then ends.
		/// </summary>
		private void SetSectorEnabled(bool enabled)
		{
			SectorEdit ses = sectorEditer;
			if (ses != null)
			{
				ses.NewEnabled = enabled;
				AcceptEdit(true, false);

				RedrawTireAsync(false);

				UpdateGui();
			}
		}

		private void btnActivateSector_Click(object sender, EventArgs e)
		{
			try
			{
				SetSectorEnabled(true);
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

		private void btnDeActivate_Click(object sender, EventArgs e)
		{
			try
			{
				SetSectorEnabled(false);
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}

		/// <summary>
		/// Ignores events for other maps and re-invokes itself on the UI thread when called from
		/// another thread.
		/// </summary>
		private void OnTireRatingChanged(object sender, MapEventArgs e)
		{
			if (e.Map != Tire)
			{
				return;
			}

			if (InvokeRequired)
			{
				BeginInvoke(new Action(() => OnTireRatingChanged(sender, e)));
				return;
			}

			BeginUpdateTireRatingControls();
		}

		/// <summary>
		/// Checks the wear button whose tag equals the tire's wear pattern. The checked background
		/// is red for a Bad rating and yellow otherwise; without a tire it is gray with the pattern
		/// None.
		/// </summary>
		private void BeginUpdateTireRatingControls()
		{
			if (InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(BeginUpdateTireRatingControls));
				return;
			}

			EWearPattern wear = EWearPattern.None;
			Color ratingColor = Color.Gray;
			BaseTireMap tire = Tire;
			if (tire != null)
			{
				wear = tire.Rating.WearRating.WearPattern;
				ratingColor = tire.Rating.WearRating.RatingLevel == ERatingLevel.Bad ? Colors.BadRed : Colors.MarginalYellow;
			}

			btnWornBoth.FlatAppearance.CheckedBackColor = ratingColor;
			btnWornCenter.FlatAppearance.CheckedBackColor = ratingColor;
			btnWornLeft.FlatAppearance.CheckedBackColor = ratingColor;
			btnWornRight.FlatAppearance.CheckedBackColor = ratingColor;

			btnWornBoth.Checked = wear == (EWearPattern)(btnWornBoth.Tag ?? -1);
			btnWornCenter.Checked = wear == (EWearPattern)(btnWornCenter.Tag ?? -1);
			btnWornLeft.Checked = wear == (EWearPattern)(btnWornLeft.Tag ?? -1);
			btnWornRight.Checked = wear == (EWearPattern)(btnWornRight.Tag ?? -1);
		}

		/// <summary>
		/// Cycles the wear rating. Clicking a pattern other than the current one sets it to
		/// Marginal. Clicking the current pattern steps Marginal to Bad, and Bad to None with the
		/// pattern cleared. Any other current level gives Marginal.
		/// </summary>
		private void wearButtons_Click(object sender, EventArgs e)
		{
			try
			{
				if (sender is Control btn)
				{
					if (btn.Tag is EWearPattern wear)
					{
						if (Tire != null)
						{
							ERatingLevel level = ERatingLevel.Marginal;

							if (Tire.Rating.WearRating.WearPattern == wear)
							{
								switch (Tire.Rating.WearRating.RatingLevel)
								{
									case ERatingLevel.Marginal:
										level = ERatingLevel.Bad;
										break;

									case ERatingLevel.Bad:
										level = ERatingLevel.None;
										wear = EWearPattern.None;
										break;
								}
							}

							Controller.Instance.SetTireWearPattern(Tire, wear, level, true);

							BeginUpdateTireRatingControls();
						}
					}
				}
			}
			catch (Exception ex)
			{
				GuiController.HandleErrors(ex);
			}
		}
		#endregion Buttons 

		#region DepthLineView
		/// <summary>
		/// Selecting a point stores its depth as the manual result at once. Deselecting, index -1,
		/// restores the snapshot taken at SectorMpoint assignment. The flag makes the following
		/// left MouseUp on the depth line be skipped once.
		/// </summary>
		private void depthLineView_SelectedPointChanged(object sender, EventArgs e)
		{
			try
			{
				this.ignoreNextMouseUpLeft = true;
				SectorEdit secState = sectorEditer;
				if (secState != null)
				{
					if (depthLineView.SelectedPointIndex > -1)
					{
						if (depthLineView.DepthLine?.Line != null)
						{
							float posDepthValue = depthLineView.DepthLine.Line[depthLineView.SelectedPointIndex].DepthValue;
							secState.NewResult = new SectorAreaResult
							{
								CalcType = ECalcType.Manually,
								ValueRaw = posDepthValue
							};
							tireBox.Invalidate();
						}
					}
					else
					{
						sectorEditer?.RecoveryOldStates();
					}
				}
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}

		/// <summary>
		/// Clicking a different sector accepts the current edit if a point is selected, otherwise
		/// ends it, and then starts editing the clicked sector. Clicking the active sector or
		/// outside any sector accepts.
		/// </summary>
		private void DepthLineView_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				if (e.Button == MouseButtons.Left)
				{
					if (ignoreNextMouseUpLeft)
					{
						this.ignoreNextMouseUpLeft = false;
						return;
					}
					TreadSector otherSector = depthLineView.FindSectorByControlPos(e.Location);

					if (otherSector != null && otherSector != ActiveSector)
					{
						if (this.IsEditActive)
						{
							if (depthLineView.SelectedPointIndex > -1)
							{
								this.AcceptEdit(); //Accept Point Selection
							}
							else
							{
								this.EndEdit();
							}
						}
						this.StartEdit(otherSector);
					}
					else
					{
						AcceptEdit();
					}

					this.UpdateGui();
				}
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}

		private void depthLineView_Paint(object sender, PaintEventArgs e)
		{

			TreadSector activeSect = this.ActiveSector;
			if (activeSect != null)
			{
				Rectangle secItemCtlArea = Rectangle.Round(this.depthLineView.GetControlAreaFromSector(activeSect));
				// The extra pixel of width keeps a rounding gap at the sector's right edge
				// undimmed.
				secItemCtlArea.Width += 1;

				using (SolidBrush unlightenedBrush = new SolidBrush(Color.FromArgb(130, Color.White)))
				{
					e.Graphics.FillRectangle(unlightenedBrush, ClientRectangle.X, ClientRectangle.Y, secItemCtlArea.Left, ClientRectangle.Height);
					e.Graphics.FillRectangle(unlightenedBrush, secItemCtlArea.Right, ClientRectangle.Y, ClientRectangle.Width - secItemCtlArea.Right, ClientRectangle.Height);
				}
			}
		}

		private void SplitView_SplitterMoved(object sender, SplitterEventArgs e)
		{
			// Inverse of the OnLoad calculation: a height of 500 and a distance of 350 store 0.3.
			GuiSettings.Default.DepthLineViewSizePercentage = 1.0f - (float)splitView.SplitterDistance / splitView.Height;
		}

		/// <summary>
		/// Applies the implausible result of the edited sector, then ends the edit.
		/// </summary>
		private void tbtnValidateTreadDepth_Click(object sender, EventArgs e)
		{
			try
			{
				if (this.sectorEditer != null)
				{
					this.ApplyUnplausibleSectorResult(this.sectorEditer.Sector);
					EndEdit();
				}
			}
			catch (Exception ex)
			{
				FormMessageHandler.HandleError(ex);
			}
		}
		#endregion DepthLineView
	}
}
