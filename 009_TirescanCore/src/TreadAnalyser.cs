/*
 * Estimates remaining tread depth for each sector of one tire from a rastered depth map, and
 * writes the results into the sectors of a measure point. CalculateTreadDepthsAuto is the entry
 * point. It can first find circumferential grooves and give at most one each to the inner, center
 * and outer sectors. Other auto sectors get a value from a depth line: one histogram-weighted
 * value per lane, built once and cached on the measure point. Values then pass plausibility checks
 * that compare each sector with its closest neighbour. Shoulders are evaluated last, because their
 * forced-highest rule reads the running tread results already set.
 */
using System.Drawing;
using LANNELIO;
using Tirescan.Data;
using Filters = LANNELIO.Algorithms.Wrapper.Filters;

namespace Tirescan.Core;

/// <summary>
/// Holds one tire map and its matching depth map for its whole lifetime; the constructor rejects
/// null for both, and every instance method reads them through Tire and DepthMap.
/// </summary>
internal class TreadAnalyser
{
	public BaseTireMap Tire
	{
		get;
	}

	public RasteredMap DepthMap
	{
		get;
	}

	/// <summary>
	/// Fraction of the largest depth-line value in a running tread sector; entries at or below the
	/// product are left out of the frequency averages, e.g. max 8.0 gives a cut-off of 5.6.
	/// </summary>
	private const float TREAD_VALUE_THRESHOLD_MIN_FACTOR = 0.7f;
	/// <summary>
	/// Same role as the tread factor for shoulder areas, but CalculateShoulderDepths also uses it
	/// as an absolute band around the shoulder depth when collecting AoiPoints, e.g. depth 3.0
	/// keeps pixels from 2.8 to 3.2.
	/// </summary>
	private const float SHOULDER_VALUE_THRESHOLD_MIN_FACTOR = 0.2f;

	public TreadAnalyser(BaseTireMap tire, RasteredMap depthMap)
	{
		this.Tire = tire ?? throw new ArgumentNullException(nameof(tire));
		this.DepthMap = depthMap ?? throw new ArgumentNullException(nameof(depthMap));
	}

