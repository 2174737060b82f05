/*
 * Finds a tire's running tread and splits it into sectors, measures tread depths, rates single
 * tires and the whole vehicle, orients device scan data, and caches derived maps and images per
 * map. Tread analysis runs GetTreadArea on the envelope from GetEnvelope, then
 * SetDefaultTreadSectors. It then builds a SectorsMeasurePoint, which the TreadAnalyser fills
 * using the depth map from GetOrCreateDepthMap. RateTire reads that measure point and computes it
 * first if it is missing, so rating works on a tire that has not been analysed yet. Envelopes,
 * depth maps and rendered images are cached and rebuilt only when missing or when their size no
 * longer matches the map.
 */
using LANNELIO;
using LANNELIO.Algorithms.Wrapper;
using LANNELIO.Devices;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading.Tasks;
using Tirescan.Data;
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable UnusedMember.Global
// ReSharper disable EventNeverSubscribedTo.Global
// ReSharper disable LocalVariableHidesMember
namespace Tirescan.Core
{
	/// <inheritdoc />
	/// <summary>
	/// Handles map- and mapping-relevant stuff and provides public accessed methods for initializing
	/// new maps.
	/// </summary>
	public sealed partial class Controller : IDisposable
	{
		#region envelope/running surface

		/// <summary>
		/// Returns false with an empty tetragon and an angle of 90 when there is no envelope or no
		/// tread is found. It returns true even when the found area is invalid, so callers must
		/// check IsValid themselves. A valid area keeps its found left and right edges, but gets a
		/// vertical band centred on the envelope height.
		/// </summary>
		private bool GetTreadArea(EnvelopeMap tireEnvelope, out TetragonF treadArea, out float treadAngle)
		{
			if (tireEnvelope != null && TireTreadFinder.FindTread(tireEnvelope, out TetragonF tireTreadArea, MinFlankAngle, out float tireTreadAngle)) {
				if (tireTreadArea.IsValid) {
					// The band height is a share of the envelope rows, capped in millimetres via
					// FactorY. For example, 400 rows at 0.5 gives 200 rows; at 0.5 mm per row that
					// is 100 mm, so an 80 mm cap cuts it to 160 rows.
					int height = (int)(tireEnvelope.Height*TreadAreaHeightPercentage);
					if (height*tireEnvelope.FactorY > TreadAreaHeightMaxMm) {
						height = (int)(TreadAreaHeightMaxMm / tireEnvelope.FactorY);
					}
					// Centring the band: with 400 rows and a 160-row band, top = round(240/2) =
					// 120 and bottom = 400 - 120 = 280.
					int top = (int)Math.Round((tireEnvelope.Height-height)/2f);
					int bottom = tireEnvelope.Height - top;
					tireTreadArea.TopLeft = new PointF(tireTreadArea.TopLeft.X, top);
					tireTreadArea.TopRight = new PointF(tireTreadArea.TopRight.X, top);
					tireTreadArea.BottomLeft = new PointF(tireTreadArea.BottomLeft.X, bottom);
					tireTreadArea.BottomRight = new PointF(tireTreadArea.BottomRight.X, bottom);
				}

				treadArea = tireTreadArea;
				treadAngle = tireTreadAngle;
				return true;
			}

			treadArea = new TetragonF();
			treadAngle = 90;
			return false;
		}


		#endregion

		#region Tire Sectors

		/// <summary>
		/// Entfernt die Sektorenbereiche der übergebenen Datenklasse <see cref="tire"/> und benachrichtigt darüber
		/// </summary>
		/// <param name="tire">: das Daten-Objekt, dessen Sektorenbereiche entfernt werden sollen</param>
		public void ClearTireZones(BaseTireMap tire) {
			// Always notifies listeners, unless notifications are globally disabled.
			ClearTireSectors(tire, true);
		}

		/// <summary>
		/// Clears by storing a null measure point, which only removes the existing sector measure
		/// points.
		/// </summary>
		public void ClearTireSectors(BaseTireMap tire, bool notify)
		{
			if (tire == null) {
				return;
			}

			SetSectorsMeasurePoint(tire, null);

			// DisableMapDataNotification suppresses the event even when the caller asks for it.
			if (notify && !DisableMapDataNotification) {
				TireSectorsChanged?.Invoke(this, new MapEventArgs(tire));
			}
		}

