namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available repeat identifiers.
	/// </summary>
	public enum AwnRepeat : int
	{
		/// <summary>
		/// Default value. Indicates unknown.
		/// </summary>
		Invalid = 0x0000,
		/// <summary>
		/// Indicates nothing.
		/// </summary>
		Nothing = 0x0030,
		/// <summary>
		/// Indicates last.
		/// </summary>
		Last = 0x0031,
		/// <summary>
		/// Indicates all since.
		/// </summary>
		AllSince = 0x0032,
		// The names below are the callers' (018).
		None = Nothing,
		SingleShot = Nothing,
		Once = Nothing,
		Repeat = Last,
		ContinuousRepeat = Last,
	}
}