	/// <summary>
	/// Writes groove results first and depth-line results second, so the later pass decides which
	/// one a center sector ends with. Shoulders come at the end. Returns without changes when the
	/// tire is empty or mpoint is null.
	/// </summary>
	public void CalculateTreadDepthsAuto(SectorsMeasurePoint mpoint, TreadDepthsAnalyseParams parameter)
	{
		if (this.Tire == null || this.DepthMap == null || this.Tire.IsEmpty || mpoint == null)
		{
			return;
		}

		var tire = this.Tire;
		var depthMap = this.DepthMap;
		// The same tread offset is copied into every groove and area result made below.
		var treadOffset = mpoint.SectorParams.TreadOffset;
		if (parameter.EnableGrooveAnalysis)
		{
			Groove[]? grooves = TreadAnalyser.GetTreadGrooves(tire, depthMap, mpoint.GrooveParams);
			// Each returned pair replaces that sector's Result with a groove result, without
			// looking at the sector's CalcMode.
			foreach (var groove in AssignGroovesToZones(mpoint.Sectors, grooves, tire))
			{
				var sector = groove.Key;
				var g = groove.Value;
				var res = new SectorGrooveResult()
				{
					CalcType = ECalcType.Auto,
					Groove = g,
					Offset = treadOffset
				};
				sector.Result = res;
			}
		}

		// Keeps the statistic set only for sectors whose result came from the depth line, so the
		// plausibility pass can switch their selection later; groove-based sectors never enter it
		// and are never retried.
		var sectorDepthValuesDict = new Dictionary<TreadSector, TreadDepthResultValues>();

		// Nur auswerten, wenn der Ablauf überhaupt aktiviert ist
		var tDepthSectors = mpoint.Sectors.GetRunningTreadSectors().Where(s => s.CalcMode == ECalcType.Auto);
		// The filtered query is lazy, so it runs again each time it is enumerated below and picks
		// up the CalcMode at that moment.
		if (tDepthSectors.Any())
		{
			// Built once per measure point and cached there. If it comes back null, the sector
			// statistics fall back to their empty-input values, -1 or 0.
			DepthLine depthLine = GetOrCreateDepthline(mpoint);

			foreach (var sector in tDepthSectors)
			{
				var group = sector.Result as SectorGrooveResult;
				// Non-center sectors that received a groove keep that groove result. The center
				// sector is always measured from the depth line and may then keep or replace its
				// groove.
				if (group == null || sector.SectorType == ETireSectors.Center) // No groove -> calculate result from depth line
				{
					// Bestimme die Restprofil-Tiefe im Bereich des Sektors
					var area = sector.AreaIdx;
					var values = CalculateSectorTreadDepthAuto(area, depthLine, TreadAnalyser.TREAD_VALUE_THRESHOLD_MIN_FACTOR);
					// Highest and Auto only set which of the stored statistics GetValue returns;
					// the choice itself is made inside TreadDepthResultValues.
					if (mpoint.SectorParams.TreadTakeHighestValue)
					{
						values.DepthSelection = TreadDepthResultValues.DepthSelectionType.Highest;
					}
					else
					{
						values.DepthSelection = TreadDepthResultValues.DepthSelectionType.Auto;
					}

					var res = new SectorAreaResult()
					{
						ValueRaw = values.GetValue(),
						CalcType = ECalcType.Auto,
						Offset = treadOffset
					};

					// Example with a center groove of 6.5: a line value of 7.0 and a limit of 1.0
					// give a deviation of 0.5, below the limit, so the groove result stays and the
					// sector is not recorded. A value of 7.8 replaces it. A limit of 0 always
					// replaces it.
					if (sector.SectorType == ETireSectors.Center && group != null)
					{
						if (res.ValueRaw < 0) // defekt, da keine Tiefe von der Galerie an dieser Stelle
						{
							continue;
						}

						if (mpoint.SectorParams.CenterGrooveMaxDeviation != 0)
						{
							var deviation = res.ValueRaw - group.Value; // Grooves are usually always lower than the calculated value
							if (deviation < mpoint.SectorParams.CenterGrooveMaxDeviation)
							{
								continue;
							}
						}
					}

					// Only sectors that reach this point are stored, so skipped center sectors are
					// left out of the retry below.
					sector.Result = res;
					sectorDepthValuesDict.Add(sector, values);
				}
			}

			// Überprüfe Tiefenwerte auf Plausibilität
			foreach (var sector in tDepthSectors)
			{
				// Retries only sectors whose current value came from the depth line. Auto and
				// Highest swap with each other. Any other selection is left as it is, and GetValue
				// then returns the same value.
				if (sector.Result != null
					&& !TreadAnalyser.IsSectorPlausible(sector, tDepthSectors, parameter.MaxTreadDelta)
					&& sectorDepthValuesDict.TryGetValue(sector, out TreadDepthResultValues? values))
				{
					// Old value and selection are both saved so a failed retry can restore the
					// sector exactly.
					float oldValue = sector.Result.ValueRaw;
					TreadDepthResultValues.DepthSelectionType selectionType = values.DepthSelection;
					Logger.Log($"Sector {sector.SectorType}: Tread depth {MeasureResultHelper.GetRoundedValue(oldValue, 2)}mm not plausible, trying other evaluation.");

					// Probiere anderen Ablauf aus
					if (values.DepthSelection == TreadDepthResultValues.DepthSelectionType.Auto)
					{
						values.DepthSelection = TreadDepthResultValues.DepthSelectionType.Highest;
					}
					else if (values.DepthSelection == TreadDepthResultValues.DepthSelectionType.Highest)
					{
						values.DepthSelection = TreadDepthResultValues.DepthSelectionType.Auto;
					}
					// The value is changed in place. Sectors checked later in this loop compare
					// against the new value, so the result can depend on sector order.
					sector.Result.ValueRaw = values.GetValue();

					if (TreadAnalyser.IsSectorPlausible(sector, tDepthSectors, parameter.MaxTreadDelta))
					{
						Logger.Log($"Sector {sector.SectorType}: New tread depth better ({MeasureResultHelper.GetRoundedValue(sector.Result.ValueRaw, 2)}mm).");
					}
					else
					{
						Logger.Log($"Sector {sector.SectorType}: New tread depth {MeasureResultHelper.GetRoundedValue(sector.Result.ValueRaw, 2)}mm not plausible, reset to old evaluation.");
						sector.Result.ValueRaw = oldValue;
						values.DepthSelection = selectionType;
					}
				}
			}

			// Überprüfe Ergebnisse auf mögliche Ausreißer
			if (parameter.EnablePlausibilityCheckAtTread)
			{
				// Flags every running tread sector that has a result, including manual ones. The
				// warning below lists only the auto sectors among them.
				TreadAnalyser.CheckTreadPlausibility(mpoint.Sectors, parameter);
				var unplausibles = tDepthSectors.Where(sector => sector.Result != null && sector.Result.IsNotPlausible);
				if (unplausibles.Any())
				{
					Logger.Log($"Tire {this.Tire.GetLocationString(true)} has unplausible results at {string.Join(", ", unplausibles.Select(r => r.SectorType))}.", ELogType.Warning);
				}
			}
		}

		// Schulterbereiche auswerten
		if (parameter.EnableShoulderAnalysis)
		{
			// Must run after the tread results above are final, since the shoulder rule reads the
			// smallest running tread depth.
			this.CalculateShoulderDepths(mpoint, parameter);
		}
	}

	/// <summary>
	/// Prüft ob ein Reifensektor Plausibel ist. Vergleicht nicht mit sich selbst sondern mit allen Reifensektoren in <paramref name="sectorsToCompare"/>.
	/// </summary>
	/// <exception cref="ArgumentNullException"></exception>
	/// <exception cref="InvalidOperationException"></exception>
	public static bool IsSectorPlausible(TreadSector sector, IEnumerable<TreadSector> sectorsToCompare, float maxDelta)
	{
		ArgumentNullException.ThrowIfNull(sector, nameof(sector));
		ArgumentNullException.ThrowIfNull(sectorsToCompare, nameof(sectorsToCompare));
		if (sector.Result == null)
		{
			throw new InvalidOperationException("Sector result must not be empty.");
		}

		// A delta of zero or less turns the check off.
		if (maxDelta <= 0)
		{
			return true;
		}

		// Candidates exclude the sector itself and any result that is invalid or not above -1. The
		// difference is taken on ValueRaw.
		var sectors = sectorsToCompare.Where(other => other != sector && other.Result != null && other.Result.IsValid && other.Result.Value > -1);
		var tdepth = sector.Result.ValueRaw;
		// The sector is plausible when at least one other sector lies within maxDelta. With no
		// candidates, MinOrDefault gives 0, so the sector passes. Example: 5.0 against 7.5 and 5.8
		// with a delta of 1 gives a minimum of 0.8, which is plausible.
		var minHeightDifference = sectors.Where(other => other.Result != null).Select(other => Math.Abs(tdepth - other.Result!.ValueRaw)).MinOrDefault(0);
		return minHeightDifference <= maxDelta;
	}

