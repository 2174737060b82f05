using System.Drawing;

namespace Tirescan.Data;

/// <summary>
/// Repräsentiert eine gerasterte Karte, in der Daten abhängig der x/y-Position abgelegt werden können.
/// </summary>
/// <remarks>
/// Kapselt eine unserer Datentabelle. Diese hat eine bestimmte Auflösung, kann aber durch
/// FaktorX und Y auf eine bestimmte Länge abgebildet werden.
/// </remarks>
[Serializable]
public class RasteredMap : BaseMap<float>, IEnvelope {
	#region Fields (3)

	/// <summary>
	/// Gibt den Faktor in X-Richtung an, sprich wie viel man mit der Schrittweite auf der X-Achse weiter geht.
	/// </summary>
	protected float factorX;

	/// <summary>
	/// Gibt den Faktor in Y-Richtung an, sprich wie viel man mit der Schrittweite auf der Y-Achse weiter geht.
	/// </summary>
	protected float factorY;

	#endregion Fields

	#region Properties (15)

	/// <summary>
	/// Returns the rectangular area this map is covering.
	/// (I.e. the entire area between 0/0 and WidthAbs/HeightAbs)
	/// </summary>
	public RectangleF RectAbs
		=> new RectangleF(Origin.X, Origin.Y, WidthAbs, HeightAbs);

	/// <summary>
	/// Ruft die absolute Breite (= Breite * FaktorX) des Objekts ab.
	/// </summary>
	public float WidthAbs { get; protected set; }

	/// <summary>
	/// Ruft die absolute Höhe (= Höhe * FaktorY) des Objekts ab.
	/// </summary>
	public float HeightAbs { get; protected set; }

	/// <summary>
	/// Ruft die absolute Größe (absolute <see cref="WidthAbs"/> und <see cref="HeightAbs"/>) des Objekts ab.
	/// </summary>
	public SizeF SizeAbs
		=> new SizeF(WidthAbs, HeightAbs);

	/// <summary>
	/// Ruft das Verhältnis (= <see cref="WidthAbs"/> / <see cref="HeightAbs"/>) des Objekts ab.
	/// </summary>
	public float Ratio
		=> HeightAbs > 0
		? WidthAbs / HeightAbs
		: 1;

	/// <inheritdoc />
	public override int Width {
		get => base.Width;
		protected set {
			base.Width = value;
			UpdateAbsSize();
		}
	}

	/// <inheritdoc />
	public override int Height {
		get => base.Height;
		protected set {
			base.Height = value;
			UpdateAbsSize();
		}
	}

	/// <summary>
	/// Gibt den Faktor in X-Richtung an, sprich wie viel man mit der Schrittweite auf der x-Achse
	/// von einer Stelle zur nächsten weiter geht.
	/// </summary>
	/// <value>Anzahl Meter, um die man von einer Stelle zur nächsten geht.</value>
	public float FactorX {
		get => factorX;
		protected set {
			factorX = value;
			UpdateAbsSize();
			RaisePropertyChanged();
		}
	}

	/// <summary>
	/// Gibt den Faktor in Y-Richtung an, sprich wie viel man mit der Schrittweite auf der Y-Achse
	/// von einer Stelle zur nächsten weiter geht.
	/// </summary>
	/// <value>Anzahl Meter, um die man von einer Stelle zur nächsten geht.</value>
	public float FactorY {
		get => factorY;
		protected set {
			factorY = value;
			UpdateAbsSize();
			RaisePropertyChanged();
		}
	}

	/// <inheritdoc />
	public static new RasteredMap Empty => new RasteredMap();

	/// <summary>
	/// Gets or sets reference to envelope map (if present, otherwise null).
	/// </summary>
	public EnvelopeMap Envelope { get; set; }

	/// <summary>
	/// Gets or sets the envelope step width in axial direction.
	/// </summary>
	public float EnvStepWidthAxial { get; set; }

	/// <summary>
	/// Gets or sets the envelope step width in radial direction.
	/// </summary>
	public float EnvStepWidthRadial { get; set; }