		/// <summary>
		/// Values come from the application settings and the rating flags. When shoulder limiting
		/// is off, the shoulder area covers the full normalised range 0 to 1.
		/// </summary>
		public SectorParams CreateDefaultSectorParams()
		{
			return new SectorParams {
				TreadOffset = Properties.Settings.Default.TreadDepthOffset,
				ShoulderOffset = Properties.Settings.Default.ShoulderDepthOffset,
				ShoulderArea = Properties.Settings.Default.EnableLimitShoulderArea
					? RangeF.FromBeginEnd(Properties.Settings.Default.ShoulderAreaBegin, Properties.Settings.Default.ShoulderAreaEnd)
					: new RangeF(0, 1),
				TreadTakeHighestValue = TreadRatingTakeHighestValue,
				ShoulderForceTakeHighestValue = ShoulderRatingTakeHighestValue,
				ShoulderAutoForceHighestValueByTreadDiff = Properties.Settings.Default.ShoulderAutoForceHighestValueByTreadDiff,
				CenterGrooveMaxDeviation = Properties.Settings.Default.GrooveMaxDeviation,
			};
		}

		/// <summary>
		/// Only toggles the Enabled flags of both shoulder sectors of the stored measure point. It
		/// recomputes nothing and raises no event, and does nothing when no sector measure point
		/// exists.
		/// </summary>
		public void SetShoulderSectorsEnabled(BaseTireMap tire, bool enabled)
		{
			if (tire == null) {
				return;
			}

			var mpoint = GetSectorsMeasurePoint(tire);
			if (mpoint == null) {
				return;
			}

			mpoint.Sectors.InnerShoulderSector.Enabled = enabled;
			mpoint.Sectors.OuterShoulderSector.Enabled = enabled;
		}
		/// <summary>
		/// SetDefaultTreadSectors also writes tire.RunningTreadArea, which the validity check below
		/// and CreateDepthLineParams then read. An empty tire, or one with no valid tread area,
		/// leaves mpoint null, so the call below only clears the old sector data.
		/// </summary>
		public void CalculateTreadDepths(BaseTireMap tire)
		{
			if (tire == null) {
				return;
			}

			SectorsMeasurePoint mpoint = null;

			if (!tire.IsEmpty) {
				SetDefaultTreadSectors(tire, out var sectors);
				if (tire.RunningTreadArea.IsValid) {
					mpoint = new SectorsMeasurePoint(sectors, tire.InnerOuterPosition) {
						GrooveParams = DefaultGrooveParams,
						DepthLineParams = CreateDepthLineParams(tire),
						SectorParams = CreateDefaultSectorParams(),
					};
				}
			}

			CalculateTreadDepths(tire, mpoint);
		}

		/// <summary>
		/// The analyser fills the measure point's depths before it is stored. GetOrCreateDepthMap
		/// may build a depth map and raise the depth-map event on the way.
		/// </summary>
		public void CalculateTreadDepths(BaseTireMap tire, SectorsMeasurePoint mpoint)
		{
			if (tire == null) {
				return;
			}

			if (mpoint != null) {
				var analyser = new TreadAnalyser(tire, GetOrCreateDepthMap(tire));
				analyser.CalculateTreadDepthsAuto(mpoint, DefaultTreadDepthsAnalyseParams);
			}

			SetSectorsMeasurePoint(tire, mpoint);
		}

		public Groove[] GetAllTreadGrooves(BaseTireMap tire)
		{
			return GetAllTreadGrooves(tire, DefaultGrooveParams);
		}

		/// <summary>
		/// Grooves are searched in the cached depth map, which is built first if it is missing or
		/// has the wrong size.
		/// </summary>
		public Groove[] GetAllTreadGrooves(BaseTireMap tire, GrooveParams param)
		{
			return TreadAnalyser.GetTreadGrooves(tire, GetOrCreateDepthMap(tire), param);
		}

		/// <summary>
		/// Replaces every SectorsMeasurePoint on the tire with the given one. Passing null just
		/// removes them.
		/// </summary>
		public void SetSectorsMeasurePoint(BaseTireMap tire, SectorsMeasurePoint mpoint)
		{
			if (tire == null) {
				return;
			}

			var measurePoints = tire.MeasurePoints.OfType<SectorsMeasurePoint>();
			if(measurePoints.Any()) {
				// The matches are copied into an array first, because removing items while
				// enumerating the lazy OfType query would change the collection being iterated.
				foreach (var measurePoint in measurePoints.ToArray()) {
					tire.MeasurePoints.Remove(measurePoint);
				}
			}
			if (mpoint != null) {
				tire.SetTreadDepths(mpoint);
			}
		}

		public static SectorsMeasurePoint GetSectorsMeasurePoint(BaseTireMap tire)
		{
			return tire?.GetTreadDepths();
		}