	/// <summary>
	/// Ermittelt die Profilrillen und deren Tiefe. Wertet den Reifenbereich aus (OverallData).
	/// </summary>
	/// <returns>Liste mit den Profilrillen</returns>
	public static Groove[] GetTreadGrooves(BaseTireMap tire, RasteredMap depthMap, GrooveParams param)
	{
		// Empty inputs or empty parameters give an empty array rather than null.
		if (tire == null || depthMap == null || tire.IsEmpty || param.IsEmpty)
		{
			return Array.Empty<Groove>();
		}

		var grooves = new List<Groove>();

		var circGrooves = GrooveAnalyser.FindCirculatingGrooves(depthMap, param);
		// An empty tread area turns the position filter off. Contains is given the rectangle's own
		// Y, so for a non-empty area only the horizontal position is tested.
		var treadArea = (RectangleF)tire.RunningTreadArea.ToRectangle();
		foreach (var circGroove in circGrooves)
		{
			// Runs for each groove before its Position and Width are read by the filters below.
			GrooveAnalyser.CalculateGrooveLocation(circGroove, tire);

			// Eine Rille muss sich im Reifen befinden
			if (treadArea.IsEmpty || treadArea.Contains(circGroove.Position, treadArea.Y))
			{
				// Filter out grooves smaller than config value
				if (!(circGroove.Width < param.MinWidth))
				{
					grooves.Add(circGroove);
				}
			}
		}

		// Depths are assigned only to the grooves that passed both filters.
		GrooveAnalyser.AssignGroovesDepths(grooves, depthMap, tire.RunningTreadArea.ToRectangle());

		return grooves.ToArray();
	}

	/// <summary>
	/// Ermittelt die Schulter-Tiefen
	/// </summary>
	private void CalculateShoulderDepths(SectorsMeasurePoint mpoint, TreadDepthsAnalyseParams parameter)
	{
		if (mpoint == null)
		{
			return;
		}
		// Begin and length are fractions of the sector width. For the left case, Left 100, Width
		// 50, begin 0.1 and length 0.4 give columns 105 to 125. For the right case, Right 150
		// gives 145 back to 125.
		var begin = mpoint.SectorParams.ShoulderArea.Begin;
		var length = mpoint.SectorParams.ShoulderArea.Length;
		var sectors = mpoint.Sectors;

		// Berechne Schultertiefen
		Dictionary<SectorBaseResult, TreadDepthResultValues> shoulderDepths = new Dictionary<SectorBaseResult, TreadDepthResultValues>();
		foreach (var sector in sectors.GetShoulderSectors())
		{
			if (sector != null && sector.CalcMode == ECalcType.Auto)
			{
				SectorStriveResult? res = null;
				// A zero length or a disabled sector disables the sector and clears its result. A
				// sector matching neither side rule keeps left and right at 0, gets a null result,
				// and stays enabled.
				if (length > 0 && sector.Enabled)
				{
					int left = 0;
					int right = 0;
					// Schulteranalyse links
					if ((sector.SectorType == ETireSectors.SectorA && sector.Orientation == EInnerOuterPos.Inner)
						|| (sector.SectorType == ETireSectors.SectorD && sector.Orientation == EInnerOuterPos.Outer))
					{
						left = (int)Math.Round(sector.AreaIdx.Left + sector.AreaIdx.Width * begin);
						right = (int)Math.Round(left + sector.AreaIdx.Width * length);
					}
					// Schulteranalyse rechts
					else if ((sector.SectorType == ETireSectors.SectorA && sector.Orientation == EInnerOuterPos.Outer)
						|| (sector.SectorType == ETireSectors.SectorD && sector.Orientation == EInnerOuterPos.Inner))
					{
						right = (int)Math.Round(sector.AreaIdx.Right - sector.AreaIdx.Width * begin);
						left = (int)Math.Round(right - sector.AreaIdx.Width * length);
					}

					if (right - left > 0)
					{
						res = new SectorStriveResult();
						res.AreaOfInterest = new Rectangle(left, sector.AreaIdx.Top, right - left, sector.AreaIdx.Height);
						res.Offset = mpoint.SectorParams.ShoulderOffset;

						// Anhand des Bereiches den Tiefenwert bestimmen
						DepthLine depthLine = GetOrCreateDepthline(mpoint);
						// Uses the same depth line as the running tread, with the lower shoulder
						// factor.
						var values = CalculateSectorTreadDepthAuto(res.AreaOfInterest, depthLine, TreadAnalyser.SHOULDER_VALUE_THRESHOLD_MIN_FACTOR);
						res.ValueRaw = values.GetValue();

						// Flächige Punkte in einer Liste abspeichern
						var points = new List<Point>();
						// Collects every pixel of the area of interest whose depth lies within the
						// band around the provisional shoulder depth. AoiPoints stays unset when
						// none match.
						for (int x = res.AreaOfInterest.Left; x < res.AreaOfInterest.Right; ++x)
						{
							for (int y = res.AreaOfInterest.Top; y < res.AreaOfInterest.Bottom; ++y)
							{
								// res.ValueRaw holds the provisional shoulder depth worked out
								// from the sector values above.
								if (this.DepthMap[x, y] >= (res.ValueRaw - TreadAnalyser.SHOULDER_VALUE_THRESHOLD_MIN_FACTOR) &&
									this.DepthMap[x, y] <= (res.ValueRaw + TreadAnalyser.SHOULDER_VALUE_THRESHOLD_MIN_FACTOR))
								{
									points.Add(new Point(x, y));
								}
							}
						}
						if (points.Any())
						{
							res.AoiPoints = points.ToArray();
						}

						// Keyed by the result object so the final selection below can rewrite
						// ValueRaw after all shoulders are measured.
						shoulderDepths.Add(res, values);
					}
				}
				else
				{
					sector.Enabled = false;
				}
				// Written even when res is null, which clears any earlier shoulder result.
				sector.Result = res;
			}
		}

		// Run/Center-Tiefe greifen
		bool forceTakeHighestDepth = false;
		// Smallest running tread Value among sectors with a result, or -1 when none have one.
		var minTreadDepth = (mpoint.Sectors.GetRunningTreadSectors().Where(sec => sec.Result != null).Select(s => s.Result!.Value).MinOrDefault(-1));
		if (mpoint.SectorParams.ShoulderForceTakeHighestValue)
		{
			forceTakeHighestDepth = true;
		}
		else
		{
			if (minTreadDepth >= 0 && shoulderDepths.Count > 0)
			{
				// Uses each shoulder's current selection. Example: a tread minimum of 6.0, a
				// highest shoulder value of 3.5 and a limit of 2.0 give a delta of 2.5, so Highest
				// is forced for every shoulder.
				var highestAutoDepth = shoulderDepths.Select(assign => assign.Value.GetValue()).MaxOrDefault(-1);
				if (highestAutoDepth > -1)
				{
					var delta = minTreadDepth - highestAutoDepth;
					if (delta > mpoint.SectorParams.ShoulderAutoForceHighestValueByTreadDiff)
					{
						forceTakeHighestDepth = true;
						Logger.Log("Shoulder tread depth: Force highest depth, because difference to the running tread is too high.");
					}
				}
			}
		}

		// Reifentiefen setzen
		foreach (var assign in shoulderDepths)
		{
			if (forceTakeHighestDepth)
			{
				assign.Value.DepthSelection = TreadDepthResultValues.DepthSelectionType.Highest;
			}
			else
			{
				assign.Value.DepthSelection = TreadDepthResultValues.DepthSelectionType.Auto;
			}
			// One selection applies to all shoulders of the measure point.
			assign.Key.ValueRaw = assign.Value.GetValue();
		}

		// Überprüfe auf Plausibilität
		if (parameter.EnablePlausibilityCheckAtShoulder)
		{
			// Compares shoulders against the tread flags set earlier in the run, so the tread
			// check must run first for those flags to count.
			TreadAnalyser.CheckShoulderPlausibility(sectors, parameter);
		}
	}

