namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available brake type identifiers.
	/// </summary>
	public enum AwnBrakeType : int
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
		/// Indicates none.
		/// </summary>
		None = 0x0020,
		/// <summary>
		/// Indicates hydraulic.
		/// </summary>
		Hydraulic = 0x0048,
		/// <summary>
		/// Indicates mechanical.
		/// </summary>
		Mechanic = 0x004D,
		/// <summary>
		/// Indicates pneumatic / air.
		/// </summary>
		Pneumatic = 0x0050,
		/// <summary>
		/// Indicates mixed, e.g. pneumatic and hydraulic.
		/// </summary>
		Mixed = 0x0058,
		/// <summary>
		/// Indicates compound.
		/// </summary>
		Compound = 0x0043,
	}
}
