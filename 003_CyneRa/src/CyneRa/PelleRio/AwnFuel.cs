namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available fuel identifiers.
	/// </summary>
	public enum AwnFuel : int
	{
		/// <summary>
		/// Default value. Indicates unknown.
		/// </summary>
		Invalid = 0x0000,
		/// <summary>
		/// Indicates unspecified. Note: European PG 12-classes.
		/// </summary>
		Undefined = 0x0020,
		/// <summary>
		/// Indicates petrol / gas.
		/// </summary>
		Petrol = 0x0050,
		/// <summary>
		/// Indicates unleaded petrol / gas.
		/// </summary>
		Unleaded = 0x0055,
		/// <summary>
		/// Indicates diesel.
		/// </summary>
		Diesel = 0x0044,
		/// <summary>
		/// Indicates gas (propane or butane).
		/// </summary>
		Gas = 0x0047,
		/// <summary>
		/// Indicates LPG (liquefied petroleum gas).
		/// </summary>
		Lpg = 0x004C,
		/// <summary>
		/// Indicates CNG (compressed natural gas).
		/// </summary>
		Cng = 0x0043,
		/// <summary>
		/// Indicates methanol.
		/// </summary>
		Methanol = 0x004D,
		/// <summary>
		/// Indicates biodiesel.
		/// </summary>
		Biodiesel = 0x0042,
		/// <summary>
		/// Indicates electric.
		/// </summary>
		Electric = 0x0045,
		/// <summary>
		/// Indicates hydrogen.
		/// </summary>
		Hydrogen = 0x0048,
		/// <summary>
		/// Indicates other.
		/// </summary>
		Alternative = 0x0041,
	}
}