	/// <summary>
	/// Sets IsNotPlausible on every running tread sector that has a result. Each one is compared
	/// with all the others under MaxTreadDelta.
	/// </summary>
	public static void CheckTreadPlausibility(TireTreadSectors? sectors, TreadDepthsAnalyseParams parameter)
	{
		var tDepthSectors = sectors?.GetRunningTreadSectors();
		if (tDepthSectors != null)
		{
			foreach (var sector in tDepthSectors)
			{
				if (sector.Result != null)
				{
					sector.Result.IsNotPlausible = !TreadAnalyser.IsSectorPlausible(sector, tDepthSectors, parameter.MaxTreadDelta);
				}
			}
		}
	}

	public static void CheckShoulderPlausibility(TireTreadSectors? sectors, TreadDepthsAnalyseParams parameter)
	{
		var shouldersDepths = sectors?.GetShoulderSectors();
		// Only tread sectors not already flagged serve as references. The query is lazy, so it
		// reads the flags as they stand when the loop runs.
		var treadsDepths = sectors?.GetRunningTreadSectors().Where(sector => sector.Result != null && !sector.Result.IsNotPlausible);
		// Does nothing unless at least one usable tread reference exists and a shoulder-to-tread
		// delta is defined.
		if (shouldersDepths != null && treadsDepths != null && treadsDepths.Any() && parameter.IsMaxShoulderToTreadDeltaDefined)
		{
			foreach (var sector in shouldersDepths)
			{
				if (sector.Result != null)
				{
					sector.Result.IsNotPlausible = !TreadAnalyser.IsSectorPlausible(sector, treadsDepths, parameter.MaxShoulderToTreadDelta);
				}
			}
		}
	}

	/// <summary>
	/// Returns the cached line when present. A null result from CreateDepthline is not kept, so the
	/// next call tries again.
	/// </summary>
	public DepthLine? GetOrCreateDepthline(SectorsMeasurePoint mpoint)
	{
		if (mpoint == null)
		{
			return null;
		}

		if (mpoint.DepthLine == null)
		{
			mpoint.DepthLine = CreateDepthline(mpoint.DepthLineParams);
		}
		return mpoint.DepthLine;
	}

