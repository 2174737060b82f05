namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available digital output send quality.
	/// </summary>
	public enum AwnDOQuality : int
	{
		/// <summary>
		/// Default value. Indicates unknown.
		/// </summary>
		Invalid = 0x0000,
		/// <summary>
		/// Indicates do not create record set in history database.
		/// </summary>
		NoCreate = 0x0030,
		/// <summary>
		/// Indicates create record set in history database but do not feed records created by admin application into Awn logic.
		/// </summary>
		CreateNoQuery = 0x0031,
		/// <summary>
		/// Indicates create new record set in database and feed records created by admin application into Awn logic.
		/// </summary>
		CreateAndQuery = 0x0032,
		// The names below are the callers' (018, 015).
		Compressed = 0x0033,
		Low = 0x0034,
	}
}