	/// <summary>
	/// Ruft den Wert am entsprechenden Messpunkt ab.
	/// </summary>
	/// <param name="x">Die X-Position.</param>
	/// <param name="y">Die Y-Position.</param>
	/// <returns>
	/// Der Wert am entsprechenden Messpunkt.
	/// </returns>
	public float this[float x, float y] {
		// Fractional positions round to the nearest cell; Math.Round uses banker's rounding, so
		// 2.5 maps to 2 and 3.5 to 4.
		get => base[(int)Math.Round(x), (int)Math.Round(y)];
	}

	/// <summary>
	/// Gets or sets the origin.
	/// </summary>
	/// <value>
	/// The origin.
	/// </value>
	public PointF Origin { get; set; } = new PointF(0, 0);

	#endregion Properties
	#region Constructors (2)

	/// <summary>
	/// Initializes a new instance of the <see cref="RasteredMap"/> class.
	/// </summary>
	public RasteredMap() : base() { }

	/// <summary>
	/// Initializes a new instance of the <see cref="RasteredMap"/> class.
	/// </summary>
	/// <param name="project">The project.</param>
	public RasteredMap(IMapProject project) : base(project) { }

	#endregion Constructors

	#region Methoden (39)

	/// <summary>
	/// Ersetzt alle Daten des Containers mit denen des anderen.
	/// </summary>
	/// <param name="mapToSwap">Container, dessen Inhalte die dieses overschreiben sollen</param>
	public virtual void Swap(RasteredMap mapToSwap) {
		if (mapToSwap is null) {
			throw new ArgumentNullException(nameof(mapToSwap));
		}

		// Wir speichern unsere original-Werte, um den anderen Container auch umzukronfiguriren.
		int oW = Width, oH = Height;
		float oFX = FactorX, oFY = FactorY;

		// Alle Inhalte austauschen
		var values = RawValues;
		// Width, height and factors are captured before this Set, because afterwards they already
		// hold the other map's values.
		Set(mapToSwap.Width, mapToSwap.Height, mapToSwap.FactorX, mapToSwap.FactorY,
			mapToSwap.RawValues);
		mapToSwap.Set(oW, oH, oFX, oFY, values);
	}

	/// <summary>
	/// Sets the specified width.
	/// </summary>
	/// <param name="width">The width.</param>
	/// <param name="height">The height.</param>
	/// <param name="factorX">The factor X.</param>
	/// <param name="factorY">The factor Y.</param>
	/// <param name="data">The data.</param>
	public void Set(int width, int height, float factorX, float factorY, float[] data) {
		// The factors are set under the same lock as the data so readers never see new data with
		// old scaling.
		lock (dataLock) {
			// Each factor setter recomputes the absolute size, so WidthAbs is correct only after
			// both factors are set.
			Set(data, width, height);
			FactorX = factorX;
			FactorY = factorY;
		}
		HasChanges = true;
	}

	/// <summary>
	/// Ruft den Höhenwert am angegebenen 1D-Index des Arrays ab.
	/// </summary>
	/// <param name="index">Der eindimensionale Index.</param>
	/// <returns>Der entsprechende Z-Wert.</returns>
	/// <exception cref="IndexOutOfRangeException"></exception>
	public float GetZAt(int index)
		=> index < Length
		? RawValues[index]
		: Coordinate.InvalidValue;

	/// <summary>
	/// Gibt den Höhenwert am angegebenen Punkt zurück.
	/// </summary>
	/// <param name="pt">Einen Punktes</param>
	/// <returns>Der Höhenwert am angegebenen Punkt</returns>
	public float GetZAt(PointF pt)
		=> GetZAt(pt.X, pt.Y);

	/// <summary>
	/// Gets the z value for the specified location.
	/// </summary>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	/// <returns>
	/// The z value.
	/// </returns>
	public float GetZAt(int x, int y) {
		if (x < 0 || x >= Width || y < 0 || y >= Height)
			return Coordinate.InvalidValue;
		return this[x, y];
	}

	/// <summary>
	/// Gets the z value for the specified location.
	/// </summary>
	/// <param name="x">X.</param>
	/// <param name="y">Y.</param>
	/// <returns>
	/// The z value.
	/// </returns>
	public float GetZAt(float x, float y) {
		// Unlike the int overload, the bound is Width - 1, so 4.6 on a width of 5 passes and then
		// rounds to index 5.
		if (x < 0 || x > Width - 1 || y < 0 || y > Height - 1)
			return Coordinate.InvalidValue;
		return this[x, y];
	}

