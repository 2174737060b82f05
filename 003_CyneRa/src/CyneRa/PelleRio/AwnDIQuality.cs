namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available digital input result quality.
	/// </summary>
	public enum AwnDIQuality : int
	{
		/// <summary>
		/// Default value. Indicates unknown.
		/// </summary>
		Invalid = 0x0000,
		/// <summary>
		/// Indicates no save, send new update only when resulting signal changed.
		/// </summary>
		NoSave = 0x0030,
		/// <summary>
		/// Indicates save record in history database but do not feed Awn query to admin, send new update only when resulting signal changed.
		/// </summary>
		SaveNoQuery = 0x0031,
		/// <summary>
		/// Indicates update existing record in history database and feed query into Awn logic, send system update whenever resulting signal changed.
		/// </summary>
		UpdateAndQuery = 0x0032,
		/// <summary>
		/// Indicates insert new record into history database and feed query into Awn logic, send system update when resulting signal changed, create new record set in database otherwise.
		/// </summary>
		InsertAndQuery = 0x0033,
		// The names below are the callers' (018, 015).
		Compressed = 0x0034,
		Optimized = 0x0035,
		Medium = 0x0036,
	}
}