		/// <summary>
		/// Berechnet die Koordinaten der Sektorenbeiche der übergeben <see cref="tire"/> neu und überträgt diese in
		/// <see cref="sectors"/>
		/// </summary>
		/// <param name="tire">: Reifendaten, für die die Sektorenkoordinaten neu berechnet werden sollen</param>
		/// <param name="sectors">:  Rückgabe für die berechneten Sektorenbereichen</param>
		private void SetDefaultTreadSectors(BaseTireMap tire, out TireTreadSectors sectors)
		{
			sectors = new TireTreadSectors();
			if (tire == null) {
				return;
			}

			// The tread angle is discarded. On failure the tire's running tread area is reset to
			// an empty tetragon, and the sectors keep their defaults.
			if (!GetTreadArea(GetEnvelope(tire), out var treadArea, out var _) || !treadArea.IsValid) {
				tire.RunningTreadArea = Tetragon.Round(new TetragonF());
				return;
			}
			tire.RunningTreadArea = Tetragon.Round(treadArea);
			var testArea = Rectangle.Round(tire.RunningTreadArea.ToRectangle());

			// Both shoulders get the same share of the width, and the rest is split in three. For
			// example, width 500 at 0.1 gives shoulders of 50, tread sectors of round(400/3) =
			// 133, and a centre of 500 - 100 - 266 = 134.
			var shoulderWidth = (int)Math.Round(testArea.Width * ZoneShoulderPercentage);
			var treadWidth = (int)Math.Round((testArea.Width - shoulderWidth * 2) / 3f);

			// For an outer-oriented tire the inner shoulder sits at the right edge; for an
			// inner-oriented tire it sits at the left edge. The centre sector always fills the gap
			// between the two tread sectors.
			if (tire.InnerOuterPosition == EInnerOuterPos.Outer) {
				sectors.InnerShoulderSector.AreaIdx = new Rectangle(testArea.Right - shoulderWidth, testArea.Y, shoulderWidth, testArea.Height);
				sectors.InnerTreadSector.AreaIdx = new Rectangle(sectors.InnerShoulderSector.AreaIdx.Left - treadWidth, testArea.Y, treadWidth, testArea.Height);
				sectors.OuterShoulderSector.AreaIdx = new Rectangle(testArea.Left, testArea.Y, shoulderWidth, testArea.Height);
				sectors.OuterTreadSector.AreaIdx = new Rectangle(sectors.OuterShoulderSector.AreaIdx.Right, testArea.Y, treadWidth, testArea.Height);
				sectors.CenterTreadSector.AreaIdx = Rectangle.FromLTRB(sectors.OuterTreadSector.AreaIdx.Right, testArea.Y, sectors.InnerTreadSector.AreaIdx.Left, testArea.Bottom);
			} else if (tire.InnerOuterPosition == EInnerOuterPos.Inner) {
				sectors.InnerShoulderSector.AreaIdx = new Rectangle(testArea.Left, testArea.Y, shoulderWidth, testArea.Height);
				sectors.InnerTreadSector.AreaIdx = new Rectangle(sectors.InnerShoulderSector.AreaIdx.Right, testArea.Y, treadWidth, testArea.Height);
				sectors.OuterShoulderSector.AreaIdx = new Rectangle(testArea.Right - shoulderWidth, testArea.Y, shoulderWidth, testArea.Height);
				sectors.OuterTreadSector.AreaIdx = new Rectangle(sectors.OuterShoulderSector.AreaIdx.Left - treadWidth, testArea.Y, treadWidth, testArea.Height);
				sectors.CenterTreadSector.AreaIdx = Rectangle.FromLTRB(sectors.InnerTreadSector.AreaIdx.Right, testArea.Y, sectors.OuterTreadSector.AreaIdx.Left, testArea.Bottom);
			} else {
				// With an undefined position only this message is written; the sectors keep their
				// default areas but still get the NotDefined orientation below.
				Console.WriteLine(@"Failed to create default sectors. InnerOuterPosition is not defined");
		}

			foreach(var sector in sectors) {
				sector.Orientation = tire.InnerOuterPosition;
			}
		}

		public Task CalculateTreadDepthsAsync(TireMap tire)
		{
			// Runs the whole analysis on a thread-pool thread.
			return Task.Run(() => CalculateTreadDepths(tire));
		}

		#endregion

		#region tire rater

		public async Task RateTireAsync(BaseTireMap tire, bool keepManualRatings = true)
		{
			await Task.Run(() => RateTire(tire, keepManualRatings));
		}

		/// <summary>
		/// When the tire's own rating parameters are empty, defaults are created. They are stored
		/// on the project when it is a TireMapProject.
		/// </summary>
		public void RateTire(BaseTireMap tire, bool keepManualRatings = true)
		{
			if (tire == null) {
				return;
			}

			var ratingParams = tire.Rating.GetTireRatingParams();

			if (ratingParams.IsEmpty) {
				ratingParams = CreateTireRatingParams();
				if (tire.Project is TireMapProject project) {
					project.RatingParams = ratingParams;
				}
			}

			RateTire(tire, ratingParams, keepManualRatings);
		}