	/// <summary>
	/// Creates depth line for given tire data and params.
	/// </summary>
	/// <param name="param">Parameter to specify resulting depth line.</param>
	/// <returns>Depth line for given params or null if nothing could be calculated.</returns>
	/// <exception cref="ArgumentNullException"></exception>
	/// <exception cref="ArgumentException"></exception>
	public DepthLine? CreateDepthline(DepthLineParam param)
	{
		if (this.Tire == null || param.IsEmpty)
		{
			return null;
		}

		var tire = this.Tire;
		var depthMap = this.DepthMap;

		if (tire == null)
		{
			throw new ArgumentNullException("\"Tire\" cannot be null");
		}

		if (depthMap == null)
		{
			throw new ArgumentNullException("\"DepthMap\" cannot be null");
		}

		var res = new DepthLine();
		res.Params = param;

		// Parameter aus Config laden:
		var laneLength = param.LaneWidth;                   // Länge der Streifen zur Berechnung der Restprofiltiefe
		// Lane width is in the same unit as FactorX, per pixel, so it is raised to at least one
		// pixel.
		if (laneLength < tire.FactorX)
		{
			laneLength = tire.FactorX;                          // Länge darf nicht kleiner als 1 Pixel sein
		}
		var minDepth = param.MinDepth;                       // Minimale erlaubte Tiefe, unterhalb liegende Werte werden als Löcher (fehlende Werte) interpretiert
		var thresholdMin = param.DepthsThreshold.Begin;                    // Grenze (gewichteter Mittelwert) für Restprofiltiefe
		var thresholdMax = param.DepthsThreshold.End;

		// Relative area fractions are scaled to tire pixels, e.g. Area.X 0.1 on a tire 800 wide
		// gives a left edge of 80.
		var area = new Rectangle((int)Math.Round(param.Area.X * tire.Width), (int)Math.Round(param.Area.Y * tire.Height), (int)Math.Round(param.Area.Width * tire.Width), (int)Math.Round(param.Area.Height * tire.Height));  // eventuell leere (undefinierte) Area in Tiremap ist eine relative Area (0.0f bis 1.0f), muss also noch auf reife bezogen werden

		if (laneLength <= 0)
		{
			throw new ArgumentException("laneLength has to be greater than 0");
		}

		// Histograms cover the whole map's Z range in bins about 0.05 wide, e.g. Z from 0 to 12
		// gives 240 bins. At least one bin is used.
		float min = depthMap.Min(EAxis.Z);
		float max = depthMap.Max(EAxis.Z);
		int binCount = (int)Math.Round((max - min) / 0.05f);
		if (binCount == 0)
		{
			binCount = 1;
		}

		// Lane count comes from the map's absolute width. Columns are assigned by position: with
		// FactorX 0.5 and lanes 2 wide, lane i takes columns 4i to 4i+3. The x counter carries on
		// between lanes.
		int laneCount = (int)Math.Floor(depthMap.WidthAbs / laneLength);
		DepthLineValue[] lineValues = new DepthLineValue[laneCount];
		int x = 0;
		for (int i = 0; i < laneCount; ++i)
		{
			var laneHists = new Histogram<float>(binCount, min, max);

			for (; x * depthMap.FactorX < (i + 1) * laneLength; ++x)
			{
				// Columns outside the area still advance x but add no data. The right edge column
				// is included.
				if (x < area.Left || x > area.Right)
				{
					continue;
				}

				for (int y = area.Top; y < area.Bottom; ++y)
				{
					float z = depthMap[x, y];
					// Depths at or below the minimum are treated as holes and kept out of the
					// histogram.
					if (z <= minDepth)
					{
						continue;
					}

					laneHists.AddDataPoint(z);
				}
			}

			// An empty lane histogram gives DepthLineValue.Empty for that lane.
			lineValues[i] = GetWeightedValue(laneHists, thresholdMin, thresholdMax);
		}

		res.Line = lineValues;
		// Lane width is stored as the line's scale, which ConvertTireIdxToDepthLineIdx uses to map
		// tire columns to lanes.
		res.FactorMmPerPtX = laneLength;

		return res;
	}

	/// <summary>
	/// Converts a pixel column to a lane index: column × FactorX / lane width. For example, 200 ×
	/// 0.5 / 2 gives 50. Returns -1 when there is no usable line.
	/// </summary>
	private static float ConvertTireIdxToDepthLineIdx(float indexOnTire, DepthLine depthLine, BaseTireMap tire)
	{
		if (depthLine == null || depthLine.Length == 0 || tire == null)
		{
			return -1;
		}

		return indexOnTire * tire.FactorX / depthLine.FactorMmPerPtX;
	}

	private float ConvertTireIdxToDepthLineIdx(float indexOnTire, DepthLine depthLine)
	{
		return ConvertTireIdxToDepthLineIdx(indexOnTire, depthLine, this.Tire);
	}

	/// <summary>
	/// Chooses the threshold factor from the sector kind, then delegates to the overload below.
	/// </summary>
	private TreadDepthResultValues CalculateSectorTreadDepthAuto(Rectangle sectorAreaIdx, TreadSector sector, DepthLine depthLine)
	{
		ArgumentNullException.ThrowIfNull(sector, nameof(sector));

		float minValueThresholdFactor;
		if (sector.IsShoulder)
		{
			minValueThresholdFactor = TreadAnalyser.SHOULDER_VALUE_THRESHOLD_MIN_FACTOR;
		}
		else
		{
			minValueThresholdFactor = TreadAnalyser.TREAD_VALUE_THRESHOLD_MIN_FACTOR;
		}
		return CalculateSectorTreadDepthAuto(sectorAreaIdx, depthLine, minValueThresholdFactor);
	}

	/// <summary>
	/// Gathers four statistics from the sector's lanes: the plain median of all values, the
	/// frequency-weighted mean above the threshold, the frequency-expanded median above the
	/// threshold, and the largest value in range. DepthSelection later picks one of them.
	/// </summary>
	private TreadDepthResultValues CalculateSectorTreadDepthAuto(Rectangle sectorAreaIdx, DepthLine depthLine, float thresholdFactor)
	{
		var values = GetValuesFromSectorArea(sectorAreaIdx, depthLine);

		float thresholdVal = CalculateDefaultThresholdValue(values, thresholdFactor);
		float highestAvg = CalculateHighestFrequencyAverage(values, thresholdVal);
		float highestMedianAvg = CalculateHighestFrequencyMedianAverage(values, thresholdVal);
		float median = CalculateMedianAverage(values.Select(v => v.DepthValue).ToArray());

		float maxInBounds = CalculateMaxDepthInSector(depthLine, sectorAreaIdx);

		return new TreadDepthResultValues(median, highestAvg, highestMedianAvg, maxInBounds);
	}

	public DepthLineValue[] GetValuesFromSectorArea(TreadSector sector, DepthLine depthLine)
	{
		return GetValuesFromSectorArea(sector.AreaIdx, depthLine);
	}

