namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available vehicle use identifiers.
	/// </summary>
	public enum AwnVehicleUse : int
	{
		/// <summary>
		/// Default value. Indicates unknown.
		/// </summary>
		Invalid = 0x0000,
		/// <summary>
		/// Indicates unspecified.
		/// </summary>
		Undefined = 0x0020,
		/// <summary>
		/// Indicates lease.
		/// </summary>
		Leasing = 0x004C,
		/// <summary>
		/// Indicates rent.
		/// </summary>
		Rental = 0x0052,
		/// <summary>
		/// Indicates taxi.
		/// </summary>
		Taxi = 0x0054,
		/// <summary>
		/// Indicates military.
		/// </summary>
		Military = 0x004D,
		/// <summary>
		/// Indicates private.
		/// </summary>
		Private = 0x0050,
		/// <summary>
		/// Indicates commercial.
		/// </summary>
		Commercial = 0x0043,
		/// <summary>
		/// Indicates fleet.
		/// </summary>
		Fleet = 0x0046,
	}
}