		private void RateTire(BaseTireMap tire, TireRatingParams ratingParams, bool keepManualRatings)
		{
			if (tire == null) {
				return;
			}

			// A per-tire lock serialises concurrent ratings of the same tire, for example from
			// RateCompleteVehicle's parallel loop. Wait blocks until the lock is free.
			using (var hLock = PartialLock.GetOrCreateLock(tire)) {
				hLock.Wait();

				var mpoint = GetSectorsMeasurePoint(tire);
				// Tread depths are computed on demand. mpoint can still be null afterwards, for an
				// empty tire or one with no tread area, so the sectors are passed
				// null-conditionally.
				if (mpoint == null) {
					CalculateTreadDepths(tire);
					mpoint = GetSectorsMeasurePoint(tire);
				}

				var rater = new TreadRater {
					ShoulderAnalysisEnabled = true,
					DotAgeCheckEnabled = DotAgeCheckEnabled,
				};

				rater.CreateSectorRating(tire.Rating, mpoint?.Sectors, ratingParams, keepManualRatings);

				var tireParam = new GeneralTireRatingParams
				{
					MarginalDotYearAge = MarginalDotYearAge,
					CriticalDotYearAge = CriticalDotYearAge
				};

				// The general rating applies the DOT age thresholds. The change event is raised
				// while the tire lock is still held.
				rater.RateTireGeneral(tire, tireParam);
				OnTireRatingChanged(tire);
		}
		}

		#endregion

		#region threads

		/// <summary>
		/// Blinkt (signal für Anwender wartet auf neue Messung)
		/// </summary>
		public void SignalAttention(Device device)
		{
			if (device == null) {
				return;
			}

			// Only this signal catches and logs device exceptions; the other signal methods let
			// them propagate to the caller.
			try {
				// lockSignals serialises all signal calls, so two devices or threads never drive
				// signals at the same time.
				lock (lockSignals) {
					device.SignalAttention();
				}
			}catch(Exception e) {
				Log(e, ELogType.Error);
				}
			}

		public void SignalOk(Device device)
		{
			if (device == null) {
				return;
			}

			lock (lockSignals) {
				device.SignalOk();
		}
	}

		public void SignalError(Device device)
		{
			if (device == null) {
				return;
			}

			lock (lockSignals) {
				device.SignalError();
		}
		}

		public void SignalMeasurementBegin(Device device)
		{
			if (device == null) {
				return;
			}

			lock (lockSignals) {
				device.SignalMeasurementBegin();
			}
		}

		public void SignalMeasurementEnd(Device device)
		{
			if(device == null) {
				return;
			}

			lock (lockSignals) {
				device.SignalMeasurementEnd();
		}
		}

		#endregion

		#region ratings

		public void SetVisualInspection(TireMap tire, VisualInspection defect)
		{
			if (tire == null || defect == null) {
				return;
			}

			// A defect without info text gets its display name as text. Note is read into a local,
			// changed and assigned back, so the change reaches the defect.
			if (!defect.Note.HasInfoText) {
				var note = defect.Note;
				note.InfoText = new FixText(defect.CreateDisplayName());
				defect.Note = note;
			}
			tire.Rating.VisualInspections.Add(defect);
			OnTireRatingChanged(tire);
		}

		#region Methods-General
		public void ClearVisualInspections(TireMap tire)
		{
			if (tire == null) {
				return;
			}

			tire.Rating.VisualInspections.Clear();
			OnTireRatingChanged(tire);
		}

		public bool RemoveVisualInspection(TireMap tire, string name)
		{
			if (tire == null) {
				return false;
			}

			// Listeners are notified only when an entry with that name was actually removed.
			if (!tire.Rating.VisualInspections.Remove(name)) {
				return false;
			}

			OnTireRatingChanged(tire);
			return true;
		}

		public bool RemoveVisualInspection(TireMap tire, VisualInspection defect)
		{
			if (tire == null || defect == null) {
				return false;
			}

			// Returns false without notifying when the defect was not in the list.
			if (!tire.Rating.VisualInspections.Remove(defect)) {
				return false;
			}

			OnTireRatingChanged(tire);
			return true;
		}

		public void SetRdksStatus(TireMap tire, ERdksStatus status)
		{
			if(tire == null) {
				return;
		}

			// Changing the status triggers a full re-rating, which keeps manual ratings by
			// default.
			tire.RdksStatus = status;
			RateTire(tire);
		}
		#endregion

		#region vehicle rating

		public Task RateCompleteVehicleAsync(TireMapProject project, bool keepManualRatings, bool calculateTreadDepths = false)
		{
			return Task.Run(() => RateCompleteVehicle(project, keepManualRatings, calculateTreadDepths));
		}