	public DepthLineValue[] GetValuesFromSectorArea(Rectangle sectorAreaIdx, DepthLine depthLine)
	{
		return GetValuesFromSectorArea(sectorAreaIdx, depthLine, this.Tire);
	}

	/// <summary>
	/// Maps the sector's horizontal span to lane indices, rounded and clamped to the last lane,
	/// with both ends included. Keeps lanes with positive depth, or all lanes in the range if none
	/// are positive.
	/// </summary>
	private DepthLineValue[] GetValuesFromSectorArea(Rectangle sectorAreaIdx, DepthLine depthLine, BaseTireMap tire)
	{
		if (depthLine == null || depthLine.Line == null || depthLine.Line.Length == 0 || tire == null)
		{
			return Array.Empty<DepthLineValue>();
		}
		DepthLineValue[] lineValues = depthLine.Line;
		int from = (int)Math.Round(ConvertTireIdxToDepthLineIdx(sectorAreaIdx.Left, depthLine, tire));
		int to = (int)Math.Round(ConvertTireIdxToDepthLineIdx(sectorAreaIdx.Right, depthLine, tire));

		if (from >= lineValues.Length)
		{
			from = lineValues.Length - 1;
		}

		if (to >= lineValues.Length)
		{
			to = lineValues.Length - 1;
		}

		var nonZeroValues = new List<DepthLineValue>();
		for (int i = from; i <= to; ++i)
		{
			if (lineValues[i].DepthValue > 0)
			{
				nonZeroValues.Add(lineValues[i]);
			}
		}

		// Wenn alle Werte null sind
		if (nonZeroValues.Count == 0)
		{
			for (int i = from; i <= to; ++i)
			{
				nonZeroValues.Add(lineValues[i]);
			}
		}

		return nonZeroValues.ToArray();
	}

	/// <summary>
	/// Threshold is the largest depth times the factor; it is 0 for empty input or a maximum of
	/// zero or less.
	/// </summary>
	private float CalculateDefaultThresholdValue(IEnumerable<DepthLineValue> values, float thresholdFactor)
	{
		float thresholdVal = 0;
		if (values.Any())
		{
			var maxValue = values.Max(v => v.DepthValue);
			thresholdVal = maxValue > 0 ? (maxValue * thresholdFactor) : 0;
		}
		return thresholdVal;
	}

	/// <summary>
	/// Returns -1 for no input and 0 when nothing exceeds the threshold. Example: (8, freq 3) and
	/// (6, freq 1) above 5 give (24 + 6) / 4 = 7.5.
	/// </summary>
	public float CalculateHighestFrequencyAverage(IEnumerable<DepthLineValue> values, float thresholdValue)
	{
		if (values == null || !values.Any())
		{
			return -1;
		}

		double freqSum = 0;
		long freqCount = 0;
		foreach (var value in values)
		{
			if (value.DepthValue > thresholdValue)
			{
				freqCount += value.Frequency;
				freqSum += value.DepthValue * value.Frequency;
			}
		}

		if (freqSum > 0 && freqCount > 0)
		{
			return (float)(freqSum / freqCount);
		}
		return 0;
	}

	/// <summary>
	/// Repeats each value above the threshold Frequency times, then takes the median. The list
	/// therefore grows with the summed frequencies. Returns -1 for no input and 0 when nothing
	/// passes.
	/// </summary>
	public float CalculateHighestFrequencyMedianAverage(IEnumerable<DepthLineValue> values, float thresholdValue)
	{
		if (values == null || !values.Any())
		{
			return -1;
		}

		List<float> freqSumValues = new List<float>();
		foreach (var value in values)
		{
			if (value.DepthValue > thresholdValue)
			{
				for (int i = 0; i < value.Frequency; ++i)
				{
					freqSumValues.Add(value.DepthValue);
				}
			}
		}

		return CalculateMedianAverage(freqSumValues.ToArray());
	}

	/// <summary>
	/// Empty or null input gives 0. Otherwise the library median runs over the whole array.
	/// </summary>
	public float CalculateMedianAverage(float[] values)
	{
		if (values == null || values.Length == 0)
		{
			return 0;
		}
		return Filters.Median1D(values, 0, values.Length);
	}

	/// <summary>
	/// Bestimmt die maximale Tiefe der Tiefenlinie im angegebenen Reifenbereich.
	/// </summary>
	/// <returns>Tiefe oder -1 wenn nichts gefunden wird.</returns>
	private float CalculateMaxDepthInSector(DepthLine depthLine, Rectangle area)
	{
		if (depthLine == null || depthLine.Line == null || depthLine.Line.Length == 0)
		{
			return -1;
		}

		var lineValues = depthLine.Line;

		int from = (int)Math.Round(this.ConvertTireIdxToDepthLineIdx(area.Left, depthLine));
		int to = (int)Math.Round(this.ConvertTireIdxToDepthLineIdx(area.Right, depthLine));

		if (from >= lineValues.Length)
		{
			from = lineValues.Length - 1;
		}

		if (to >= lineValues.Length)
		{
			to = lineValues.Length - 1;
		}

		float minZ = 0f;
		for (int x = from; x <= to; ++x)
		{
			float z = lineValues[x].DepthValue;
			if (z > minZ)
			{
				minZ = z;
			}
		}

		return minZ;
	}

