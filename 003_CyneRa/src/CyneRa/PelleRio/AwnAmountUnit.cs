namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available amount unit identifiers.
	/// </summary>
	public enum AwnAmountUnit : int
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
		/// Indicates piece. [1]
		/// </summary>
		Piece = 0x0050,
		/// <summary>
		/// Indicates liter. [1]
		/// </summary>
		Liter = 0x004C,
		/// <summary>
		/// Indicates gallon. Note: There are two national definitions of gallon, one in the US and one in the UK. Only one can be used with this enumeration. [2]
		/// </summary>
		Gallon = 0x0047,
	}
}
