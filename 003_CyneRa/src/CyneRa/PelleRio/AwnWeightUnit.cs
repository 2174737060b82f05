namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available weight unit identifiers.
	/// </summary>
	public enum AwnWeightUnit : int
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
		/// Indicates kilogram.
		/// </summary>
		Kilogram = 0x004B,
		/// <summary>
		/// Indicates Newton.
		/// </summary>
		Newton = 0x004E,
		/// <summary>
		/// Indicates ton. Note: There are two different definitions of ton. One 1000 kg i.e. metric ton, the other 1016.05 kg (2240 pounds). Only one can be used with this enumeration.
		/// </summary>
		Ton = 0x0054,
	}
}