	/// <summary>
	/// Ordnet anhand der Profilrillenpositionen die entsprechende Profilrille der Reifenzone zu.
	/// </summary>
	/// <returns>Reifen-Zonen-Profilrille Paare</returns>
	private Dictionary<TreadSector, Groove> AssignGroovesToZones(TireTreadSectors sectors, Groove[] grooves, BaseTireMap tire)
	{
		if (tire == null)
		{
			return new Dictionary<TreadSector, Groove>();
		}

		if (grooves == null || grooves.Length == 0)
		{
			return new Dictionary<TreadSector, Groove>();
		}

		// Zonen von außen beginnend
		var totalTreadArea = sectors.GetAreaWithoutShoulder();
		var sectorIn = sectors.InnerTreadSector.AreaIdx;
		var sectorCenter = sectors.CenterTreadSector.AreaIdx;
		var sectorOut = sectors.OuterTreadSector.AreaIdx;

		// Nur Profilrillen, die sich horizontal im als Reifenbereich angegebenen Tireareal befinden
		// Und nur gerade Profilrillen (daher keine fehlerhaften Einträge/Tragbalken)
		var circGrooves = new List<Groove>();
		foreach (var groove in grooves)
		{
			if (groove.Line == null)
			{
				continue;
			}

			// Grooves without a line, or with an absolute angle above 8, are dropped along with
			// those outside the tread area.
			if (Math.Abs(groove.Line.Angle) > 8)
			{
				continue;
			}

			// Liegt die Position der Profilrille im Kernreifenbereich (als Horizontal gesehen) ?
			if (groove.Position < totalTreadArea.Left || groove.Position > totalTreadArea.Right)
			{
				continue;
			}

			circGrooves.Add(groove);
		}

		// ---------------------------------------------------------------
		// Berechne anhand der Daten, ob genau 3 oder 4 Grooves vorhanden sind
		// ---------------------------------------------------------------

		var circGroovesFiltered = new List<Groove>(circGrooves);
		Groove? grooveIn = null;
		Groove? grooveCenter = null;
		Groove? grooveOut = null;

		if (circGroovesFiltered.Any())
		{
			if (circGroovesFiltered.Count >= 3)
			{
				// Sind genau 3 Rillen vorhanden, dann nehme einfach diese ohne zu prüfen
				if (circGrooves.Count == 3)
				{
					if (tire.InnerOuterPosition == EInnerOuterPos.Outer)
					{
						circGrooves.Reverse();
					}

					grooveIn = circGrooves[0];
					grooveCenter = circGrooves[1];
					grooveOut = circGrooves[2];
				}
				else if (circGrooves.Count > 3)
				{
					Groove[] groovesArr;
					// Sortiere Rillen absteigend nach ihrer Breite
					groovesArr = circGrooves.OrderByDescending(g => g.Width).ToArray();
					// Sorted by width, the three widest are taken when the third widest × 0.6
					// exceeds the fourth, or the fourth is narrower than 4. For example, widths
					// 10, 9, 8 and 4.5 give 4.8 > 4.5. Otherwise nothing is fixed here and zone
					// matching decides.
					if ((groovesArr[2].Width * 0.6f) > groovesArr[3].Width || groovesArr[3].Width < 4)
					{
						// Wenn die die breiteste vier Profilrillen im Verhältnis zu vierten Profilrille schmäler sind, dann nimm die ersten 3 Profilrillen
						// Sortiere nach Position, von links nach rechts
						groovesArr = groovesArr.Take(3).OrderBy(g => g.Position).ToArray();
						if (tire.InnerOuterPosition == EInnerOuterPos.Outer)
						{
							groovesArr = groovesArr.Reverse().ToArray();
						}

						grooveIn = groovesArr[0];
						grooveCenter = groovesArr[1];
						grooveOut = groovesArr[2];
					}
				}

				if (grooveIn != null)
				{
					circGroovesFiltered.Remove(grooveIn);
				}

				if (grooveCenter != null)
				{
					circGroovesFiltered.Remove(grooveCenter);
				}

				if (grooveOut != null)
				{
					circGroovesFiltered.Remove(grooveOut);
				}
			}

			// Erste Profilrille Reifen-In-Zonen-Groove-Mapping
			if (grooveIn == null)
			{
				// A groove qualifies when either edge, its position ± half its width converted to
				// pixels, lies in the inner sector's columns. The outermost one wins: the smallest
				// position on an inner tire, the largest on an outer one.
				foreach (var groove in circGroovesFiltered)
				{
					// Die Profilrillen-Extrempunkte in der Reifen-In-Zone?
					if (sectorIn.Contains((int)Math.Round(groove.Position - (groove.Width / tire.FactorX / 2)), sectorIn.Y) ||
						sectorIn.Contains((int)Math.Round(groove.Position + (groove.Width / tire.FactorX / 2)), sectorIn.Y))
					{
						// Ist es die neue minimale Reifen-Rillen-Position?
						if (grooveIn == null ||
							(tire.InnerOuterPosition == EInnerOuterPos.Inner && groove.Position < grooveIn.Position) ||
							(tire.InnerOuterPosition == EInnerOuterPos.Outer && groove.Position > grooveIn.Position))
						{
							grooveIn = groove;
						}
					}
				}

				if (grooveIn != null)
				{
					circGroovesFiltered.Remove(grooveIn);
				}
			}

			// Dritte Profilrille
			if (grooveOut == null)
			{
				// Edges use Floor and Ceiling here, widening the test slightly. The extreme on the
				// opposite side to the inner zone wins.
				foreach (var groove in circGroovesFiltered)
				{
					// Die Profilrillen-Extrempunkte in der Reifen-Out-Zone ?
					if (sectorOut.Contains((int)Math.Floor(groove.Position - (groove.Width / tire.FactorX / 2)), sectorOut.Y) ||
						sectorOut.Contains((int)Math.Ceiling(groove.Position + (groove.Width / tire.FactorX / 2)), sectorOut.Y))
					{
						// Ist es die neue maximale Reifen-Rillen-Position?
						if (grooveOut == null ||
							(tire.InnerOuterPosition == EInnerOuterPos.Inner && groove.Position > grooveOut.Position) ||
							(tire.InnerOuterPosition == EInnerOuterPos.Outer && groove.Position < grooveOut.Position))
						{
							grooveOut = groove;
						}
					}
				}

				if (grooveOut != null)
				{
					circGroovesFiltered.Remove(grooveOut);
				}
			}

			// Zweite Profilrille
			if (grooveCenter == null)
			{
				// Matched after the inner and outer zones. Among the candidates left, the widest
				// groove is taken for the center.
				foreach (var groove in circGroovesFiltered)
				{
					if (sectorCenter.Contains((int)Math.Round(groove.Position - (groove.Width / tire.FactorX / 2)), sectorCenter.Y) ||
						sectorCenter.Contains((int)Math.Round(groove.Position + (groove.Width / tire.FactorX / 2)), sectorCenter.Y))
					{
						// bearbeite den groove mit der größeren Breite
						if (grooveCenter == null || groove.Width > grooveCenter.Width)
						{
							grooveCenter = groove;
						}
					}
				}

				if (grooveCenter != null)
				{
					circGroovesFiltered.Remove(grooveCenter);
				}
			}
		}

		Dictionary<TreadSector, Groove> res = new Dictionary<TreadSector, Groove>();

		if (grooveIn != null)
		{
			res.Add(sectors.InnerTreadSector, grooveIn);
		}

		if (grooveCenter != null)
		{
			res.Add(sectors.CenterTreadSector, grooveCenter);
		}

		if (grooveOut != null)
		{
			res.Add(sectors.OuterTreadSector, grooveOut);
		}

		return res;
	}