		public void RateCompleteVehicle(TireMapProject project, bool keepManualRatings, bool calculateTreadDepths = false)
		{
			if (project == null) {
				return;
			}

			// Tires are processed in parallel; per-tire locking inside RateTire protects each
			// tire. Parallel.ForEach returns only after every tire is done, so the vehicle rating
			// below sees all tire ratings.
			Parallel.ForEach(GetAllTires(project, true), (tire) => {
				if (calculateTreadDepths) {
					CalculateTreadDepths(tire);
				}
				RateTire(tire, keepManualRatings);
			});
			RateVehicle(project);
			}

		public void RateVehicle()
		{
			RateVehicle(Project as TireMapProject);
		}

		public void RateVehicle(TireMapProject project)
		{
			if (project == null) {
				return;
			}
			// lockVehicleRating serialises vehicle ratings, so concurrent calls replace
			// project.Rating one after the other.
			lock (lockVehicleRating) {
				var rating = VehicleRater.CreateVehicleRating(project, new VehicleRatingParams {
					AllowVehicleRecommendations = AllowVehicleRecommendations
				});

				project.Rating = rating;
			}
		}

		public Task RateVehicleAsync(TireMapProject project)
		{
			return Task.Run(() => RateVehicle(project));
		}

		public void ClearVehicleRating(bool clearTireRatings = false)
		{
			ClearVehicleRating(Project as TireMapProject, clearTireRatings);
		}

		/// <summary>
		/// A null project is ignored. Tire ratings are cleared only on request, and then only their
		/// automatic parts.
		/// </summary>
		public void ClearVehicleRating(TireMapProject project, bool clearTireRatings = false)
		{
			if (project != null) {
				project.Rating = null;

				if (clearTireRatings) {
					foreach (var tire in project.Tires) {
						ClearTireRating(tire, true);
					}
				}
		}
		}

		/// <summary>
		/// Passing true keeps manual ratings and clears only automatic ones.
		/// </summary>
		public void ClearTireRating(BaseTireMap tire, bool automaticOnly)
		{
			tire?.Rating.Clear(automaticOnly);
			OnTireRatingChanged(tire);
		}

		#endregion

		#endregion

		/// <summary>
		/// The change event names the destination map, since that is the one whose data changed.
		/// </summary>
		public void CopyMapDataTo(RasteredMap src, RasteredMap dest)
		{
			src.CopyTo(dest);
			RaiseMapDataChanged(new MapEventArgs(dest));
		}

		/// <summary>
		/// Tiere in reifenstapel auftrennen
		/// </summary>
		/// <param name="map">: das Eingangsobjekt, welches die Reifenübergänge 'enthält'</param>
		/// <param name="separationsOut">: der von der Methode berechnete Inhalt</param>
		/// <param name="expectedSeparationCount">: die gewünschte Anzahl von Separationen; ent-
		/// sprechendes Ergebnis ist als Funktionsrückgabewert verfügbar</param>
		/// <returns>Flag, ob die Anzahl von gefundenen Separationen der gewünschten entspricht</returns>
		public static bool FindSeparations(RasteredMap map, out MapSeparations separationsOut, int expectedSeparationCount)
		{
			// A null or empty map yields empty separations and false.
			if (map == null || map.IsEmpty) {
				separationsOut = new MapSeparations(map, null);
				return false;
			}
			var separator = new TiresSeparator();
			separator.FindSeparations(map, out separationsOut);
			// True only when the number of separations found equals the expected count; the
			// separations are returned either way.
			return separationsOut.SeparationsCount == expectedSeparationCount;
		}

		public static void SeparateTireStack(MapSeparations separations, RasteredMap[] maps)
		{
			if (maps == null) {
				return ;
			}

			TiresSeparator.Separate(separations, maps);
		}

		/// <summary>
		/// For the listed project types, a left axle side maps to Outer and a right side to Inner.
		/// Custom projects always use Outer, and anything else gives NotDefined.
		/// </summary>
		public EInnerOuterPos GetTireDataTargetOrientation(TireMapProject project, TirePosition tirePosition)
		{
			EInnerOuterPos innerOuterPos;
			if ((project is PkwProject4W || project is LkwProject || project is SingleTireProject) &&
				(tirePosition.AxlePos == ESide.Left || tirePosition.AxlePos == ESide.Right)) {
				innerOuterPos = tirePosition.AxlePos == ESide.Left ? EInnerOuterPos.Outer : EInnerOuterPos.Inner;
			} else if (project is CustomTireProject) {
				innerOuterPos = EInnerOuterPos.Outer;
			} else {
				innerOuterPos = EInnerOuterPos.NotDefined;

			}
			return innerOuterPos;
		}