	/// <summary>
	/// Gibt den Höhenwert des angegebenen, befindlichen Punktes zurück.
	/// </summary>
	/// <param name="locationAbs">Die absolute Position</param>
	/// <returns>
	/// Der Höhenwert am angegebenen Punkt oder <see cref="Coordinate.InvalidValue"/> wenn
	/// der Punkt irgendwie falsch ist (z.B. außerhalb des Rasters).
	/// </returns>
	public float GetZbyAbs(PointF locationAbs)
		=> GetZbyAbs(locationAbs.X, locationAbs.Y);

	/// <summary>
	/// Gibt den Höhenwert des angegebenen, befindlichen Punktes zurück.
	/// </summary>
	/// <param name="xAbs">Die absolute X-Position</param>
	/// <param name="yAbs">Die absolute Y-Position</param>
	/// <returns>
	/// Der Höhenwert am angegebenen Punkt oder <see cref="Coordinate.InvalidValue"/> wenn der Punkt
	/// irgendwie falsch ist (z.B. außerhalb des Rasters).
	/// </returns>
	public float GetZbyAbs(float xAbs, float yAbs) {
		// Absolute Koordinaten sind immer zum TireMapCont. relativ!
		// Wir müssen die Indexen herausfinden, und umrechnen...
		var xIdx = (xAbs - Origin.X) / FactorX;
		// A zero factor yields infinity or NaN here; NaN fails every comparison and so passes the
		// range check below.
		var yIdx = (yAbs - Origin.Y) / FactorY;
		return GetZAt(xIdx, yIdx);
	}

	/// <summary>
	/// Berechnet die absolute Koordinate des angegebenen Objekts (bereich)
	/// </summary>
	/// <param name="indexPos">Die indizierten Koordinaten</param>
	/// <returns>Die absoluten Koordinaten</returns>
	public PointF GetAbsolute(PointF indexPos) {
		return GetAbsolute(indexPos.X, indexPos.Y);
	}

	/// <summary>
	/// Berechnet die absolute Koordinate des angegebenen Objekts.
	/// </summary>
	/// <param name="xIndex">Position im Raster in X-Richtung</param>
	/// <param name="yIndex">Position im Raster in Y-Richtung</param>
	/// <returns>
	/// Das absolutierte Koordinatenpaar.
	/// </returns>
	public PointF GetAbsolute(float xIndex, float yIndex) {
		// RectAbs.Left and Top equal Origin, so this is the inverse of GetIndex: index 10 at
		// FactorX 0.5 and Origin.X 2 gives 7.
		return new PointF(
			xIndex * FactorX + RectAbs.Left,
			yIndex * FactorY + RectAbs.Top);
	}

	/// <summary>
	/// Berechnet die absolute Koordinate des angegebenen Objekts (bereich)
	/// </summary>
	/// <param name="indexRectangle">Der indizierte-Bereich</param>
	/// <returns>Die absolute Koordinate in diesem Container-Raster</returns>
	public RectangleF GetAbsolute(RectangleF indexRectangle) {
		return GetAbsolute(indexRectangle.X, indexRectangle.Y, indexRectangle.Width, indexRectangle.Height);
	}

	/// <summary>
	/// Berechnet die absolute Koordinate des angegebenen Objekts.
	/// Die Größenangaben (Breite, Höhe) werden mit den Faktoren absolutiert.
	/// </summary>
	/// <param name="xIndex">Position im Raster in X-Richtung</param>
	/// <param name="yIndex">Position im Raster in Y-Richtung</param>
	/// <param name="indexWidth">Breite des Bereichs im Raster</param>
	/// <param name="indexHeight">Höhe des Bereichs im Raster</param>
	/// <returns>
	/// Das absolutierte Vektormaß.
	/// </returns>
	public RectangleF GetAbsolute(float xIndex, float yIndex, float indexWidth, float indexHeight) {
		return new RectangleF(
			GetAbsolute(xIndex, yIndex),
			GetAbsolute(new SizeF(indexWidth, indexHeight)));
	}