	/// <summary>
	/// Returns weighted value of specified rect on the scan.
	/// </summary>
	/// <param name="depthMap">TireMap to rect</param>
	/// <param name="rect">Rect area of depthMap</param>
	/// <param name="minZDepth">Minimum tread depth to use.</param>
	/// <param name="weightThresholdMin">Minimum weight to calculate final value (area under where this threshold is, will be cut off)</param>
	/// <param name="weightThresholdMax">Maximum weight to calculate final value (area over where this threshold is, will be cut off)</param>
	private static DepthLineValue GetWeightedAreaValue(RasteredMap depthMap, Rectangle rect, float minZDepth, float weightThresholdMin, float weightThresholdMax, float binRes)
	{
		if (depthMap == null)
		{
			return DepthLineValue.Empty;
		}

		List<float> values = new List<float>();
		for (int x = rect.Left; x <= rect.Right; ++x)
		{
			for (int y = rect.Top; y < rect.Bottom; ++y)
			{
				float depth = depthMap[x, y];
				if (depth != Coordinate.InvalidValue && depth > minZDepth)                                            // Filter out losses
				{
					values.Add(depth);
				}
			}
		}

		if (values.Count == 0)
		{
			return DepthLineValue.Empty;
		}

		float min = values.Min();
		float max = values.Max();
		var hist = new Histogram<float>((int)Math.Ceiling((max - min) / binRes), min, max);
		for (int i = 0; i < values.Count; ++i)
		{
			hist.AddDataPoint(values[i]);
		}

		return GetWeightedValue(hist, weightThresholdMin, weightThresholdMax);
	}

	/// <summary>
	/// Calculates value based on histogram by using the values between the two specified thresholds represent.
	/// </summary>
	/// <param name="hist">Histogram based on all relevant data</param>
	/// <param name="thresholdMin">Value in range of 0 to 1</param>
	/// <param name="thresholdMax">Value in range of 0 to 1</param>
	internal static DepthLineValue GetWeightedValue(Histogram<float> hist, float thresholdMin, float thresholdMax)
	{
		if (thresholdMin > thresholdMax)
		{
			(thresholdMax, thresholdMin) = (thresholdMin, thresholdMax);
		}

		int count = hist.ValCount;
		if (count == 0)
		{
			return DepthLineValue.Empty;
		}

		int totalBins = hist.BinCount;
		int binIndex = totalBins;
		int binSum = 0;
		float minValue = hist.MinValue;

		float pixMin = count * (1 - thresholdMax);
		// A target of 0 becomes 0.0001, so the walk continues past empty top bins to the first bin
		// that holds data.
		if (pixMin == 0)
		{
			pixMin = 0.0001f;
		}

		do
		{
			binSum += hist.GetBinValues(--binIndex).Count;
		}
		while (binSum < pixMin);

		float valSum = 0;
		int valCount = 0;

		// Create mean value from threshold 2 to threshold 1
		float pixMax = count * (1 - thresholdMin);
		if (pixMax == 0)
		{
			pixMax = 0.0001f;
		}

		do
		{
			valCount += hist.GetBinValues(binIndex).Count;
			binSum += hist.GetBinValues(binIndex).Count;

			// Accumulates the bin midpoints weighted by count, so valSum / valCount is a mean
			// position in bin units.
			valSum += ((binIndex + 0.5f) * hist.GetBinValues(binIndex).Count);
			--binIndex;
		}
		while (binSum < pixMax);

		float range = hist.Range;
		// Mean bin position to depth: with 240 bins, a range of 12, a minimum of 0 and a mean
		// position of 120.5, the result is 6.025.
		float meanValue = ((valSum / valCount) / totalBins * range) + minValue;                // from weighted bin index to value range

		// The mean is snapped to a populated bin, whose mid value and frequency form the result.
		// Empty is returned when no such bin is found.
		var freenValue = hist.FindNextOccurringValue(meanValue);
		if (freenValue.BinIndex > -1)
		{
			return new DepthLineValue(freenValue.BinMidValue, hist.GetFreq(freenValue.BinIndex));
		}

		return DepthLineValue.Empty;
	}
}