		/// <summary>
		/// Orientiert die Messdaten-Klasse <see cref="tire"/> entsprechend den Gerätemessrichtungseigenschaften in <see cref="measurementDevice"/>
		/// </summary>
		/// <param name="tire">: der TireMap zu den Messdaten</param>
		/// <param name="project">: das Projekt, in dem die Messdaten bereitgestellt wurden</param>
		/// <param name="measurementDevice">: Messgerät, von dem die Messdaten stammen</param>
		public void OrientateDeviceTireData(BaseTireMap tire, TireMapProject project, Device measurementDevice)
		{
			// Uses the tire's own stored location as its position.
			if (tire == null) {
				return;
			}

			OrientateDeviceTireData(tire, tire.GetLocation(), project, measurementDevice);
		}

		/// <summary>
		/// Orientiert die Messdaten-Klasse <see cref="tireData"/> entsprechend den Gerätemessrichtungseigenschaften in <see cref="measurementDevice"/>
		/// </summary>
		/// <param name="tireData">: die Messdatenklasse, hier auch direkt das Ergebnis</param>
		/// <param name="position">: Position des Reifens im Fahrzeug</param>
		/// <param name="project">: das Projekt, in dem die Messdaten bereitgestellt wurden</param>
		/// <param name="measurementDevice">: Messgerät, von dem die Messdaten stammen</param>
		public void OrientateDeviceTireData(BaseTireMap tireData, TirePosition position, TireMapProject project, Device measurementDevice)
		{
			if (tireData == null || measurementDevice == null) {
				return;
			}

			var orientation = measurementDevice.GetTireDataOrientation(position);
			var goalOrientation = GetTireDataTargetOrientation(project, position);

			// Without a target from the project, the target follows the side the device scan
			// begins on.
			if (goalOrientation == EInnerOuterPos.NotDefined) {
				if (orientation.BeginsInner()) {
					goalOrientation = EInnerOuterPos.Inner;
				} else if (orientation.BeginsOuter()) {
					goalOrientation = EInnerOuterPos.Outer;
				} else {
					goalOrientation = EInnerOuterPos.NotDefined;
				}
			}

			// Lying scans are turned a quarter turn, clockwise or counter-clockwise depending on
			// the start side. Upright scans are turned a half turn only when they start on the
			// opposite side from the target.
			if (goalOrientation == EInnerOuterPos.Outer) {
				if (orientation.IsLying()) {
					if (orientation.BeginsOuter()) {
						RotateTire(tireData, ERotation.Rotate270);
					} else if (orientation.BeginsInner()) {
						RotateTire(tireData, ERotation.Rotate90);
					}
				} else if (orientation.BeginsInner()) {
					RotateTire(tireData, ERotation.Rotate180);
				}
				tireData.InnerOuterPosition = EInnerOuterPos.Outer;
			} else if (goalOrientation == EInnerOuterPos.Inner) {
				if (orientation.IsLying()) {
					if (orientation.BeginsInner()) {
						RotateTire(tireData, ERotation.Rotate270);
					} else if (orientation.BeginsOuter()) {
						RotateTire(tireData, ERotation.Rotate90);
					}
				} else if (orientation.BeginsOuter()) {
					RotateTire(tireData, ERotation.Rotate180);
				}
				tireData.InnerOuterPosition = EInnerOuterPos.Inner;
			} else {
				// With no target, a lying scan is always turned 90 degrees, and the position is
				// taken from the start side as it is.
				if (orientation.IsLying()) {
					RotateTire(tireData, ERotation.Rotate90);
				}

				if (orientation.BeginsInner()) {
					tireData.InnerOuterPosition = EInnerOuterPos.Inner;
				} else if (orientation.BeginsOuter()) {
					tireData.InnerOuterPosition = EInnerOuterPos.Outer;
				} else {
					tireData.InnerOuterPosition = EInnerOuterPos.NotDefined;
				}
			}

			// The mirror is applied after the rotation, so it acts on the already-rotated axes.
			if (orientation.IsFlipped()) {
				ReflectMap(tireData, true, false);
			}
		}

		private MapAddition GetMapAdditions(IBaseMap map)
		{
			return mapAdditions.GetAdditions(map);
		}

		#region Envelope


		public EnvelopeMap GetEnvelope(IEnvelope map)
		{
			if (map == null) {
				return null;
			}

			// Locking on the map keeps concurrent callers from building the envelope twice. The
			// map must be a RasteredMap, or the casts throw.
			lock (map) {
				// The envelope is rebuilt when missing, or when its length no longer matches the
				// map, for example after the map data was replaced. Non-positive step widths are
				// filled with the configured defaults first.
				if (map.Envelope == null || ((RasteredMap)map).Length != map.Envelope.Length) {
					if (map.EnvStepWidthAxial <= 0) {
						map.EnvStepWidthAxial = StepWidthEnvelopeAxialMM;
					}
					if (map.EnvStepWidthRadial <= 0) {
						map.EnvStepWidthRadial = StepWidthEnvelopeRadialMM;

					}
					CreateEnvelope((RasteredMap)map);
				}
			}

			return map.Envelope;
		}