	/// <summary>
	/// Skaliert die angegebene Breite und Höhe unter Berücksichtigung der Faktoren und gibt den
	/// absoluten Wert zurück.
	/// </summary>
	/// <param name="indexSize">Größenverhältnis zum Skalieren.</param>
	/// <returns>Neue Profilbreite und -höhe (absolute Größe)</returns>
	public SizeF GetAbsolute(SizeF indexSize) {
		return new SizeF(indexSize.Width * FactorX, indexSize.Height * FactorY);
	}

	/// <summary>
	/// Gets index coordinates.
	/// </summary>
	/// <param name="locationAbs">Absolute location.</param>
	/// <returns>X,Y coordinates.</returns>
	public PointF GetIndex(PointF locationAbs) {
		return GetIndex(locationAbs.X, locationAbs.Y);
	}

	/// <summary>
	/// Gets index coordinates.
	/// </summary>
	/// <param name="xAbs">Absolute X.</param>
	/// <param name="yAbs">Absoulte Y.</param>
	/// <returns>X,Y coordinates.</returns>
	public PointF GetIndex(float xAbs, float yAbs) {
		float x = (xAbs - Origin.X) / FactorX;
		float y = (yAbs - Origin.Y) / FactorY;
		// The check uses || between axes, so a point inside on only one axis is still returned;
		// PointF.Empty is also the valid index (0,0).
		return x >= 0 && x <= Width - 1 || y >= 0 && y <= Height - 1
			? new PointF(x, y)
			: PointF.Empty;
	}

	/// <summary>
	/// Skaliert die angegebene (absolute) Breite und Höhe unter Berücksichtigung der Faktoren und
	/// gibt die Größe im Raster zurück.
	/// </summary>
	/// <param name="sizeAbs">Größenverhältnis zum Skalieren.</param>
	/// <returns>Profilbreite und -höhe im Raster</returns>
	public SizeF GetIndex(SizeF sizeAbs) {
		return new SizeF(sizeAbs.Width / FactorX, sizeAbs.Height / FactorY);
	}

	/// <summary>
	/// Gets the index.
	/// </summary>
	/// <param name="rectAbs">The rect abs.</param>
	/// <returns></returns>
	public RectangleF GetIndex(RectangleF rectAbs) {
		return new RectangleF(GetIndex(rectAbs.Location), GetIndex(rectAbs.Size));
	}

	public Point GetIndexRounded(float xAbs, float yAbs) {
		PointF pt = GetIndex(xAbs, yAbs);
		// The rounded point is range-checked again because GetIndex can return coordinates outside
		// the grid on one axis.
		var errPt = new Point((int)Math.Round(pt.X), (int)Math.Round(pt.Y));
		if (errPt.X < 0 || errPt.X >= Width)
			throw new IndexOutOfRangeException();
		if (errPt.Y < 0 || errPt.Y >= Height)
			throw new IndexOutOfRangeException();
		return errPt;
	}

	/// <summary>
	/// Ruft die Koordinate am i-ten Messpunkt, eindimensional ermittelt, ab.
	/// </summary>
	/// <param name="i">Der eindimensionale Index.</param>
	/// <returns>Die Koordinate am entsprechenden Messpunkt.</returns>
	public Coordinate GetCooAt(int i, OriginLocation originLocation = OriginLocation.TopLeft) {
		if (i >= Length)
			return Coordinate.Empty;
		// Durch die Division wird die Restzahl verworfen, also abgeschnitten.
		int y = (int)Math.Floor((double)(i / Width));
		// Rest-Berechnung um das X zu erhalten
		int x = i - y * Width;
		return GetCooAt(x, y, originLocation);
	}

	/// <summary>
	/// Ruft die Koordinate an der angegebenen Position, "einfach" gerechnet, ab.
	/// </summary>
	/// <param name="x">Die X-Position.</param>
	/// <param name="y">Die Y-Position.</param>
	/// <returns>Die Koordinate am entsprechenden Messpunkt.</returns>
	public Coordinate GetCooAt(int x, int y, OriginLocation originLocation = OriginLocation.TopLeft)
		=> GetCooAt((float)x, y, originLocation);

