namespace Tirescan.Data;

/// <summary>
/// Beschreibt abgetastete, maschinell verarbeitete Reifenprofile.
/// </summary>
public class LkwTireMap : TireMap {

	#region Konstruktoren (2)

	/// <summary>
	/// Initialisiert eine neue Instanz der <see cref="LkwTireMap"/>-Klasse.
	/// </summary>
	public LkwTireMap() : base() { }

	/// <summary>
	/// Initialisiert eine neue Instanz der <see cref="LkwTireMap"/>-Klasse mit einem bestimmten Projekt.
	/// </summary>
	/// <param name="project">Projekt, welchem die Karte zugewiesen ist.</param>
	public LkwTireMap(IMapProject project) : base(project) { }

	#endregion Konstruktoren
}
