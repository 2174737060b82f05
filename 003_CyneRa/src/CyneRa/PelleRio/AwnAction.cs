namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available action identifiers.
	/// </summary>
	public enum AwnAction : int
	{
		/// <summary>
		/// Default value. Indicates unknown.
		/// </summary>
		Invalid = 0x0000,
		/// <summary>
		/// Indicates login.
		/// </summary>
		Login = 0x0043,
		/// <summary>
		/// Indicates logoff.
		/// </summary>
		Logoff = 0x0044,
		/// <summary>
		/// Indicates fire and forget. [Direction: Broadcast]
		/// </summary>
		Announce = 0x0049,
		/// <summary>
		/// Indicates request for data. [Direction: Admin to Broadcast or Broadcast to Admin]
		/// </summary>
		Query = 0x0051,
		/// <summary>
		/// Indicates data reply. [Direction: Broadcast to Admin or Admin to Broadcast (up to 1.13)]
		/// </summary>
		Query2 = 0x0056,
	}
}
