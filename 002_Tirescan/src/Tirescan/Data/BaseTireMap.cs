using System.ComponentModel;
using LANNELIO;

namespace Tirescan.Data;

/// <summary>
/// Abstrakte Basis-Klasse für alle Reifenprofile.
/// Sie vereint bereichsabhängige Dinge (beschleunigt durch <see cref="RasteredMap"/>)
/// und ein variables, durch den Nutzes editier- und skalierbares Reifenobjekt.
/// </summary>
public abstract class BaseTireMap : RasteredMap {
	#region Fields (1)

	private Tetragon _runningTread;
	private Radius _radius;

	#endregion Fields

	#region Konstruktoren (1)

	/// <summary>
	/// Initializes a new instance of the <see cref="BaseTireMap"/> class.
	/// </summary>
	public BaseTireMap() : base() {
		Rating = new TireRating(this);
	}

	#endregion Konstruktoren

	#region Properties (7)

	/// <inheritdoc/>
	public new TireMapProject VehicleProject {
		get => Project as TireMapProject;
		set => Project = value;
	}

	/// <summary>
	/// Entahlt Information, ob es sich um eine innere oder äußere Messung eines Zwillingsreifens handelt.
	/// </summary>
	public EInnerOuterPos InnerOuterPosition { get; set; }

	/// <summary>
	/// Bereich der zu betrachtenden Lauffläche.
	/// </summary>
	public Tetragon RunningTreadArea {
		get => _runningTread;
		set => _runningTread = value;
	}

	/// <summary>
	/// Radius des Reifens.
	/// </summary>
	[Bindable(true)]
	public virtual Radius Radius {
		get => _radius;
		set {
			_radius = value;
			RaisePropertyChanged();
		}
	}

	/// <summary>
	/// Ruft einen Wert ab, der angibt, ob der Reifen eine gültige Bewertung erhalten hat.
	/// </summary>
	/// <value>True, wenn der Reifen bewertet ist, sonst false</value>
	public bool IsRated => Rating is not null && !Rating.IsEmpty;

	/// <summary>
	/// Ruft die Bewertung des Reifens ab.
	/// </summary>
	public TireRating Rating { get; protected set; }

	#endregion Properties
	#region Methoden (25)

	/// <summary>
	/// Berechnet die Reifenbreite (=Bogenlänge) auf Basis der aktuellen Laufflächen-Breite.
	/// Unabhängig davon, ob die Laufflächenbreite gesetzt sind kann diese Funktion aufgerufen werden (bspw. zur Neuberechnung).
	/// </summary>
	/// <returns>Breite des Reifens.</returns>
	public float CalculateTreadWidth() {
		// Berechnete Seitenlängen ermitteln
		int width = RunningTreadArea.GetSideLengthHorizontal();
		// A zero or negative side length, for example from an unset or reset tread area, yields 0
		// instead of a negative width.
		if (width > 0) {
			// Breite anhand des Abstandsfaktors abtragen.
			return width * FactorX;
		}
		// Callers get 0 both for "no tread area" and for a degenerate one, so 0 cannot tell them
		// apart.
		return 0;
	}

	/// <summary>
	/// Gets the tire location.
	/// </summary>
	/// <returns>The <see cref="TirePosition"/> of this instance.</returns>
	public virtual TirePosition GetLocation()
		=> VehicleProject?.GetPositionOfTire(this) ?? TirePosition.Empty;

	/// <summary>
	/// Returns the location in a human readable string. If there is no location associated,
	/// this function returns the index of this instance in this project.
	/// </summary>
	/// <param name="shortStr">Determines if the short name should be set</param>
	/// <returns>A string that represents the location of the tire in the vehicle.</returns>
	public string GetLocationString(bool shortStr = false) {
		string locationString = null;
		if (!GetLocation().IsEmpty) {
			locationString = shortStr ? Translator.TranslateTirePosShort(this) : Translator.TranslateTirePos(this);
		}
		// A translator that returns null or empty for a known position also falls back to the
		// index, not only a missing position.
		if (string.IsNullOrEmpty(locationString)) {
			// Index is shown one-based; with no project the interpolation of a null sum gives an
			// empty string.
			locationString = $"{Project?.GetIndexOf(this) + 1}";
		}
		return locationString;
	}

	/// <summary>
	/// Ermittelt, ob es sich bei diesem Reifen um einen Ersatzreifen handelt.
	/// </summary>
	/// <returns>TRUE, wenn es sich um einen Ersatzreifen handelt, sonst false</returns>
	public bool IsSpareTire()
		=> GetLocation().IsSpareTire;

