namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available data type identifiers.
	/// </summary>
	public enum AwnDataType : int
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
		/// Indicates direct data.
		/// </summary>
		Direct = 0x0044,
		/// <summary>
		/// Indicates that data contains path to file.
		/// </summary>
		File = 0x0046,
	}
}