		public Task<EnvelopeMap> GetEnvelopeAsync(IEnvelope map)
		{
			return Task.Run(() => GetEnvelope(map));
		}

		public void ClearEnvelope(IEnvelope map)
		{
			// Nothing is raised when there was no envelope to clear.
			if (map == null || map.Envelope == null) {
				return;
			}

			map.Envelope = null;
			RaiseMeasurePointsDataChanged(new MapEventArgs((RasteredMap)map));
		}
		#endregion

		#region additions

		/// <summary>
		/// Drops the envelope, the sector data (with notification), all cached additions and the
		/// automatic ratings, keeping manual ratings.
		/// </summary>
		public void ClearTireAdditions(BaseTireMap tire)
		{
			ClearEnvelope(tire);
			ClearTireZones(tire);
			mapAdditions.RemoveMap(tire);
			ClearTireRating(tire, true);
		}
		#endregion

		public void SetDepthMap(RasteredMap map, RasteredMap depthMap)
		{
			if (map == null) {
				return;
		}

			RasteredMap oldDepthMap = null;
			// The store and event are skipped only when no earlier depth map was found and the new
			// one is null as well.
			if (((!mapAdditions.TryGet(map, "DepthMap", ref oldDepthMap) && depthMap != null)) || (oldDepthMap != null || depthMap != null)) {
				mapAdditions.Set(map, "DepthMap", depthMap);
				TeadDepthMapDataChanged?.Invoke(this, new MapEventArgs(map));
			}
		}

		public RasteredMap GetOrCreateDepthMap(RasteredMap map)
		{
			if (map == null) {
				return null;
			}

			// The depth map is cached per map under the key DepthMap, and is rebuilt when its size
			// differs from the map's size.
			var depthMap = mapAdditions.Get<RasteredMap>(map, "DepthMap");

			if (depthMap == null || depthMap.Width != map.Width || depthMap.Height != map.Height) {
				depthMap = CreateDepthMap(map);
				SetDepthMap(map, depthMap);
			}

			return depthMap;
		}

		/// <summary>
		/// When the running tread area is valid, the line area spans the full width and the tread
		/// band as fractions of the tire height, rounded to two decimals. For example, Y 120 and
		/// height 160 on a 400-row tire give (0, 0.3, 1, 0.4).
		/// </summary>
		public DepthLineParam CreateDepthLineParams(BaseTireMap tire)
		{
			var depthLineParams = DefaultDepthLineParam;
			if (tire != null) {
				if (tire.RunningTreadArea.IsValid) {
					var runningTreadArea = tire.RunningTreadArea.ToRectangle();
					depthLineParams.Area = new RectangleF(0, (float)Math.Round(runningTreadArea.Y / (float)tire.Height, 2), 1, (float)Math.Round(runningTreadArea.Height / (float)tire.Height, 2));
				}
			}
			return depthLineParams;
		}

		public bool CreateDepthLine(BaseTireMap tire, SectorsMeasurePoint sectorMpoint)
		{
			if(tire == null || sectorMpoint == null) {
				return false;
			}
			var analyser = new TreadAnalyser(tire, GetOrCreateDepthMap(tire));
			// Empty line parameters are filled from the tire's tread area before the line is
			// built. The result is true only when a line was produced.
			if (sectorMpoint.DepthLineParams.IsEmpty) {
				sectorMpoint.DepthLineParams = CreateDepthLineParams(tire);
			}
			sectorMpoint.DepthLine = analyser.CreateDepthline(sectorMpoint.DepthLineParams);
			return sectorMpoint.DepthLine != null;
		}

		/// <summary>
		/// The Create methods render a new image on each call; the Get methods cache the render per
		/// map under a fixed key.
		/// </summary>
		public FalseColorMapImage CreateFalseColorImage(RasteredMap map)
		{
			return MapImageRenderer.RenderFalseColorMapImage(map, InvalidColor);
		}

		public FalseColorMapImage CreateFalseColorImage(RasteredMap map, float min, float max)
		{
			return MapImageRenderer.RenderFalseColorMapImage(map, min, max, InvalidColor);
		}