	/// <summary>
	/// Ruft die Koordinate am Messpunkt x,y
	/// </summary>
	/// <param name="x">Gerasterte X-Koordinate</param>
	/// <param name="y">Gerasterte Y-Koordinate</param>
	/// <param name="originLocation">Angabe zwischen <see cref="OriginLocation.TopLeft"/> und <see cref="OriginLocation.BottomLeft"/></param>
	/// <returns>Die Koordinate am entsprechenden Messpunkt.</returns>
	/// <exception cref="NotImplementedException"></exception>
	public Coordinate GetCooAt(float x, float y, OriginLocation originLocation = OriginLocation.TopLeft) {
		// Z-Wert holen
		float z = x < 0 || x > Width - 1 || y < 0 || y > Height - 1
			? Coordinate.InvalidValue
			: this[x, y];

		if (originLocation == OriginLocation.TopLeft) {
			return new Coordinate(
				Origin.X + x * FactorX,
				Origin.Y + y * FactorY,
				z);
		}
		else if (originLocation == OriginLocation.BottomLeft) {
			return new Coordinate(
				Origin.X + x * FactorX,
				Origin.Y + HeightAbs - y * FactorY,
				z);
		}
		else {
			throw new NotImplementedException();
		}
	}

	/// <inheritdoc/>
	public override float Min(EAxis axis) {
		// Min checks Length while Max checks Width and Height; both return InvalidValue for an
		// empty grid.
		if (Length == 0) {
			return Coordinate.InvalidValue;
		}

		switch (axis) {
			case EAxis.X:
				// X and Y minima come from the origin and do not depend on whether any cell holds
				// a valid value.
				return Origin.X;
			case EAxis.Y:
				return Origin.Y;
			case EAxis.Z:
				float minimum = float.MaxValue;
				for (int i = 0; i < Length; i++) {
					if (RawValues[i] != Coordinate.InvalidValue && RawValues[i] < minimum) {
						minimum = RawValues[i];
					}
				}
				// If every cell is InvalidValue the sentinel survives and InvalidValue is returned
				// instead of float.MaxValue.
				return minimum == float.MaxValue ? Coordinate.InvalidValue : minimum;
			default:
				throw new InvalidOperationException();
		}
	}

	/// <inheritdoc/>
	public override float Max(EAxis axis) {
		if (Width == 0 || Height == 0) {
			return Coordinate.InvalidValue;
		}

		switch (axis) {
			case EAxis.X:
				return Origin.X + WidthAbs;
			case EAxis.Y:
				return Origin.Y + HeightAbs;
			case EAxis.Z:
				float maximum = float.MinValue;
				for (int i = 0; i < Length; i++) {
					if (RawValues[i] != Coordinate.InvalidValue && RawValues[i] > maximum) {
						maximum = RawValues[i];
					}
				}
				// As in Min, the float.MinValue sentinel means no valid cell was found.
				return (maximum == float.MinValue) ? Coordinate.InvalidValue : maximum;
			default:
				throw new InvalidOperationException();
		}
	}

	/// <summary>
	/// Reads a grid written as text: one line per row, values separated by blanks or ';', with a
	/// decimal point. All rows must have the same number of values.
	/// </summary>
	public override bool ParseMap(string rawData, bool logError) {
		try {
			var rows = (rawData ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(line => line.Split(new[] { ' ', '\t', ';' }, StringSplitOptions.RemoveEmptyEntries))
				.Where(row => row.Length > 0)
				.Select(row => row.Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray())
				.ToArray();
			int width = rows.Length > 0 ? rows[0].Length : 0;
			if (rows.Any(row => row.Length != width))
				throw new FormatException("The rows of the map have different lengths.");
			Set(rows.SelectMany(row => row).ToArray(), width, rows.Length);
			return true;
		}
		catch (Exception ex) {
			if (logError)
				LANNELIO.Logger.Log(ex, "Failed to parse map data", LANNELIO.ELogType.Error);
			return false;
		}
	}

	/// <summary>
	/// Updates the size of the abs.
	/// </summary>
	private void UpdateAbsSize() {
		// Absolute size spans cell centres, so it uses Width - 1: 101 cells at FactorX 0.2 give
		// 20, and one cell gives 0.
		WidthAbs = Width > 0 ? (Width - 1) * FactorX : 0;
		HeightAbs = Height > 0 ? (Height - 1) * FactorY : 0;
	}

	/// <inheritdoc/>
	public override string ToString()
		=> base.ToString() + $" W:{Width} H:{Height}";

	#endregion Methoden
}