	/// <summary>
	/// Ermittelt, die Nummer des Reifens, wenn es sich um einen Ersatzreifen handelt.
	/// </summary>
	/// <returns>Nummer des Reifens, wenn es sich um einen Ersatzreifen handelt, sonst -1.</returns>
	public int GetSpareTireNumber() {
		if (IsSpareTire()) {
			// Numbering follows the order of spare tires in the project's tire list, so reordering
			// that list renumbers spares.
			var spareTires = VehicleProject?.Tires?.Where(t => t.IsSpareTire()).Cast<BaseTireMap>().ToList();
			// If the project or its tire list is null, spareTires is null and this call throws
			// rather than returning -1.
			int spareTireIndex = spareTires.IndexOf(this);
			if (spareTireIndex > -1) {
				return spareTireIndex + 1;
			}
		}
		return -1;
	}

	/// <inheritdoc/>
	public override void Swap(RasteredMap mapToSwap) {
		if (mapToSwap is null) {
			throw new ArgumentNullException("mapToSwap");
		}

		// Zunächst von der Basis tauschen (MetaData, Pfad, usw.)
		base.Swap(mapToSwap);

		// The base swap exchanges only grid data, so the envelope reference is exchanged here
		// separately.
		var swappedEnvelope = mapToSwap.Envelope;
		mapToSwap.Envelope = Envelope;
		Envelope = swappedEnvelope;
	}

	/// <summary>
	/// Swappt relevante Daten (Gitterdaten, Eigenschaften, Messpunkte, etc.) der beiden Reifen.
	/// </summary>
	/// <param name="tireToSwitch">Reifen, mit dem die Daten getauscht werden sollen</param>
	public void SwitchMapData(BaseTireMap tireToSwitch) {
		// A null partner is ignored silently, unlike Swap, which throws.
		if (tireToSwitch is null) {
			return;
		}

		var tire1 = this;
		var tire2 = tireToSwitch;

		// Toleranzmesspunkte
		var toleranceMeasurePoints1 = tire1.MeasurePoints.ToArray();
		// Measure points are copied to arrays before either list is cleared, otherwise the second
		// AddRange would read an emptied list.
		var toleranceMeasurePoints2 = tire2.MeasurePoints.ToArray();

		// Ratings
		var rating1 = tire1.Rating;
		var rating2 = tire2.Rating;

		// Gitterdaten (Höhe und Weite, FaktorX und Y und Container)
		var tireCopy1 = new RasteredMap();
		// The grid of tire1 is parked in a temporary map because the next Set overwrites tire1's
		// width, factors and values.
		tireCopy1.Set(tire1.Width, tire1.Height, tire1.FactorX, tire1.FactorY, tire1.Values);

		tire1.Set(tire2.Width, tire2.Height, tire2.FactorX, tire2.FactorY, tire2.Values);
		tire2.Set(tireCopy1.Width, tireCopy1.Height, tireCopy1.FactorX, tireCopy1.FactorY, tireCopy1.Values);

		// Position
		var savePos = tire1.InnerOuterPosition;
		tire1.InnerOuterPosition = tire2.InnerOuterPosition;
		tire2.InnerOuterPosition = savePos;

		// Umhüllung
		var stepWidthAxial = tire1.EnvStepWidthAxial;
		var stepWidthRadial = tire1.EnvStepWidthRadial;
		tire1.EnvStepWidthAxial = tire2.EnvStepWidthAxial;
		tire1.EnvStepWidthRadial = tire2.EnvStepWidthRadial;
		tire2.EnvStepWidthAxial = stepWidthAxial;
		tire2.EnvStepWidthRadial = stepWidthRadial;

		var saveEnv = tire1.Envelope;
		tire1.Envelope = tire2.Envelope;
		tire2.Envelope = saveEnv;

		// Messpunkte
		tire1.MeasurePoints.Clear();
		tire1.MeasurePoints.AddRange(toleranceMeasurePoints2);

		tire2.MeasurePoints.Clear();
		tire2.MeasurePoints.AddRange(toleranceMeasurePoints1);

		// Status
		var heavyTire1mstatus = tire1.MeasureStatus;
		tire1.MeasureStatus = tire2.MeasureStatus;
		tire2.MeasureStatus = heavyTire1mstatus;

		// Ergebnisprofil
		tire1.Rating = rating2;
		tire2.Rating = rating1;
	}

	/// <inheritdoc />
	protected override void OnMapDataChanged(EventArgs e) {
		// Bereiche zurücksetzen
		if (RunningTreadArea.IsValid) {
			// Any new grid data invalidates the tread area, since its corners are grid indices
			// that may no longer fit.
			RunningTreadArea = default;
		}
		base.OnMapDataChanged(e);
	}

	#endregion Methoden
}