		public FalseColorMapImage GetFalseColorImage(RasteredMap map)
		{
			var falseColorImage = mapAdditions.Get<FalseColorMapImage>(map, "FalseColorMapImage");

			// The cached image is not checked against the map's size or data; ClearTireAdditions
			// drops it together with the other additions.
			if (falseColorImage == null) {
				falseColorImage = MapImageRenderer.RenderFalseColorMapImage(map, InvalidColor);
				mapAdditions.Set(map, "FalseColorMapImage", falseColorImage);
			}
			return falseColorImage;
		}

		public GrayScaleMapImage CreateGrayscaleImage(RasteredMap map, float min, float max)
		{
			return MapImageRenderer.RenderGrayScaleMapImage(map, min, max, InvalidColor);
		}

		public GrayScaleMapImage GetGrayscaleImage(RasteredMap map)
		{
			var grayScaleImage = mapAdditions.Get<GrayScaleMapImage>(map, "GrayScaleMapImage");

			if (grayScaleImage == null) {
				grayScaleImage = MapImageRenderer.RenderGrayScaleMapImage(map, InvalidColor);
				mapAdditions.Set(map, "GrayScaleMapImage", grayScaleImage);
			}
			return grayScaleImage;
		}

		/// <summary>
		/// The depth map copies the source's size and scale factors, with values measured against
		/// the envelope, which is built first if needed.
		/// </summary>
		public RasteredMap CreateDepthMap(RasteredMap map)
		{
			if (map == null) {
				return null;
			}

			var depthMap = new RasteredMap();
			depthMap.Set(map.Width, map.Height, map.FactorX, map.FactorY, Measurement.MeasureAllDepth(map, GetEnvelope(map)));
			return depthMap;
		}

		#region measure

		public void CalculateMeasurePoint(RasteredMap map, ref IMeasure measurePt)
		{
			if (map == null || measurePt == null) return;

			// The dispatch compares exact runtime types, so a subclass of these measure types is
			// not matched, and any other type is ignored.
			if (measurePt.GetType() == typeof(MeasurePoint))
				MeasureRaw(map, (MeasurePoint)measurePt);
			else if (measurePt.GetType() == typeof(MeasurePointDepth))
				MeasureStraigth(map, (MeasurePointDepth)measurePt);
			else if (measurePt.GetType() == typeof(MeasureStampDepth))
				MeasureDepthStamp(map, (MeasureStampDepth)measurePt);
			else if (measurePt.GetType() == typeof(MeasurePointPt2Pt))
				MeasurePointToPoint(map, (MeasurePointPt2Pt)measurePt);

		}

		public static float PtPtDistance(PointF pt0, PointF pt1)
		{
			return PtPtDistance(pt0.X, pt0.Y, pt1.X, pt1.Y);
		}

		/// <summary>
		/// Euclidean distance; for example, (0,0) to (3,4) gives 5.
		/// </summary>
		public static float PtPtDistance(float x0, float y0, float x1, float y1)
		{
			return (float)Math.Sqrt(Math.Pow((x1 - x0), 2) + Math.Pow((y1 - y0), 2));
		}

		public void SetMeasurePointResult(RasteredMap map, IMeasure measurePt, IMeasureResult result)
		{
			if (map == null || measurePt == null) {
				return;
			}

			// Marking the map as changed lets the new result be picked up as unsaved data.
			measurePt.SetResult(result);
			map.HasChanges = true;
		}

		/// <summary>
		/// Rechnet den Rohmesswert für diese Messung aus
		/// </summary>
		/// <param name="map">Datenobjekt auf das sich die Messung bezieht</param>
		/// <param name="measurepoint">Messungsobjekt</param>
		public void MeasureRaw(RasteredMap map, MeasurePoint measurepoint)
		{
			float Z = map.GetZbyAbs(measurepoint.X, measurepoint.Y);
			// Invalid height values are stored as NaN, so the result never carries the invalid
			// marker.
			measurepoint.Result.Result.Value = Z != Coordinate.InvalidValue ? Z : float.NaN;
		}

		/// <summary>
		/// Messung für Profiltiefen (geradlinige Messung!)
		/// </summary>
		public float MeasureStraigth(RasteredMap map, PointF iPos)
		{
			// Depth is the envelope value minus the surface value at the same position. For
			// example, envelope 10.0 and surface 3.5 give 6.5.
			float result = map.GetZAt(iPos.X, iPos.Y);
			// Any invalid surface value, missing envelope or invalid envelope value gives NaN
			// instead of a depth.
			if (result == Coordinate.InvalidValue) {
				return float.NaN;
			}

			EnvelopeMap env = GetEnvelope(map);
			if (env == null) {
				return float.NaN;
			}

			float tire_stat = env[iPos.X, iPos.Y];
			if (tire_stat == Coordinate.InvalidValue) {
				return float.NaN;
			}

			return tire_stat - result;
		}

		#endregion
	}
}
